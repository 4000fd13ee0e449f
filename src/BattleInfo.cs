/*
 * Reads battle and monster data from binary buffers into in-memory tables and records. Each Load
 * pulls its fields from a BytePtr cursor passed by ref, so every read moves the caller's position
 * and the next record starts where the previous one ended. Header types read counts and offsets,
 * then either loop over back-to-back records or move the cursor to each table. Fixed skips step
 * over padding and reserved fields, so the field order must match the file layout byte for byte.
 * Several record structs carry a default Null instance and an isNull check for entries that were
 * never loaded.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class MONSTER_DATA_FILE : CppClass
{	/* モンスターステータスファイル */
	public int			monster_num;/* モンスターの総数                   */
	public MONSTER_DATA[]			data;       /* モンスターデータへのポインタ       */

	public void Load(ref BytePtr rawData)
	{
		monster_num = rawData.GetInt32();
		rawData += 0x1C;	// recnum, recoffs, offset, width, align, reserve...
		// monster_num sizes the table, and the records follow the skipped header fields back to
		// back. Because rawData is passed by ref, each data[i].Load leaves the cursor at the start
		// of the next record.
		data = mg_memory.NEW_TABLE<MONSTER_DATA>( num:this.monster_num );
		for(int i = 0; i < data.Length; ++i) {
			data[i].Load(ref rawData);
		}
	}
}

/*
 * Jaggedっぽいメモリサイズ算出データ
 * 戦闘むけのバッファ用？
 */
public class MONSTER_MEM_SIZE_COMPARER : System.Collections.IComparer
{
	/// <summary>
	/// Orders MONSTER_MEM_SIZE objects by ascending id, so ids 3 and 7 give -1 and 7 and 3 give 1.
	/// If either argument is null or not a MONSTER_MEM_SIZE, it returns 0 and treats the pair as
	/// equal.
	/// </summary>
	public int Compare(object x, object y)
	{
		MONSTER_MEM_SIZE a = x as MONSTER_MEM_SIZE;
		if (a == null) return 0;
		MONSTER_MEM_SIZE b = y as MONSTER_MEM_SIZE;
		if (b == null) return 0;
		if (a.id < b.id) return -1;
		if (a.id > b.id) return 1;
		return 0;
	}
}

/* アクションデータヘッダ */
[StructLayout(LayoutKind.Sequential)]
public class DQ_ACTION_HEADER : CppClass
{	/* アクションデータヘッダ */
	private const int	FILE_TYPE_LEN = 16;
	private const int	NAME_LEN	  = 16;
	public string					szFileType;	/* ファイル名(文字列)                // char型文字列　LEN=DQ_ACTION_HEADER::FILE_TYPE_LEN  */
	public int					ofst_tbl_num;   /*　歩き処理番号テーブルの要素数      */
	public int					ofst_tbl_offset;/*　歩き処理番号テーブルへのオフセット */
	public int					name_num;       /*　モーション名の数 */
	public int					name_offset;    /*　モーション名のオフセット */
	public int					data_num;       /*　モーションデータの数*/
	public int					data_offset;    /*　モーションデータのオフセット*/
	public int[]					reserved = new int[2];	// 予約領域
	
	public int[]					ofst_tbl;   /* 歩き処理番号テーブルへのポインタ */
	public string[]		name_tbl;       /* モーション名へのポインタ */
	public BTL_MOTION_PARAM[]		data_tbl;       /* モーションデータが入っている配列*/

	public void Load(ref BytePtr rawData)
	{
		// Table offsets in the header are relative to where the header begins, so that start is
		// saved and each table is reached by seeking to org_pos plus its offset. The tables
		// therefore need not follow the header or each other in order. After Load the caller's
		// cursor sits at the end of the motion data table, not at the end of the header.
		int org_pos = rawData.pos;
		szFileType			= rawData.GetString(FILE_TYPE_LEN, block:false);
		ofst_tbl_num		= rawData.GetInt32();
		ofst_tbl_offset		= rawData.GetInt32();
		name_num			= rawData.GetInt32();
		name_offset			= rawData.GetInt32();
		data_num			= rawData.GetInt32();
		data_offset			= rawData.GetInt32();
		rawData.GetInt32Array(reserved);

		rawData.pos = org_pos + ofst_tbl_offset;
		ofst_tbl = new int[ofst_tbl_num];
		for(int i = 0; i < ofst_tbl.Length; ++i) {
			ofst_tbl[i] = rawData.GetInt32();
		}

		rawData.pos = org_pos + name_offset;
		name_tbl = new string[name_num];
		for(int i = 0; i < name_tbl.Length; ++i) {
			// Each motion name is read as a fixed NAME_LEN-wide string, so names are found by
			// index rather than by scanning.
			name_tbl[i] = rawData.GetString(NAME_LEN, block:false);
		}

		rawData.pos = org_pos + data_offset;
		data_tbl = mg_memory.NEW_TABLE<BTL_MOTION_PARAM>( num:this.data_num );
		for(int i = 0; i < data_tbl.Length; ++i) {
			data_tbl[i].Load(ref rawData);
		}
	}
}

/* アクション情報 */
[StructLayout(LayoutKind.Sequential)]
public class DQ_ACTION_MOT_ATKINFO : CppClass
{	/* アクション情報 */
	public int					type;	 /* 種別 */
	public int					atk_mot_name_id;    /* 攻撃モーション名ID */
	public int					mov_mot_name_id;    /* 移動位置モーション名ID */
	public int					bac_mot_name_id;    /* 定位位置モーション名ID */
	public int					flg;     /* フラグ。容量を削ったため今後はビットフラグで処理する */
	public float					dis;	/* 攻撃間合い */
	/// <summary>
	/// Seven time points. The Get...Step methods use indices 2 to 6 as the boundaries between
	/// phases.
	/// </summary>
	public float[]				frame = new float[7];		/* モーションフレーム */
	public int					hit_max; /* ヒット部分の総数 */
	public float[]				impact_frm = new float[8]; /* 最大衝撃フレーム */

	public string					atk_mot_name;    /* 攻撃モーション名 */
	public string					mov_mot_name;    /* 移動位置モーション名 */
	public string					bac_mot_name;    /* 定位位置モーション名 */
	
	// バイナリ⇒メモリ変換
	public void	Load(ref BytePtr rawData)
	{
		// Fields are read in declaration order up to impact_frm. The three motion-name strings are
		// not filled by Load.
		type               = rawData.GetInt32();		/* 種別 */
		atk_mot_name_id    = rawData.GetInt32();		/* 攻撃モーション名ID */
		mov_mot_name_id    = rawData.GetInt32();		/* 移動位置モーション名ID */
		bac_mot_name_id    = rawData.GetInt32();		/* 定位位置モーション名ID */
		flg                = rawData.GetInt32();		/* フラグ */
		dis                = rawData.GetFloat();		/* 攻撃間合い */
		rawData.GetFloatArray(frame);			/* モーションフレーム */
		hit_max            = rawData.GetInt32();		/* ヒット部分の総数 */
		rawData.GetFloatArray(impact_frm);			/* 最大衝撃フレーム */
	}

	//=============================================
	// 攻撃モーションで止められるフラグの取得
	public int GetAtkIntFlg() {
		// Returns the masked bit itself, not 0 or 1. The bits of flg are 1 for attack interrupt, 2
		// for attack loop, 4 for move interrupt, 8 for move loop, 16 for back interrupt, 32 for
		// back loop and 64 for turn.
		return ( flg & 1 );
	}
	
	//=============================================
	// 攻撃モーションのループフラグの取得
	public int GetAtkLoopFlg() {
		// A set bit yields 2 here, not 1, so callers must compare the result with 0.
		return ( flg & 2 );
	}
	
	//=============================================
	// 移動モーションで止められるフラグの取得
	public int GetMoveIntFlg() {
		return ( flg & 4);
	}
	
	//=============================================
	// 移動モーションのループフラグの取得
	public int GetMoveLoopFlg() {
		return ( flg & 8 );
	}
	
	//=============================================
	// 定位置へ戻るモーションで止められるフラグの取得
	public int GetBackIntFlg() {
		return ( flg & 16 );
	}
	
	//=============================================
	// 定位置へ戻るモーションのループフラグの取得
	public int GetBackLoopFlg() {
		return ( flg & 32 );
	}
	
	//=============================================
	// 振り向きフラグの取得
	public int GetBackTurnFlg() {
		return ( flg & 64 );
	}
	
	//=============================================
	// 攻撃モーションフラグの取得
	public MTN GetAtkMotionFlag(){
		// Each clear bit adds a restriction to PLAY. For example, flg = 1 gives PLAY | NO_LOOP,
		// flg = 3 gives plain PLAY and flg = 0 gives PLAY | NO_INT | NO_LOOP.
		MTN flag = MTN.PLAY;
		if(GetAtkIntFlg()  == 0) flag |= MTN.NO_INT;
		if(GetAtkLoopFlg() == 0) flag |= MTN.NO_LOOP;
		return flag;
	}
	
	//=============================================
	// 移動モーションフラグの取得
	public MTN GetMoveMotionFlag() {
		// Uses bits 4 and 8 the same way. For example, flg = 4 gives PLAY | NO_LOOP and flg = 12
		// gives plain PLAY.
		MTN flag = MTN.PLAY;
		if(GetMoveIntFlg()  == 0) flag |= MTN.NO_INT;
		if(GetMoveLoopFlg() == 0) flag |= MTN.NO_LOOP;
		return flag;
	}
	
	//=============================================
	// 戻りモーションフラグの取得
	public MTN GetBackMotionFlag() {
		// Uses bits 16 and 32 the same way as the attack and move variants.
		MTN flag = MTN.PLAY;
		if(GetBackIntFlg()  == 0) flag |= MTN.NO_INT;
		if(GetBackLoopFlg() == 0) flag |= MTN.NO_LOOP;
		return flag;
	}
	
	//=============================================
	// 攻撃開始時間サンプル数を取得
	public float GetStartStep()
	{float step = frame[2];
		// The start phase is frame[2] itself, and each later phase is the gap between two
		// neighbouring entries. For example, frame[2..6] = 10, 25, 40, 55, 60 gives start 10, move
		// 15, attack 15, back 15 and end 5.
		return step;
	}
	
	//=============================================
	// 移動モーション時間サンプル数を取得
	public float GetMoveStep()
	{float step = frame[3]-frame[2];
		return step;
	}
	
	//=============================================
	// 攻撃時間サンプル数を取得
	public float GetAtkStep()
	{float step = frame[4]-frame[3];
		return step;
	}
	
	//=============================================
	// 戻りモーション時間サンプル数を取得
	public float GetBackStep()
	{float step = frame[5]-frame[4];
		return step;
	}
	
	//=============================================
	// モーション終了時間サンプル数を取得
	public float GetEndStep()
	{float step = frame[6]-frame[5];
		return step;
	}
}

public class MONSTER_TEAM_INFO_EX_HEADER : CppClass
{	/* モンスターチーム情報拡張ファイルのフォーマット */
	public CVersionInfo VersionInfo;
	public short num;		/* 戦闘データ番号の要素数 */
	public MONSTER_TEAM_INFO_EX[] dat;

	public void Load(ref BytePtr rawData)
	{
		VersionInfo = new CVersionInfo();
		VersionInfo.Load(ref rawData);
		// The count is 16 bits wide and is followed by two bytes that are skipped, so the records
		// begin four bytes after the version block.
		num = rawData.GetInt16();
		rawData+=sizeof(short);
		dat = mg_memory.NEW_TABLE<MONSTER_TEAM_INFO_EX>( num:this.num );
		for(int i = 0; i < dat.Length; ++i) {
			dat[i].Load(ref rawData);
		}
	}
}

public class MONSTER_HABITAT_HEADER : CppClass
{	/* モンスターたち配置データファイルのフォーマット */
	public CVersionInfo VersionInfo;
	public int		cDataCount;
	public int		cDataOffset;
	public int		cAreaDataCount;
	public int		cAreaDataOffset;
	public int		cEventTileDataCount;
	public int		cEventTileDataOffset;

	public void Load(ref BytePtr rawData)
	{
		VersionInfo = new CVersionInfo();
		VersionInfo.Load(ref rawData);
		// Load reads only counts and offsets and does not follow the offsets into their tables.
		// The unsigned values are cast to int, and the final 8-byte skip leaves the cursor just
		// past the header.
		cDataCount          = (int)rawData.GetUInt32();		/* モンスターデータ数 */
		cDataOffset         = (int)rawData.GetUInt32();		/* モンスターデータオフセット（MONSTER_HABITAT_DATA 型の配列） */
		cAreaDataCount      = (int)rawData.GetUInt32();		/* エリアデータ数 */
		cAreaDataOffset     = (int)rawData.GetUInt32();		/* エリアデータオフセット（MONSTER_HABITAT_AREA_DATA 型の配列） */
		cEventTileDataCount = (int)rawData.GetUInt32();		/* イベントタイルデータ数 */
		cEventTileDataOffset= (int)rawData.GetUInt32();		/* イベントタイルデータオフセット（MONSTER_EVENT_TILE_DATA 型の配列） */
		rawData += 8;	// align, dummy
	}
}

/* モンスターに関するデータ定義 */
public struct MONSTER_HABITAT_DATA {	/* 配置データ定義 */
	public ushort	area_code;		/* エリアコード */
	public ushort	unit_id;		/* ユニットID */
	
	/// <summary>
	/// Default instance whose loaded flag is false, so isNull returns true for it.
	/// </summary>
	public static readonly MONSTER_HABITAT_DATA Null = new MONSTER_HABITAT_DATA();
	/// <summary>
	/// Set only by Load. An entry made by default construction stays unloaded, so isNull can tell a
	/// real record with zero codes from an empty one.
	/// </summary>
	private bool loaded;
	
	public void Load(ref BytePtr rawData)
	{
		area_code          = rawData.GetUInt16();		/* エリアコード */
		unit_id            = rawData.GetUInt16();		/* ユニットID */
		loaded = true;
	}
	
	public bool isNull() {
		return !loaded;
	}
}

public struct MONSTER_HABITAT_AREA_DATA {/* エリアデータ定義 */
	public byte		area_code;		/* コード */
	public byte		area_no;		/* 番号 */
	
	/// <summary>
	/// Same Null and loaded pattern as MONSTER_HABITAT_DATA, with each record made of two single
	/// bytes.
	/// </summary>
	public static readonly MONSTER_HABITAT_AREA_DATA Null = new MONSTER_HABITAT_AREA_DATA();
	private bool loaded;
	
	public void Load(ref BytePtr rawData)
	{
		area_code          = rawData.GetByte();		/* コード */
		area_no            = rawData.GetByte();		/* 番号 */
		loaded = true;
	}
	
	public bool isNull() {
		return !loaded;
	}
}

public struct MONSTER_EVENT_TILE_DATA {	/* イベントタイルデータ定義 */
	public ushort		event_tile_id;		/* イベントタイルID */
	public ushort		area_code;		/* エリアコード */
	
	/// <summary>
	/// Same Null and loaded pattern. Each record is two 16-bit values.
	/// </summary>
	public static readonly MONSTER_EVENT_TILE_DATA Null = new MONSTER_EVENT_TILE_DATA();
	private bool loaded;
	
	public void Load(ref BytePtr rawData)
	{
		event_tile_id      = rawData.GetUInt16();		/* イベントタイルID */
		area_code          = rawData.GetUInt16();		/* エリアコード */
		loaded = true;
	}
	
	public bool isNull() {
		return !loaded;
	}
}

public class MONSTER_OWNER_HEADER
{	/* モンスターべっち座り所有者データファイルのフォーマット */
	public CVersionInfo VersionInfo;
	public int		cDataCount;
	public MONSTER_OWNER_DATA[]			data;

	public void Load(ref BytePtr rawData)
	{
		VersionInfo = new CVersionInfo();
		VersionInfo.Load(ref rawData);
		cDataCount          = (int)rawData.GetUInt32();		/* モンスターデータ数 */
		// Skips 12 bytes after the 4-byte count, so the records start 16 bytes past the version
		// block.
		rawData += 12;	// align, dummy
		data = new MONSTER_OWNER_DATA[cDataCount];
		// Load runs on the array element itself because structs are stored inline. Copying the
		// element to a local first would discard the loaded values.
		for(int i = 0; i < data.Length; ++i) {
			data[i].Load(ref rawData);
		}
	}
}

/* 所有者データ */
public struct MONSTER_OWNER_DATA
{	/* 所有者データ定義 */
	private const int	OWNER_NAME_LEN = 10;
	private const int	TEAM_CAPS_LEN = 26;
	private const int	TEAM_NAME_LEN = 20;
	
	public ushort		id;					/* ID番号 */
	public ushort		rank_id;			/* 強さランクID */
	public ushort		battle_order;		/* バトルオーダーID */
	public ushort		object_id;			/* オブジェクトID */
	public string		owner_name;			/* ユライカ名 */
	public string		team_caption;		/* ユライカ説明文 */
	public string		team_name;			/* チーム名 */

	public static readonly MONSTER_OWNER_DATA Null = new MONSTER_OWNER_DATA();
	
	public void Load(ref BytePtr rawData)
	{
		// Four 16-bit fields come first, then three strings read with fixed widths of 10, 26 and
		// 20.
		id                 = rawData.GetUInt16();		/* ID番号 */
		rank_id            = rawData.GetUInt16();		/* 強さランクID */
		battle_order       = rawData.GetUInt16();		/*バトルオーダーID */
		object_id          = rawData.GetUInt16();		/* オブジェクトID */
		owner_name         = rawData.GetString(OWNER_NAME_LEN, block:false);		/* ユライカ名 */
		team_caption       = rawData.GetString(TEAM_CAPS_LEN, block:false);		/* ユライカ説明文 */
		team_name          = rawData.GetString(TEAM_NAME_LEN, block:false);		/* チーム名 */
	}
	
	/// <summary>
	/// An entry counts as empty only when all three strings are null or empty. The numeric ids are
	/// ignored, so a record that has ids but blank text still reports true.
	/// </summary>
	public bool isNull() {
		return string.IsNullOrEmpty(this.owner_name) && string.IsNullOrEmpty(this.team_caption) && string.IsNullOrEmpty(this.team_name);
	}
}

/* 特技情報の拡張データファイルのフォーマット */
public struct BTL_SPELL_COLOR_INFO_HEADER
{	/* 特技情報の拡張データファイルのフォーマット */
	public int				num;		/* 戦闘データ番号の要素数 */
	public BTL_SPELL_COLOR[]	dat;
	
	public void Load(ref BytePtr rawData)
	{
		// Unlike the other headers, no version block or padding comes before the count, and the
		// records start right after it.
		num                = rawData.GetInt32();		/* 戦闘データ番号の要素数 */
		dat = new BTL_SPELL_COLOR[num];
		for(int i = 0; i < dat.Length; ++i) {
			dat[i].Load(ref rawData);
		}
	}
}

/* 特技情報拡張データ本体 */
public struct BTL_SPELL_COLOR
{   /* 技情報拡張データ本体 */
    public ACTION_LIST_E      act_id;		/* アクションＩＤ	BTL_CALC_DEF.hのにつながる*/
    public byte[]               col;		/* カラー情報 R/G/B */

	public static readonly BTL_SPELL_COLOR Null = new BTL_SPELL_COLOR();

    public void Load( ref BytePtr rawData)
    {
        // Each record is a 32-bit action id, three colour bytes and one skipped byte, eight bytes
        // in all.
        act_id = (ACTION_LIST_E)rawData.GetInt32();  /* アクション番号 */
        col    = new byte[3];
        rawData.GetByteArray( col );				 /* カラー情報 */
        rawData += 1; /* 未使用分だけずらす */
    }
    /// <summary>
    /// col is assigned only in Load, so a default instance has a null col and reports as empty.
    /// </summary>
    public bool isNull() {
        return this.col == null;
    }

}

public class MOS_PLACEPOS_HEADER
{	/* MOSユニット配置位置ファイルフォーマット構造体ヘッダ */
	public CVersionInfo VersionInfo;
	public uint				offset1;	/* 配置位置の開始位置 */
	public uint				pos_num;/* 配置位置の総数 */
	public uint				offset2;	/* 配置モス名の開始位置 */
	public uint				offset3;	/* モス配置時のパレットテクスチャ番号の開始位置 */
	public uint				mos_num;	/* 配置モスの総数 */

	public void Load(ref BytePtr rawData)
	{
		VersionInfo = new CVersionInfo();
		VersionInfo.Load(ref rawData);
		// Reads three fields, skips 4 bytes, reads two more and then skips 8. Every later read
		// depends on these skips, so reordering them shifts all the fields that follow.
		offset1            = rawData.GetUInt32();		/* 配置位置の開始位置 */
		pos_num            = rawData.GetUInt32();		/* 配置位置の総数 */
		offset2            = rawData.GetUInt32();		/* 配置モス名の開始位置 */
		rawData += 4;	/*数合わせ */
		offset3            = rawData.GetUInt32();		/* モス配置時のパレットテクスチャ番号の開始位置 */
		mos_num            = rawData.GetUInt32();		/* 配置モスの総数 */
		rawData += 8;	/*数合わせ */
	}
}

/* MOSユニット配置位置ファイルフォーマット　MOSユニット配置位置ファイル本体 */
public struct MOS_PLACEPOS
{
	public Vector3 pos;		/* モンスターオブジェクトの登場位置、回転行列 */
	
	public void Load(ref BytePtr rawData)
	{
		pos = new Vector3();	// モンスターオブジェクトの登場位置、回転行列 */
		pos = rawData.GetVector4();
	}
}

/* マップ名 */
public struct MOS_PLACEMAP
{
	public string map_name;
	
	public void Load(ref BytePtr rawData)
	{
		map_name			= string.Empty;
		map_name =  rawData.GetString(count:8, block:true);
	}
}

public class HAIKAI_MONSTER_NAME_HEADER
{
	public CVersionInfo VersionInfo;
	public short monster_num;
	public HAIKAI_MONSTER_NAME[] info;
	public void Load(ref BytePtr rawData)
	{
		VersionInfo = new CVersionInfo();
		VersionInfo.Load(ref rawData);
		// A second 16-bit value is read and discarded so that the records start right after it.
		monster_num = rawData.GetInt16();
		rawData.GetInt16();
		info = new HAIKAI_MONSTER_NAME[monster_num];
		for(int i=0; i < info.Length; ++i)
		{
			info[i] = new HAIKAI_MONSTER_NAME();
			info[i].Load(ref rawData);
		}
	}
}

/*
 * ストーリーごとのTECHボーナスパラメータ
 */
public class MONSTER_TECH_HEADER
{	/* モンスター技を覚えたときに得られるボーナス情報 */
	public CVersionInfo VersionInfo;
	public uint					data_num;			/* データ数 */
	public uint					data_offset;		/* データオフセット */ // KeyBaseのオフセット
	public uint					support_member_id_num;/* 援護キャラ情報数 */
	public uint					support_member_id_offset;/* 援護キャラ情報オフセット */
	public MONSTER_TECH_DATA[]				data;
	public short[]				suportMemberId;

	public void Load(ref BytePtr rawData)
	{
		VersionInfo = new CVersionInfo();
		VersionInfo.Load(ref rawData);
		data_num = rawData.GetUInt32();
		data_offset = rawData.GetUInt32();
		support_member_id_num = rawData.GetUInt32();
		support_member_id_offset = rawData.GetUInt32();
		// The offsets are used as absolute cursor positions and are not added to a saved start as
		// in DQ_ACTION_HEADER, so they must be measured from position 0 of rawData.
		rawData.pos = (int)data_offset;
		data = mg_memory.NEW_TABLE<MONSTER_TECH_DATA>( num:(int)data_num );
		for(int i = 0; i < data.Length; ++i) {
			data[i].Load(ref rawData);
		}
		rawData.pos = (int)support_member_id_offset;
		// Support member ids are 16-bit values read one after another from their offset. The
		// cursor ends just past the last id.
		suportMemberId = new short[support_member_id_num];
		for(int i = 0; i < suportMemberId.Length; ++i)
		{
			suportMemberId[i] = rawData.GetInt16();
		}
	}
}

/* アクションデータ情報 */
[StructLayout(LayoutKind.Sequential)]
public class DQ_ACTION_EFFECT : CppClass
{
	public string	 name;
	public float	 frame;				/* 発生フレーム */
}

public class BTL_IDLING_INFO
{
	public CCharacter2		chara;					// アイドリング中のモデル
	public CCharacter2		chara_blur;				// アイドリング中のモデル(ブラー処理有り)
	public CMotionManager  motman;

	/* アイドリング情報 */
	public short			mot_key_num;			/* モーションキー数 */
	/// <summary>
	/// Index into mot_key, which holds four entries just like mot_name.
	/// </summary>
	public short			loop_num;				/* ループを行うモーションキーのインデックス */
	public string[]		mot_name = new string[4];				/* アイドリングに使用するモーションの名前 */
	public MOTION_KEY[] 	mot_key = mg_memory.NEW_TABLE<MOTION_KEY>( num:4 );					/* モーションキー情報 */
	public bool	no_int = true;
}

/*
 * モンスターチーム情報付けたしパラメータ
 */
public struct MONSTER_TEAM_INFO_RATIO
{	/* モンスターチーム情報拡張のパラメータ */
	public short	 max_hp_a;				/* 最大ＨＰ               a */
	public short	 max_hp_b;				/* 最大ＨＰ               b */
	public short	 max_mp_a;				/* 最大ＭＰ               a */
	public short	 max_mp_b;				/* 最大ＭＰ               b */
	public short	 max_power_a;
	public short	 max_power_b;
	public short	 max_defence_a;
	public short	 max_defence_b;
	public short	 max_agility_a;
	public short	 max_agility_b;
	public short	 target_level_c;
	public short	 target_level_d;
	
	public void Load(ref BytePtr rawData)
	{
		// Twelve 16-bit fields are read in declaration order, 24 bytes per record.
		max_hp_a         = rawData.GetInt16();				/* 最大ＨＰ               a */
		max_hp_b         = rawData.GetInt16();				/* 最大ＨＰ               b */
		max_mp_a         = rawData.GetInt16();				/* 最大ＭＰ               a */
		max_mp_b         = rawData.GetInt16();				/* 最大ＭＰ               b */
		max_power_a         = rawData.GetInt16();
		max_power_b         = rawData.GetInt16();
		max_defence_a       = rawData.GetInt16();
		max_defence_b       = rawData.GetInt16();
		max_agility_a       = rawData.GetInt16();
		max_agility_b       = rawData.GetInt16();
		target_level_c   = rawData.GetInt16();
		target_level_d      = rawData.GetInt16();
	}
}

/*	戦闘時のチームユニット情報 */
public class BTL_EVENT_UNIT_INFO : CppClass
{
	public int					unit_id;		/* ユニットID	*/
	public Vector4				pose;			/* 向き			*/
	
	public void Load(ref BytePtr rawData)
	{
		unit_id            = rawData.GetInt32();		/* ユニットID	*/
		// After the 4-byte id, 12 bytes are skipped so that pose starts 16 bytes into the record.
		rawData += 12;	/* 未使用分だけずらす */
		pose               = rawData.GetVector4();			/* 向き			*/
	}
}
