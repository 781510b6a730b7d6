namespace MalbersAnimations
{
    /// <summary>
    /// One entry of MaterialChanger's list.
    /// </summary>
    [System.Serializable]
    public class MaterialItem
    {
    }
}
