/*
 * Reads or writes a whole file as a byte array, reporting success as a bool instead of throwing.
 */
using System.IO;

public static class SaveDataHelper
{
    public static bool LoadSaveData(string path, out byte[] bytes)
    {
        bool isSuc = false;
        try
        {
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                bytes = new byte[fileStream.Length];
                fileStream.Read(bytes, 0, bytes.Length);
                isSuc = true;
            }
        }
        catch
        {
            // On any failure bytes is null, so callers check the return value before using it.
            bytes = null;
            isSuc = false;
        }
        return isSuc;
    }

    public static bool SaveData(byte[] bytes,string path)
    {
        bool isSuc = false;
        try
        {
            using (FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write))
            {
                fileStream.Write(bytes, 0, bytes.Length);
                // OpenOrCreate keeps an existing file's length, so truncating after the write
                // drops leftover bytes when the new data is shorter, e.g. 10 bytes written over 30
                // leaves 10.
                fileStream.SetLength(bytes.Length);
                isSuc = true;
            }
        }
        catch
        {
            isSuc = false;
        }
        return isSuc;
    }


    public static bool isExist(string path)
    {
        if (File.Exists(path))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
