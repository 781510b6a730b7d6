/*
 * Renders 3D models into textures for UI sprites. Each display type owns a root object on its own
 * layer, holding an orthographic camera that sees only that layer and draws into its own render
 * texture. The manager creates displays by type, attaches model objects to them and hands the
 * texture to sprites. Binding and unbinding count users, so the root and camera stay active while
 * a sprite is bound. Init must run before CreateUIModelDisplay, since new roots are parented under
 * the object it records.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

//右上旋转的Model
public class UIModelDisplay
{
    public GameObject root;
    public Camera camera;
    public GameObject light;

	public bool LightState { get;private set; }
	public bool isHaveLight{
		get{
			return null != light;
		}
	}
	public int go_layer;
	public int camera_depth;

    public Dictionary<string, GameObject> modelList = new Dictionary<string, GameObject>();
    /// <summary>
    /// Holds the user count as a power of two: 1 means none, one Attach makes 2, two make 4, and
    /// each Detach halves it back.
    /// </summary>
    private int attach = 1;

	public bool Attached()
	{
        return attach != 1;
	}

	public void Render()
	{
		camera.Render();
	}

	public void Attach()
	{
        attach <<= 1;
        root.SetActive(Attached());
        camera.enabled = Attached();
	}

	public void Detach()
	{
        attach >>= 1;
        root.SetActive(Attached());
		camera.enabled = Attached();
	}

    public void OpenLight()
    {
        if (isHaveLight)
        {
            light.SetActive(true);
            LightState = true;
        }
    }
    
    public void CloseLight()
    {
        if (isHaveLight)
        {
            light.SetActive(false);
            LightState = false;
        }
    }


	/// <summary>
	/// Destroying the root also removes the display camera created under it; its render texture
	/// is destroyed apart.
	/// </summary>
	public void Clear()
	{
		foreach(var model in modelList)
		{
			UnityEngine.Object.Destroy(model.Value);
		}
		UnityEngine.Object.Destroy(camera.targetTexture);
		UnityEngine.Object.Destroy(root);
		modelList.Clear();
	}
}

public class UIModelDisplayMgr : MonoBehaviour {
	
	private static UIModelDisplayMgr _instance;
	public static UIModelDisplayMgr Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new GameObject("UI_ModelDisplay").AddComponent<UIModelDisplayMgr>();
			}
			return _instance;
		}
	}

	private GameObject uiModelRoot;
	
	/// <summary>
	/// Keyed by display type; each type is created once, and later calls look it up here.
	/// </summary>
	private Dictionary<string, UIModelDisplay> uiModelList = new Dictionary<string,UIModelDisplay>();
	
	public void Init()
	{
        uiModelRoot = gameObject;
        DontDestroyOnLoad(this);
	}

	public bool BindUIFBXSprite(string type, UIFBXDisplaySprite sp)
	{
        if (uiModelList.ContainsKey(type))
        {
            sp.mainTexture_ = uiModelList[type].camera.targetTexture;
            uiModelList[type].Attach();
            return true;
        }
		return false;
	}
	
	public void UnbindUIFBXSprite(string type)
	{
		// The type must already exist; an unknown key throws from the dictionary indexer.
		uiModelList[type].Detach();
	}
	
	public void SetUIModelDisplay(string type, bool active)
	{
        if (uiModelList.ContainsKey(type) && uiModelList[type].Attached())
        {
            uiModelList[type].root.SetActive(active);
        }
	}

    /// <summary>
    /// 设置摄像机的fieldofview
    /// </summary>
    /// <param name="type"></param>
    /// <param name="fCameraFOV"></param>
    public void SetUIModelCameraFOV(string type, float fCameraFOV)
    {
        if (!uiModelList.ContainsKey(type))
        {
            return;
        }
        UIModelDisplay data = uiModelList[type];
        if (data != null)
        {
            data.camera.fieldOfView = fCameraFOV;
        }
    }

    public void AttachObject(string type, string id, GameObject obj, Vector3 pos)
    {
        // Moving the object onto the root's layer is what lets the display camera see it, since
        // the camera's culling mask is that single layer.
        NGUITools.SetLayer(obj, uiModelList[type].root.layer);

        obj.transform.parent = uiModelList[type].root.transform;
        obj.transform.localPosition = pos;
        obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        if (uiModelList[type].modelList.ContainsKey(id))
        {
            // An object already stored under the id is replaced in the map, not destroyed.
            uiModelList[type].modelList[id] = obj;
        }
        else
        {
            uiModelList[type].modelList.Add(id, obj);
        }
    }
	
	public void CreateUIModelDisplay(string type, int width, int height, int layer, int depth, Vector3 pos)
	{
        if (uiModelList.ContainsKey(type))return;
        UIModelDisplay model = new UIModelDisplay();
		model.root = new GameObject(string.Format("ModelDisplay_{0}", type));
        model.root.transform.parent = uiModelRoot.transform;
        model.root.transform.position = pos;
        model.root.layer = layer;

		GameObject cameraObj = new GameObject("Camera");
		cameraObj.transform.parent = model.root.transform;
        cameraObj.layer = layer;

        model.camera = cameraObj.AddComponent<Camera>();
        model.camera.clearFlags = CameraClearFlags.Color;
		model.camera.backgroundColor = new Color(0,0,0,0);
        model.camera.cullingMask = 1 << layer;
        model.camera.orthographic = true;
        model.camera.orthographicSize = 2;
        model.camera.depth = depth;
		model.camera.farClipPlane = 10;
        model.camera.useOcclusionCulling = false;
		model.go_layer = layer;
	    model.camera_depth = depth;
        // Each display gets its own texture with a 16-bit depth buffer, and the transparent clear
        // colour leaves everything around the model see-through.
        model.camera.targetTexture = new RenderTexture(width, height, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
		// The camera stays off until the first Attach turns it on.
		model.camera.enabled = false;
        // Placed 5 units along local z and turned 180 degrees, the camera faces back toward the
        // root's origin. Orthographic size 2 shows 4 units vertically, and the far plane of 10
        // reaches 5 units past the origin.
        model.camera.transform.localPosition = new Vector3(0, 0, 5);
        model.camera.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        
		uiModelList.Add(type, model);
	}
	
	public void Clear()
	{
		foreach(var item in uiModelList)
		{
			item.Value.Clear();
		}
		uiModelList.Clear();
	}
}
