/*
 * Keeps the renderers under this object, inactive ones included, drawn in step with an NGUI
 * widget. Every LateUpdate, each collected shared material takes the renderQueue of the widget's
 * current draw call. Materials are gathered once, in Awake.
 */
using UnityEngine;

using System.Collections.Generic;

public class UIEffect : MonoBehaviour {

    [SerializeField]
    private UIWidget uiWid;

    private List<Material> matList;

    private void Awake()
    {
        Init();
        SetRenderQueue();
    }

    void Init()
    {
        Renderer[] trens = gameObject.GetComponentsInChildren<Renderer>(true);

        matList = new List<Material>();

        for(int i = 0; i < trens.Length; i++)
        {
            if (trens[i].sharedMaterial != null)
                matList.Add(trens[i].sharedMaterial);
        }
    }

    private void LateUpdate()
    {
        SetRenderQueue();
    }

    //关于UI的RenderQueue处理规则：每有1个drawcall（由两个或两个以上的UI面片进行合并cull而产生的出来的受限mesh），RenderQueue就会增加1.
    void SetRenderQueue()
    {
        if (uiWid != null && uiWid.drawCall != null)
        {
            int renderQueue = uiWid.drawCall.renderQueue;

            for (int i = 0; i < matList.Count; i++)
            {
                // Shared materials are changed, so every other renderer using them gets the same
                // queue.
                matList[i].renderQueue = renderQueue;
            }
        }
    }
}
