/*
 * Stores one caught creature species with its count, level and team slot. It also turns that data
 * into and back from the '*'-separated record that PlayInfo saves.
 */
using UnityEngine;

public class SpriteData
{
    public CfgSprites cfgSprite;
    public int spriteCount;
    public int level;
    /// <summary>
    /// 0未战斗 1 2 3战斗位置
    /// </summary>
    public int battle;


    public string ParseContent()
    {
        return cfgSprite.id + "*" + spriteCount + "*" + level + "*" + battle;
    }

    public void LoadContent(string content)
    {
        // Two-field records get level 1, and records with fewer than four fields leave battle at 0
        // on a new object. For example, "7*2" loads creature 7 with count 2, level 1 and battle 0.
        string[] temp = content.Split(new char[] { '*' });
        cfgSprite = ConfigMgr.Instance.GetcfgSprite(int.Parse(temp[0]));
        spriteCount = int.Parse(temp[1]);
        level = 1;
        if (temp.Length > 2)
        {
            level = int.Parse(temp[2]);
        }
        if (temp.Length > 3)
        {
            battle = int.Parse(temp[3]);
        }

    }

    public static SpriteData CreateSpriteData (CfgSprites cfg)
    {
        SpriteData spriteData = new SpriteData();
        spriteData.cfgSprite = cfg;
        spriteData.spriteCount = 1;
        // battle is left at 0, so a newly caught creature starts off the team.
        spriteData.level = 1;

        return spriteData;
    }
}
