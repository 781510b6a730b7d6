/*
 * Builds one row of up to three hero previews for a selection screen: SetData instantiates each
 * configured hero's model, registers it with UIModelDisplayMgr under the hero's preName and binds
 * it to the matching UIFBXDisplaySprite. Clicks on the three slots pass the chosen config and the
 * clicked object to SelectSkinPnl.Instance, which must already be assigned.
 */
using UnityEngine;

public class SelectItem : MonoBehaviour {
    public UIFBXDisplaySprite[] items;
    private CfgHeros[] cfgHeros;
    private GameObject[] models;
    /// <summary>
    /// Row number passed in datas[0]; together with layer it spaces each row's model display along
    /// the x axis.
    /// </summary>
    private int index;
    int layer = 20;
    /// <summary>
    /// datas holds the row number followed by three hero configs, which are read from datas[1] to
    /// datas[3]. Slots 0 to 2 are written directly, so items needs at least three entries.
    /// </summary>
    public void SetData(params object[] datas) {
        index = (int)datas[0];
        cfgHeros = new CfgHeros[items.Length];
        models = new GameObject[items.Length];
        cfgHeros[0] = datas[0] == null? null : (CfgHeros)datas[1];
        cfgHeros[1] = datas[1] == null ? null : (CfgHeros)datas[2];
        cfgHeros[2] = datas[2] == null ? null : (CfgHeros)datas[3];
        
        for (var i = 0; i < cfgHeros.Length; i++) {
            if (cfgHeros[i] != null) {
                models[i] = CreateModel(cfgHeros[i],items[i].gameObject);
               // Display offset x = layer*index + i*10. For row index 4 and slot 2, this is 20*4 +
               // 2*10 = 100. The preName is the key for the display, the attached model and the
               // sprite binding.
               UIModelDisplayMgr.Instance.CreateUIModelDisplay(cfgHeros[i].preName, 304, 406, LayerMask.NameToLayer("UI_Model"), LayerMask.NameToLayer("UI_Model"),new Vector3(layer*index+i*10,0,0));
               UIModelDisplayMgr.Instance.AttachObject(cfgHeros[i].preName,cfgHeros[i].preName,models[i],new Vector3(0, -1.8f, 0));
                UIModelDisplayMgr.Instance.BindUIFBXSprite(cfgHeros[i].preName,items[i]);
                items[i].Bind(cfgHeros[i].preName);
            }
        }
        UIEventListener.Get(items[0].gameObject).onClick = OnClickSelect1;
        UIEventListener.Get(items[1].gameObject).onClick = OnClickSelect2;
        UIEventListener.Get(items[2].gameObject).onClick = OnClickSelect3;
    }
    public void OnClickSelect1(GameObject go) {
        OnClickSelect(go,0);
    }
    public void OnClickSelect2(GameObject go) {
        OnClickSelect(go,1);
    }
    public void OnClickSelect3(GameObject go) {
        OnClickSelect(go,2);
    }
    /// <summary>
    /// The index parameter is the slot, 0 to 2, and hides the row-number field of the same name.
    /// </summary>
    public void OnClickSelect(GameObject go, int index) {
        SoundMgr.Instance.PlayBtnSound();
        SelectSkinPnl.Instance.SetSelectModel(cfgHeros[index],go);
    }



    /// <summary>
    /// Removing the Animator and CharacterController leaves a static copy of the hero, with no
    /// animation or movement controller.
    /// </summary>
    GameObject CreateModel(CfgHeros hero,GameObject parentObj) {
        var model = Instantiate(ConfigMgr.Instance.GetModel(hero.preName));
        GameMgr.ChangeShader(model, new Color(180f / 255f, 180f / 255f, 180f / 255f), "Glow 11/Unity/Self-Illumin/Diffuse", "JusGameShader/Characters/CharactersTemplateWithNormal");
        if (model.GetComponent<Animator>() != null) {
            Destroy(model.GetComponent<Animator>());
        }
        if (model.GetComponent<CharacterController>() != null)
        {
            Destroy(model.GetComponent<CharacterController>());
        }
        model.name = hero.name;
        return model;
    }
}
