/*
 * Base component for monsters, pets and players placed in the world. SetData stores the config and
 * kind, and ParseEntity writes the kind, config id and position into one underscore-joined string.
 * LoadEntity reads such a string back and asks HerosControl to build the model. Subclasses
 * override OnTop to react when the entity is picked.
 */
using UnityEngine;
using System;
using System.Globalization;
using Assets.Helpers;    //类库  写了拓展

//物体实体 方法
public class Entity : MonoBehaviour
{
    public RayType rayType;
    public Config cfg;

    //起点默认零向量   生物新生开始位置
    public Vector3 startPos = Vector3.zero;

    public virtual void SetData(Config cfg, RayType rType)
    {
        this.cfg = cfg;
        rayType = rType;
    }
    //生物信息存储，并转换为字符串
    public virtual string ParseEntity()
    {
        // Saved as "type_id_position", the position as "(x, y, z)" with invariant, round-trip
        // numbers, which LoadEntity strips and splits on commas.
        Vector3 p = this.transform.position;
        return rayType.ToString() + "_" + cfg.id + "_" + string.Format(CultureInfo.InvariantCulture, "({0:R}, {1:R}, {2:R})", p.x, p.y, p.z);
    }
    //字符串转换为生物  创建生物
    public static Entity LoadEntity(string entityInfo, bool isCreateModel = true)
    {
        // Index 2 must be the position, so the kind name and id must contain no underscore.
        string[] infos = entityInfo.Split('_');
        // Removing the parentheses and splitting on commas turns "(1.5, 0, -2)" into 1.5, " 0" and
        // " -2"; float.Parse accepts the leading spaces.
        string[] posArr = infos[2].Replace("(", string.Empty).Replace(")", string.Empty).Split(',');
        Vector3 newPos = new Vector3(float.Parse(posArr[0], CultureInfo.InvariantCulture), float.Parse(posArr[1], CultureInfo.InvariantCulture),
                                     float.Parse(posArr[2], CultureInfo.InvariantCulture));
        Entity entity = null;
        if (infos[0] == RayType.Monster.ToString())
        {
            CfgMonsters cfgMon = ConfigMgr.Instance.GetCfgMonstersDic(Int32.Parse(infos[1]));
            entity = HerosControl.Instance.CreateModel(cfgMon.preName, newPos, RayType.Monster, cfgMon);
        }
        else if (infos[0] == RayType.Pet.ToString())
        {
            CfgSprites cfgSprite = ConfigMgr.Instance.GetcfgSprite(Int32.Parse(infos[1]));
            entity = HerosControl.Instance.CreateModel(cfgSprite.preName, newPos, RayType.Pet, cfgSprite);
        }
        else if (infos[0] == RayType.Player.ToString())
        {
            // Players are looked up in the monster config table, like monsters.
            CfgMonsters cfgPlayer = ConfigMgr.Instance.GetCfgMonstersDic(Int32.Parse(infos[1]));
            entity = HerosControl.Instance.CreateModel(cfgPlayer.preName, newPos, RayType.Player, cfgPlayer);
        }
        // A kind other than Monster, Pet or Player leaves entity null.
        return entity;
    }
    public virtual void OnTop()
    {
    }
}
