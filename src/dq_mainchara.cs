// The party's charas on the map: their model, dress, weapon and shield files and stacks, equipment attach/detach and draw, heads and battle-in motions.
using System.Collections;

/// <summary>
/// Every per-chara array here is indexed by unit_id, so callers must pass 0 to MAINCHARA_NUM-1.
/// Equipment is tracked as item numbers per chara, with 0 meaning nothing attached.
/// </summary>
public static class dq_mainchara
{
	/// <summary>
	/// This sizes every per-chara array, and it caps the loop in GetSceneMainEquipChara.
	/// </summary>
	public const int MAINCHARA_NUM = 4;

	// the equipment kinds that change the model: weapon, dress, shield
	public static readonly int[] ___chk_type = { 0, 1, 2 };

	public static CEquipMan		EquipListMan			= new CEquipMan();
	/// <summary>
	/// There are two stacks per chara (index 0 weapon, 1 shield), all created by the static
	/// constructor, so they are never null.
	/// </summary>
	public static mgCStack[,]	MainCharaStackAccessory	= new mgCStack[MAINCHARA_NUM, 2];	// weapon, shield

	/// <summary>
	/// There is one dress stack per chara, created up front, so GetDressStack always returns an
	/// object.
	/// </summary>
	private static mgCStack[]		DressStack		= new mgCStack[MAINCHARA_NUM];
	/// <summary>
	/// This holds only what AllocMainCharaBtlInStack stored, and is null before that call.
	/// </summary>
	private static mgCStack[]		BtlInStack		= new mgCStack[MAINCHARA_NUM];
	/// <summary>
	/// This holds only what AllocMainCharaShieldStack stored, and is null before that call.
	/// </summary>
	private static mgCStack[]		ShieldStack		= new mgCStack[MAINCHARA_NUM];
	private static CTurnHead[]		MainCharaHead	= new CTurnHead[MAINCHARA_NUM];
	/// <summary>
	/// This is the weapon item number per chara, set by BuildWeaponChara and reset to 0 by
	/// DqDeAttachWeapon.
	/// </summary>
	private static int[]			WeaponNo		= new int[MAINCHARA_NUM];
	/// <summary>
	/// This is the shield item number per chara, written by BuildShieldChara and DqAttachShield and
	/// reset to 0 by DqDeAttachShield.
	/// </summary>
	private static int[]			ShieldNo		= new int[MAINCHARA_NUM];
	private static FileBytePtr[]	BtlInMotion		= new FileBytePtr[MAINCHARA_NUM];
	/// <summary>
	/// This is the last draw setting passed to EquipDrawOnOff for each chara.
	/// </summary>
	private static EQUIP_DRAW[]		EquipDraw		= new EQUIP_DRAW[MAINCHARA_NUM];
	private static bool				NeedShieldMap;

	/// <summary>
	/// The static constructor fills the accessory and dress stacks before any member of the class
	/// is used.
	/// </summary>
	static dq_mainchara()
	{
		for (int i = 0; i < MAINCHARA_NUM; i++) {
			MainCharaStackAccessory[i, 0] = new mgCStack();
			MainCharaStackAccessory[i, 1] = new mgCStack();
			DressStack[i] = new mgCStack();
		}
	}

	//-------------------------------------------
	// file names
	public static void GetWeaponFileName(ref string path, int unit_id, int item_no, bool ride)
	{
		// For example, item_no 5 with ride true gives "wep005_r", and with ride false gives
		// "wep005".
		path = "wep" + item_no.ToString("000") + (ride ? "_r" : "");
	}

	public static void GetDressFileName(ref string path, int unit_id, int item_no)
	{
		// For example, unit 1 and item 12 give "p01_012".
		path = "p" + unit_id.ToString("00") + "_" + item_no.ToString("000");
	}

	public static void GetBattleInExtFile(int unit_id, out string path, bool bg)
	{
		// For example, unit 3 gives "p03_btlin.chr".
		path = "p" + unit_id.ToString("00") + "_btlin.chr";
	}

	public static void GetBattleExtMotionFile(int unit_id, out string path)
	{
		path = "p" + unit_id.ToString("00") + "_btlext.chr";
	}

	// the dress the chara wears now (the hero's dress item)
	public static int CheckDressChange(int unit_id)
	{
		// This reads slot 1 of the equipment list, the dress kind in ___chk_type.
		return EquipListMan.GetItemNo(unit_id, 1);
	}

	public static bool IsNeedSheidMap()
	{
		return NeedShieldMap;
	}

	//-------------------------------------------
	// stacks
	public static mgCStack GetDressStack(int unit_id)
	{
		return DressStack[unit_id];
	}

	public static void AllocMainCharaBtlInStack(mgCStack stack, bool flag)
	{
		for (int i = 0; i < MAINCHARA_NUM; i++) {
			// Every chara gets the same stack object, not a copy per chara.
			BtlInStack[i] = stack;
		}
	}

	public static void AllocMainCharaShieldStack(mgCStack stack, bool flag)
	{
		for (int i = 0; i < MAINCHARA_NUM; i++) {
			ShieldStack[i] = stack;
		}
	}

	//-------------------------------------------
	// loading
	public static void EasyLoadChrFile(CCharacter2 chara, FileBytePtr load_adr, mgCStack stack, bool init = true)
	{
		// With init false, the file is loaded onto the chara as it stands, without resetting it
		// first.
		if (init) {
			chara.InitChara(true);
		}
		LoadChrSndInfo info = new LoadChrSndInfo();
		info.pack = load_adr;
		// Model and motion data both go to the one given stack.
		info.model_stack = stack;
		info.motion_stack = stack;
		chara.LoadChrFile(info);
	}

	public static IEnumerator LoadControlCharaPack1(dqCScene scene, int ctrl_id, int map_no, mgCStack stack)
	{
		// This loads only when the scene has no control chara yet; the ID LoadChara returns
		// becomes the control chara's ID.
		if (!scene.GetControlChara()) {
			scene.SetControlCharaID(scene.LoadChara(ctrl_id, stack, new LoadChrSndInfo()));	// -1: the first free chara
		}
		// This runs whether the chara was just loaded or already existed, so the control chara
		// always ends active and in main control mode.
		scene.SetActive(SCNID.CHARA, scene.GetControlCharaID());	// loaded, it is active (as dqCScene's return from battle makes it again)
		scene.SetCtrlCharaMode((int)dqCScene.DQ_CTRL.DQ_CTRL_MAIN);
		// The coroutine finishes on its first step and never waits a frame.
		yield break;
	}

	// the model file of a party chara read into the scene's buffer
	public static FileBytePtr LoadControlCharaPack2(dqCScene scene, int chara_id, int ctrl_id)
	{
		// The file is read into the scene's read buffer, and that same buffer is what this
		// returns.
		FileBytePtr read_buff = (FileBytePtr)scene.GetReadBufferEasy();
		int size;
		// For example, chara_id 2 reads "chara/p02.chr". If the load fails, a null pointer is
		// returned instead of the buffer.
		if (!@file.LoadFile2("chara/p" + chara_id.ToString("00") + ".chr", ref read_buff, out size)) {
			return (FileBytePtr)BytePtr.Null;
		}
		return read_buff;
	}

	public static void BuildBtlInMotion(dqCScene scene, int unit_id, FileBytePtr mot)
	{
		BtlInMotion[unit_id] = mot;
	}

	public static void DeleteExtCharaData(CCharacter2 chara, DEF_DQ_MOTID ext_no)
	{
	}

	//-------------------------------------------
	// equipment
	public static void BuildWeaponChara(int unit_id, int wep_no, dqCScene scene, FileBytePtr buff, mgCStack stack)
	{
		WeaponNo[unit_id] = wep_no;
	}

	public static void BuildShieldChara(int unit_id, int shield_no, dqCScene scene, FileBytePtr buff, mgCStack stack)
	{
		ShieldNo[unit_id] = shield_no;
	}

	public static void DqDressSkinBuild(CCharacter2 chara, FileBytePtr buff, mgCStack stack)
	{
	}

	public static void AttachMainCharaEquipment(dqCScene scene, int unit_id)
	{
		// Attaching sets the chara's draw setting to all equipment.
		EquipDrawOnOff(scene, unit_id, EQUIP_DRAW.EQUIP_DRAW_ALL);
	}

	public static IEnumerator DqAttachShield(dqCScene scene, int unit_id, int shield_id)
	{
		ShieldNo[unit_id] = shield_id;
		CCharacter2 chr = scene.GetCharacter(unit_id);
		// The shield ID is copied to the chara only when the scene has a character for this unit;
		// ShieldNo is set either way.
		if (chr) {
			chr.ShieldId = shield_id;
		}
		yield break;
	}

	public static void DqDeAttachShield(dqCScene scene, int unit_id)
	{
		ShieldNo[unit_id] = 0;
	}

	public static void DqDeAttachWeapon(dqCScene scene, int unit_id)
	{
		WeaponNo[unit_id] = 0;
	}

	public static void DeAttachCharaParts(dqCScene scene, int unit_id)
	{
		// The weapon is cleared first, then the shield, leaving both numbers 0.
		DqDeAttachWeapon(scene, unit_id);
		DqDeAttachShield(scene, unit_id);
	}

	public static void SetReferenceCharaParts(dqCScene scene, int unit_id)
	{
	}

	public static void UnityRemodel(dqCScene scene, int unit_id)
	{
		// This has the same effect as AttachMainCharaEquipment.
		AttachMainCharaEquipment(scene, unit_id);
	}

	public static void EquipDrawOnOff(dqCScene scene, int unit_id, EQUIP_DRAW draw)
	{
		EquipDraw[unit_id] = draw;
	}

	// the party charas that hold the item
	public static void GetSceneMainEquipChara(dqCScene scene, int item_no, CCharacter2[] charas)
	{
		// The loop stops at the shorter of the array and MAINCHARA_NUM, so slots past index 3 are
		// left untouched. A chara matches if its weapon or its shield equals item_no; non-matching
		// slots are set to null. With item_no 0, any chara lacking a weapon or shield matches.
		for (int i = 0; i < charas.Length && i < MAINCHARA_NUM; i++) {
			charas[i] = (WeaponNo[i] == item_no || ShieldNo[i] == item_no) ? scene.GetCharacter(i) : null;
		}
	}

	public static void ResetMainCharaDAPosition(dqCScene scene, int unit_id)
	{
	}

	public static void RecoverCharaMat(CScene scene, int chr_no, int mat_no)
	{
	}

	public static CTurnHead GetMainCharaHead(int chara_no)
	{
		return MainCharaHead[chara_no];
	}
}
