/*
 * Player profile panel: SetData fills in the saved name, the hero's cup value and the sprite
 * count. It also rebuilds a rotatable 3D preview of PlayInfo's hero, which must be set. Both
 * buttons save the label's name to PlayInfo before leaving, to the hero selection panel or to the
 * main screen.
 */
using UnityEngine;

public class SkinInfoPnl : Pnl
{
    public GameObject exitBtn;
    public UILabel name;
    public UIInput edit;
    public UILabel gold;
    public GameObject skinBtn;
    public UILabel spritetxt;
    #region 皮肤信息
    public GameObject mbj;
    GameObject modelObj;

    #endregion


    public override string GetPnlName()
    {
        return UIPnlName.SkinInfoUI.ToString();
    }

    public override void Open()
    {
        base.Open();
        UIEventListener.Get(exitBtn.gameObject).onClick = OnClickExitBtn;
        UIEventListener.Get(skinBtn.gameObject).onClick = OnClickSkin;
    }

    void OnClickSkin(GameObject obj)
    {
        SoundMgr.Instance.PlayBtnSound();
        SaveInfo();
        PnlMgr.Instance.Open(UIPnlName.SelectSkinUI);
        Close();
    }

    void SaveInfo() {
        // The name comes from the name label, not from edit.value. The field named name hides the
        // inherited object name, so name.text is the label's text.
        PlayInfo.Instance.PlayName = name.text;
        PlayInfo.Instance.SaveInfo();
    }

    void OnClickExitBtn(GameObject obj)
    {
        SoundMgr.Instance.PlayBtnSound();
        SaveInfo();
        GameMgr.Instance.OpenMain(GetPnlName());
    }

    public override void SetData(params object[] data) {
        edit.value = PlayInfo.Instance.PlayName;
        name.text = PlayInfo.Instance.PlayName;
        gold.text = PlayInfo.Instance.heros.cup.ToString();
        spritetxt.text = PlayInfo.Instance.numsprites +"/" +PlayInfo.Instance.maxSprites;
        // The previous preview is destroyed first, so repeated SetData calls keep a single model
        // under mbj.
        if (modelObj != null)
        {
            Destroy(modelObj);
        }
        CreateModel(PlayInfo.Instance.heros, mbj);
    }
    void CreateModel(CfgHeros hero, GameObject parentObj)
    {

        modelObj = Instantiate(ConfigMgr.Instance.GetModel(hero.preName));
        GameMgr.ChangeShader(modelObj ,new Color(103f / 255f, 103f / 255f, 103f / 255f),"Glow 11/Unity/Self-Illumin/Diffuse", "JusGameShader/Characters/CharactersTemplateWithNormal");
        modelObj.transform.parent = parentObj.transform;
        modelObj.transform.localPosition = new Vector3(0,0,-500);
        modelObj.transform.localScale = Vector3.one * 300f;
        modelObj.transform.rotation = Quaternion.Euler(0, hero.angle, 0);
        if (modelObj.GetComponent<Animator>() != null)
        {
            Destroy(modelObj.GetComponent<Animator>());
        }
        if (modelObj.GetComponent<CharacterController>() != null)
        {
            Destroy(modelObj.GetComponent<CharacterController>());
        }
        // Every child is moved to the UI layer as well, because a layer set on the root does not
        // apply to its children. GetComponentsInChildren also returns the root itself.
        modelObj.layer = LayerMask.NameToLayer("UI");
        var ts = modelObj.GetComponentsInChildren<Transform>();
        foreach (var item in ts)
        {
            item.gameObject.layer = LayerMask.NameToLayer("UI");
        }
        modelObj.AddComponent<SpinWithMouse>();
        modelObj.name = hero.name;
    }
}
