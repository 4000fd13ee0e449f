/*
 * Declares data records for map screens: per-map correction values, cave map cases and jumps,
 * navigation tables read from binary data, and town map camera, jump and marker settings. Only the
 * two navigation header classes parse anything; they read in order from a BytePtr in their
 * constructors. The other classes are plain field holders filled elsewhere.
 */
using UnityEngine;

//==============================================================
// マップ補正テーブル
//==============================================================
public class MAPHOSEI_INFO : CppClass
{
	public string map_name;
	public float hosei_r;

	/// <summary>
	/// Pairs a map name with its correction value r.
	/// </summary>
	public MAPHOSEI_INFO(string n, float r)
	{
		this.map_name = n;
		this.hosei_r = r;
	}
};

#region 洞窟マップ
//==============================================================
// 洞窟マップケース情報
//==============================================================
public class DNGMAP_BASEINFO : CppClass {
	public enum NMAP
	{
		NMAP_REF_NONE = 0,
		NMAP_REF_SVFLG,
		NMAP_REF_SVBIT,
		NMAP_REF_SCNBIT,
	};

	public string tex_name;
	public float[] center_offset = new float[2];
	public float[] scale = new float[2];
	public sbyte	in_xyz_flag;
	public Vector3	in_xyz_min;
	public Vector3	in_xyz_max;

	/* ワールド地形無しフラグ */
	public bool		foot_flag;
	public int		foot_no;

	/* 参照変数初期条件 */
	public string ref_texture;
	public int chk_flagtype;
	public int[] chk_flagval = new int[2];
} ;

//==============================================================
// 洞窟マップジャンプ情報
//==============================================================
public class DNG_MAPJUMP_INFO : CppClass {

	public string tex_name;
	public int id;
	public int[] pos = new int[2];
};
#endregion

#region ナビデータ情報
//==============================================================
// 洞窟マップ通行条件情報
//==============================================================
public class _NAVI_OPENNMAP_HEAD : CppClass {
	public short num;
	public short[] data;

	/// <summary>
	/// Reads a 16-bit count, then fills an array of exactly that many 16-bit values from the same
	/// pointer; a count of 0 yields an empty array.
	/// </summary>
	public _NAVI_OPENNMAP_HEAD(BytePtr p) {
		num = p.GetInt16();
		data = new short[num];
		p.GetInt16Array(data);
	}
}

//==============================================================
// 位置で画面制御を変化させる条件情報
//==============================================================
public class _NAVI_SAVEFLAG_INFO_HEAD : CppClass {
	public short num;
	public short dmy;
	public _NAVI_SAVEFLAG_INFO[] data;

	/// <summary>
	/// Reads the count and a second 16-bit field kept in dmy, then builds num entries in order,
	/// passing p by ref to each entry constructor.
	/// </summary>
	public _NAVI_SAVEFLAG_INFO_HEAD(BytePtr p) {
		num = p.GetInt16();
		dmy = p.GetInt16();
		data = new _NAVI_SAVEFLAG_INFO[num];
		for(int i=0; i<num; ++i) {
			data[i] = new _NAVI_SAVEFLAG_INFO(ref p);
		}
	}
}

#endregion

public class TOWNMAP_INFO : CppClass {

	/////////////////////////////////////////////////////////////
	// マップカメラパラメータ
	public float TownDebugFov;
	public float TownDbgScale;
	public float MapNorthRot;
	public Vector3 TownDbgPos;
	public Vector3 TownDbgRot;
	public Vector3 TownCamPos;
	public Vector3 TownCamRef;
	public Vector3 TownCompasRot;
	public Vector3 TownOrderPosition;
	public bool TownOrderPositionFlag;
	public sbyte Interior;				// ドットを斜めにするフラグ
	public sbyte ResetProj;				// マップシーンのプロジェクション行列を正射影行列に設定しなおす
	public float SubRot;
};

#region タウンマップジャンプ情報
//==============================================================
// タウンマップジャンプ情報
//==============================================================
public class TOWN_MARK_INFO : CppClass {

	public int id;
	public string name;
	public int[] xy = new int[2];
};
#endregion

#region タウンナビマーカー情報
//==============================================================
// タウンマップのナビマーカー情報
//==============================================================
public class TOWN_NAVI_MARKINFO : CppClass {
	public string name;
	public short[] tex;
	/// <summary>
	/// Stores the given array reference itself, so later changes to the caller's array show up
	/// here.
	/// </summary>
	public TOWN_NAVI_MARKINFO(string n, short[] a) {
		this.name = n;
		this.tex = a;
	}
};
#endregion
