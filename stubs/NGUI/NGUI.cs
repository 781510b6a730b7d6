// Stand-in for the NGUI UI toolkit (global namespace, as NGUI is): widgets, labels, sprites,
// textures, inputs, buttons, panels, scroll views, grids, event listeners, tweens and NGUITools.
// Nothing is drawn; a click comes from the host through UICamera.Click.
using System;
using UnityEngine;

public class UIDrawCall
{
    public int renderQueue;
}

public class UIWidget : MonoBehaviour
{
    public int depth;
    /// <summary>The draw call NGUI batches this widget into; its queue follows the widget's depth
    /// from the panels' starting queue 3000.</summary>
    [NonSerialized]
    public UIDrawCall drawCall;

    void OnEnable()
    {
        drawCall = new UIDrawCall();
        LateUpdate();
    }

    void LateUpdate() { drawCall.renderQueue = 3000 + depth; }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UITexture : UIWidget
{
    Texture texture;

    public virtual Texture mainTexture { get { return texture; } set { texture = value; } }
}

public class UIInput : MonoBehaviour
{
    /// <summary>The label that shows what was typed.</summary>
    public UILabel label;
    string current = "";

    public string value
    {
        get { return current; }
        set
        {
            current = value;
            if (label != null)
                label.text = value;
        }
    }

    public string text { get { return value; } set { this.value = value; } }
}

public class UIButton : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
    public int depth;
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>Moves the content up by delta (0 leaves it where it is).</summary>
    public void Scroll(float delta) { transform.localPosition += new Vector3(0, delta, 0); }
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200;
    public bool repositionNow;

    /// <summary>Lays the active children out in a column, one cell apart, on the next Update.</summary>
    void Update()
    {
        if (!repositionNow)
            return;
        repositionNow = false;
        int row = 0;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf)
                child.localPosition = new Vector3(0, -cellHeight * row++, 0);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public static class UICamera
{
    /// <summary>A tap on a widget, as NGUI's UICamera sends it: its listener's onClick runs when
    /// the widget is active in the hierarchy.</summary>
    public static bool Click(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (!go.activeInHierarchy || listener == null || listener.onClick == null)
            return false;
        listener.onClick(go);
        return true;
    }
}

/// <summary>Moves a value from `from` to `to` over duration seconds after delay, then stops.</summary>
public abstract class UITweener<T> : MonoBehaviour
{
    public T from;
    public T to;
    public float duration = 1;
    public float delay;
    float elapsed;

    protected abstract void Apply(T a, T b, float factor);

    public void PlayForward() { enabled = true; }

    public void ResetToBeginning()
    {
        elapsed = 0;
        Apply(from, to, 0);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float factor = duration <= 0 ? 1 : Mathf.Clamp((elapsed - delay) / duration, 0, 1);
        if (elapsed < delay)
            return;
        Apply(from, to, factor);
        if (factor >= 1)
            enabled = false;
    }
}

public class TweenPosition : UITweener<Vector3>
{
    protected override void Apply(Vector3 a, Vector3 b, float factor) { transform.localPosition = Vector3.Lerp(a, b, factor); }
}

public class TweenScale : UITweener<Vector3>
{
    protected override void Apply(Vector3 a, Vector3 b, float factor) { transform.localScale = Vector3.Lerp(a, b, factor); }
}

public static class NGUITools
{
    /// <summary>The stand-in loudspeaker prints the clip's name.</summary>
    public static void PlaySound(AudioClip clip) { Console.WriteLine("Sound: " + clip.name); }

    public static void SetLayer(GameObject go, int layer)
    {
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            t.gameObject.layer = layer;
    }
}
