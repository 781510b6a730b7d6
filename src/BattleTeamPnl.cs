/*
 * Opens the battle team panel by loading the TeamItem prefab, placing one item for the current
 * battle team under battleTeamObj, then splitting the remaining sprites into groups of three, each
 * shown by its own item under caughtObj. It also fills the caught count label. The grid reposition
 * is run after a half-second delay, and Close cancels that pending action before the base close.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class BattleTeamPnl : Pnl {
    [SerializeField]
    GameObject battleTeamObj;
    [SerializeField]
    GameObject caughtObj;
    [SerializeField]
    UILabel caughtlable;
    [SerializeField]
    GameObject notCaughtObj;

    GameObject battleItemObj;

    Coroutine waitDo;
    public override string GetPnlName()
    {
        return UIPnlName.BattleTeamUI.ToString();
    }

    public override void Open()
    {
        base.Open();
        battleItemObj = AssetsManager.LoadResource<GameObject>("UI/TeamItem");
        GameObject battleItem = Instantiate(battleItemObj);
        battleItem.transform.parent = battleTeamObj.transform;
        battleItem.transform.localPosition = Vector3.zero;
        TeamItem t = battleItem.GetComponent<TeamItem>();
        // The second array element is 1 here and 2 for the caught items below, so SetData gets the
        // same list shape in both cases.
        t.SetData(new object[] { PlayInfo.Instance.GetBattleTeamSpriteDatas(true), 1 });


        List<SpriteData> nonTeamItems = PlayInfo.Instance.GetBattleTeamSpriteDatas(false);
        if (nonTeamItems != null && nonTeamItems.Count > 0)
        {
            for (int i = 0; i < nonTeamItems.Count;i+=3)
            {
                battleItem = Instantiate(battleItemObj);
                battleItem.transform.parent = caughtObj.transform;
                battleItem.transform.localPosition = Vector3.zero;
                TeamItem t2 = battleItem.GetComponent<TeamItem>();
                // Math.Min keeps the last range inside the list, so with 7 sprites i is 0, 3 and 6
                // and the groups hold 3, 3 and 1.
                t2.SetData(new object[] {nonTeamItems.GetRange(i, Math.Min(3, nonTeamItems.Count - i)), 2 });
            }
            // The handle is kept so Close can stop the delayed reposition.
            waitDo = GameMgr.Instance.WaitDo(0.5f, () => { caughtObj.GetComponent<UIGrid>().repositionNow = true; });
        }
        caughtlable.text = string.Format("Caught:{0}/{1}" ,PlayInfo.Instance.numsprites,PlayInfo.Instance.maxSprites);
    }
    public override void Close()
    {
        if (waitDo != null)
            GameMgr.Instance.StopWaitDo(waitDo);
        waitDo = null;
        base.Close();
    }
}
