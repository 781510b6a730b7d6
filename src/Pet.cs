/*
 * Pet entity that opens the collect panel for itself when picked within 40 units of the player's
 * follow target, and otherwise shows "Too far".
 */
using UnityEngine;

public class Pet : Entity
{
    private void Start()
    {
        rayType = RayType.Pet;
    }

    public override void OnTop()
    {
        if (Vector3.Distance(this.transform.position, PlayerControl.Instance.follow.transform.position) > 40)
        {
            PnlMgr.Instance.Open(UIPnlName.DialogUI, "Too far");
        }
        else
        {
            PnlMgr.Instance.Close(UIPnlName.MainUI.ToString(), false);
            PnlMgr.Instance.Open(UIPnlName.CollectUI, this);
        }
    }
}
