/*
 * Monster entity that keeps a UI name label over itself and answers a pick with a "Coming soon"
 * dialog.
 */
using UnityEngine;

//生物类  管理专用
public class Monster : Entity
{
    private GameObject nameObj;
    public Vector3 pos = new Vector3(0, 0.26f, 0);

    private void Start()
    {
        rayType = RayType.Monster;
    }

    public override void SetData(Config cfg, RayType rType)
    {
        base.SetData(cfg, rType);
        nameObj = PnlMgr.Instance.CreateMonsterName();
        this.nameObj.GetComponent<UILabel>().text = ((CfgMonsters)cfg).name;
    }

    private void Update()
    {
        // Maps the world position to screen space and back into the UI camera's world, offset by
        // pos. SetData must run first or nameObj is null.
        Vector3 vector = PlayerControl.Instance.mainCamera.WorldToScreenPoint(this.transform.position);
        nameObj.transform.position = PnlMgr.Instance.uiCamera.ScreenToWorldPoint(vector) + pos;
    }

    public override void OnTop()
    {
        PnlMgr.Instance.Open(UIPnlName.DialogUI, "Coming soon");
    }
}
