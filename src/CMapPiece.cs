// One named piece (mesh node) of a map part, standing on a Unity node.
using UnityEngine;

public class CMapPiece : CppClass
{
	public string		name;
	public Transform	unityNode;

	public void Show(bool flag)
	{
		if (unityNode != null) unityNode.gameObject.SetActive(flag);
	}
}
