/// <summary>
/// 界面名称：每个名称对应 Resources/UI 下同名的预制体
/// </summary>
public enum UIPnlName
{
    /// <summary>
    /// Host's open command parses these names by exact spelling, so renaming one changes that
    /// command.
    /// </summary>
    LoadingUI,
    ReNameUI,
    SelectSkinUI,
    MainUI,
    DialogUI,
    SkinInfoUI,
    ShopUI,
    GoldShopUI,
    OtherShopUI,
    CollectUI,
    CongratsUI,
    BattleTeamUI,
    SpritInfoUI,
}
