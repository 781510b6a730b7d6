/*
 * Player entity that, when picked within 40 units of the follow target, shows an Appodeal rewarded
 * video if one is loaded and grants one lure.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

//玩家类
public class Player : Entity
{
	public void Start ()
    {
        rayType = RayType.Player;
        Debug.Log("Start AD");
    }
	public override void OnTop()
    {
        if (Vector3.Distance(this.transform.position, PlayerControl.Instance.follow.transform.position) > 40)
        {
            PnlMgr.Instance.Open(UIPnlName.DialogUI, "Too far");
        }
        else
        {
            if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
            {
                Appodeal.show(Appodeal.REWARDED_VIDEO);
                PlayInfo.Instance.Addlure(1);
                PnlMgr.Instance.Open(UIPnlName.DialogUI, "Lure + 1");
            }
            else
            {
                PnlMgr.Instance.Open(UIPnlName.DialogUI, "Empty Lure Box");
            }
            // The model is removed whether or not a video was loaded, so each such entity can be
            // picked only once.
            HerosControl.Instance.RemoveModel(this);
        }
    }
}
