using UnityEngine;

public class LADDER_INFO
{
	public sbyte		FixCameraFlag;	/* カメラを固定するかのフラグ */
	public sbyte		LadderMode;		/* はしご状態 */
	public short		EndMode;		/* 終了状態 */
	public short		LadderStep;		/* はしごの高さ0～9 */
	public Vector3 LdrPos;		/* はしごの位置 */
	public Vector3 StdPos;		/* 登り始めの位置 */
	public Vector3 LdrBottomPos;	/* 踏み台台座の中心 */
	public Vector3 LdrTopPos;		/* 踏み台台座の中心 */
	public Vector3 LdrTopWalk;		/* 登り終わりの位置 */
	public Vector3 LdrCamPos;		/* カメラを固定した時の位置 */
	
	public CCameraControl Camera;	/* 他カメラのポインタ */
	
	public CFuncPoint FuncPoint = new CFuncPoint();		/* はしご設置情報 */
	public CSceneEventData EventData = new CSceneEventData();	/* カメラの動きを抑制する */
	
	public int		LdrInputTime;	/* はしごの上り下りのインプットリピート判定用 */
	public float	LdrOldInputRot;	/* 最後にかけられた方向 */
	public float	LdrEps;			/* 向きの調整用 */
	public float	LdrNext;		/* 次の位置にくるまでのカウンタ */
	public float	LdrRot;			/* 最初の方向 */
	public float	OldMtnRate;		/* 古い地面との距離比 */
	public int		LdrSound;		/* ハシゴ上り下りSE再生用カウンタ */
	
	public int		LdrBtmFoot;		/* 梯子の地面で使う脚ID */
	public int		LdrTopFoot;		/* 上に乗ったときの脚ID */
	
    public short SpMode;		/* デバッグ用スピードアップモード */
    public short CtrlNum;		/* プレイヤー番号 */
};
