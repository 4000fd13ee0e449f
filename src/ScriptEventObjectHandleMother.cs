using UnityEngine;

// The objects an event works on by handle number: each handle names a scene character, and the
// event moves, animates and asks about it through its handle.
public class ScriptEventObjectHandleMother
{
	public const int EOH_NUM = 64;

	// one handle
	public class EventObjectHandle
	{
		public EOH_KIND		mKind;
		public int			mChara_no;
		public CCharacter2	mChara;

		public void Init()
		{
			mKind		= EOH_KIND.NONE;
			mChara_no	= -1;
			mChara		= null;
		}
	}

	public EventObjectHandle[] eoh = new EventObjectHandle[EOH_NUM];

	public ScriptEventObjectHandleMother()
	{
		for (int i = 0; i < EOH_NUM; i++) {
			eoh[i] = new EventObjectHandle();
		}
		Init();
	}

	public void Init()
	{
		for (int i = 0; i < EOH_NUM; i++) {
			eoh[i].Init();
		}
	}

	public bool Set(int no, int chara_no, CCharacter2 chara)
	{
		if (no < 0 || no >= EOH_NUM || chara == null) {
			return false;
		}
		eoh[no].mKind		= EOH_KIND.CHARACTER;
		eoh[no].mChara_no	= chara_no;
		eoh[no].mChara		= chara;
		return true;
	}

	public void Clear(int no)
	{
		if (no >= 0 && no < EOH_NUM) {
			eoh[no].Init();
		}
	}

	private CCharacter2 GetChara(int no)
	{
		if (no < 0 || no >= EOH_NUM || eoh[no].mKind != EOH_KIND.CHARACTER) {
			return null;
		}
		return eoh[no].mChara;
	}

	// a frame (node) of the character's model by name
	public mgCFrame SearchFrame(int no, string fname)
	{
		CCharacter2 chara = GetChara(no);
		if (chara == null || chara.unityRoot == null) {
			return null;
		}
		mgCFrame root = new mgCFrame();
		root.unityNode = chara.unityRoot;
		return root.SearchFrame(fname);
	}

	public void GetPos(int no, ref Vector3 pos)
	{
		CCharacter2 chara = GetChara(no);
		if (chara != null) {
			pos = chara.GetPosition();
		}
	}

	public void GetRot(int no, ref Vector3 rot)
	{
		CCharacter2 chara = GetChara(no);
		if (chara != null) {
			rot = chara.GetRotation();
		}
	}

	public void SetMotion(int no, string name, MTN type)
	{
		CCharacter2 chara = GetChara(no);
		if (chara != null) {
			chara.SetMotion(name, type);
		}
	}

	public string GetNowMotionName(int no)
	{
		CCharacter2 chara = GetChara(no);
		CMotionControl.MotionKeyInfo info = null;
		if (chara == null || !chara.GetMotionManager().GetNowMotion(-1, out info)) {
			return null;
		}
		return info.key.name;
	}

	public bool CheckMotionEnd(int no)
	{
		CCharacter2 chara = GetChara(no);
		return (chara != null) && chara.CheckMotionEnd();
	}

	// on : starts the texture animation name; off stops the character's texture animations
	public void SetTexAnim(int no, bool on, string name)
	{
		CCharacter2 chara = GetChara(no);
		if (chara == null) {
			return;
		}
		if (on) {
			chara.TexAnimeOn(name);
		} else {
			chara.TexAnimeAllOff();
		}
	}
}
