/*
 * Holds per-surface collision attributes for a mesh and finds them from a raycast hit. A
 * CollisionAttr component lists entries by polygon range. Each entry covers triangle indices below
 * its maxPolyIndex that an earlier entry has not taken. The static FindData reads the hit
 * collider's component and resolves the hit triangle. Colliders without the component give
 * collision.NullAttr.
 */
using System;
using UnityEngine;

[Serializable]
public class CollisionAttrData
{
	public string					name;			///< マーカー識別名
	public int						btlmap;			///< 戦闘マップ番号
	public COLATR_CHARA_FOOT		foot;			///< 足属性（敵味方共用）
	public COLATR_CHARA_ATARI		atari;			///< 当り判定（ちょっとごまかし中）
	public COLATR_CHARA_PASS		pass;			///< 上昇下降判定（本来なら上記のatariを外してください）
	public int						encountNo;		///< エンカウントエリア番号
	public int						envSound;		///< 環境音
	public COL_SELECT				mask;			///< マスク
	public int						maxPolyIndex;	///< 元:maxno ポリゴン数？
	public COLATR_CHARA_TOUCH_ATTR	touch_attr;		///< カメラとキャラが触れたらどうなるかを分ける（今はカメラだけですが重合判定では共用しない）

	public COLATR_CAMERA_ATARI camAtari
	{
		get
		{
			// The camera attribute reuses the stored atari value, converted between the two enums
			// by number.
			return (COLATR_CAMERA_ATARI)(atari);
		}
	}

	/// <summary>
	/// 初期値設定
	/// </summary>
	public void SetZero()
	{
		this.name = string.Empty;
		this.btlmap = 0;
		this.foot = COLATR_CHARA_FOOT.Default;
		this.atari = COLATR_CHARA_ATARI.NONE;
		this.pass = COLATR_CHARA_PASS.NONE;
		this.encountNo = 0;
		this.envSound = 0;
		this.mask = COL_SELECT.NONE;
		this.maxPolyIndex = 0;
		this.touch_attr = COLATR_CHARA_TOUCH_ATTR.NONE;
	}

	/// <summary>
	/// 値の代入
	/// </summary>
	/// <param name="src">値</param>
	public void CopyFrom(CollisionAttrData src)
	{
		this.name = src.name;
		this.btlmap = src.btlmap;
		this.foot = src.foot;
		this.atari = src.atari;
		this.pass = src.pass;
		this.encountNo = src.encountNo;
		this.envSound = src.envSound;
		this.mask = src.mask;
		this.maxPolyIndex = src.maxPolyIndex;
		this.touch_attr = src.touch_attr;
	}
}

public class CollisionAttr : MonoBehaviour
{
	public CollisionAttrData[] data;

	/// <summary>
	/// データの検索
	/// </summary>
	/// <param name="polyIndex">ポリゴンのインデックス</param>
	/// <returns>データ</returns>
	public CollisionAttrData FindData(int polyIndex)
	{
		foreach (var item in data)
		{
			// Entries must be in ascending maxPolyIndex order. For example, with limits 100 and
			// 250, triangle 99 gets the first entry, 100 to 249 the second, and 250 or more
			// asserts and returns null.
			if (polyIndex < item.maxPolyIndex) { return item; }
		}
		Debug.AssertMsg(false, "属性データオーバー");
		return null;
	}

	/// <summary>
	/// レイキャストヒットポイントの属性データを見る
	/// </summary>
	/// <param name="hit">レイキャストヒットポイント</param>
	/// <returns>属性</returns>
	public static CollisionAttrData FindData(RaycastHit hit)
	{
		var attr = hit.collider.GetComponent<CollisionAttr>();
		// Unity's object truth test, so a destroyed component also counts as missing.
		if (attr)
		{
			return attr.FindData(hit.triangleIndex);
		}
		return collision.NullAttr;
	}
}
