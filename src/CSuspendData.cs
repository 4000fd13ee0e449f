/*
 * Holds a snapshot of the game state at suspend time and the data needed to resume from it: map
 * name, area, snow level, player position and yaw, BGM, interior return data, camera modes and
 * states, sub-map numbers and several resume-only records. Set fills it from its arguments and
 * pulls camera and sub-map state from the main scene, Initialize resets every field to its
 * "nothing saved" defaults, CopyTo deep-copies into another instance, and InitResumeData clears
 * only the resume part. Several values carry a separate "is set" state, either as a bool beside
 * them or as an int holding 0 for unset, 1 for false and 2 for true.
 */
using System;
using UnityEngine;

/// <summary>
/// サスペンドデータクラス
/// </summary>
[Serializable()]
public class CSuspendData
{
	/// <summary>
	/// カメラ情報
	/// </summary>
	/// <remarks>
	/// CameraTask.cs より移植
	/// </remarks>
	[Serializable()]
	public struct CameraInfo
	{
		/// <summary>
		/// Position and look-at point are stored as separate floats rather than Vector3 values;
		/// CopyFrom copies all seven fields one by one.
		/// </summary>
		public float		posX;						// カメラ位置指定
		public float		posY;						// カメラ位置指定
		public float		posZ;						// カメラ位置指定
		public float		refX;						// カメラ注視指定
		public float		refY;						// カメラ注視指定
		public float		refZ;						// カメラ注視指定
		public float		hOfs;						// カメラ水平方向追加回転量
		
		/// <summary>
		/// コピーメソッド
		/// </summary>
		/// <param name="src">コピー元</param>
		public void CopyFrom(CameraInfo src)
		{
			posX = src.posX;
			posY = src.posY;
			posZ = src.posZ;
			refX = src.refX;
			refY = src.refY;
			refZ = src.refZ;
			hOfs = src.hOfs;
		}
	}

	/// <summary>
	/// サスペンドデータのバージョン情報（つくろいに変更による）
	/// 20140128版：つくろい変更以降のバージョン
	/// </summary>
	private const int VERSION = 20140128;
	
	/// <summary>
	/// Set writes VERSION here and Initialize writes 0, so 0 means no suspend has been recorded
	/// since the last reset.
	/// </summary>
	private int m_Version;								// サスペンドデータのバージョン情報
	private string m_MapName;							// サスペンド発動時のマップ名称
	private FIELD_AREA m_areaType;						// サスペンド発動時のエリアタイプ情報
	private SnowLevel m_mapSnowLevel;					// サスペンド発動時の積雪度情報
	private bool m_killerPanther;						// サスペンド発動時のキラーパンサーマップ情報
	/// <summary>
	/// CharacterPosition, CharacterRotation and CharacterRotationY all read and write this one
	/// array, so a write through any of them is seen by the others. It is allocated once here and
	/// never reallocated.
	/// </summary>
	private float[] m_characterData = new float[4];		// サスペンド発動時の主人公情報
														//   0:位置X	1:位置Y	 2:位置Z	 3:向きY
	private int m_bgmNo;								// サスペンド発動時のBGM番号情報
	private bool m_bgmPlay;								// サスペンド時再生音情報（falseで無音）
	/// <summary>
	/// Set turns this on and Initialize turns it off.
	/// </summary>
	private bool m_suspendFlag;							// サスペンド復帰発動情報

	/// <summary>
	/// A null or empty now-name means no interior data; Initialize stores empty strings rather than
	/// null.
	/// </summary>
	private string m_InteriorNowMapName;				// 屋内復帰発動番号
	private string m_InteriorPrevMapName;				// 屋内復帰発動番号
	private float m_interiorCharacterPositionX;			// 屋内復帰発動位置情報X
	private float m_interiorCharacterPositionY;			// 屋内復帰発動位置情報Y
	private float m_interiorCharacterPositionZ;			// 屋内復帰発動位置情報Z
	private float m_interiorCharacterRotationY;			// 屋内復帰発動向き情報Y
	private float m_interiorCamPosX;					// 屋内復帰発動位置情報X
	private float m_interiorCamPosY;					// 屋内復帰発動位置情報Y
	private float m_interiorCamPosZ;					// 屋内復帰発動位置情報Z
	private float m_interiorCamRefX;					// 屋内復帰発動位置情報X
	private float m_interiorCamRefY;					// 屋内復帰発動位置情報Y
	private float m_interiorCamRefZ;					// 屋内復帰発動位置情報Z

	private bool m_camFlag;								// カメラデータ使用有無
	/// <summary>
	/// Mode IDs are narrowed to sbyte on write and widened back to CameraID on read by the
	/// CameraActiveID and CameraBeforeID properties.
	/// </summary>
	private sbyte m_camActID;							// カメラのアクティブなモードのID
	private sbyte m_camBefID;							// カメラの直近のモードのID
	/// <summary>
	/// Public fields rather than properties, because Set passes them by ref to the camera's
	/// SaveSuspendData, and a property cannot be passed by ref.
	/// </summary>
	public CameraInfo m_camMainInf;						// MAIN カメラのモード保存用構造体
	public CameraInfo m_camEventInf;					// EVENT カメラのモード保存用構造体
	
	private int m_resumeEventNo;						// サスペンド復帰用のイベント番号
	private bool m_resumeEventUse;						// サスペンド復帰用のイベント番号が設定されているかどうか

	private CSuspendMapObject[] m_resumeMapObj;			// サスペンド復帰用のマップオブジェクト情報

	private CSuspendFuncPoint[] m_resumeFuncPoint;		// サスペンド復帰用のファンクポイント情報

	private string[] m_resumeTaruDestroy;					// サスペンド復帰用のタル破壊フラグ情報

	private string m_resumePttFname;					// サスペンド復帰用のパーティクル名情報

	/// <summary>
	/// Three-state int: 0 means not set, 1 means set to false, 2 means set to true.
	/// </summary>
	private int m_resumeEncountFlag;					// サスペンド復帰用の遭遇歩数の設定フラグ
	/// <summary>
	/// A separate bool is needed because any float, zero included, may be a stored length, so the
	/// value alone cannot mark "unset".
	/// </summary>
	private bool m_resumeEncountLengthUseFlag;			// サスペンド復帰用の遭遇歩数の設定フラグ
	private float m_resumeEncountLength;				// サスペンド復帰用の遭遇歩数

	/// <summary>
	/// Same three-state encoding as m_resumeEncountFlag: 0 unset, 1 false, 2 true.
	/// </summary>
	private int m_resumeRulaFlag;						// サスペンド復帰用のルーラ情報
	
	private CSuspendPttInterruptCode m_resumePttInterruptCode;					// サスペンド復帰用のパーティクル中断フラグの設定
	
	private int m_oldMapNo;									// サスペンド発動時の古いマップ番号
	private int m_nowSubMapNo;								// サスペンド発動時の現在のサブマップ番号

	/// <summary>
	/// Set does not assign these three directly; Initialize zeroes them and CopyTo copies them.
	/// </summary>
	private sbyte m_x05chara_prog;						// サスペンド復帰時のキャラ感情表現にかかわるパラメータの設定
	private byte m_x05bitflag;							// サスペンド復帰時のキャラ感情表現にかかわるパラメータの設定
	private bool m_x05checkflag;						// サスペンド復帰時のハープ再現性にかかわる状態フラグ

	/// <summary>
	/// m_Versionプロパティ
	/// </summary>
	public int Version
	{
		get{ return m_Version; }
		set{ m_Version = value; }
	}

	/// <summary>
	/// m_MapNameプロパティ
	/// </summary>
	public string MapName
	{
		get{ return m_MapName; }
		set{ m_MapName = value; }
	}

	/// <summary>
	/// m_areaTypeプロパティ
	/// </summary>
	public FIELD_AREA AreaType
	{
		get{ return m_areaType; }
		set{ m_areaType = value; }
	}

	/// <summary>
	/// m_mapSnowLevelプロパティ
	/// </summary>
	public SnowLevel MapSnowLevel
	{
		get{ return m_mapSnowLevel; }
		set{ m_mapSnowLevel = value; }
	}

	/// <summary>
	/// m_killerPantherプロパティ
	/// </summary>
	public bool KillerPanther
	{
		get{ return m_killerPanther; }
		set{ m_killerPanther = value; }
	}

	/// <summary>
	/// m_characterPositionプロパティ
	/// </summary>
	public Vector3 CharacterPosition
	{
		// Returns a new Vector3 on every read, so changing the returned value's components does
		// not change the stored data; assign the whole property instead.
		get{ return new Vector3(m_characterData[0], m_characterData[1], m_characterData[2]); }
		set{
			m_characterData[0] = value.x;
			m_characterData[1] = value.y;
			m_characterData[2] = value.z;
		}
	}

	/// <summary>
	/// m_characterRotationプロパティ
	/// </summary>
	public Vector3 CharacterRotation
	{
		// Only the Y angle is kept. For example, setting (30, 90, 10) and then reading gives (0,
		// 90, 0).
		get{ return new Vector3(0f, m_characterData[3], 0f); }
		set{
			m_characterData[3] = value.y;
		}
	}

	/// <summary>
	/// m_characterRotationYプロパティ
	/// </summary>
	public float CharacterRotationY
	{
		get{ return m_characterData[3]; }
		set{ m_characterData[3] = value; }
	}
	
	/// <summary>
	/// m_bgmNoプロパティ
	/// </summary>
	public int BgmNo
	{
		get{ return m_bgmNo; }
		set{ m_bgmNo = value; }
	}

	/// <summary>
	/// m_bgmPlayプロパティ
	/// </summary>
	public bool BgmPlay
	{
		get{ return m_bgmPlay; }
		set{ m_bgmPlay = value; }
	}
	
	/// <summary>
	/// m_suspendFlagプロパティ
	/// </summary>
	public bool SuspendFlag
	{
		get{ return m_suspendFlag; }
		set{ m_suspendFlag = value; }
	}


	/// <summary>
	/// インテリアのパラメータがあるかどうかを返す
	/// </summary>
	public bool IsInteriorData()
	{
		// A null and an empty name are treated the same: neither counts as interior data.
		return !string.IsNullOrEmpty(InteriorNowMapName);
	}
	/// <summary>
	/// m_InteriorNowMapNameプロパティ
	/// </summary>
	public string InteriorNowMapName
	{
		get{ return m_InteriorNowMapName; }
		set{ m_InteriorNowMapName = value; }
	}
	
	/// <summary>
	/// m_InteriorPrevMapNameプロパティ
	/// </summary>
	public string InteriorPrevMapName
	{
		get{ return m_InteriorPrevMapName; }
		set{ m_InteriorPrevMapName = value; }
	}

	/// <summary>
	/// m_InteriorCharacterPositionプロパティ
	/// </summary>
	public Vector3 InteriorCharacterPosition
	{
		get{ return new Vector3(m_interiorCharacterPositionX, m_interiorCharacterPositionY, m_interiorCharacterPositionZ); }
		set{
			m_interiorCharacterPositionX = value.x;
			m_interiorCharacterPositionY = value.y;
			m_interiorCharacterPositionZ = value.z;
		}
	}

	/// <summary>
	/// m_InteriorCharacterRotationプロパティ
	/// </summary>
	public Vector3 InteriorCharacterRotation
	{
		get{ return new Vector3(0f, m_interiorCharacterRotationY, 0f); }
		set{
			m_interiorCharacterRotationY = value.y;
		}
	}

	/// <summary>
	/// m_InteriorCharacterRotationYプロパティ
	/// </summary>
	public float InteriorCharacterRotationY
	{
		get{ return m_interiorCharacterRotationY; }
		set{ m_interiorCharacterRotationY = value; }
	}
	
	/// <summary>
	/// m_InteriorCamPosプロパティ
	/// </summary>
	public Vector3 InteriorCameraPos
	{
		get{ return new Vector3(m_interiorCamPosX, m_interiorCamPosY, m_interiorCamPosZ); }
		set{
			m_interiorCamPosX = value.x;
			m_interiorCamPosY = value.y;
			m_interiorCamPosZ = value.z;
		}
	}
	
	/// <summary>
	/// m_InteriorCamRefプロパティ
	/// </summary>
	public Vector3 InteriorCameraRef
	{
		get{ return new Vector3(m_interiorCamRefX, m_interiorCamRefY, m_interiorCamRefZ); }
		set{
			m_interiorCamRefX = value.x;
			m_interiorCamRefY = value.y;
			m_interiorCamRefZ = value.z;
		}
	}

	/// <summary>
	/// m_camFlagプロパティ
	/// </summary>
	public bool CameraFlag
	{
		get{ return m_camFlag; }
		set{ m_camFlag = value; }
	}
	
	/// <summary>
	/// m_camActIDプロパティ
	/// </summary>
	public CameraID CameraActiveID
	{
		get{ return (CameraID)m_camActID; }
		set{ m_camActID = (sbyte)value; }
	}
	
	/// <summary>
	/// m_camBefIDプロパティ
	/// </summary>
	public CameraID CameraBeforeID
	{
		get{ return (CameraID)m_camBefID; }
		set{ m_camBefID = (sbyte)value; }
	}

	/// <summary>
	/// m_resumeEventNoプロパティ
	/// </summary>
	public int ResumeEventNo
	{
		get{ return m_resumeEventNo; }
		set{
			m_resumeEventNo = value;
			// 復帰用イベント番号を設定したのでそのフラグも立てる
			ResumeEventUse = true;
		}
	}

	/// <summary>
	/// m_resumeEventUseプロパティ
	/// </summary>
	public bool ResumeEventUse
	{
		get{ return m_resumeEventUse; }
		set{ m_resumeEventUse = value; }
	}

	/// <summary>
	/// m_resumeMapObjプロパティ
	/// </summary>
	public CSuspendMapObject[] ResumeMapObj
	{
		get{ return m_resumeMapObj; }
		set{ m_resumeMapObj = value; }
	}

	/// <summary>
	/// m_resumeFuncPointプロパティ
	/// </summary>
	public CSuspendFuncPoint[] ResumeFuncPoint
	{
		get{ return m_resumeFuncPoint; }
		set{ m_resumeFuncPoint = value; }
	}

	/// <summary>
	/// m_resumeTaruDestroyプロパティ
	/// </summary>
	public string[] ResumeTaruDestroy
	{
		get{ return m_resumeTaruDestroy; }
		set{ m_resumeTaruDestroy = value; }
	}

	/// <summary>
	/// m_resumePttFnameプロパティ
	/// </summary>
	public string ResumePttFname
	{
		get{ return m_resumePttFname; }
		set{ m_resumePttFname = value; }
	}

	/// <summary>
	/// m_resumeEncountFlagが有効な状態であるか（設定されているか）を返す
	/// </summary>
	public bool IsEnableResumeEncountFlag()
	{
		// True for both stored states 1 and 2; only 0 means the flag was never set.
		return (m_resumeEncountFlag != 0);
	}

	/// <summary>
	/// m_resumeEncountFlagを無効な状態にする
	/// </summary>
	public void InitResumeEncountFlag()
	{
		m_resumeEncountFlag = 0;
	}

	/// <summary>
	/// m_resumeEncountFlagプロパティ
	/// </summary>
	public bool ResumeEncountFlag
	{
		// Reads true only for state 2, so "unset" (0) and "false" (1) both read false; use
		// IsEnableResumeEncountFlag to tell them apart. Any assignment, even false, makes the flag
		// enabled.
		get{ return (m_resumeEncountFlag == 2); }
		set{ m_resumeEncountFlag = ( value ? 2 : 1 ); }
	}

	/// <summary>
	/// m_resumeEncountLengthが有効な状態であるか（設定されているか）を返す
	/// </summary>
	public bool IsEnableResumeEncountLength()
	{
		// Set by the ResumeEncountLength setter and cleared only by InitResumeEncountLength.
		return m_resumeEncountLengthUseFlag;
	}

	/// <summary>
	/// m_resumeEncountLengthを無効な状態にする
	/// </summary>
	public void InitResumeEncountLength()
	{
		// Clears the use flag and the value together, so a stale length cannot reappear if the
		// flag is turned on again.
		m_resumeEncountLengthUseFlag = false;
		m_resumeEncountLength = 0;
	}

	/// <summary>
	/// m_resumeEncountLengthプロパティ
	/// </summary>
	public float ResumeEncountLength
	{
		get{ return m_resumeEncountLength; }
		set{
			// Any assignment, including 0, marks the length as set.
			m_resumeEncountLength = value;
			m_resumeEncountLengthUseFlag = true;
		}
	}
	
	/// <summary>
	/// m_resumeRulaFlagが有効な状態であるか（設定されているか）を返す
	/// </summary>
	public bool IsEnableResumeRulaFlag()
	{
		// Same rule as the encounter flag: states 1 and 2 both count as set.
		return (m_resumeRulaFlag != 0);
	}

	/// <summary>
	/// m_resumeRulaFlagを無効な状態にする
	/// </summary>
	public void InitResumeRulaFlag()
	{
		m_resumeRulaFlag = 0;
	}

	/// <summary>
	/// m_resumeRulaFlagプロパティ
	/// </summary>
	public bool ResumeRulaFlag
	{
		// Reads true only for state 2; an unset flag and a false flag both read false here.
		get{ return (m_resumeRulaFlag == 2); }
		set{ m_resumeRulaFlag = ( value ? 2 : 1 ); }
	}

	/// <summary>
	/// m_resumePttInterruptCodeプロパティ
	/// </summary>
	public CSuspendPttInterruptCode ResumePttInterruptCode
	{
		get{ return m_resumePttInterruptCode; }
		set{ m_resumePttInterruptCode = value; }
	}

	/// <summary>
	/// OldMapNoプロパティ
	/// </summary>
	public int	OldMapNo
	{
		get{ return m_oldMapNo; }
		set{ m_oldMapNo = value; }
	}

	/// <summary>
	/// NowSubMapNoプロパティ
	/// </summary>
	public int	NowSubMapNo
	{
		get{ return m_nowSubMapNo; }
		set{ m_nowSubMapNo = value; }
	}

	/// <summary>
	/// x05_chara_progプロパティ
	/// </summary>
	public sbyte x05_chara_prog
	{
		get{ return m_x05chara_prog; }
		set{ m_x05chara_prog = value; }
	}

	/// <summary>
	/// x05_bitflagプロパティ
	/// </summary>
	public byte x05_bitflag
	{
		get{ return m_x05bitflag; }
		set{ m_x05bitflag = value; }
	}

	/// <summary>
	/// x05_checkflagプロパティ
	/// </summary>
	public bool x05_checkflag
	{
		get{ return m_x05checkflag; }
		set{ m_x05checkflag = value; }
	}

	/// <summary>
	/// 設定する
	/// </summary>
	/// <param name="mapName">マップ名</param>
	/// <param name="areaType">エリアタイプ</param>
	/// <param name="mapSnowLevel">積雪度</param>
	/// <param name="killerPanther">キラーパンサーフラグ</param>
	/// <param name="pos">主人公位置</param>
	/// <param name="rot">主人公向き</param>
	/// <param name="bgmNo">BGM番号</param>
	/// <param name="bgmPlay">サスペンド時再生音情報</param>
	/// <param name="NowInterior">インテリア</param>
	/// <param name="PrevInterior">前のインテリア</param>
	/// <param name="InteriorPos">インテリア位置</param>
	/// <param name="InteriorRot">インテリア向き</param>
	/// <param name="InteriorCamPos">カメラ位置</param>
	/// <param name="InteriorCamRef">カメラ注視位置</param>
	public void Set(string mapName, FIELD_AREA areaType, SnowLevel mapSnowLevel, bool killerPanther, Vector3 pos, Vector3 rot, int bgmNo,
					bool bgmPlay, string NowInterior, string PrevInterior, Vector3 InteriorPos, Vector3 InteriorRot, 
					Vector3 InteriorCamPos, Vector3 InteriorCamRef)
	{
		// Forwards to the float overload, passing only the Y components of both rotations; X and Z
		// are dropped.
		Set(mapName, areaType, mapSnowLevel, killerPanther, pos, rot.y, bgmNo, bgmPlay, NowInterior, PrevInterior, InteriorPos, InteriorRot.y, 
			InteriorCamPos, InteriorCamRef);
	}

	/// <summary>
	/// 設定する
	/// </summary>
	/// <param name="mapName">マップ名</param>
	/// <param name="areaType">エリアタイプ</param>
	/// <param name="mapSnowLevel">積雪度</param>
	/// <param name="killerPanther">キラーパンサーフラグ</param>
	/// <param name="pos">主人公位置</param>
	/// <param name="rot">主人公向きY</param>
	/// <param name="bgmNo">BGM番号</param>
	/// <param name="bgmPlay">サスペンド時再生音情報</param>
	/// <param name="NowInterior">インテリア</param>
	/// <param name="PrevInterior">前のインテリア</param>
	/// <param name="InteriorPos">インテリア位置</param>
	/// <param name="InteriorRotY">インテリア向きY</param>
	/// <param name="InteriorCamPos">カメラ位置</param>
	/// <param name="InteriorCamRef">カメラ注視位置</param>
	public void Set(string mapName, FIELD_AREA areaType, SnowLevel mapSnowLevel, bool killerPanther, Vector3 pos, float rot, int bgmNo,
					bool bgmPlay, string NowInterior, string PrevInterior, Vector3 InteriorPos, float InteriorRotY, 
					 Vector3 InteriorCamPos, Vector3 InteriorCamRef)
	{
		// All fields are assigned before the interior swap below, because the swap reads both the
		// main and the interior character values.
		Version = VERSION;				// バージョンの上書き
		MapName = mapName;
		AreaType = areaType;
		MapSnowLevel = mapSnowLevel;
		KillerPanther = killerPanther;
		CharacterPosition = pos;
		CharacterRotationY = rot;
		BgmNo = bgmNo;
		BgmPlay = bgmPlay;
		SuspendFlag = true;		// セットする時点で true（つくろいが解除される状況以外では別の場所で false になる）
		
		InteriorNowMapName = NowInterior;
		InteriorPrevMapName = PrevInterior;
		InteriorCharacterPosition = InteriorPos;
		InteriorCharacterRotationY = InteriorRotY;
		InteriorCameraPos = InteriorCamPos;
		InteriorCameraRef = InteriorCamRef;
		// While an interior return is active, the main and interior character values trade places.
		// For example, pos (1,0,2) with InteriorPos (5,0,6) leaves CharacterPosition at (5,0,6)
		// and InteriorCharacterPosition at (1,0,2); the yaws swap the same way.
		if(!string.IsNullOrEmpty(InteriorNowMapName)) {
			// インテリア復帰発動中の場合は位置情報の移し変え
			Vector3 tempPos = CharacterPosition;
			// Holds the main yaw so it survives being overwritten by the interior yaw on the next
			// lines.
			float tempRor = CharacterRotationY;
			
			CharacterPosition = InteriorCharacterPosition;
			CharacterRotationY = InteriorCharacterRotationY;
			
			InteriorCharacterPosition = tempPos;
			InteriorCharacterRotationY = tempRor;
		}
		
		// カメラに関する情報を保存
		dqCScene scene = mloop.GetMainScene();
		// Marks the camera fields as filled; InitResumeData clears this flag again without erasing
		// the camera structs.
		CameraFlag = true;
		CameraActiveID = scene.GetActiveCameraID();
		CameraBeforeID = scene.GetBeforeCameraID();
		// The cameras write their state straight into the two struct fields through ref.
		scene.GetCamera(CameraID.MAIN).SaveSuspendData(ref m_camMainInf);
		scene.GetCamera(CameraID.EVENT).SaveSuspendData(ref m_camEventInf);
		
		// サブマップ情報を保存
		OldMapNo = scene.GetOldMapNo();
		NowSubMapNo = scene.GetNowSubMapNo();

		// X05CHARA_インターフェース追加分
		if(x05map.IsX05MapLoadFunc())
		{
			// Called last, so the x05map hook receives this object with all other fields already
			// filled in.
			x05map.WriteSuspendData(this);
		}
		
	}
	
	/// <summary>
	/// 初期化する
	/// </summary>
	public void Initialize()
	{
		// Defaults: version 0, no map name, INVALID area, BGM number -1 with playback on, suspend
		// flag off.
		Version = 0;
		MapName = null;
		AreaType = FIELD_AREA.INVALID;
		MapSnowLevel = SnowLevel.SNOW_NOT;
		KillerPanther = false;
		CharacterPosition = new Vector3(0f, 0f, 0f);
		CharacterRotationY = 0f;
		BgmNo = -1;
		BgmPlay = true;
		SuspendFlag = false;
		
		// The ResumeEventNo setter also turns ResumeEventUse on, so the flag must be cleared after
		// it, in this order.
		ResumeEventNo = -1;
		ResumeEventUse = false;
		
		ResumeMapObj = null;
		
		ResumeFuncPoint = null;
		
		ResumeTaruDestroy = null;
		
		ResumePttFname = null;
		
		InitResumeEncountFlag();
		
		InitResumeEncountLength();
		
		InitResumeRulaFlag();
		
		ResumePttInterruptCode = null;
		
		// Empty strings make IsInteriorData return false after a reset.
		InteriorNowMapName = string.Empty;
		InteriorPrevMapName = string.Empty;
		InteriorCharacterPosition = new Vector3(0f, 0f, 0f);
		InteriorCharacterRotationY = 0f;
		InteriorCameraPos = new Vector3(0f, 0f, 0f);
		InteriorCameraRef = new Vector3(0f, 0f, 0f);
		
		CameraFlag = false;
		CameraActiveID = CameraID.None;
		CameraBeforeID = CameraID.None;
		// Fresh structs leave all seven camera floats at zero.
		m_camMainInf = new CSuspendData.CameraInfo();
		m_camEventInf = new CSuspendData.CameraInfo();
		
		// -1 marks the map numbers as not recorded.
		OldMapNo = -1;
		NowSubMapNo = -1;
		
		// X05CHARA_インターフェース追加分
		x05_chara_prog = 0;
		x05_bitflag = 0;
		x05_checkflag = false;
	}
	
	/// <summary>
	/// コピーする
	/// </summary>
	/// <param name="other">コピー先</param>
	public void CopyTo(CSuspendData other)
	{
		// プロパティ
		other.Version = Version;
		other.MapName = MapName;
		other.AreaType = AreaType;
		other.MapSnowLevel = MapSnowLevel;
		other.KillerPanther = KillerPanther;
		other.CharacterPosition = CharacterPosition;
		other.CharacterRotationY = CharacterRotationY;
		other.BgmNo = BgmNo;
		other.BgmPlay = BgmPlay;
		other.SuspendFlag = SuspendFlag;
		// The ResumeEventNo setter turns the target's use flag on; the next line then overwrites
		// it with the source's real flag, so these two lines must stay in this order.
		other.ResumeEventNo = ResumeEventNo;
		other.ResumeEventUse = ResumeEventUse;
		
		// Each map object and function point is copied through its own Clone into a new array, so
		// the copy does not share elements with the source; a null array stays null.
		other.ResumeMapObj = null;
		if(ResumeMapObj != null) {
			other.ResumeMapObj = new CSuspendMapObject[ResumeMapObj.Length];
			for(int i = 0; i < ResumeMapObj.Length; ++i) {
				other.ResumeMapObj[i] = this.ResumeMapObj[i].Clone();
			}
		}
		
		other.ResumeFuncPoint = null;
		if(ResumeFuncPoint != null) {
			other.ResumeFuncPoint = new CSuspendFuncPoint[ResumeFuncPoint.Length];
			for(int i = 0; i < ResumeFuncPoint.Length; ++i) {
				other.ResumeFuncPoint[i] = this.ResumeFuncPoint[i].Clone();
			}
		}
		
		other.ResumeTaruDestroy = null;
		if(ResumeTaruDestroy != null) {
			// A new array is made, but the strings in it are the same instances, which is harmless
			// because strings are immutable.
			other.ResumeTaruDestroy = new string[ResumeTaruDestroy.Length];
			for(int i = 0; i < ResumeTaruDestroy.Length; ++i) {
				other.ResumeTaruDestroy[i] = this.ResumeTaruDestroy[i];
			}
		}
		
		other.ResumePttFname = null;
		if(ResumePttFname != null) {
			other.ResumePttFname = ResumePttFname;
		}
		
		// The target is reset first and assigned only if the source is set, because the setter can
		// produce only states 1 or 2. For example, source state 0 leaves the target at 0, and
		// source state 1 reads false, so the target gets false and ends at 1.
		other.InitResumeEncountFlag();
		if(IsEnableResumeEncountFlag()) {
			other.ResumeEncountFlag = ResumeEncountFlag;
		}
		// Same pattern keeps the target's length unset when the source's is unset, rather than
		// copying a zero and marking it as set.
		other.InitResumeEncountLength();
		if(IsEnableResumeEncountLength()) {
			other.ResumeEncountLength = ResumeEncountLength;
		}
		
		other.InitResumeRulaFlag();
		if(IsEnableResumeRulaFlag()) {
			other.ResumeRulaFlag = ResumeRulaFlag;
		}
		
		other.ResumePttInterruptCode = null;
		if(ResumePttInterruptCode != null) {
			// The interrupt code object is cloned rather than shared; null stays null.
			other.ResumePttInterruptCode = ResumePttInterruptCode.Clone();
		}
		
		other.InteriorNowMapName = InteriorNowMapName;
		other.InteriorPrevMapName = InteriorPrevMapName;
		other.InteriorCharacterPosition = InteriorCharacterPosition;
		other.InteriorCharacterRotationY = InteriorCharacterRotationY;
		other.InteriorCameraPos = InteriorCameraPos;
		other.InteriorCameraRef = InteriorCameraRef;
		
		other.CameraFlag = CameraFlag;
		other.CameraActiveID = CameraActiveID;
		other.CameraBeforeID = CameraBeforeID;
		// CameraInfo is a struct, so this assignment copies the values; later changes to either
		// object's camera info do not affect the other.
		other.m_camMainInf = m_camMainInf;
		other.m_camEventInf = m_camEventInf;
		
		other.OldMapNo = OldMapNo;
		other.NowSubMapNo = NowSubMapNo;
		
		// X05CHARA_インターフェース追加分
		other.x05_chara_prog = x05_chara_prog;
		other.x05_bitflag = x05_bitflag;
		other.x05_checkflag = x05_checkflag;
	}
	
	/// <summary>
	/// 復帰用データを初期化する
	/// </summary>
	/// <remarks>
	/// 復帰用データのみを初期化する
	/// </remarks>
	public void InitResumeData()
	{
		// Clears only the resume records and CameraFlag. Map, position, interior, BGM, version,
		// SuspendFlag, the camera structs and the x05 fields keep their values. ResumeEventUse is
		// cleared on the next line because this setter turns it back on.
		ResumeEventNo = -1;
		ResumeEventUse = false;
		
		ResumeMapObj = null;
		
		ResumeFuncPoint = null;
		
		ResumeTaruDestroy = null;
		
		ResumePttFname = null;
		
		InitResumeEncountFlag();
		
		InitResumeEncountLength();
		
		InitResumeRulaFlag();
		
		ResumePttInterruptCode = null;
		
		// Marks the saved camera data as unused without clearing m_camMainInf or m_camEventInf.
		CameraFlag = false;
	}
}
