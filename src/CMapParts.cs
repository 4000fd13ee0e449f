// A part placed on a map (a door, a chest, a bridge...): its id and name, where it stands, its pieces
// and function points, and whether and how it is drawn.
using System.Collections.Generic;
using UnityEngine;

public class CMapParts : CppClass
{
	public int				parts_id;
	public string			name;
	public Vector3			position;
	public List<CMapPiece>	pieces = new List<CMapPiece>();
	public CFuncPointMngr	FuncPointMngr = new CFuncPointMngr();
	public Transform		unityNode;
	public Bounds			boundBox;

	protected bool	m_enable = true;
	protected bool	m_fade;
	protected float	m_alpha = 1f;
	protected int	m_drawOff;			// 描画しない理由のビット

	public string GetPartsID()		{ return name; }	// the id that treasures and events name the part by
	public Vector3 GetPosition()	{ return position; }
	public void SetEnable(bool flag)	{ m_enable = flag; }
	public void SetFadeFlag(bool flag)	{ m_fade = flag; }

	// shows or hides the part and its node
	public void Show(bool flag)
	{
		m_enable = flag;
		if (unityNode != null) unityNode.gameObject.SetActive(flag);
	}
	public void SetDrawOffFlag(int bit)		{ m_drawOff |= bit; }
	public void ResetDrawOffFlag(int bit)	{ m_drawOff &= ~bit; }

	// back to fully drawn
	public void ResetAlphaFade()
	{
		m_fade = false;
		m_alpha = 1f;
	}

	public CMapPiece SearchPiece(string piece_name)
	{
		foreach (CMapPiece piece in pieces) {
			if (piece.name == piece_name) return piece;
		}
		return null;
	}

	// the box round the part's renderers, for hit checks
	public void CreateBoundBox()
	{
		boundBox = new Bounds(position, Vector3.zero);
		if (unityNode == null) return;
		foreach (Renderer r in unityNode.GetComponentsInChildren<Renderer>()) {
			boundBox.Encapsulate(r.bounds);
		}
	}
}
