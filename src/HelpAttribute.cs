/// <summary>
/// 编辑器里字段的说明
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class HelpAttribute : System.Attribute
{
    /// <summary>
    /// Description text passed to the constructor.
    /// </summary>
    public string text;

    public HelpAttribute(string text)
    {
        this.text = text;
    }
}
