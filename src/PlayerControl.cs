/*
 * Spawns the player's character model under the moving avatar and turns one-finger horizontal
 * drags into rotation of this object. Init builds the model, replacing any previous one, and
 * passes it to HerosControl. The model becomes the avatar figure, the orbit gesture target and the
 * parent of the pointer box, and a particle effect on it is revealed after a delay. Each frame, a
 * click on a collider in the Player layer calls OnTop on its Entity.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 玩家控制
/// </summary>
public class PlayerControl : MonoBehaviour {

	public static PlayerControl Instance;
	[SerializeField] MoveAvatar moveAvatar;
	[SerializeField] TwoXOrbitGesture twoXOG;
	[SerializeField] public Camera mainCamera;
	Vector3 goal;
	bool isStart;
	public Follow follow;

	float horizontalSpeed = 1;
	// Use this for initialization
	void Start () 
	{
		Instance = this;
		isStart = false;
	}

	public void Init()
	{
		GameObject model = CreateModel();

		HerosControl.Instance.Init(model);

		isStart = true;
	}

	GameObject CreateModel()
	{
		// follow lives on the previously spawned model, so destroying its GameObject removes the
		// old model before the new one is made.
		if(follow != null)
			Destroy(follow.gameObject);

        GameObject model = Instantiate(ConfigMgr.Instance.GetModel(PlayInfo.Instance.modelName));
		model.transform.parent = moveAvatar.transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localScale = Vector3.one * 10;
		model.name = PlayInfo.Instance.modelName;
		follow = model.AddComponent<Follow>();
		follow.TargetObj = moveAvatar.transform;
		
		GameObject effectObj = Instantiate(AssetsManager.LoadResource<GameObject>("Particles/quan1"));
		effectObj.transform.parent = model.transform;
		effectObj.transform.localPosition=Vector3.up*0;
		effectObj.transform.localScale=Vector3.one*30;
		effectObj.SetActive(false);

		moveAvatar.avatarFigure = model;
		twoXOG.target = model.transform;

        GameMgr.Instance.WaitDo(3, () => 
        {
			effectObj.SetActive(true);
		});

		PointerBox.Instance.transform .parent = model.transform;

		return model;
	}

	void Update ()
	{


		if (Input.touchCount == 1)
		{ 
		
			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Moved)
			{

					// Rotation is in degrees per pixel of horizontal finger motion: with speed 1,
					// a 12-pixel drag turns the object 12 degrees around world up.
					float rotate = horizontalSpeed * touch.deltaPosition.x;

					transform.Rotate (0, rotate , 0, Space.World);
				
				
			}
		}

		Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Player")))
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        GameObject obj = hit.collider.gameObject;
                        if (obj != null)
                        {
                            var entity = obj.GetComponent<Entity>();
                            entity.OnTop();
                        }
                    }
                }
    }
}
