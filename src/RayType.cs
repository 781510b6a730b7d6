/// <summary>
/// 射线点中的物体类型：Monster 其它玩家，Pet 精灵，Player 广告
/// </summary>
public enum RayType
{
    None,
    Monster,
    Pet,
    Player,
}
