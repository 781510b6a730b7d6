/*
 * Base for every UI panel: Open and Close just toggle the GameObject, and subclasses override the
 * name, data and lifecycle hooks.
 */
using UnityEngine;

public class Pnl : MonoBehaviour
{
	public UILayerEnum layer = UILayerEnum.Default;

	public virtual string GetPnlName ()
	{
		return string.Empty;
	}

	public virtual void Start ()
	{
	}

	public virtual void SetData (params object[] data)
	{
	}

	public virtual void Open ()
	{
		this.gameObject.SetActive (true);
	}

	public virtual void Close ()
	{
		this.gameObject.SetActive (false);
	}
}
