/*
 * Plain data that pairs a monster config with its list of sprite data.
 */
using System.Collections.Generic;
using UnityEngine;
public class MonsterData 
{
    public CfgMonsters cfgMonster;
    public List<SpriteData> spritesList;

}
