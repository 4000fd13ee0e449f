/*
 * Implements script-callable commands for event playback. Each takes a ScriptStack, reads its
 * arguments in order by advancing the stack, and writes any results back into the next slots. The
 * commands change the shared event data reached through mData, the save data in dq_main, the
 * background file loader and the scene's cameras and characters. Slow work such as file or field
 * loads spreads over repeated calls through the ref retry value, which stays 1 while the work is
 * pending. Some commands pair up: ReadyFileRead must finish before GetLoadBGBuff returns data, and
 * the _SET_PAKU_* commands store names that the _TRG_PAKU_* commands later apply.
 */
using UnityEngine;

public partial class ScriptExtFunctionCode
{
	private const int T03_ZOU_NUM = 7;
	protected const string ANIMNAME_BLINKEYES = "デフォルト目パチ";
	protected const string EVENT_TEXT_PACK_FILE_NAME = "event/text/event_text.pac";
	protected const string EVENT_BOOKMES_CFG_FILE_NAME = "bin_ext/BookMes.cfg";
	protected const string VOICE_PATH = "";
	public const string VILLPOS_PATH = "event/villager/disposition/";
	protected const string VILLCHILDSTACK = "scn_npc";
	/// <summary>
	/// Created anew by each LoadMovie call, which drops any earlier movie object from this field.
	/// </summary>
	protected CMovie mMovie;
	private string[] ext_tbl0 = new string[1]{ "stb" };
	private string[] ext_tbl1 = new string[1]{ "stb" };
	/// <summary>
	/// Fade value passed to the last LoadMovie; -1 until a movie is loaded with a fade argument.
	/// </summary>
	protected int mMovieFade = -1;

	public ScriptExtFunctionCode ()
	{
	}

	/// <summary>
	/// Looked up through App.mainEvent on every access rather than cached, so every command works
	/// on whatever script data is current at call time.
	/// </summary>
	protected ScriptFunctionData mData {
		get {
			return App.mainEvent.mScriptData;
		}
	}

	/// <summary>
	/// Needs at least one argument slot and overwrites the first with the pad state, so the script
	/// supplies the variable that receives the result.
	/// </summary>
	public bool _GET_PADON (ScriptStack stack, int argc, ref int retry, object obj)
	{
		if (argc < 1) {
			throw new ScriptAssertException ("_GET_PADON:Invalid arg num[" + argc + "]");
		}
		
		ScriptFunc.SetStack (stack ++, input.GamePad.GetPadOn ());
		
		return true;
	}
	
	public bool _GET_PADDOWN (ScriptStack stack, int argc, ref int retry, object obj)
	{
		if (argc < 1) {
			throw new ScriptAssertException ("_GET_PADON:Invalid arg num[" + argc + "]");
		}
		
		ScriptFunc.SetStack (stack ++, input.GamePad.GetPadDown ());
		
		return true;
	}
	
	public bool _GET_PADUP (ScriptStack stack, int argc, ref int retry, object obj)
	{
		if (argc < 1) {
			throw new ScriptAssertException ("_GET_PADUP:Invalid arg num[" + argc + "]");
		}
		
		ScriptFunc.SetStack (stack ++, input.GamePad.GetPadUp ());
		
		return true;
	}
	
	/// <summary>
	/// Writes up to four axis values, one per argument: left X, left Y, right X, right Y. With argc
	/// 2 only the two left-stick values are written, and with argc 0 nothing is.
	/// </summary>
	public bool _GET_APAD (ScriptStack stack, int argc, ref int retry, object obj)
	{
		if (argc > 0) {
			ScriptFunc.SetStack (stack ++, input.GamePad.GetLXf ());
		}
		
		if (argc > 1) {
			ScriptFunc.SetStack (stack ++, input.GamePad.GetLYf ());
		}
		
		if (argc > 2) {
			ScriptFunc.SetStack (stack ++, input.GamePad.GetRXf ());
		}
		
		if (argc > 3) {
			ScriptFunc.SetStack (stack ++, input.GamePad.GetRYf ());
		}
		
		return true;
	}
	
	public bool _GOTO_INTERIOR (ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Skips the first argument before reading the map, so the map sits in the second slot and
		// the optional start event in the third.
		stack.Inc ();
		
		string map_name;
		
		switch (stack.GetStackType ()) {
		case SCRIPT_DATA_TYPE.TYPE_INT:
			// An integer is a map id that dq_mapinfo turns into a name; a string is used as the
			// name itself.
			map_name = dq_mapinfo.GetMapName (ScriptFunc.GetStackInt (stack ++));
			break;
		
		case SCRIPT_DATA_TYPE.TYPE_STR:
			map_name = ScriptFunc.GetStackString (stack ++);
			break;
		
		default:
			throw new ScriptAssertException ("_GOTO_INTERIOR:Invalid type");
		}
		
		// Without a third argument the event number falls back to 100, the same default that
		// _GOTO_OUTSIDE and _MAP_JUMP use.
		if (argc >= 3) {
			mData.mEvInfo.in_start_event = ScriptFunc.GetStackInt (stack ++);
		} else {
			mData.mEvInfo.in_start_event = 100;
		}
		
		mData.mEvInfo.in_name = map_name;
		mData.mEvInfo.ret = 4;
		
		return true;
	}
	
	/// <summary>
	/// Like _GOTO_INTERIOR, the first slot is skipped, but the map must be given as a string, and
	/// the result code stored in ret is 7 instead of 4.
	/// </summary>
	public bool _GOTO_OUTSIDE (ScriptStack stack, int argc, ref int retry, object obj)
	{
		stack.Inc ();
		
		mData.mEvInfo.in_name = ScriptFunc.GetStackString (stack ++);
		
		if (argc > 2) {
			mData.mEvInfo.in_start_event = ScriptFunc.GetStackInt (stack ++);
		} else {
			mData.mEvInfo.in_start_event = 100;
		}
		
		mData.mEvInfo.ret = 7;
		
		return true;
	}
	
	/// <summary>
	/// EdEventInit runs first, so the camera check tests the camera state after initialisation; a
	/// missing active camera stops the script.
	/// </summary>
	public bool _INITIALIZE (ScriptStack stack, int argc, ref int retry, object obj)
	{
		mData.EdEventInit ();
		
		CCameraControl cam = mData.GetActiveCamera ();
		
		if (cam == null) {
			throw new ScriptAssertException ("_INITIALIZE:Active Camera is NULL");
		}
		
		return true;
	}
	
	/// <summary>
	/// All four arguments are read before the readiness check, so each retried call reads them
	/// again from the same slots.
	/// </summary>
	public bool _LOAD_CHARA (ScriptStack stack, int argc, ref int retry, object obj)
	{
		FileBytePtr	filebuf = default (FileBytePtr);
		int chara_no = ScriptFunc.GetStackInt (stack ++);
		string filename = ScriptFunc.GetStackString (stack ++);
		string stack_name = ScriptFunc.GetStackString (stack ++);
		int ml_type = ScriptFunc.GetStackInt (stack ++);
		
		// While the background read is pending, this returns true with retry set to 1, so nothing
		// is loaded on this call.
		if (!ReadyFileRead (filename, ref retry)) {
			return true;
		}
		
		filebuf = GetLoadBGBuff (filename);
		
		if (!filebuf) {
			throw new ScriptAssertException ("_LOAD_CHARA:Buffer is NULL");
		}
		
		return _LOAD_CHARA_sub (chara_no, stack_name, ml_type, filebuf);
	}
	
	public bool _CHARA_ACTIVE (ScriptStack stack, int argc, ref int retry, object obj)
	{
		bool active;
		int chr_no;
		
		// One argument means only the character number is given and the character is shown; two
		// arguments put the active flag first and the number second.
		switch (argc) {
		case 1:
			active = true;
			chr_no = ScriptFunc.GetStackInt (stack ++);
			break;
		
		case 2:
			active = ScriptFunc.GetStackBool (stack ++);
			chr_no = ScriptFunc.GetStackInt (stack ++);
			break;
		
		default:
			throw new ScriptAssertException ("_CHARA_ACTIVE:Invalid arg num[" + argc + "]");
		}
		
		if (active) {
			mData.mEventScene.SetActive (SCNID.CHARA, chr_no);
		} else {
			mData.mEventScene.ResetActive (SCNID.CHARA, chr_no);
		}
		
		return true;
	}
	
	public bool _CLEAR_STACK (ScriptStack stack, int argc, ref int retry, object obj)
	{
		mData.mEventScene.ClearStack (ScriptFunc.GetStackInt (stack ++));
		
		return true;
	}
	
	public bool _SET_FLAG (ScriptStack stack, int argc, ref int retry, object obj)
	{
		int flag_num = ScriptFunc.GetStackInt (stack ++);
		bool flag = ScriptFunc.GetStackBool (stack ++);
		
		if (dq_main.SaveData == null) {
			throw new ScriptAssertException ("_SET_FLAG:SaveData is NULL");
		}
		
		dq_main.SaveData.SetBitFlag (flag_num, flag);
		
		return true;
	}
	
	public bool _GET_FLAG (ScriptStack stack, int argc, ref int retry, object obj)
	{
		int flag_num = ScriptFunc.GetStackInt (stack ++);
		
		if (dq_main.SaveData == null) {
			throw new ScriptAssertException ("_GET_FLAG:SaveData is NULL");
		}
		
		bool flag = dq_main.SaveData.GetBitFlag (flag_num);
		ScriptFunc.SetStack (stack ++, flag);
		
		return true;
	}
	
	/// <summary>
	/// The counter value is narrowed to short before storing; outside the range -32768 to 32767
	/// only the low 16 bits survive in the default unchecked context, so 40000 is stored as -25536.
	/// </summary>
	public bool _SET_CNT (ScriptStack stack, int argc, ref int retry, object obj)
	{
		int cnt_num = ScriptFunc.GetStackInt (stack ++);
		int val = ScriptFunc.GetStackInt (stack ++);
		
		if (dq_main.SaveData == null) {
			throw new ScriptAssertException ("_SET_CNT:SaveData is NULL");
		}
		
		dq_main.SaveData.SetShortFlag (cnt_num, (short)val);
		
		return true;
	}
	
	public bool _GET_CNT (ScriptStack stack, int argc, ref int retry, object obj)
	{
		int cnt_num = ScriptFunc.GetStackInt (stack ++);
		
		if (dq_main.SaveData == null) {
			throw new ScriptAssertException ("_GET_CNT:SaveData is NULL");
		}
		
		ScriptFunc.SetStack (stack ++, dq_main.SaveData.GetShortFlag (cnt_num));
		
		return true;
	}
	
	/// <summary>
	/// With no argument, dir stays null; with the string DEFAULT it is replaced by null. Both cases
	/// end in SetCurrentDir(null).
	/// </summary>
	public bool _SET_CURRENT_DIR (ScriptStack stack, int argc, ref int retry, object obj)
	{
		string dir = null;
		
		if (argc >= 1) {
			dir = ScriptFunc.GetStackString (stack ++);
		}
		
		if ("DEFAULT".Equals (dir)) {
			file.SetCurrentDir (null);
		} else {
			file.SetCurrentDir (dir);
		}
		
		return true;
	}
	
	/// <summary>
	/// Numbers below 20 are left alone. Otherwise the character is removed from the scene, every
	/// object handle that points at it is reset, and for numbers 64 and up its head-turn slot is
	/// cleared.
	/// </summary>
	public bool _DELETE_CHARA (ScriptStack stack, int argc, ref int retry, object obj)
	{
		int chr_no = ScriptFunc.GetStackInt (stack ++);
		
		if (chr_no < 20) {	// キャラクタ番号２０番未満ならリターン
			return true;
		}
		
		mData.mEventScene.DeleteChara (chr_no);
		
		// Scans a fixed 32 object handles; more than one handle can refer to the same character,
		// and each match is reset.
		for (int i = 0; i < 32; i ++) {
			if (mData.mObjHandle.eoh[i].mKind == EOH_KIND.CHARACTER && mData.mObjHandle.eoh[i].mChara_no == chr_no) {
				mData.mObjHandle.eoh[i].Init ();
			}
		}
		
		// The head-turn table is indexed from 64, so character 70 clears entry 6.
		if (chr_no >= 64) {
			mData.mEvCharaTurnHead[chr_no - 64] = null;
		}
		
		return true;
	}
	
	/// <summary>
	/// Follows the same read-then-load sequence as _LOAD_CHARA, but an empty buffer raises an error
	/// that names the file.
	/// </summary>
	public bool _LOAD_MOTION (ScriptStack stack, int argc, ref int retry, object obj)
	{
		FileBytePtr	filebuf = default (FileBytePtr);
		int chr_no = ScriptFunc.GetStackInt (stack ++);
		string filename = ScriptFunc.GetStackString (stack ++);
		string flag_path = ScriptFunc.GetStackString (stack ++);
		int ml_type = ScriptFunc.GetStackInt (stack ++);
		
		if (!ReadyFileRead (filename, ref retry)) {
			return true;
		}
		
		filebuf = GetLoadBGBuff (filename);
		
		if (!filebuf) {
			throw new ScriptAssertException ("_LOAD_MOTION: GetLoadBGBuff(filename) fail filename= " + filename);
		}
		
		return _LOAD_MOTION_sub (chr_no, flag_path, ml_type, filebuf);
	}
	
	/// <summary>
	/// Each entry gives a field number, its map name and the names of further maps listed with it.
	/// Empty strings fill the unused slots, and most lists have three names, though the TYPE1_11
	/// entry has four. The last entry, with field number -1 and a null list, marks the end of the
	/// table.
	/// </summary>
	static private ScriptExtFunctionCode.MAPCASH_FIELD[] _table = {
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_02, "d_22", new string[]{"e_22", "e_23", "d_23"}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE2_CIP, "g_24", new string[]{"g_25", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_03, "i_22", new string[]{"j_22", "i_23", "i_21"}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE2_VEN, "k_17", new string[]{"k_18", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_04, "l_17", new string[]{"l_16", "m_17", string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_05, "m_17", new string[]{"m_18", "n_17", string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE2_PIO, "m_18", new string[]{"m_19", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_07, "n_22", new string[]{"m_22", "n_23", string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_06, "m_25", new string[]{"m_24", "n_25", string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_33, "s_23", new string[]{"s_24", "r_23", "r_24"}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_08, "r_22", new string[]{"s_22", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_86, "r_20", new string[]{"s_20", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE2_HE4, "i_20", new string[]{"h_20", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_51, "e_19", new string[]{"f_19", "e_18", "e_20"}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_52, "e_19", new string[]{"f_19", "e_18", "e_20"}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE2_VEN2, "j_17", new string[]{string.Empty, string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_09, "o_15", new string[]{"o_14", "p_15", "p_14"}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_63, "c_15", new string[]{"c_14", "d_14", "d_15"}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE2_GRA, "f_06", new string[]{"g_06", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_11, "h_04", new string[]{"h_03", "h_05", "i_04", "i_05"}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_48, "i_03", new string[]{"i_04", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE2_GON, "m_03", new string[]{string.Empty, string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE2_JEN, "l_09", new string[]{string.Empty, string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE2_CAR, "k_12", new string[]{"k_11", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_56, "c_03", new string[]{"c_02", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_96, "p_04", new string[]{"p_05", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE2_HAI, "i_09", new string[]{"j_09", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_29, "h_12", new string[]{"h_11", "g_11", "g_12"}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_31, "e_10", new string[]{"f_10", "e_09", string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_54, "d_09", new string[]{"d_10", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_50, "c_09", new string[]{"c_08", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE1_61, "t_12", new string[]{"t_11", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE2_HE2, "p_20", new string[]{"p_19", string.Empty, string.Empty}),
		new MAPCASH_FIELD ((int)FIELD_NO.TYPE2_TIG, "t_12_x", new string[]{string.Empty, string.Empty, string.Empty}),
		new MAPCASH_FIELD (-1, string.Empty, null)
	};
	
	/// <summary>
	/// Sized T03_ZOU_NUM by 3, so seven rows of three floats, all zero until written.
	/// </summary>
	static private float[,] T03ZouPos = new float[T03_ZOU_NUM, 3];
	
	/// <summary>
	/// Arguments are: jump type, map as id or name, an optional start event (third) and an optional
	/// area mode (fourth, used by type 1 only).
	/// </summary>
	public bool _MAP_JUMP (ScriptStack stack, int argc, ref int retry, object obj)
	{
		int stid = -1;
		int event_no = 100;
		
		int type = ScriptFunc.GetStackInt (stack ++);
		
		string map_name;
		
		switch (stack.GetStackType ()) {
		case SCRIPT_DATA_TYPE.TYPE_INT:
			stid = ScriptFunc.GetStackInt (stack ++);
			map_name = dq_mapinfo.GetMapName (stid);
			break;
		
		case SCRIPT_DATA_TYPE.TYPE_STR:
			map_name = ScriptFunc.GetStackString (stack ++);
			break;
		
		default:
			throw new ScriptAssertException ("_MAP_JUMP:Invalid stack type[" + stack.GetStackType () + "]");
		}
		
		if (argc >= 3) {
			event_no = ScriptFunc.GetStackInt (stack ++);
		}
		
		// An id that dq_mapinfo cannot resolve gives a null name, which stops the script here.
		if (map_name == null) {
			throw new ScriptAssertException ("_MAP_JUMP:Map name is NULL");
		}
		
		// Type 1 loads field block data in place and boots the event directly. Every other type,
		// including unknown ones, only records the map and event in mEvInfo with result code 8.
		switch (type) {
		case -1:
		case 0:
		default:
			mData.mEvInfo.in_name = map_name;
			mData.mEvInfo.in_start_event = event_no;
			mData.mEvInfo.ret = 8;
			break;
		
		case 1:
			// The loading thread starts only on the first call, while retry is still 0; the
			// retries that follow reuse it until loading finishes.
			if (retry == 0) {
				dq_main.BeginLoadingThread (600);
			}
			
			retry = 1;
			
			FIELD_AREA mode = FIELD_AREA.NONE;
			
			if (argc >= 4) {
				mode = (FIELD_AREA)ScriptFunc.GetStackInt (stack ++);
			}
			
			// A nonzero result means the load is not finished, so the command returns with retry
			// left at 1 and is run again.
			int res = dq_fieldmap.LoadFieldBlockData ((dqCScene)mData.mEventScene, map_name, mode);
			
			if (res != 0) {
				return true;
			}
			
			// retry is cleared before the boot task is set and the loading thread is ended, so the
			// next call of this command starts a fresh load.
			retry = 0;
			
			dq_main.EvBoot.SetBootTask (1, event_no);
			
			dq_main.EndLoadingThread ();
			
			break;
		}
		
		return true;
	}
	
	/// <summary>
	/// A second argument of 1 or more removes one extension motion set; without it, or with a value
	/// below 1, sets 1 through 7 are all removed.
	/// </summary>
	public bool _DEL_EXT_MOTION (ScriptStack stack, int argc, ref int retry, object obj)
	{
		CCharacter2 chara = null;
		mgCTextureManager texman;

		int chr_no;
		int ext_no = -1;

		chr_no = ScriptFunc.GetStackInt (stack ++);

		if (argc >= 2) {
			ext_no = ScriptFunc.GetStackInt (stack ++);
		}

		chara = mData.mEventScene.GetCharacter (chr_no);

		if (chara == null) {
			throw new ScriptAssertException ("_DEL_EXT_MOTION:Chara is NULL chr_no[" + chr_no + "] ext_no[" + ext_no + "]");
		}

		string tm_name = "_ev" + chr_no;

		texman = mglib.mgGetTextureManager ();

		// For characters 96 and up, texture names are suffixed with "_ev" plus the number during
		// deletion. The suffix is cleared again afterwards so later texture lookups are not
		// affected.
		if (chr_no >= 96) {
			texman.TextureNameCat (tm_name);
		}

		if (ext_no >= 1) {
			dq_mainchara.DeleteExtCharaData (chara, (DEF_DQ_MOTID)ext_no);
		} else {
			for (int i = 1; i < 8; i ++) {
				dq_mainchara.DeleteExtCharaData (chara, (DEF_DQ_MOTID)i);
			}
		}

		if (chr_no >= 96) {
			texman.TextureNameCat (null);
		}

		// Characters 0 to 3 get material slots 0, 1 and 2 restored. Their texture animations are
		// then reset so that only ANIMNAME_BLINKEYES runs.
		if (0 <= chr_no && chr_no < 4) {
			dq_mainchara.RecoverCharaMat (mData.mEventScene, chr_no, 0);
			dq_mainchara.RecoverCharaMat (mData.mEventScene, chr_no, 1);
			dq_mainchara.RecoverCharaMat (mData.mEventScene, chr_no, 2);

			chara.TexAnimeAllOff ();						// 全テクスチャアニメを止めて
			chara.TexAnimeOn (ANIMNAME_BLINKEYES);	// 瞬きだけ復活させる
		}
		
		return true;
	}
	
	/// <summary>
	/// Accepts exactly zero or four arguments: zero restores the default world coordinates, and
	/// four give x, y, z and a rotation.
	/// </summary>
	public bool _SET_WORLD_COORD (ScriptStack stack, int argc, ref int retry, object obj)
	{
		if (argc != 0 && argc != 4) {
			throw new ScriptAssertException ("_SET_WORLD_COORD:Invalid arg num[" + argc + "]");
		}
		
		if (argc == 4) {
			mData.mEvInfo.world_pos [0] = ScriptFunc.GetStackFloat (stack ++);
			mData.mEvInfo.world_pos [1] = ScriptFunc.GetStackFloat (stack ++);
			mData.mEvInfo.world_pos [2] = ScriptFunc.GetStackFloat (stack ++);
			// Only the rotation about the Y axis comes from the script; the other two rotation
			// components are forced to zero.
			mData.mEvInfo.world_rot [0] = 0.0f;
			mData.mEvInfo.world_rot [1] = ScriptFunc.GetStackFloat (stack ++);
			mData.mEvInfo.world_rot [2] = 0.0f;
			mData.mSetWorldCoordFlg = true;
		} else {
			mData.InitWorldCoord ();
		}
		
		return true;
	}
	
	/// <summary>
	/// The return value comes straight from EdEventFinish, so a zero result makes this command
	/// return false.
	/// </summary>
	public bool _FINISH (ScriptStack stack, int argc, ref int retry, object obj)
	{
		return mData.EdEventFinish () != 0;
	}
	
	/// <summary>
	/// Arguments are: video type, file name, sprite stack index, and an optional fourth slot that
	/// receives the texture block number.
	/// </summary>
	public bool _LOAD_IMG (ScriptStack stack, int argc, ref int retry, object obj)
	{
		BytePtr buf;
		
		int videotype = ScriptFunc.GetStackInt (stack ++);
		string filename = ScriptFunc.GetStackString (stack ++);
		
		if (!ReadyFileRead (filename, ref retry)) {
			return true;
		}
		
		// Read only after the file is ready, so a pending read returns before this slot is
		// consumed.
		int stack_id = ScriptFunc.GetStackInt (stack ++);
		
		int	tex_num, i = 0, tex_count;
		
		tex_num = ((dqCScene)mData.mEventScene).GetSpriteTexb (out tex_count);
		
		// Fails when the scene has no sprite textures; an index equal to tex_count still passes.
		if (tex_count <= 0 || stack_id > tex_count) {
			throw new ScriptAssertException ("_LOAD_IMG:Invalid texture");
		}
			
		// The block number is the scene's sprite texture base plus the stack index; a base of 10
		// with index 2 gives block 12.
		int num = tex_num + stack_id;
		
		buf = (BytePtr) GetLoadBGBuff (filename, out i);
		
		if (!buf) {
			throw new ScriptAssertException ("_LOAD_IMG:Buffer is NULL");
		}
		
		if (argc == 4) {
			ScriptFunc.SetStack (stack ++, num);
		}
		
		return true;
	}
	
	/// <summary>
	/// Computes the block number the same way as _LOAD_IMG, then has the texture manager delete
	/// that block.
	/// </summary>
	public bool _DEL_IMG (ScriptStack stack, int argc, ref int retry, object obj)
	{
		int stack_id = ScriptFunc.GetStackInt (stack ++);
		
		int	tex_num, tex_count;
		tex_num = ((dqCScene)mData.mEventScene).GetSpriteTexb (out tex_count);
		
		if (tex_count <= 0 || stack_id > tex_count) {
			throw new ScriptAssertException ("_DEL_IMG:GetTexture Error");
		}
		
		int num = tex_num + stack_id;
		
		mgCTextureManager texman = mglib.mgGetTextureManager ();
		
		texman.DeleteBlock (num);
		
		return true;
	}
	
	public bool _SET_LOCAL_FLAG (ScriptStack stack, int argc, ref int retry, object obj)
	{
		int no = ScriptFunc.GetStackInt (stack ++);
		bool flg = ScriptFunc.GetStackBool (stack ++);
		
		mData.SetLocalFlag (no, flg);
		
		return true;
	}
	
	public bool _GET_LOCAL_FLAG (ScriptStack stack, int argc, ref int retry, object obj)
	{
		bool flg = mData.GetLocalFlag (ScriptFunc.GetStackInt (stack ++));
		
		ScriptFunc.SetStack (stack ++, flg);
		
		return true;
	}
	
	public bool _SET_LOADBG_FILE (ScriptStack stack, int argc, ref int retry, object obj)
	{
		int i;
		string load_file = string.Empty;
		string file_se = string.Empty;
		
		// When ReadBGSync reports true, the current background read is broken off before a new
		// read session starts.
		if (file.ReadBGSync ()) {
			file.BreakReadBG ();
		}
		
		file.StartReadBG ();
		
		// Each argument is a file name string or an integer type followed by a number (0 for a
		// sound effect, 1 for BGM). Each integer pair lowers argc by one so that it counts as one
		// loop step. With argc 4 holding (0, se, 1, bgm), the loop runs twice and reads all four
		// slots.
		for (i = 0; i < argc; ++ i) {
			string file_path;
			
			switch (stack.GetStackType ()) {
			case SCRIPT_DATA_TYPE.TYPE_INT:
				int type = ScriptFunc.GetStackInt (stack ++);
				
				switch (type) {
				case 0:	// SE
					int se_no = ScriptFunc.GetStackInt (stack ++);
					
					-- argc;
					
					if (((dqCScene)mData.mEventScene).GetDefEventSeFile (se_no, out file_se) == false) {
						// When the lookup fails, the loop moves on without loading, and load_file
						// keeps whatever value it held before.
						continue;
					}
					
					load_file = file_se;
					
					break;
				
				case 1:	// BGM
					int bgm_no = ScriptFunc.GetStackInt (stack ++);
					
					-- argc;
					
					/* BGMの種類指定から、ファイル名の取得 */
					if (((dqCScene)mData.mEventScene).PreLoadBGMFile (bgm_no) == false) {
						continue;
					}
					
					((dqCScene)mData.mEventScene).GetBgmFile (out file_se, bgm_no);
			
					load_file = file_se;
					
					break;
				}
				break;
			
			case SCRIPT_DATA_TYPE.TYPE_STR:
				load_file = ScriptFunc.GetStackString (stack ++);
				break;
			
			default:
				continue;
			}
			
			// The first entry that yields an empty name ends the whole list, and no later argument
			// is loaded.
			if (load_file == string.Empty) {
				break;
			}
			
			file_path = load_file;
				
			string f_path;
			string f_name, f_ext;
			
			file.DivPathNameExt (file_path, out f_path, out f_name, out f_ext);
			
			// 読み込むファイルが共通テキストの場合は...
			if ("txt".Equals (f_ext)) {
				f_path = EVENT_TEXT_PACK_FILE_NAME;
				lang_func.ConvertLanguageFilePath (f_path, out file_path);
			}
			
			// The BookMes configuration path is converted for the current language from the
			// original name before loading.
			if (EVENT_BOOKMES_CFG_FILE_NAME.Equals (file_path)) {
				lang_func.ConvertLanguageFilePath (load_file, out file_path);
			}
			
			FileBytePtr file_buf = new FileBytePtr ();
			
			file.LoadFileBG (file_path, ref file_buf);
		}
		
		return true;
	}
	
	public bool _CHECK_LOADBG_FILE (ScriptStack stack, int argc, ref int retry, object obj)
	{
		ScriptFunc.SetStack (stack ++, file.ReadBGSync ());
		
		return true;
	}
	
	/// <summary>
	/// Arguments are: item page (negative means choose automatically), item number and count. A
	/// negative count removes items instead of adding them.
	/// </summary>
	public bool _ADD_ITEM (ScriptStack stack, int argc, ref int retry, object obj)
	{
		int windno = ScriptFunc.GetStackInt (stack ++);
		int item_no = ScriptFunc.GetStackInt (stack ++);
		int num = ScriptFunc.GetStackInt (stack ++);
		
		CUserData user = dq_main.SaveData.UserData;
		
		if (user == null) {
			throw new ScriptAssertException ("_ADD_ITEM:Empty CUserDataManager");
		}
		
		if (num >= 0) { // Hasモードで、増やす
			if (windno < 0) {	// 自動ページを使う
				// Tries each page from WEAPON to OTHER and subtracts what GetItem returns from the
				// remaining count. For example, asking for 5 where the first page returns 3 leaves
				// 2 for the next page, and the loop stops once nothing remains.
				for (int i = (int)USERITEM_NO.WEAPON; i <= (int)USERITEM_NO.OTHER; ++ i) {
					num -= user.GetItem (i, (short)item_no, num);
					
					if (num <= 0) {
						break;
					}
				}
			} else { // 指定ページを使う
				user.GetItem (windno, (short)item_no, num);
			}
		} else {// Hasモードで、減らす
			// The count is negated, so an argument of -3 deletes 3 items.
			num = -num;
			
			if (windno < 0) { // 自動ページを使う
				user.DeleteItem (item_no, num);
			} else { // 指定ページを使う
				user.DeleteItem (windno, item_no, num);
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Arguments are: stack slot index, movie path, optional loop flag (default on) and optional
	/// fade value (default -1).
	/// </summary>
	public bool _LOAD_MOVIE (ScriptStack stack, int argc, ref int retry, object obj)
	{
		int stack_id = ScriptFunc.GetStackInt (stack ++);
		string path = ScriptFunc.GetStackString (stack ++);
		string file_path;
		bool loop = true;
		int fade = -1;
		
		if (argc >= 3) {
			loop = ScriptFunc.GetStackBool (stack ++);
		}
		
		if (argc >= 4) {
			fade = ScriptFunc.GetStackInt (stack ++);
		}
		
		file_path = path;
		
		// Automatic event skipping is switched off before the movie is opened.
		mloop_sub.EventSkipFuncAuto (false);
		
		// The script's stack index is mapped through mEvInfo.stack_id to a scene stack id before
		// the stack is fetched.
		mgCStack ms = mData.mEventScene.GetStack (mData.mEvInfo.stack_id [stack_id]);
		
		return LoadMovie (file_path, ms, loop ? 1 : 0, fade, ref retry) != 0;
	}
	
	public bool _INIT_LOCAL_CNT (ScriptStack stack, int argc, ref int retry, object obj)
	{
		App.mainEvent.mScriptData.InitLocalCnt ();
		
		return true;
	}
	
	/// <summary>
	/// The current screen is captured first, so the cross-fade that follows has an image to blend
	/// from.
	/// </summary>
	public bool _SET_CROSSFADE (ScriptStack stack, int argc, ref int retry, object obj)
	{
		dqCScene scene = (dqCScene)mData.mEventScene;
		
		scene.CaptureCFadeScreen ();
		
		// Three arguments choose a directed fade: mode 0 fades in and any other mode fades out,
		// with a time and colour. Any other count reads only a time for a plain cross-fade.
		if (argc == 3) {
			int mode, time, col;
			
			mode = ScriptFunc.GetStackInt (stack ++);
			time = ScriptFunc.GetStackInt (stack ++);
			col = ScriptFunc.GetStackInt (stack ++);
			
			if (mode == 0) {	// クロスフェードイン
				scene.CrossFadeIn (time, col, 1.0f);
			} else {
				scene.CrossFadeOut (time, col, 1.0f);
			}
		} else {				// 通常クロスフェードフェード
			int time = ScriptFunc.GetStackInt (stack ++);
			
			scene.CrossFade (time, 1.0f);
		}
		
		return true;
	}
	
	public bool _SET_TIME (ScriptStack stack, int argc, ref int retry, object obj)
	{
		dqCScene scene = (dqCScene)mData.mEventScene;
		
		scene.SetTime (ScriptFunc.GetStackFloat (stack ++));
		
		return true;
	}
	
	/// <summary>
	/// Up to eight active maps are fetched, but only the first one gets the new light number;
	/// having no active map is an error.
	/// </summary>
	public bool _SET_ACTIVE_LIGHT (ScriptStack stack, int argc, ref int retry, object obj)
	{
		int active_light_no = ScriptFunc.GetStackInt (stack ++);
		
		int n = 8, ret;
		
		CMap[] map = new CMap [n];
		
		ret = ((dqCScene)mData.mEventScene).GetActiveMap (map, n);
		
		if (ret <= 0) {
			throw new ScriptAssertException ("_SET_ACTIVE_LIGHT: GetActiveMap() fail");
		}
		
		map [0].SetActiveLightNo (active_light_no);
		
		return true;
	}
	
	/// <summary>
	/// A single argument only sets mPakuShikiiLevel. Otherwise the arguments are an object handle
	/// number, a first animation name and an optional second name; an empty second name stands for
	/// none.
	/// </summary>
	public bool _SET_PAKU_ANIM (ScriptStack stack, int argc, ref int retry, object obj)
	{
		if (argc == 1) {
			mData.mPakuShikiiLevel = ScriptFunc.GetStackInt (stack ++);
			
			return true;
		}
		
		mData.mPakuAnimEohNo = ScriptFunc.GetStackInt (stack ++);

		string name1 = ScriptFunc.GetStackString (stack ++);
		string name2 = null;
		
		if (argc > 2) {
			name2 = ScriptFunc.GetStackString (stack ++);
		}
		
		mData.mPakuAnimName = name1;

		if (name2 != null) {
			mData.mPakuAnimName2 = name2;
		} else {
			mData.mPakuAnimName2 = string.Empty;
		}

		return true;
	}
	
	public bool _RESET_PAKU_ANIM (ScriptStack stack, int argc, ref int retry, object obj)
	{
		mData.mPakuAnimEohNo = -1;
		mData.mPakuAnimName = string.Empty;
		mData.mPakuAnimName2 = string.Empty;
		
		return true;
	}
	
	/// <summary>
	/// true turns the second animation off and the first on; false does the reverse. When no second
	/// name is set, only the first animation is toggled.
	/// </summary>
	public bool _TRG_PAKU_ANIM (ScriptStack stack, int argc, ref int retry, object obj)
	{
		bool flg = ScriptFunc.GetStackBool (stack ++);
		
		if (flg == true) {
			if (!(string.Empty.Equals (mData.mPakuAnimName2))) {
				mData.mObjHandle.SetTexAnim (mData.mPakuAnimEohNo, false, mData.mPakuAnimName2);
			}

			mData.mObjHandle.SetTexAnim (mData.mPakuAnimEohNo, true, mData.mPakuAnimName);
		} else {
			mData.mObjHandle.SetTexAnim (mData.mPakuAnimEohNo, false, mData.mPakuAnimName);

			if (!(string.Empty.Equals (mData.mPakuAnimName2))) {
				mData.mObjHandle.SetTexAnim (mData.mPakuAnimEohNo, true, mData.mPakuAnimName2);
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Both the active camera and the previous camera are rebuilt from the active camera's
	/// reference point, position and offset, with their height offsets set according to the mode.
	/// </summary>
	public bool _RESET_CAMERA (ScriptStack stack, int argc, ref int retry, object obj)
	{
		CCameraControl camera, bef_camera;
		CameraParam bef_param, cam_param;
		Vector3 pos, lpos, ofs;

		int mode = ScriptFunc.GetStackInt (stack ++);

		camera = mData.mEventScene.GetActiveCamera ();
		bef_camera = mData.mEventScene.GetBeforeCamera ();
		lpos = camera.GetRef ();
		pos = camera.GetPos ();
		ofs = camera.GetOffsetOfs ();

		// The previous camera is set back to its default parameters before its values are read.
		bef_camera.RetDefParam ();

		// Distance from the camera position to its reference point; CalcDistHeight turns this into
		// a height term for modes 0 and 1.
		float ref_to_now_vdist = DistVector (pos, lpos);
		
		bef_param = bef_camera.GetParam ();
		cam_param = camera.GetParam ();

		switch (mode) {
		case 0: // 通常
		case 100:
		default:
			float min_h = bef_param.CalcDistHeight (ref_to_now_vdist);

			// Equals pos.y - lpos.y - min_h; with lpos.y 1, pos.y 3 and min_h 0.5 this gives 1.5,
			// written to both cameras' parameters.
			bef_param.height_offset = -(lpos.y - pos.y + min_h);
			cam_param.height_offset = -(lpos.y - pos.y + min_h);

			break;

		case 1: // 基本視点(加算中点)
			// Mode 1 changes only the previous camera's parameters. It also moves the target
			// position's Y to the reference Y plus that offset plus the height term.
			bef_param.height_offset = bef_param.min_def_height + (pos.y - lpos.y + 0.0f);
			min_h = bef_param.CalcDistHeight (ref_to_now_vdist);
			
			pos.y = lpos.y + bef_param.height_offset + min_h;
			break;

		case 2:	// 戦闘専用
			// Mode 2 uses the plain height difference minus 1; lpos.y 1 and pos.y 3 give 1.
			bef_param.height_offset = -(lpos.y - pos.y) - 1.0f;
			cam_param.height_offset = -(lpos.y - pos.y) - 1.0f;

			break;
		}

		// Mode 100 behaves like mode 0 but skips InitStatus on both cameras.
		if (mode != 100) {
			bef_camera.InitStatus ();
		}

		// Both cameras get the same reference point, position and offset, then one Step(-1.0f)
		// call each, so they start from the same pose.
		bef_camera.SetOldRef (lpos);
		bef_camera.SetFollow (lpos, 0.0f);
		bef_camera.SetPos (pos);
		bef_camera.SetOffsetOfs (ofs);
		bef_camera.MoveNextPos ();
		bef_camera.Step (-1.0f);
		
		if (mode != 100) {
			bef_camera.InitStatus ();
		}

		camera.SetOldRef (lpos);
		camera.SetFollow (lpos, 0.0f);
		camera.SetPos (pos);
		camera.SetOffsetOfs (ofs);
		camera.MoveNextPos ();
		camera.Step (-1.0f);
		
		return true;
	}
	
	/// <summary>
	/// Arguments are: object handle number, first motion name and type, then an optional second
	/// name and type read only when more than three arguments are given.
	/// </summary>
	public bool _SET_PAKU_MOTION (ScriptStack stack, int argc, ref int retry, object obj)
	{
		mData.mPakuMotionEohNo = ScriptFunc.GetStackInt (stack ++);
		mData.mPakuMotionName = ScriptFunc.GetStackString (stack ++);
		mData.mPakuMotionType = ScriptFunc.GetStackInt (stack ++);

		string name2 = null;
		int type2 = 0;

		if (argc > 3) {
			name2 = ScriptFunc.GetStackString (stack ++);
			type2 = ScriptFunc.GetStackInt (stack ++);
		}

		if (name2 != null) {
			mData.mPakuMotionName2 = name2;
		} else {
			mData.mPakuMotionName2 = string.Empty;
		}

		mData.mPakuMotionType2 = type2;

		return true;
	}
	
	public bool _RESET_PAKU_MOTION (ScriptStack stack, int argc, ref int retry, object obj)
	{
		mData.mPakuMotionEohNo = -1;
		mData.mPakuMotionName = string.Empty;
		mData.mPakuMotionName2 = string.Empty;
		
		return true;
	}
	
	/// <summary>
	/// Applies the motions stored by _SET_PAKU_MOTION. With no handle set, or when the handle's
	/// character is not active, it returns before reading its mode argument.
	/// </summary>
	public bool _TRG_PAKU_MOTION (ScriptStack stack, int argc, ref int retry, object obj)
	{
		if (mData.mPakuMotionEohNo < 0) {
			return true;
		}

		// キャラが見えていなければ、ここでリターン
		if (mData.mEventScene.IsActive (SCNID.CHARA, mData.mObjHandle.eoh[mData.mPakuMotionEohNo].mChara_no) == false) {
			return true;
		}

		int mode = ScriptFunc.GetStackInt (stack ++);

		if (mode == 0) {	// 毎フレーム
			mData.mObjHandle.SetMotion (mData.mPakuMotionEohNo, mData.mPakuMotionName, (MTN)mData.mPakuMotionType);
			
			return true;
		}
		
		// When no second motion is set, modes 1, 2 and any other value all return here, so an
		// unknown mode is reported only when a second name exists.
		if (string.Empty.Equals (mData.mPakuMotionName2)) {
			return true;
		}	// ２つ目の名前がブランクならここでリターン
		
		if (mode == 1) {	// ２回目正んとき１回だけ
			// The second motion starts only once the first one is playing and has reached its end.
			if (mData.mPakuMotionName.Equals (mData.mObjHandle.GetNowMotionName(mData.mPakuMotionEohNo))
				&& mData.mObjHandle.CheckMotionEnd(mData.mPakuMotionEohNo)) {
				mData.mObjHandle.SetMotion (mData.mPakuMotionEohNo, mData.mPakuMotionName2, (MTN)mData.mPakuMotionType2);
			}
			
			return true;
		}
		
		if (mode == 2) {	// これ以降していしたモーションを設定
			mData.mObjHandle.SetMotion (mData.mPakuMotionEohNo, mData.mPakuMotionName2, (MTN)mData.mPakuMotionType2);

			return true;
		}
		
		throw new ScriptAssertException ("_TRG_PAKU_MOTION:Invalid mode type[" + mode + "]");
	}
	
	/// <summary>
	/// The three integer arguments set red, green and blue directly; alpha is fixed at 128. All
	/// four fields are assigned before use, as C# requires for this unassigned struct local.
	/// </summary>
	public bool _SET_BG_COLOR (ScriptStack stack, int argc, ref int retry, object obj)
	{
		Color c;
		
		c.r = ScriptFunc.GetStackInt (stack ++);
		c.g = ScriptFunc.GetStackInt (stack ++);
		c.b = ScriptFunc.GetStackInt (stack ++);
		c.a = 128.0f;

		mglib.mgSetBackGround (c);
		
		return true;
	}

	// a map of the field and the maps cached with it
	public class MAPCASH_FIELD
	{
		/// <summary>
		/// Field number for the entry; -1 marks the end of the table.
		/// </summary>
		public int		field_no;
		public string	map_name;
		public string[]	cash_name;

		public MAPCASH_FIELD(int no, string name, string[] cash)
		{
			field_no	= no;
			map_name	= name;
			cash_name	= cash;
		}
	}

	// starts the background read of fname; false (and retry set) while it is still being read
	protected bool ReadyFileRead(string fname, ref int retry)
	{
		// When the file has no read entry yet, a background load is started and the entry is
		// looked up again. A file still unregistered after that is treated as ready.
		BG_READ_INFO info = @file.GetReadBGFile(fname);
		if (info == null) {
			FileBytePtr buff = FileBytePtr.Null;
			@file.LoadFileBG(fname, ref buff);
			info = @file.GetReadBGFile(fname);
		}
		if (info != null && !info.end_flag) {
			retry = 1;
			return false;
		}
		retry = 0;
		return true;
	}

	// the data of a finished background read (null when it failed)
	protected FileBytePtr GetLoadBGBuff(string fname)
	{
		int size;
		return GetLoadBGBuff(fname, out size);
	}

	/// <summary>
	/// Returns null with size 0 unless a read entry exists and its flag_ is set.
	/// </summary>
	protected FileBytePtr GetLoadBGBuff(string fname, out int size)
	{
		size = 0;
		BG_READ_INFO info = @file.GetReadBGFile(fname);
		if (info == null || !info.flag_) {
			return null;
		}
		size = info.size;
		return info.adr;
	}

	protected CMessage GetMes(int mes_win_no)
	{
		return mData.GetEventMessage(mes_win_no);
	}

	protected CSceneObjSeq GetObjSeq(int id)
	{
		return mData.GetObjSeq(id);
	}

	protected float DistVector(Vector3 src, Vector3 dest)
	{
		return Vector3.Distance(src, dest);
	}

	// opens the event movie; 1 when it is ready
	protected int LoadMovie(string path, mgCStack ms, int loop, int fade, ref int retry)
	{
		// The movie is set up without waiting, so this always returns 1 and _LOAD_MOVIE always
		// reports success.
		mMovie = new CMovie();
		mMovie.Init(path, false, loop != 0);
		mMovieFade = fade;
		return 1;
	}

	// loads the character pack into the event scene as chara_no, on a child stack named stack_name
	protected bool _LOAD_CHARA_sub(int chara_no, string stack_name, int ml_type, FileBytePtr filebuf)
	{
		// The child stack is found by name on the scene, and a LoadChara result of 0 or more
		// counts as success.
		dqCScene scene = (dqCScene)mData.mEventScene;
		mgCStack load_stack = scene.GetStack(scene.GetChildStack(stack_name));
		return scene.LoadChara(chara_no, filebuf, null, load_stack) >= 0;
	}

	// loads the motions of the pack onto character chr_no
	protected bool _LOAD_MOTION_sub(int chr_no, string flag_path, int ml_type, FileBytePtr filebuf)
	{
		// A missing character makes this return false. Otherwise the pack buffer and flag path are
		// handed to the character in a fresh LoadChrSndInfo.
		CCharacter2 chara = mData.GetCharacter(chr_no);
		if (!chara) {
			return false;
		}
		LoadChrSndInfo info = new LoadChrSndInfo();
		info.Init();
		info.pack	= filebuf;
		info.info	= flag_path;
		chara.LoadChrFile(info);
		return true;
	}
}
