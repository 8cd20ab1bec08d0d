/*
 * Converts objects to and from bytes with BinaryFormatter, which needs the types to be marked
 * serializable.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public static class SerializeHelper
{
    public static byte[] Serialize(object mdata)
    {

        //实例化序列化工具类
        BinaryFormatter bf = new BinaryFormatter();
        //创建一个数据流
        Stream ms = new MemoryStream();
        //序列化操作
        bf.Serialize(ms, mdata);
        //把数据流中的内容转换成字节数组
        byte[] arrays = new byte[ms.Length];
        // Serializing leaves the position at the end, so it is rewound before the bytes are copied
        // out.
        ms.Seek(0, SeekOrigin.Begin);
        ms.Read(arrays, 0, arrays.Length);
        ms.Close();
        return arrays;
    }

    /// <summary>
    /// 反序列化：字节流转对象
    /// </summary>
    /// <param name="data">字节流</param>
    public static object DeSerialize(byte[] data)
    {
        //实例化序列化工具类
        BinaryFormatter bf = new BinaryFormatter();
        //创建一个数据流
        Stream ms = new MemoryStream();
        //写入数据
        ms.Write(data, 0, data.Length);
        // Write leaves the position after the data, so it is rewound before deserializing.
        ms.Seek(0, SeekOrigin.Begin);
        //反序列化操作
        object mdata = bf.Deserialize(ms);
        ms.Close();
        return mdata;
    }

    /// <summary>
    /// 反序列化：从数据流读出一个对象，只读它自己的字节
    /// </summary>
    public static object DeSerialize(Stream stream)
    {
        // Reads from the stream's current position and neither rewinds nor closes it; that is left
        // to the caller.
        return new BinaryFormatter().Deserialize(stream);
    }
}
