/*
 * Loads tab-separated config tables and character prefabs from Resources into dictionaries keyed
 * by id or name, then serves lookups from them. Init fills the model dictionary first, then reads
 * the hero, sprite, monster, sprite level-up and shop tables in that order. The getters only read
 * what Init stored, so calling one before Init finds empty dictionaries and returns null or an
 * empty list. Each table reader splits its file on newlines and skips the first two rows. It then
 * splits each later row on tabs and parses the columns by fixed position. A row that fails to
 * parse is logged and skipped, so the rest of the table still loads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
/// <summary>
/// 管理配置信息
/// </summary>
public class ConfigMgr
{
    /// <summary>
    /// Folder prefix under Resources for every table file; each reader appends a name without
    /// extension, such as configs/Shop.
    /// </summary>
    public string ConfigPath = "configs/";


    #region 数据库
    /// <summary>
    /// 预制体
    /// </summary>
    Dictionary<string, GameObject> modelDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// 英雄配置表
    /// </summary>
    Dictionary<int, CfgHeros> cfgHerosDic = new Dictionary<int, CfgHeros>();
    /// <summary>
    /// 精灵配置表
    /// </summary>
    Dictionary<int, CfgSprites> cfgSpritesDic = new Dictionary<int, CfgSprites>();
    /// <summary>
    /// 怪物配置表
    /// </summary>
    Dictionary<int, CfgMonsters> cfgMonstersDic = new Dictionary<int, CfgMonsters>();
    /// <summary>
    /// 精灵升级属性表
    /// </summary>
    Dictionary<int, CfgSpriteLevelUp> cfgSpriteLevelUpDic = new Dictionary<int, CfgSpriteLevelUp>();
    /// <summary>
    /// 商店信息配置文件
    /// </summary>
    Dictionary<int, CfgShop> cfgShopDic = new Dictionary<int, CfgShop>();
    #endregion

    /// <summary>
    /// Created on the first access of Instance and reused by every later caller.
    /// </summary>
    static ConfigMgr _instance;
    public static ConfigMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ConfigMgr();
            }
            return _instance;
        }
    }
    /// <summary>
    /// The readers do not depend on one another; the tables only need to be filled before any
    /// getter is used. Init is meant to run once. A second call re-reads every file: repeated ids
    /// make the shop, level-up and monster readers throw on Add and log one error per row, while
    /// the hero, sprite and model loaders skip keys they already hold.
    /// </summary>
    public void Init()
    {
        InitModels();
        ReadCfgHeros();
        ReadCfgSprites();
        ReadCfgMonsters();
        ReadCfgSpriteLevelUp();
        ReadCfgShop();
    }

    #region 读取商店信息配置文件
    void ReadCfgShop()
    {
        // If the Shop asset is missing, LoadResource logs and returns null, and reading text here
        // then throws before any row is parsed.
        TextAsset file = AssetsManager.LoadResource<TextAsset>(ConfigPath + "Shop");
        // Rows are split on '\n' only. With '\r\n' line endings each row keeps a trailing '\r' in
        // its last column; int.Parse and float.Parse accept it as trailing whitespace, but a
        // string column in that position keeps it.
        string[] fileStr = file.text.Split('\n');

        // A file with fewer than two lines throws here, outside the try, because row 1 is indexed
        // directly.
        string[] lineStr1 = fileStr[1].Split('\t');//解析列，第0项没用，主要的服务客户端的注释

        // Data starts at index 2, so rows 0 and 1 act as headers. A newline at the very end of the
        // file yields one empty final row; int.Parse of its empty id throws and is logged once
        // with a blank id.
        for (int i = 2; i < fileStr.Length; i++)
        {
            string[] lineStr = fileStr[i].Split('\t');
            try
            {
                CfgShop cfgShop = new CfgShop();
                // A row with fewer than six columns throws IndexOutOfRangeException at the first
                // missing column, and the catch logs it.
                cfgShop.id = int.Parse(lineStr[0]);
                cfgShop.icon = lineStr[1];
                cfgShop.type = int.Parse(lineStr[2]);
                cfgShop.currencyType = int.Parse(lineStr[3]);
                cfgShop.playCount = int.Parse(lineStr[4]);
                // InvariantCulture makes '.' the decimal separator whatever the device culture, so
                // a price such as 1.5 is not misread where the culture uses a comma for decimals.
                cfgShop.price = float.Parse(lineStr[5], CultureInfo.InvariantCulture);
                // Add throws on a repeated id; the catch logs it, and the first row with that id
                // is the one kept.
                cfgShopDic.Add(cfgShop.id, cfgShop);
            }
            catch (Exception e)
            {
                // lineStr[0] always exists because Split returns at least one element, so this log
                // line cannot itself throw, even for an empty row.
                Debug.LogError("Configuration file issue" + lineStr[0] + "     " + e);
            }


        }
    }
    /// <param name="type">0 元宝、1 药水 2 VIP</param>
    public List<CfgShop> GetCfgShopByType(int type)
    {
        // Scans every shop entry and keeps those whose type equals the argument; an unknown type
        // gives an empty list, never null.
        List<CfgShop> cfgShopList = new List<CfgShop>();
        // Keys are copied into a list only so they can be indexed; the dictionary is not changed
        // during the loop.
        List<int> keys = new List<int>(cfgShopDic.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            if (cfgShopDic[keys[i]].type == type)
            {
                cfgShopList.Add(cfgShopDic[keys[i]]);
            }
        }
        return cfgShopList;
    }
    #endregion



    #region 读取精灵升级属性表
    /// <summary>
    /// 读取精灵升级属性表
    /// </summary>
    void ReadCfgSpriteLevelUp()
    {
        TextAsset file = AssetsManager.LoadResource<TextAsset>(ConfigPath + "SpriteLevelUp");
        string[] fileStr = file.text.Split('\n');

        string[] lineStr1 = fileStr[1].Split('\t');//解析列，第0项没用，主要的服务客户端的注释

        for (int i = 2; i < fileStr.Length; i++)
        {
            string[] lineStr = fileStr[i].Split('\t');
            try
            {
                CfgSpriteLevelUp cfgSpLevelUp = new CfgSpriteLevelUp();
                // The id column is the dictionary key, while lookups go by the sprite id and level
                // pair in columns 1 and 2.
                cfgSpLevelUp.id = int.Parse(lineStr[0]);
                cfgSpLevelUp.spriteId = int.Parse(lineStr[1]);
                cfgSpLevelUp.level = int.Parse(lineStr[2]);
                cfgSpLevelUp.yaoshui = int.Parse(lineStr[3]);
                cfgSpriteLevelUpDic.Add(cfgSpLevelUp.id, cfgSpLevelUp);
            }
            catch (Exception e)
            {
                Debug.LogError("Configuration file issue" + lineStr[0] + "     " + e);
            }
        }
    }
    /// <summary>
    /// 根据精灵ID和精灵等级读取开发属性表
    /// </summary>
    public CfgSpriteLevelUp GetCfgSpriteLevelUpBySpriteIdAndLevel(int spriteId, int level)
    {
        // Linear scan that returns the first entry matching both spriteId and level, or null when
        // none does. If two rows share the same pair, the one returned is the first in key
        // enumeration order.
        List<int> keys = new List<int>(cfgSpriteLevelUpDic.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            if (cfgSpriteLevelUpDic[keys[i]].spriteId == spriteId && cfgSpriteLevelUpDic[keys[i]].level == level)
            {
                return cfgSpriteLevelUpDic[keys[i]];
            }
        }
        return null;
    }

    #endregion

    #region 读取怪物信息
    void ReadCfgMonsters()
    {
        TextAsset file = AssetsManager.LoadResource<TextAsset>(ConfigPath + "Monsters");
        string[] fileStr = file.text.Split('\n');

        string[] lineStr1 = fileStr[1].Split('\t');//解析列，第0项没用，主要的服务客户端的注释

        for (int i = 2; i < fileStr.Length; i++)
        {
            string[] lineStr = fileStr[i].Split('\t');
            try
            {
                CfgMonsters cfgMonster = new CfgMonsters();
                cfgMonster.id = int.Parse(lineStr[0]);
                cfgMonster.name = lineStr[1];
                // Only the exact text "1" gives true; "0", blank or any other text gives false, so
                // this column never throws.
                cfgMonster.sex = lineStr[2] == "1" ? true : false;
                cfgMonster.preName = lineStr[3];
                cfgMonster.spritesInfo = lineStr[4];
                // context is the last column, so with '\r\n' line endings it keeps the trailing
                // '\r'.
                cfgMonster.context = lineStr[5];
                cfgMonstersDic.Add(cfgMonster.id, cfgMonster);
            }
            catch (Exception e)
            {
                Debug.LogError("Configuration file issue" + lineStr[0] + "     " + e);
            }
        }
    }
    /// <summary>
    /// Monster
    /// </summary>
    public CfgMonsters GetCfgMonstersDic(int id)
    {
        // Returns null for an unknown id instead of throwing.
        if (cfgMonstersDic.ContainsKey(id))
        {
            return cfgMonstersDic[id];
        }
        return null;
    }
    public List<CfgMonsters> GetCfgMonsters()
    {
        // Builds a new list on every call, so callers may reorder or shrink it without touching
        // the table; the CfgMonsters objects inside are the stored ones.
        List<int> keys = new List<int>(cfgMonstersDic.Keys);
        List<CfgMonsters> cfgCInfos = new List<CfgMonsters>();
        for (int i = 0; i < keys.Count; i++)
        {
            cfgCInfos.Add(cfgMonstersDic[keys[i]]);
        }
        return cfgCInfos;
    }
    #endregion



    #region 初始化模型库
    public void InitModels()
    {
        // Loads every GameObject under Resources/Models/Characters and keys it by asset name. That
        // name is what GetModel matches against the preName columns of the tables. When two loaded
        // prefabs share a name, only the first is kept.
        GameObject[] preObjs = AssetsManager.LoadResources<GameObject>("Models/Characters/");
        for (int i = 0; i < preObjs.Length; i++)
        {
            if (!modelDic.ContainsKey(preObjs[i].name))
                modelDic.Add(preObjs[i].name, preObjs[i]);
        }
    }

    /// <summary>
    /// Returns null for an unknown name. HerosControl passes the result straight to Instantiate,
    /// which then throws.
    /// </summary>
    public GameObject GetModel(string name)
    {
        if (modelDic.ContainsKey(name))
        {
            return modelDic[name];
        }
        return null;
    }
    #endregion

    #region 读取精灵配置文件
    void ReadCfgSprites()
    {
        TextAsset file = AssetsManager.LoadResource<TextAsset>(ConfigPath + "sprites");
        string[] fileStr = file.text.Split('\n');

        string[] lineStr1 = fileStr[1].Split('\t');//解析列，第0项没用，主要的服务客户端的注释

        for (int i = 2; i < fileStr.Length; i++)
        {
            string[] lineStr = fileStr[i].Split('\t');
            try
            {
                CfgSprites spInfo = new CfgSprites();
                // Columns run id, name, preName, icon, context, size, angle, then three int stats
                // (health, damage, strike), each followed by a float column parsed with
                // InvariantCulture.
                spInfo.id = int.Parse(lineStr[0]);
                spInfo.name = lineStr[1];
                spInfo.preName = lineStr[2];
                spInfo.icon = lineStr[3];
                spInfo.context = lineStr[4];
                spInfo.size = int.Parse(lineStr[5]);
                spInfo.angle = int.Parse(lineStr[6]);
                spInfo.health = int.Parse(lineStr[7]);
                spInfo.healtPer = float.Parse(lineStr[8], CultureInfo.InvariantCulture);
                spInfo.damage = int.Parse(lineStr[9]);
                spInfo.damagePer = float.Parse(lineStr[10], CultureInfo.InvariantCulture);
                spInfo.strike = int.Parse(lineStr[11]);
                spInfo.strikePer = float.Parse(lineStr[12], CultureInfo.InvariantCulture);
                // Unlike the shop, monster and level-up readers, a repeated id here is skipped
                // with no log; the first row wins.
                if (!cfgSpritesDic.ContainsKey(spInfo.id))
                {
                    cfgSpritesDic.Add(spInfo.id, spInfo);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Configuration file issue" + lineStr[0] + "     " + e);
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public CfgSprites GetcfgSprite(int id)
    {
        if (cfgSpritesDic.ContainsKey(id))
        {
            return cfgSpritesDic[id];
        }
        return null;
    }


    public List<CfgSprites> GetCfgSprites()
    {
        // Returns a new list each call; the CfgSprites objects in it are the stored ones.
        List<int> keys = new List<int>(cfgSpritesDic.Keys);
        List<CfgSprites> cfgCInfos = new List<CfgSprites>();
        for (int i = 0; i < keys.Count; i++)
        {
            cfgCInfos.Add(cfgSpritesDic[keys[i]]);
        }
        return cfgCInfos;
    }
    #endregion

    #region 读取英雄配置文件
    void ReadCfgHeros()
    {
        TextAsset file = AssetsManager.LoadResource<TextAsset>(ConfigPath + "heros");
        string[] fileStr = file.text.Split('\n');

        string[] lineStr1 = fileStr[1].Split('\t');//解析列，第0项没用，主要的服务客户端的注释

        for (int i = 2; i < fileStr.Length; i++)
        {
            string[] lineStr = fileStr[i].Split('\t');
            try
            {
                CfgHeros heroInfo = new CfgHeros();
                heroInfo.id = int.Parse(lineStr[0]);
                heroInfo.name = lineStr[1];
                // Same rule as the monster table: only "1" gives true.
                heroInfo.sex = lineStr[2] == "1" ? true : false;
                heroInfo.preName = lineStr[3];
                heroInfo.context = lineStr[4];
                heroInfo.size = int.Parse(lineStr[5]);
                heroInfo.angle = int.Parse(lineStr[6]);
                heroInfo.cup = int.Parse(lineStr[7]);
                // A repeated hero id is skipped silently, keeping the first row.
                if (!cfgHerosDic.ContainsKey(heroInfo.id))
                {
                    cfgHerosDic.Add(heroInfo.id, heroInfo);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Configuration file issue" + lineStr[0] + "     " + e);
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public CfgHeros GetCfgHeros(int id)
    {
        if (cfgHerosDic.ContainsKey(id))
        {
            return cfgHerosDic[id];
        }
        return null;
    }


    /// <summary>
    /// Overload with no argument that returns every hero as a new list.
    /// </summary>
    public List<CfgHeros> GetCfgHeros()
    {
        List<int> keys = new List<int>(cfgHerosDic.Keys);
        List<CfgHeros> cfgCInfos = new List<CfgHeros>();
        for (int i = 0; i < keys.Count; i++)
        {
            cfgCInfos.Add(cfgHerosDic[keys[i]]);
        }
        return cfgCInfos;
    }
    #endregion
}


/// <summary>
/// Base of every table row. id is the key each reader stores it under, and HerosControl.CreateModel
/// tests the runtime subtype to choose the prefab and entity kind.
/// </summary>
public class Config
{
    public int id;

}




/// <summary>
/// 英雄信息列表
/// </summary>
public class CfgHeros : Config
{
    public string name;
    public bool sex;
    public string preName;
    public string context;
    public int size;
    public int angle;
    /// <summary>
    /// 等级经验值
    /// </summary>
    public int cup;
}

/// <summary>
/// 精灵信息列表
/// </summary>
public class CfgSprites : Config
{
    public string name;
    public string preName;
    public string icon;
    public string context;
    public int size;
    public int angle;
    public int health;
    public float healtPer;
    public int damage;
    public float damagePer;
    public int strike;
    public float strikePer;

}
/// <summary>
/// 怪物信息列表
/// </summary>
public class CfgMonsters : Config
{
    public string name;
    public bool sex;
    public string preName;
    public string context;
    /// <summary>
    /// Kept as the raw column text; nothing in this file parses it further.
    /// </summary>
    public string spritesInfo;
}
/// <summary>
/// 精灵升级属性表
/// </summary>
public class CfgSpriteLevelUp : Config
{
    public int spriteId;
    public int level;
    public int yaoshui;
}
/// <summary>
/// Filled by ReadCfgShop and filtered on type by GetCfgShopByType.
/// </summary>
public class CfgShop : Config
{
    /// <summary>
    /// 图标
    /// </summary>
    public string icon;
    /// <summary>
    /// 类型 
    /// </summary>
    public int type;
    /// <summary>
    /// 消耗类型
    /// </summary>
    public int currencyType;
    /// <summary>
    /// 获得数量
    /// </summary>
    public int playCount;
    /// <summary>
    /// 价格
    /// </summary>
    public float price;
}
