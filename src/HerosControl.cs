/*
 * Spawns and persists the objects placed around the hero: pets from the sprite table, and other
 * players and ad boards from the monster table. Init, given the hero, reads both tables once,
 * restores saved entities from PlayerPrefs and sets isStart. From then on, each Update adds at
 * most one entity to each of the three lists until it reaches its cap. The spawn methods and
 * RemoveModel each rewrite the whole saved string, so the lists and PlayerPrefs stay in step.
 * Spawn points are random offsets from the hero, retried to keep 20 units clear of tracked
 * entities.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 接收英雄的生命周期事件
/// 用来控制怪物的生成
/// 管理角色生成
/// </summary>
public class HerosControl : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so scripts that read it in their own Awake see null.
    /// </summary>
    public static HerosControl Instance;
    /// <summary>
    /// 是否开始刷怪
    /// </summary>
    bool isStart;
    /// <summary>
    /// 刷怪点
    /// </summary>
    GameObject hero;

    public bool IsInit;

    /// <summary>
    /// Counts attempts in one GetModelPos search; reset by the top-level call and compared with
    /// maxCount.
    /// </summary>
    int count;//防止无限计算
    /// <summary>
    /// Uniform scale given to every spawned prefab; being serialized, the Inspector value replaces
    /// this default.
    /// </summary>
    [SerializeField]
    float 怪物大小 = 10;
    /// <summary>
    /// Multiplier on the random offset. With maxDistance 50 and a spacing of 12, offsets reach ±600
    /// units on x and z; with minDistance 2 they reach ±24.
    /// </summary>
    [SerializeField]
    float 怪物出生间距 = 12;
    /// <summary>
    /// 最小距离
    /// </summary>
    float minDistance = 2;
    /// <summary>
    /// 最大距离
    /// </summary>
    float maxDistance = 50;

    /// <summary>
    /// 最大精灵数量
    /// </summary>
    int maxSprite = 30;
    /// <summary>
    /// 最大广告个数
    /// </summary>
    int maxGGP = 20;
    /// <summary>
    /// 最大其它玩家个数
    /// </summary>
    int maxOtherplay = 5;
    
    /// <summary>
    /// 其他玩家
    /// </summary>
    List<Entity> otherObjs = new List<Entity>();
    /// <summary>
    /// 广告牌
    /// </summary>
    List<Entity> ggpObjs = new List<Entity>();
    /// <summary>
    /// 精灵
    /// </summary>
    List<Entity> otsprites = new List<Entity>();



    /// <summary>
    /// Cached from ConfigMgr at the first Init. Monster index 0 is used for ad boards and the
    /// remaining entries for other players.
    /// </summary>
    List<CfgMonsters> monsters = new List<CfgMonsters>();
    List<CfgSprites> sprites = new List<CfgSprites>();

    private void Start()
    {
        Instance = this;
    }
    /// <summary>
    /// hero is replaced on every call, so later calls only move where new entities are placed;
    /// loading the tables, restoring saved data and starting spawns happen only on the first call.
    /// </summary>
    public void Init(GameObject hero)
    {
        this.hero = hero;
        if (!IsInit)
        {
            monsters = ConfigMgr.Instance.GetCfgMonsters();
            sprites = ConfigMgr.Instance.GetCfgSprites();
            #region 从本地加载精灵信息
            LoadHerosControlData();
            #endregion

            Debug.Log("其它玩家:" + otherObjs.Count + "     广告牌:" + ggpObjs.Count + "       精灵:" + otsprites.Count);
            isStart = true;
            IsInit = true;
        }
    }

    /// <summary>
    /// GetModelPos tests at most 20 positions against neighbours; the 21st is returned without a
    /// check.
    /// </summary>
    int maxCount = 20;

    #region 移除模型
    /// <summary>
    /// 移除模型
    /// </summary>
    public void RemoveModel(Entity entity)
    {
        // Removes the entity from whichever list holds it, destroys its GameObject and saves, so
        // it is not restored on the next launch. An entity in no list is still destroyed. Once a
        // list drops below its cap, Update spawns a replacement on the next frame.
        if (otherObjs.Contains(entity))
        {
            otherObjs.Remove(entity);

        }
        if (ggpObjs.Contains(entity))
        {
            ggpObjs.Remove(entity);
        }
        if (otsprites.Contains(entity))
        {
            otsprites.Remove(entity);
        }

        Destroy(entity.gameObject);
        SaveHerosControlData();
    }
    #endregion

    #region 读取存储的数据信息
    public void LoadHerosControlData()
    {
        // Saved per player name, so each PlayName has its own set; a missing key reads as an empty
        // string and leaves all three lists empty.
        string str = PlayerPrefs.GetString(PlayInfo.Instance.PlayName + "_HerosControlData");
        if (!string.IsNullOrEmpty(str))
        {
            // Entries are tab-separated, as SaveHerosControlData writes them; the trailing tab
            // left by saving produces an empty last element, which the IsNullOrEmpty check skips.
            string[] str1 = str.Split('\t');
            if (str1 != null && str1.Length > 0)
            {
                for (int i = 0; i < str1.Length; i++)
                {
                    if (!string.IsNullOrEmpty(str1[i]))
                    {
                        Entity entity = Entity.LoadEntity(str1[i], true);
                        // Lists follow the types CreateModel assigns: Monster entries are other
                        // players, Pet entries are sprites, and Player entries (monster id 1) are
                        // ad boards. Entries of any other type go into no list.
                        if (entity.rayType == RayType.Monster)//其它玩家
                        {
                            otherObjs.Add(entity);
                        }
                        else if (entity.rayType == RayType.Pet)//精灵
                        {
                            otsprites.Add(entity);
                        }
                        else if (entity.rayType == RayType.Player)//广告
                        {
                            ggpObjs.Add(entity);
                        }
                    }
                }
            }

        }
    }

    #endregion

    #region 存储数据
    public void SaveHerosControlData()
    {
        // Writes other players, then ads, then sprites, each entry followed by a tab; the order
        // does not matter on load because each entry is routed by its rayType. At the caps this is
        // 55 entries rebuilt on every save.
        string str = string.Empty;
        for (int i = 0; i < otherObjs.Count; i++)
        {
            str += otherObjs[i].ParseEntity() + "\t";
        }
        for (int i = 0; i < ggpObjs.Count; i++)
        {
            str += ggpObjs[i].ParseEntity() + "\t";
        }
        for (int i = 0; i < otsprites.Count; i++)
        {
            str += otsprites[i].ParseEntity() + "\t";
        }
        PlayerPrefs.SetString(PlayInfo.Instance.PlayName + "_HerosControlData", str);
    }
    #endregion







    #region 创建模型

    /// <summary>
    /// 创建精灵
    /// </summary>
    public void CreateSpriteModel()
    {
        Debug.Log("随机生成精灵");
        // The int overload of Random.Range excludes the max, so any index from 0 to Count-1 can be
        // picked; an empty table makes the index 0 access throw.
        CfgSprites cfg = sprites[Random.Range(0, sprites.Count)];
        otsprites.Add(CreateModel(cfg, maxDistance));
        SaveHerosControlData();
    }
    /// <summary>
    /// 创建附近精灵
    /// </summary>
    public void CreateAroundSpriteModel()
    {
        // The sprite and position are chosen right away and the effect is played there; the pet
        // itself is created 2 seconds later through GameMgr.WaitDo. The position is picked before
        // the delay, so entities spawned during those 2 seconds are not considered. With
        // minDistance 2 the position falls within a 48 by 48 square, where the 20-unit spacing is
        // hard to meet, so the search may reach its unchecked last try.
        SoundMgr.Instance.PlayLureSound();
        #region 随机生成精灵
        CfgSprites cfgSp = sprites[Random.Range(0, sprites.Count)];
        Vector3 targetPos = GetModelPos(minDistance, true);
        CreateEffectModel(targetPos);
        GameMgr.Instance.WaitDo(2, () =>
        {
            Entity entity = CreateModel(cfgSp.preName, targetPos, RayType.Pet, cfgSp);
            otsprites.Add(entity);
            SaveHerosControlData();
        });
        #endregion
    }
    /// <summary>
    /// 生产其他玩家
    /// </summary>
    public void CreateMonsterModel()
    {
        Debug.Log("随机生成其它玩家");
        // Starts at index 1 because entry 0 is used for ad boards. With a single monster entry,
        // Range(1, 1) returns 1 and the access throws.
        CfgMonsters cfg = monsters[Random.Range(1, monsters.Count)];
        otherObjs.Add(CreateModel(cfg, maxDistance));
        SaveHerosControlData();
    }
    /// <summary>
    /// 生成广告
    /// </summary>
    public void CreateGGPModel()
    {
        Debug.Log("随机生成广告");
        // Ad boards always use the first monster entry.
        ggpObjs.Add(CreateModel(monsters[0], maxDistance));
        SaveHerosControlData();
    }

    #region 生成传送特效
    private void CreateEffectModel(Vector3 pos)
    {
        // The effect is destroyed after 2 seconds, the same delay CreateAroundSpriteModel waits
        // before creating the pet.
        GameObject effect = GameObject.Instantiate(AssetsManager.LoadResource<GameObject>("Particles/shuaguai_xiaobing_"));
        effect.transform.position = pos;
        Destroy(effect, 2);
    }
    #endregion

    /// <summary>
    /// 生成模型
    /// </summary>
    /// <param name="cfg">模型配置</param>
    /// <param name="distance">生成距离</param>
    /// <returns></returns>
    Entity CreateModel(Config cfg, float distance)
    {
        string preName = string.Empty;
        RayType type = RayType.None;

        #region 判断类型
        // Sprites become Pet. A monster with id 1 becomes Player, the kind the loader files as an
        // ad board, and any other monster becomes Monster. Any other Config leaves preName empty
        // and type None.
        if (cfg is CfgSprites)
        {
            preName = ((CfgSprites)(cfg)).preName;
            type = RayType.Pet;
        }
        else if (cfg is CfgMonsters)
        {
            preName = ((CfgMonsters)cfg).preName;
            if (((CfgMonsters)cfg).id == 1)
            {
                type = RayType.Player;
            }
            else
            {
                type = RayType.Monster;
            }
        }
        #endregion

        return CreateModel(preName, GetModelPos(distance, true), type, cfg);
    }
    /// <summary>
    /// 获取模型坐标
    /// </summary>
    Vector3 GetModelPos(float distance, bool isFirst = false)
    {
        // Only the top-level call resets the counter; the retries pass false, so count keeps
        // rising toward maxCount.
        if (isFirst)
            count = 0;
        count++;
        // The float overload of Random.Range includes both ends. With distance 50, a draw of 0.5
        // gives x = 0.5 × 12 = 6 units.
        float x = Random.Range(-distance, distance) * 怪物出生间距;
        float z = Random.Range(-distance, distance) * 怪物出生间距;

        Vector3 pos = hero.transform.position + new Vector3(x, 1, z);
        if (count > maxCount)
        {
            return pos;
        }
        else
        {
            // Every tracked entity is tested, and one within 20 units starts a new try.
            List<Entity> entitys = new List<Entity>();
            entitys.AddRange(otherObjs);
            entitys.AddRange(ggpObjs);
            entitys.AddRange(otsprites);
            for (int i = 0; i < entitys.Count; i++)
            {
                if (Vector3.Distance(pos, entitys[i].transform.position) <= 20)
                {
                    return GetModelPos(distance, false);
                }
            }
        }

        return pos;
    }

    /// <summary>
    /// 创建模型
    /// </summary>
    /// <param name="name">模型名称</param>
    /// <param name="pos">模型出生坐标</param>
    /// <param name="rayType">模型类型</param>
    /// <param name="cfg">模型配置</param>
    /// <returns></returns>
    public Entity CreateModel(string name, Vector3 pos, RayType rayType, Config cfg)
    {
        // Throws when name has no loaded model, because GetModel returns null. The clone is
        // parented under this object, loses any CharacterController and is scaled by 怪物大小.
        GameObject prefab = Instantiate(ConfigMgr.Instance.GetModel(name));
        prefab.transform.position = pos;
        prefab.transform.parent = this.transform;
        if (prefab.GetComponent<CharacterController>() != null)
            Destroy(prefab.GetComponent<CharacterController>());
        prefab.transform.localScale = Vector3.one * 怪物大小;

        #region 添加附属属性
        switch (rayType)
        {
            case RayType.Pet:
                // Pets need a trigger BoxCollider. An existing one is reused and only made a
                // trigger; otherwise a 2-unit box centred 1 unit up is added, which at scale 10
                // under an unscaled parent spans 20 units.
                Pet pet = prefab.AddComponent<Pet>();
                pet.SetData(cfg, rayType);
                BoxCollider box = pet.GetComponent<BoxCollider>();
                if (pet.GetComponent<BoxCollider>() == null)
                {
                    box = pet.gameObject.AddComponent<BoxCollider>();
                    box.center = new Vector3(0, 1, 0);
                    box.size = Vector3.one * 2;
                }
                box.isTrigger = true;
                break;
            case RayType.Monster:
                Monster monster = prefab.AddComponent<Monster>();
                monster.SetData(cfg, rayType);
                break;
            case RayType.Player:
                Player player = prefab.AddComponent<Player>();
                player.SetData(cfg, rayType);
                break;
        }
        #endregion

        // For RayType.None no component is added, so this returns whatever Entity the prefab
        // already had, or null.
        return prefab.GetComponent<Entity>();
    }

    void CreatePetEffect(Entity entity)
    {
        GameObject effect = Instantiate(AssetsManager.LoadResource<GameObject>("Particles/quan2"));
        effect.transform.parent = entity.transform;
        effect.transform.localPosition = Vector3.up * 1;
        effect.transform.localScale = Vector3.one * 4;
    }
    private void Update()
    {
        // Each check adds at most one entity per frame, each with a full save. Starting from
        // empty, the 30 sprites take 30 frames, the 20 ads 20 and the 5 other players 5.
        if (!isStart)
        {
            return;
        }
        if (otsprites.Count < maxSprite)
        {
            CreateSpriteModel();
        }
        if (ggpObjs.Count < maxGGP)
        {
            CreateGGPModel();
        }
        if (otherObjs.Count < maxOtherplay)
        {
            CreateMonsterModel();
        }
    }
    #endregion
}
