/*
 * Shows a team of sprites in fixed slots. SetData takes a SpriteData list and a caught state, and
 * only state 1 fills the slots. Slot i shows the sprite whose battle value is i + 1, or the
 * anita_hui sprite with empty labels when none matches.
 */
using UnityEngine;
using System.Collections.Generic;
public class TeamItem : MonoBehaviour {
    [HelpAttribute("图标")]
    [SerializeField]
    private UISprite[] icon;
    [HelpAttribute("名字")]
    [SerializeField]
    UILabel[] mName;
    [HelpAttribute("等级")]
    [SerializeField]
    UILabel[] mLevel;

    List<SpriteData> spriteDatas;
    int caughtState;//抓中状态
    public void SetData(params object[] datas) {
        spriteDatas = (List<SpriteData>)datas[0];
        caughtState = (int)datas[1];
        if (caughtState == 1)
            SetBattleData();
    }


    void SetBattleData() {
        // icon sets the slot count, so mName and mLevel need at least as many entries.
        for (int i = 0; i < icon.Length;i++) {
            var data = GetSpriteDataToBattle(i+1);
            if (data != null)
            {
                icon[i].spriteName = data.cfgSprite.icon;
                mLevel[i].text = data.level.ToString();
                mName[i].text = data.cfgSprite.name;
            }
            else {
                icon[i].spriteName = "anita_hui";
                mLevel[i].text = string.Empty;
                mName[i].text = string.Empty;
            }
        }
    }

    SpriteData GetSpriteDataToBattle(int battle) {
        if (spriteDatas != null && spriteDatas.Count > 0)
        {
            for (int i = 0; i < spriteDatas.Count; i++)
            {
                // If two entries share a battle number, the first match wins.
                if (spriteDatas[i].battle == battle)
                    return spriteDatas[i];
            }
        }

        return null;
    }

    public void OnClickPlay(GameObject go) {
    }
}
