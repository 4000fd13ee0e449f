using UnityEngine;

// The camera sequence of an event: the camera it moves, where it stands and looks, and how it
// follows an event object (distance, height, angle, frame).
public class CSceneCmrSeq
{
	public ScriptEventObjectHandleMother	mEohMother;

	public CameraID	mNowCameraID;
	public Vector3	mNowPos;
	public Vector3	mNowRef;

	public int		mSyncMode;		// how the camera follows (1 : turns with the object)
	public int		mSyncEohId;
	public string	mSyncFname;		// frame of the object to follow (null : its position)
	public Vector3	mSyncOfsRef;
	public float	mSyncDist;
	public float	mSyncHeight;
	public float	mSyncAngle;

	private SEN_CMR_SEQ[]	mTbl;
	private int				mTblNum;

	public void Initialize(SEN_CMR_SEQ[] tbl, int num)
	{
		mTbl		= tbl;
		mTblNum		= num;
		mNowCameraID	= CameraID.EVENT;
		mNowPos		= Vector3.zero;
		mNowRef		= Vector3.zero;
		mSyncMode	= 0;
		mSyncEohId	= -1;
		mSyncFname	= null;
		mSyncOfsRef	= Vector3.zero;
		mSyncDist	= 0f;
		mSyncHeight	= 0f;
		mSyncAngle	= 0f;
	}

	public void SetEventObjectHandleMother(ScriptEventObjectHandleMother mother)
	{
		mEohMother = mother;
	}
}
