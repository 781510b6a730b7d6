/*
 * A UITexture that draws the mainTexture_ field. It is bound by type name through
 * UIModelDisplayMgr. UnBind releases the binding and clears the texture, and RefreshDrawCall
 * toggles the object off and on to redraw.
 */
using UnityEngine;


[ExecuteInEditMode]

public class UIFBXDisplaySprite : UITexture
{
    public Texture mainTexture_;
    private string typeName = "";

    public override Texture mainTexture
    {
        get { return mainTexture_; }
    }

    public bool Bind(string t)
    {
        typeName = t;
        return UIModelDisplayMgr.Instance.BindUIFBXSprite(typeName, this);
    }

    public void UnBind()
    {
        UIModelDisplayMgr.Instance.UnbindUIFBXSprite(typeName);
        mainTexture_ = null;
        typeName = "";
    }

    public void RefreshDrawCall()
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}
