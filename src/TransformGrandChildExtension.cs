/*
 * Searches a transform's whole hierarchy depth-first for a descendant with the given name,
 * returning the first match or null.
 */
using UnityEngine;

public static class TransformGrandChildExtension
{
    public static Transform FindGrandChild(this Transform aParent, string aName)
    {
        // A direct child wins over any deeper match. Below that level, the whole subtree of an
        // earlier child is searched before a later child.
        var result = aParent.Find(aName);
        if (result != null)
            return result;
        foreach (Transform child in aParent)   //查找子物体
        {
            result = child.FindGrandChild(aName);   //迭代查找子物体的子物体
            if (result != null)
                return result;
        }
        return null;
    }
}
