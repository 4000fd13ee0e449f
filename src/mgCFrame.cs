// Frame (node) of an mg model: wraps the Unity transform of the node; searches child frames by name and gives world positions and matrices.
using UnityEngine;

public class mgCFrame : CppClass
{
	public Transform	unityNode;		// このフレームの Unity ノード

	public mgCFrame()
	{
	}

	public virtual MG_CLASS_ID Iam()
	{
		return default(MG_CLASS_ID);
	}

	public virtual bool Interface(MG_CLASS_ID id)
	{
		return false;
	}

	public virtual void InitFrame()
	{
		unityNode = null;
	}

	// 名前で子孫のフレームを探す
	public mgCFrame SearchFrame(string name)
	{
		if (unityNode == null) {
			return null;
		}
		Transform t = SearchNode(unityNode, name);
		if (t == null) {
			return null;
		}
		mgCFrame frame = new mgCFrame();
		frame.unityNode = t;
		return frame;
	}

	static Transform SearchNode(Transform node, string name)
	{
		if (node.name == name) {
			return node;
		}
		for (int i = 0; i < node.childCount; i++) {
			Transform t = SearchNode(node.GetChild(i), name);
			if (t != null) {
				return t;
			}
		}
		return null;
	}

	// ローカル座標 pos のワールド座標
	public void GetWorldPosition(out Vector3 v, Vector3 pos)
	{
		v = (unityNode != null) ? unityNode.TransformPoint(pos) : pos;
	}

	// フレーム原点のワールド座標
	public void GetWorldPosition0(out Vector3 v)
	{
		v = (unityNode != null) ? unityNode.position : Vector3.zero;
	}

	// ローカル→ワールド行列
	public void GetLWMatrix(out Matrix4x4 m)
	{
		m = (unityNode != null) ? unityNode.localToWorldMatrix : Matrix4x4.identity;
	}

	// ラジアンで回転を設定
	public void SetRotation(float x, float y, float z)
	{
		if (unityNode != null) {
			unityNode.localEulerAngles = new Vector3(x, y, z) * Mathf.Rad2Deg;
		}
	}
}
