/*
 * Wraps map objects. UnityMapObject keeps the Transform given to InitObject and that Transform's
 * parent at that moment, and SetActive switches the node's GameObject. CMapObject passes copy,
 * init and draw checks on to CMotionObject.
 */
using UnityEngine;

public abstract class UnityMapObject
{
	protected UnityMapObject()
	{
	}

	public Transform node { get; private set; }
	private Transform nodeParent;

	/// <summary>
	/// node stays null until this runs, so call it before SetActive.
	/// </summary>
	protected virtual void InitObject(Transform t)
	{
		node = t;
		nodeParent = t.parent;
	}

	public void SetActive(bool active)
	{
		var obj = node.gameObject;
		if (obj.activeSelf != active)
			obj.SetActive(active);
	}
}

public class CMapObject : CMotionObject
{
	public CMapObject()
	{
	}

    public void Copy(CMapObject obj, mgCStack stack = null)
    {
        base.Copy(obj, stack);
    }

    public void InitMapObject()
    {
        InitMotionObject();
    }

	public override void InitObject()
	{
		InitMapObject();
	}

	public bool IsDraw()
	{
		return base.PreDraw();
	}
}
