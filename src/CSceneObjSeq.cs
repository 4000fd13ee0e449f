// The motion sequence of one event object: the handle it drives, the motion it plays and the
// one that follows.
public class CSceneObjSeq
{
	public ScriptEventObjectHandleMother	mEohMother;

	private SEN_OBJ_SEQ[]	mTbl;
	private int				mTblNum;
	private int				mEohNo = -1;
	private int				mNextMotion = -1;
	private MTN				mNextType;
	private int				mTexAnime = -1;
	private int				mTexAnimeOn;

	public void Initialize(SEN_OBJ_SEQ[] tbl, int num)
	{
		mTbl	= tbl;
		mTblNum	= num;
		Clear();
	}

	public void SetEventObjectHandleMother(ScriptEventObjectHandleMother mother)
	{
		mEohMother = mother;
	}

	public void Clear()
	{
		mNextMotion	= -1;
		mTexAnime	= -1;
	}

	public void SetEohNo(int no)
	{
		mEohNo = no;
	}

	private CCharacter2 GetChara()
	{
		if (mEohMother == null || mEohNo < 0) {
			return null;
		}
		return mEohMother.eoh[mEohNo].mChara;
	}

	// plays motion_id now (rate < 0 : as it is)
	public void SetMotion(int motion_id, MTN type, float rate)
	{
		CCharacter2 chara = GetChara();
		if (chara == null) {
			return;
		}
		chara.SetMotion(motion_id, type);
		if (rate >= 0f) {
			chara.GetMotionManager().SetAllMotionRate(rate);
		}
		mNextMotion = -1;
	}

	// plays motion_id after the motion now: at once when that has ended
	public void NextMotion(int motion_id, MTN type, float rate)
	{
		CCharacter2 chara = GetChara();
		if (chara != null && (chara.CheckMotionEnd() || chara.CheckMotionNot())) {
			SetMotion(motion_id, type, rate);
			return;
		}
		mNextMotion	= motion_id;
		mNextType	= type;
	}

	public void TexAnime(int no, int on)
	{
		mTexAnime	= no;
		mTexAnimeOn	= on;
	}
}
