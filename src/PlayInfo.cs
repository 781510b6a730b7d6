/*
 * Holds the player's save data as a lazily created singleton backed by PlayerPrefs, with most keys
 * prefixed by the player name. Init loads the hero and the caught creatures from a tab-separated
 * string, then builds monster lists from config. SaveSpriteInfo and SaveInfo write the creature
 * string back, and the counter properties read or write PlayerPrefs on every access. SaveName must
 * run, or PlayName must have been read, before the counters are used, since they take _playName
 * directly as their key prefix.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayInfo {

    static PlayInfo _instance;
    public int countsprites;
    public CfgHeros heros;
    private int _maxSprites;
    private string _playName;
    /// <summary>
    /// Filled only by LoadMonsterData and never cleared, so a second Init appends every monster
    /// again.
    /// </summary>
    private List<MonsterData> monsterDatas = new List<MonsterData>();
    public Dictionary<int, SpriteData> spriteDatas = new Dictionary<int, SpriteData>();
    public bool IsInfo;

    public static PlayInfo Instance
    {
        get
        {
            if(_instance == null)
                _instance = new PlayInfo();
            return _instance;
        }
    }

    #region fun
    //Load
    void LoadMonsterData()
    {
        // Each monster except config id 1 gets a list built from spritesInfo, written as id_level
        // pairs split by ';'. For example, "3_2;5_1" gives creature 3 at level 2 and creature 5 at
        // level 1, each with count 1. int.Parse throws on a non-numeric or empty piece.
        List<CfgMonsters> cfgMonsters = ConfigMgr.Instance.GetCfgMonsters();
        for (int i = 0; i < cfgMonsters.Count; i++)
        {
            if(cfgMonsters[i].id == 1)
            {
                continue;
            }

            MonsterData monsterData = new MonsterData();
            monsterData.cfgMonster = cfgMonsters[i];
            monsterData.spritesList = new List<SpriteData>();
            string[] temp = cfgMonsters[i].spritesInfo.Split(new char[] { ';' });
            for (int j = 0; j < temp.Length; j++)
            {
                string[] temp2 = temp[j].Split(new char[] { '_' });
                SpriteData spriteData = new SpriteData();
                spriteData.cfgSprite = ConfigMgr.Instance.GetcfgSprite(int.Parse(temp2[0]));
                spriteData.level = int.Parse(temp2[1]);
                spriteData.spriteCount = 1;
                monsterData.spritesList.Add(spriteData);
            }
            monsterDatas.Add(monsterData);
        }

    }
    public void LoadInfo()
    {
        // GetInt returns 0 for a missing key, so IsInfo stays false until a hero id above 0 has
        // been saved.
        int heroCfgId = PlayerPrefs.GetInt(PlayName+"_heroCfgId");
        if (heroCfgId > 0)
        {
            IsInfo = true;
            heros = ConfigMgr.Instance.GetCfgHeros(heroCfgId);
        }

        string spriteInfo = PlayerPrefs.GetString(PlayName+"_spriteInfo");
        if (!string.IsNullOrEmpty(spriteInfo))
        {
            // Records are split on tabs, and the empty entry left by SaveInfo's trailing tab is
            // skipped. Add throws if a creature id appears twice, which includes running LoadInfo
            // again on a filled dictionary.
            string[] spriteData = spriteInfo.Split(new char[] { '\t' });
            for (int i = 0; i < spriteData.Length; i++)
            {
                if (string.IsNullOrEmpty(spriteData[i]))
                    continue;
                SpriteData temp = new SpriteData();
                temp.LoadContent(spriteData[i]);
                spriteDatas.Add(temp.cfgSprite.id, temp);

                // Records 3*2 and 5*1, for example, leave two species and countsprites at 3.
                countsprites += temp.spriteCount;

            }
        }
    }

    public void Init()
    {
        LoadInfo();
        LoadMonsterData();
    }

    //Save
    public void SaveName(string name)
    {
        // PlayName is set first because the counter setters below build their keys from _playName.
        // A new player starts with cup 621, three boxes and one lure.
        PlayName = name;
        cup = 621;
        boxNum = 3;
        lure = 1;
    }
    public void SaveInfo()
    {
        IsInfo = true;
        // Reading heros.id throws if no hero is set. Each record ends with a tab, so two creatures
        // give, for example, "3*2*1*0\t5*1*1*1\t".
        PlayerPrefs.SetInt(PlayName + "_heroCfgId", heros.id);

        List<int> tempKeys = new List<int>(spriteDatas.Keys);
        string content = string.Empty;
        for (int j = 0; j < tempKeys.Count; j++)
        {
            content += spriteDatas[tempKeys[j]].ParseContent() + "\t";
        }
        PlayerPrefs.SetString(PlayName + "_spriteInfo", content);
    }
    /// <summary>
    /// A new species starts at count 1; an existing one gains num. Every catch is saved
    /// immediately.
    /// </summary>
    public void SaveSpriteInfo(CfgSprites cfgSprite, int num = 1)
    {
        if (spriteDatas.ContainsKey(cfgSprite.id))
        {
            spriteDatas[cfgSprite.id].spriteCount += num;
        }
        else
        {
            spriteDatas.Add(cfgSprite.id, SpriteData.CreateSpriteData(cfgSprite));
        }
        countsprites += num;
        SaveInfo();
    }
    public void AddBoxNum(int count)
    {
        boxNum += count;
    }

    public void Addlure(int count)
    {
        lure += count;
    }

    /// <summary>
    /// isBattle returns team members (battle not 0), otherwise the rest. With fewer than three on
    /// the team and more creatures owned, the team is filled in key order up to three with those
    /// not on it yet, with battle = index + 1. Example: two creatures, neither on the team, get
    /// battle 1 and 2. These positions are not saved until SaveInfo runs.
    /// </summary>
    public List<SpriteData> GetBattleTeamSpriteDatas(bool isBattle)
    {
        List<SpriteData> result = new List<SpriteData>();
        List<int> tempKeys = new List<int>(spriteDatas.Keys);
        for (int i = 0; i < tempKeys.Count; i++)
        {
            if (isBattle)
            {
                if (spriteDatas[tempKeys[i]].battle != 0)
                {
                    result.Add(spriteDatas[tempKeys[i]]);
                }
            }
            else
            {
                if (spriteDatas[tempKeys[i]].battle == 0)
                {
                    result.Add(spriteDatas[tempKeys[i]]);
                }
            }

        }
        //补齐
        if (isBattle)
        {
            // Filling runs only when the team has fewer than three members and some creature is
            // off the team. SpriteData is a class, so setting battle changes the stored entry, and
            // a later call with isBattle false no longer returns it.
            if (result.Count < 3
                && result.Count < spriteDatas.Count)
            {
                for (int i = 0; i < tempKeys.Count; i++)
                {
                    if (result.Count < 3 && spriteDatas[tempKeys[i]].battle == 0)
                    {
                        SpriteData temp = spriteDatas[tempKeys[i]];
                        temp.battle = i + 1;
                        result.Add(temp);
                    }

                }
            }
        }

        return result;

    }

    /// <summary>
    /// Lists the config creatures whose id has no entry in spriteDatas, in config order.
    /// </summary>
    List<CfgSprites> GetNotCaught()
    {
        List<CfgSprites> notCaught = new List<CfgSprites>();
        var all = ConfigMgr.Instance.GetCfgSprites();
        for (int i = 0; i < all.Count; i++)
        {
            if (!spriteDatas.ContainsKey(all[i].id))
            {
                notCaught.Add(all[i]);
            }
        }

        return notCaught;
    }
    #endregion

    #region 属性
    public int maxSprites
    {
        get
        {
            // Zero means not yet cached, so an empty config is looked up again on every read.
            if(_maxSprites == 0)
            {
                _maxSprites = ConfigMgr.Instance.GetCfgSprites().Count;
            }
            return _maxSprites;
        }
    }
    public int numsprites
    {
        get
        {
            // Counts species, while countsprites sums their counts.
            return spriteDatas.Count;
        }
    }

    public int GoldNum
    {
        get
        {
            // GetInt gives 0 for a missing key, so a player with nothing stored reads zero. The
            // same holds for the other counters below.
            return PlayerPrefs.GetInt(_playName + "_goldnum");
        }
        set
        {
            PlayerPrefs.SetInt(_playName + "_goldnum", value);
        }
    }

    public int boxNum
    {
        get
        {
            return PlayerPrefs.GetInt(_playName + "_boxnum");
        }
        set
        {
            PlayerPrefs.SetInt(_playName + "_boxnum", value);
        }
    }

    public int lure
    {
        get
        {
            return PlayerPrefs.GetInt(_playName + "_lure");
        }
        set
        {
            PlayerPrefs.SetInt(_playName + "_lure", value);
        }
    }

    public int cup
    {
        get
        {
            return PlayerPrefs.GetInt(_playName + "_cup");
        }
        set
        {
            PlayerPrefs.SetInt(_playName + "_cup", value);
        }
    }

    public int yaoshui
    {
        get
        {
            return PlayerPrefs.GetInt(_playName + "_yaoshui");
        }
        set
        {
            PlayerPrefs.SetInt(_playName + "_yaoshui", value);
        }
    }
    public string modelName
    {
        get
        {
            // Empty when no hero has been loaded or set.
            if (heros != null)
            {
                return heros.preName;
            }
            return string.Empty;
        }
    }

    public bool IsName
    {
        get
        {
            return !string.IsNullOrEmpty(PlayName);
        }
    }

    public string PlayName
    {
        get
        {
            // An empty name is read again from PlayerPrefs on every access until one is stored.
            // GetString returns an empty string for a missing key.
            if (string.IsNullOrEmpty(_playName))
            {
                _playName = PlayerPrefs.GetString("PlayName");
            }
            return _playName;
        }
        set
        {
            _playName = value;
            // The name itself is stored under the unprefixed key "PlayName", the one key not tied
            // to a player.
            PlayerPrefs.SetString("PlayName", value);
        }
    }

    #endregion

}
