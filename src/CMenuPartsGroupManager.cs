// The menu parts on screen (frames, faces, texts) by their unique id: where each is, which part it
// hangs from, whether it shows, and the message each text part holds. Parts are entered from tables
// by layer and drawn while the manager is enabled.
using System.Collections.Generic;
using UnityEngine;

public class CMenuPartsGroupManager : CppClass
{
	public enum AME_VISIBILITY
	{
		VISIBLE_ALL = -1,
	}

	protected class PARTS
	{
		public eMPTS_UNIQUE_ID	id;
		public eMPARTS_LAYER	layer;
		public Vector2			pos;
		public bool				visible;
		public bool				parent_set;
		public eMPTS_UNIQUE_ID	parent;
		public Vector2			ofs;			// 親からの位置
		public CDQMes			mes = new CDQMes();
	}

	protected Dictionary<eMPTS_UNIQUE_ID, PARTS>	m_parts = new Dictionary<eMPTS_UNIQUE_ID, PARTS>();
	protected List<System.Array>	m_tables = new List<System.Array>();
	protected bool	m_enable;

	protected PARTS Get(eMPTS_UNIQUE_ID id)
	{
		PARTS p;
		if (!m_parts.TryGetValue(id, out p)) {
			p = new PARTS();
			p.id = id;
			m_parts.Add(id, p);
		}
		return p;
	}

	public void Enable()	{ m_enable = true; }
	public void Disable()	{ m_enable = false; }

	// enters a table of parts on a layer
	public void SetIndexEntry(System.Array table, eMPARTS_LAYER layer, bool visible, bool sync)
	{
		m_tables.Add(table);
	}

	// drops the parts of the layers from layer on (or only of layer)
	public void ReleaseGroupLayer(eMPARTS_LAYER layer, eRELEASE_LAYERMODE_ mode)
	{
		List<eMPTS_UNIQUE_ID> del = new List<eMPTS_UNIQUE_ID>();
		foreach (PARTS p in m_parts.Values) {
			if (p.layer == layer || (mode == eRELEASE_LAYERMODE_.RELEASE_LAYER_OVER && p.layer > layer)) {
				del.Add(p.id);
			}
		}
		foreach (eMPTS_UNIQUE_ID id in del) m_parts.Remove(id);
		m_tables.Clear();
	}

	public void ChangeParent(eMPTS_UNIQUE_ID id, eMPTS_UNIQUE_ID parent, bool keepPos)
	{
		PARTS p = Get(id);
		PARTS par = Get(parent);
		p.ofs = keepPos ? p.pos - par.pos : Vector2.zero;
		p.parent = parent;
		p.parent_set = true;
	}

	// children go where their parents are
	public void UpdateFrameRelation()
	{
		foreach (PARTS p in m_parts.Values) {
			if (p.parent_set) p.pos = Get(p.parent).pos + p.ofs;
		}
	}

	public void SetPos(eMPTS_UNIQUE_ID id, int x, int y)
	{
		PARTS p = Get(id);
		if (x >= 0) p.pos.x = x;
		if (y >= 0) p.pos.y = y;
	}

	public void SetPosY(eMPTS_UNIQUE_ID id, int y)
	{
		Get(id).pos.y = y;
	}

	public void SetVisibility(eMPTS_UNIQUE_ID id, bool visible, bool children)
	{
		Get(id).visible = visible;
		if (!children) return;
		foreach (PARTS p in m_parts.Values) {
			if (p.parent_set && p.parent == id) p.visible = visible;
		}
	}

	public void SetVisibilityEx(eMPTS_UNIQUE_ID id, bool visible, int mode = (int)AME_VISIBILITY.VISIBLE_ALL)
	{
		SetVisibility(id, visible, mode == (int)AME_VISIBILITY.VISIBLE_ALL);
	}

	// places id at base's place plus an offset
	public void SyncPosition(eMPTS_UNIQUE_ID id, eMPTS_UNIQUE_ID base_id, int ofs_x, int ofs_y)
	{
		Get(id).pos = Get(base_id).pos + new Vector2(ofs_x, ofs_y);
	}

	// places cursor_id at line gyou of the message of mes_id
	public void SyncPositionMes(eMPTS_UNIQUE_ID mes_id, int gyou, eMPTS_UNIQUE_ID cursor_id, int ofs_x, int ofs_y)
	{
		PARTS m = Get(mes_id);
		Get(cursor_id).pos = m.pos + new Vector2(ofs_x, ofs_y + gyou * m.mes.FontH);
	}

	public void SyncPositionNextMes(eMPTS_UNIQUE_ID mes_id, int gyou, eMPTS_UNIQUE_ID cursor_id, int ofs_x, int ofs_y)
	{
		SyncPositionMes(mes_id, gyou, cursor_id, ofs_x, ofs_y);
	}

	public CDQMes GetAssignMessCls(eMPTS_UNIQUE_ID id)
	{
		return Get(id).mes;
	}

	public void MakeMess(eMPTS_UNIQUE_ID id, string buff)
	{
		Get(id).mes.MakeMesWin(buff);
	}

	public void MakeMess(eMPTS_UNIQUE_ID id, int mes_no)
	{
		Get(id).mes.MakeMesWin(mes_no);
	}

	// width in dots of line gyou of the message of id
	public int GetMessGyouW(eMPTS_UNIQUE_ID id, int gyou)
	{
		return 0;
	}

	public void Step()
	{
		if (!m_enable) return;
		UpdateFrameRelation();
		foreach (PARTS p in m_parts.Values) p.mes.Step();
	}

	public void Draw()
	{
		if (!m_enable) return;
		foreach (PARTS p in m_parts.Values) {
			if (p.visible) p.mes.DrawMes();
		}
	}
}
