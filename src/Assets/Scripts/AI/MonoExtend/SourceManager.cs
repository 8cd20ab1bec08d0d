/*
 * Loads game assets and data from Unity Resources: card and king prefabs, sprites cut from whole
 * textures with a centered pivot, player and weapon text from XML, and the save file through
 * SaveDataHelper and SerializeHelper. Every call loads again from Resources, and nothing is cached
 * here.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class SourceManager : MonoSingleton<SourceManager>
{
    private void Start()
    {
    }

    public GameObject[] LoadPais()
    {
        int i = 1;
        // Slot 0 holds the card back and slots 1 to 11 the faces, so a card's number indexes its
        // own prefab.
        GameObject[] pais = new GameObject[12];
        pais[0] = LoadPrefeb("Prefeb/Pai/pai_back");
        for (; i <= 11; i += 1)
        {
            pais[i] = LoadPrefeb("Prefeb/Pai/pai_" + i);
        }
        return pais;
    }

    public GameObject LoadKing()
    {
        return LoadPrefeb("Prefeb/King/king");
    }

    public Sprite[] LoadKingSprite()
    {
        int i = 0;
        // One sprite for each KingBaseData entry, in the same order and named by that entry. The
        // length comes from GetCount, so GetData must have at least that many entries.
        Sprite[] sprites = new Sprite[KingBaseData.GetCount()];
        string[] datas = KingBaseData.GetData();
        for (; i < sprites.Length; i += 1)
        {
            Texture2D texture = (Texture2D)Resources.Load("Sprite/King/" + datas[i]);
            sprites[i] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        }
        return sprites;
    }

    private GameObject LoadPrefeb(string filename)
    {
        return (GameObject)Resources.Load(filename);
    }

    public Sprite[] LoadBuffSprites()
    {
        Sprite[] sprites = new Sprite[BuffData.count];
        for (int i = 0; i < BuffData.count; i += 1)
        {
            Texture2D texture = (Texture2D)Resources.Load("Sprite/Buff/" + BuffData.buffs[i]);
            sprites[i] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        }
        return sprites;

    }


    public PlayerInfo LoadPlayerData(string playerId)
    {

        PlayerInfo result;
        //载入数据
        TextAsset textAsset = Resources.Load<TextAsset>("Data/XML/" + "playerData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);
        XmlNode property = xmlDoc.SelectNodes("data/" + playerId + "/property").Item(0);

        int playerIndex = int.Parse(property.Attributes["player"].Value);
        int luck = int.Parse(property.Attributes["luck"].Value);
        int atk = int.Parse(property.Attributes["atk"].Value);
        int def = int.Parse(property.Attributes["def"].Value);
        // The name is random rather than read from the XML.
        string name = MathHelper.getRandomValue();
        int hp = int.Parse(property.Attributes["Hp"].Value);
        string heapBuff = property.Attributes["heap"].Value;
        string playerTouxiang = property.Attributes["head"].Value;

        string weapon_ss = property.Attributes["weapon"].Value;
        string buffs_ss = property.Attributes["buff"].Value;
        
        List<WeaponEnum> weaponEnums = new List<WeaponEnum>();
        List<int> heapBuffs = new List<int>();
        List<BuffEnum> buffEnums = new List<BuffEnum>();

        // Every comma-separated heap entry must be an integer; unlike buffs and weapons, empty
        // entries are not skipped.
        foreach (string t in heapBuff.Split(','))
        {
            heapBuffs.Add(int.Parse(t));

        }

        // Buff entries index BuffData.buffEnums, and the loop stops at the first empty entry. An
        // empty attribute splits into one empty string and so yields no buffs.
        foreach (string t in buffs_ss.Split(','))
        {
            if (t == string.Empty)
            {
                break;
            }
            buffEnums.Add(BuffData.buffEnums[int.Parse(t)]);
        }

        // A player attribute of 0 maps to player1; any other value maps to player2.
        if (playerIndex == 0)
        {
            result = new PlayerInfo(PlayerEnum.player1, name, playerTouxiang, luck, atk, def, hp, heapBuffs, weaponEnums, buffEnums);
        }
        else
        {
            result = new PlayerInfo(PlayerEnum.player2, name, playerTouxiang, luck, atk, def, hp, heapBuffs, weaponEnums, buffEnums);
        }
        
        // Weapons are added after construction because weaponAdd takes the built PlayerInfo.
        // Entries index GetWeaponEnums() and stop at the first empty one, so "3," adds only weapon
        // 3.
        foreach (string t in weapon_ss.Split(','))
        {
            if (t == string.Empty)
            {
                break;
            }
            WeaponData.weaponAdd(result, WeaponData.GetWeaponEnums()[int.Parse(t)]);
        }
        return result;

    }


    public Sprite LoadHead(string head_ss)
    {


        Texture2D texture = (Texture2D)Resources.Load("Sprite/Head/" + head_ss);
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));


    }

    public Sprite LoadWeapon(string weapon_ss)
    {
        Texture2D texture;
        // The "none" weapon image is stored among the buff sprites.
        if (weapon_ss == "none")
        {

            texture = (Texture2D)Resources.Load("Sprite/Buff/" + weapon_ss);
        }
        else
        {

            texture = (Texture2D)Resources.Load("Sprite/Weapon/" + weapon_ss);
        }
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

    }

    public string LoadWeaponInfo(string weapon_ss)
    {
        //载入数据
        TextAsset textAsset = Resources.Load<TextAsset>("Data/XML/" + "weaponData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);
        // Returns the text of the first brief element under the weapon's node; LoadWeaponDetail
        // does the same with detail.
        XmlNode property = xmlDoc.SelectNodes("data/" + weapon_ss + "/brief").Item(0);
        return property.InnerText;
    }

    public string LoadWeaponDetail(string weapon_ss)
    {
        //载入数据
        TextAsset textAsset = Resources.Load<TextAsset>("Data/XML/" + "weaponData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);
        XmlNode property = xmlDoc.SelectNodes("data/" + weapon_ss + "/detail").Item(0);
        return property.InnerText;
    }

    public string LoadTxt(string ss)
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Data/Txt/"+ss);        
        return textAsset.text;
    }


    /// <summary>
    /// 加载存档文件
    /// </summary>
    /// <returns></returns>
    public SaveData LoadSaveData()
    {

        byte[] bytes;
        // The save file is persistentDataPath/save; null is returned when SaveDataHelper reports
        // no data.
        if(SaveDataHelper.LoadSaveData(Application.persistentDataPath+"/save",out bytes))
        {
            return (SaveData)SerializeHelper.DeSerialize(bytes);
        }
        return null;
    }

    /// <summary>
    /// 保存存档文件
    /// </summary>
    public bool SavesaveData(SaveData saveData)
    {

        // Any exception while serializing or writing becomes a false result.
        try
        {
            SaveDataHelper.SaveData(SerializeHelper.Serialize(saveData), Application.persistentDataPath + "/save");
            return true;
        }
        catch
        {
            return false;
            
        }
    }
}
