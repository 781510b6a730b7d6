/// <summary>
/// 界面层级：Dialog 显示在其它界面前面
/// </summary>
public enum UILayerEnum
{
    Default,
    Dialog,
}
