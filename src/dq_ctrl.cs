// The control of the player's chara on the map: its move info, view mode, stand motion, idle time and the held barrel.
using UnityEngine;

public static class dq_ctrl
{
	public static MAIN_CTRL_INFO	main_ctrl_info		= new MAIN_CTRL_INFO();
	public static MAINVIEW			MainViewMode;
	public static int				EyeViewRecoverWait;		// frames until the eye view may be left

	private static bool		TorchFlag;			// the control chara holds a torch
	private static float	NoInputTime;		// time without input (for the idle motion)
	private static bool		ObjectAnimePause;
	private static bool		BrokenObjCamera;
	private static float	CtrlRotAngle;
	private static CTaru	ActiveTaru = new CTaru();	// the barrel the control chara lifts and throws

	private const string STAND_MOTION		= "立ち";
	private const string TORCH_STAND_MOTION	= "松明立ち";
	private static readonly string[] TexAnimeInfo = { "通常顔" };

	// motion of the control chara standing
	public static string GetStandMotion(dqCScene scene)
	{
		return HaveTorch() ? TORCH_STAND_MOTION : STAND_MOTION;
	}

	public static string GetTexAnimeInfo(int no)
	{
		return TexAnimeInfo[no];
	}

	public static bool HaveTorch()
	{
		return TorchFlag;
	}

	public static void SetTorch(bool sw)
	{
		TorchFlag = sw;
	}

	public static void ClearNoInputTime()
	{
		NoInputTime = 0f;
	}

	// the control direction follows the camera again
	public static void InitCtrlRotAngle(dqCScene scene)
	{
		CtrlRotAngle = 0f;
	}

	public static void PauseObjectAnimeManager(bool flag)
	{
		ObjectAnimePause = flag;
	}

	public static void BrokenObjCameraOff()
	{
		BrokenObjCamera = false;
	}

	// dq_taru.GetTaru (first commit) gives none: the control's own barrel then
	public static CTaru pGetActiveTaru()
	{
		return dq_taru.GetTaru() ?? ActiveTaru;
	}

	// the held barrel goes back to its place
	public static void ResetTaruHold()
	{
		CTaru taru = pGetActiveTaru();
		if (taru != null) {
			taru.JoroOff();
		}
	}

	// the eye button (camctrl.unityControlEye, its press) turns the eye view on or off: taken once
	public static void CtrlMainView()
	{
		if (!camctrl.unityControlEye) {
			return;
		}
		camctrl.unityControlEye = false;
		MainViewMode = (MainViewMode == MAINVIEW.MAINVIEW_EYE) ? MAINVIEW.MAINVIEW_NORMAL : MAINVIEW.MAINVIEW_EYE;
	}

	// the main camera follows the control chara: its reference point is the chara's position (as _RESET_CAMERA
	// sets it to follow), its arm kept; in the eye view it stands there, looking the chara's way
	public static void CtrlMainCamera(dqCScene scene)
	{
		CCameraControl cam = scene.GetCamera(CameraID.MAIN);
		CCharacter2 chara = scene.GetControlChara();
		if (!cam || !chara) {
			return;
		}
		Vector3 pos = chara.GetPosition();
		cam.SetFollow(pos, 0f);
		cam.Step(1f);
		if (MainViewMode == MAINVIEW.MAINVIEW_EYE) {
			cam.SetPos(pos);
			cam.SetRef(pos + Quaternion.Euler(0f, chara.GetRotation().y * Mathf.Rad2Deg, 0f) * Vector3.forward);
		}
	}

	// a frame of the control chara's walk by the pad: walk speed under half tilt, run speed over it (per second),
	// by the map's move rate, up the pad being the main camera's forward; a wall of STOPSLIP stops it;
	// then the encounter tile and the walk distance, which count toward an encounter
	public static void CtrlCharaWalk(dqCScene scene)
	{
		float mx, my;
		dq_ctrl_ext.GetCtrlInputVolume(out mx, out my, false);
		float vol = Mathf.Min(1f, new Vector2(mx, my).magnitude);
		CCharacter2 chara = scene.GetControlChara();
		NoInputTime = (vol == 0f) ? NoInputTime + Time.deltaTime : 0f;
		if (vol == 0f || !chara) {
			return;
		}
		float speed = (vol < 0.5f ? ConstDef.PlayerWalkSpeed : ConstDef.PlayerRunSpeed) * dq_move.dqCtrlMapMoveRate(scene.GetNowMapNo());
		Vector3 old = chara.GetPosition();
		CCameraControl cam = scene.GetCamera(CameraID.MAIN);
		Vector3 fwd = cam ? cam.GetDir() : Vector3.forward;
		float yaw = (fwd.x == 0f && fwd.z == 0f) ? 0f : Mathf.Atan2(fwd.x, fwd.z);
		Vector3 velo = Quaternion.Euler(0f, yaw * Mathf.Rad2Deg, 0f) * new Vector3(mx, 0f, my).normalized * speed * Time.deltaTime;
		Vector3 pos = old + velo;
		dq_move.UnityMoveCheckSlipHitPoly(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, ref pos, old, velo, dq_main.GetCtrlMoveInfo().width);
		chara.SetPosition(pos);
		chara.SetRotation(new Vector3(0f, Mathf.Atan2(velo.x, velo.z), 0f));
		CheckWalkEncount(scene, new Vector2(pos.x - old.x, pos.z - old.z).magnitude, pos);
	}

	// the encounter tile under the feet, and the steps that count down repel and holy water where encounters are;
	// a block of them (addWalkDistance's 56) ended on an encounter tile, on a map that boots encounters while
	// monsters may appear: a random encounter; the pot brewing in the save data steps by the distance too
	static void CheckWalkEncount(dqCScene scene, float dist, Vector3 pos)
	{
		int chng;
		int block = (int)(main_ctrl_info.getWalkDist() / 56.0f);
		main_ctrl_info.CheckEncTile(scene, pos);
		main_ctrl_info.addWalkDistance(dist, out chng, main_ctrl_info.field_encflag);
		dq_main.SaveData.RenkinData.Step(dist);
		if (block != (int)(main_ctrl_info.getWalkDist() / 56.0f) && scene.GetEncountFlag()
		 && dq_mapinfo.IsBootNormalEncount(dq_mapjump.GetNowMapNo()) && 0 < main_ctrl_info.GetEncountTileNo()) {
			btl_cmn.RandomEncount();
		}
	}

	// events are sorted nearest first
	public static int cmpEventFuncSortData(CSceneEventData a, CSceneEventData b)
	{
		return a.m_distance.CompareTo(b.m_distance);
	}
}
