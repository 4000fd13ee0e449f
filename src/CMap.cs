// One map of a scene: its data and config files, the parts placed on it and their function points,
// its light and the time of day that drives the light, and the Unity map built from it.
using System.Collections.Generic;
using UnityEngine;

public class CMap : CppClass
{
	// the map's own settings (map info file)
	public class CMapInfo
	{
		public Vector3	chara_pos;			// キャラ初期位置
		public float	north;				// 北の向き
		public bool		sky_flag;			// 空を描くか
		public float	sky_height;			// 空の高さ
		public int		sky_type;			// 空の種類
		public CMapLightingInfo	light = new CMapLightingInfo();	// the map's light
		public List<CFuncPoint>	func_point = new List<CFuncPoint>();	// the map's function points (kind NOT: the reserve)

		public void Initialize()
		{
			light = new CMapLightingInfo();
			func_point = new List<CFuncPoint>();
			chara_pos = Vector3.zero;
			north = 0f;
			sky_flag = false;
			sky_height = 0f;
			sky_type = 0;
		}

		public void LoadMapInfo(BytePtr p, int size)
		{
			Initialize();
			if (p.isNull || size < 24) return;
			chara_pos	= p.GetVector3();
			north		= p.GetFloat();
			sky_flag	= p.GetInt32() != 0;
			sky_height	= p.GetFloat();
			// the light follows, CMapLightingInfo's fields in order (a file of 24 bytes has none)
			if (size < 24 + 212) return;
			light.bg_color	= p.GetVector4();
			light.bg_color2	= p.GetVector4();
			for (int i = 0; i < light.dirlight.Length; i++) {
				light.dirlight[i] = new DirLight(p.GetVector3(), p.GetVector4());
			}
			light.ambient	= p.GetVector4();
			light.env_col	= p.GetVector4();
			light.fog_flag	= p.GetInt32() != 0;
			light.fog_param.fog_near	= p.GetFloat();
			light.fog_param.fog_far		= p.GetFloat();
			light.fog_param.fogcolor	= p.GetVector4();
			light.fog_param.fog_min		= p.GetFloat();
			light.fog_param.fog_max		= p.GetFloat();
			// then the function points: a count, and each its kind, position, rotation, scale and name (32 bytes)
			if (size < 24 + 212 + 4) return;
			for (int n = p.GetInt32(); 0 < n; n--) {
				CFuncPoint fp = new CFuncPoint();
				fp.Initialize();
				fp.type = (FP_TYPE)p.GetInt32();
				fp.SetPosition(p.GetVector3());
				Vector3 rot = p.GetVector3(), scale = p.GetVector3();
				fp.SetRotation(rot.x, rot.y, rot.z);
				fp.SetScale(scale.x, scale.y, scale.z);
				fp.name = p.GetString(32);
				func_point.Add(fp);
			}
		}
	}

	public const int TIME_BAND_NUM = 12;

	public CMapInfo				MapInfo = new CMapInfo();
	public CFuncPointMngr		FuncPointMngr = new CFuncPointMngr();
	public iUnityMap			unityMap;

	protected BytePtr			m_mapFile;
	protected int				m_mapSize;
	protected BytePtr			m_cfgFile;
	protected int				m_cfgSize;
	protected List<CMapParts>	m_parts = new List<CMapParts>();
	protected CMapParts[]		m_partsTable = new CMapParts[0];
	protected int				m_activeLight;
	protected float				m_time = 12f;			// 時刻 (0..24)
	protected bool				m_timeEnable;
	protected bool				m_enable;
	protected bool				m_created;
	protected bool				m_poseEnable;
	protected Vector3			m_position;
	protected COLATR_CHARA_FOOT	m_defFoot = COLATR_CHARA_FOOT.Default;

	public void Initialize()
	{
		MapInfo.Initialize();
		FuncPointMngr = new CFuncPointMngr();
		m_mapFile = BytePtr.Null;
		m_cfgFile = BytePtr.Null;
		m_parts.Clear();
		m_partsTable = new CMapParts[0];
		m_activeLight = 0;
		m_time = 12f;
		m_timeEnable = false;
		m_enable = false;
		m_created = false;
	}

	public CMapInfo GetMapInfo()	{ return MapInfo; }

	public void LoadMapInfo(BytePtr dat, int size, mgCStack stack)
	{
		MapInfo.LoadMapInfo(dat, size);
	}

	public void LoadMapFile(BytePtr buff, int size, bool ext)
	{
		m_mapFile = buff;
		m_mapSize = size;
	}

	public void LoadCfgFile(BytePtr buff, int size)
	{
		m_cfgFile = buff;
		m_cfgSize = size;
	}

	public void CreateMap()
	{
		m_created = true;
		m_enable = true;
	}

	public void Enable()		{ m_enable = true; }
	public void Disable()		{ m_enable = false; }
	public void EnableMapPose()	{ m_poseEnable = true; }

	public void SetPosition(float x, float y, float z)
	{
		m_position = new Vector3(x, y, z);
	}

	// ---- parts
	// the placing is over: the parts are the nodes of the Unity map's model (their child nodes the
	// pieces), numbered in order, and the table of parts is fixed
	public void PlacePartsEnd()
	{
		if (unityMap != null) {
			foreach (Transform model in unityMap.transform) {
				foreach (Transform node in model) {
					CMapParts parts = new CMapParts { parts_id = m_parts.Count, name = node.name, position = Conversion.ToDQ8Pos(node.position), unityNode = node };
					foreach (Transform piece in node) {
						parts.pieces.Add(new CMapPiece { name = piece.name, unityNode = piece });
					}
					m_parts.Add(parts);
				}
			}
		}
		m_partsTable = m_parts.ToArray();
		FuncPointMngr.table.AddRange(MapInfo.func_point);	// the map's function points, as its map file holds them
	}

	// the parts get their function points
	public void AssignFuncPoint()
	{
		foreach (CMapParts parts in m_partsTable) {
			if (parts.FuncPointMngr == null) parts.FuncPointMngr = new CFuncPointMngr();
		}
	}

	public CMapParts[] GetPlacePartsTable(out int num)
	{
		num = m_partsTable.Length;
		return m_partsTable;
	}

	public CMapParts GetPlaceParts(int parts_id)
	{
		foreach (CMapParts parts in m_partsTable) {
			if (parts.parts_id == parts_id) return parts;
		}
		return null;
	}

	public CMapParts GetPlaceParts(string name)
	{
		foreach (CMapParts parts in m_partsTable) {
			if (parts.name == name) return parts;
		}
		return null;
	}

	// the parts named name, put into table from start, at most max; returns how many
	public int GetPlaceParts(string name, CMapParts[] table, int max, int start)
	{
		int n = 0;
		foreach (CMapParts parts in m_partsTable) {
			if (n >= max) break;
			if (parts.name == name) table[start + n++] = parts;
		}
		return n;
	}

	// ---- events and sounds
	public CFuncPoint GetEvent(Vector3 pos, int action, out MapEventInfo inf)
	{
		inf = new MapEventInfo();
		return null;
	}

	public int GetEvents(Vector3 pos, int action, CFuncPoint[] tbl, MapEventInfo[] inf, int max, float range)
	{
		return 0;
	}

	// sounds placed on the map that are heard from here; returns how many
	public int GetSeSrcVolPan(int[] se_id, float[] vol, float[] pan, int max)
	{
		return 0;
	}

	public COLATR_CHARA_FOOT GetDefFootID()
	{
		return m_defFoot;
	}

	public void EffectStep()
	{
		if (m_timeEnable) {
			m_time += Time.deltaTime / 60f;		// 1分で1時間
			if (m_time >= 24f) m_time -= 24f;
		}
	}

	// ---- light and time
	public void SetActiveLightNo(int no)	{ m_activeLight = no; }
	public void SetTimeEnable(bool flag)	{ m_timeEnable = flag; }
	public void SetNowTime(float time)		{ m_time = time; }
	public float GetNowTime()				{ return m_time; }

	// which of the TIME_BAND_NUM two-hour bands the time is in
	public int GetNowTimeBand()
	{
		return ((int)(m_time / 2f)) % TIME_BAND_NUM;
	}

	public void GetLightInfo(ref CMapLightingInfo info)
	{
		info.CopyFrom(MapInfo.light);
	}

	// weight of each time band's light: the band now and the next one, by the time between them
	public void GetLightingRatio(float[] ratio)
	{
		System.Array.Clear(ratio, 0, ratio.Length);
		int band = GetNowTimeBand();
		float t = (m_time - band * 2f) / 2f;
		ratio[band] = 1f - t;
		ratio[(band + 1) % TIME_BAND_NUM] += t;
	}

	public void GetLightingSunRatio(float[] ratio)
	{
		GetLightingRatio(ratio);
	}

	// where the sun is: on a circle round the map, by the time of day
	public Vector3 GetSunPoint()
	{
		float theta = 2f * Mathf.PI * ((12f + m_time) / 24f);
		return new Vector3(0f, -Mathf.Cos(theta), Mathf.Sin(theta)) * 10000f;
	}
}
