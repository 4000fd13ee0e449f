// The game's sound layer: system SEs, the ME stream, BGM numbers by map and time, volumes from the sound options, sound loading and the sound setting text reader.
using System.Collections.Generic;
using UnityEngine;

public static class dq_sound
{
	public class MOVIE_SOUND_INFO
	{
		public string	name;
		public float	vol;
	}

	//-------------------------------------------
	// sound banks made from sound data: a bank holds one sound
	public class CSoundSystem
	{
		private Dictionary<int, byte[]>	m_bank = new Dictionary<int, byte[]>();
		private int						m_next_id;

		public int CreateSound(byte[] data, out int bank_id)
		{
			bank_id = m_next_id++;
			m_bank[bank_id] = data;
			return bank_id;
		}

		public void ClearBank(int bank_id)
		{
			m_bank.Remove(bank_id);
		}

		public void OnApplicationQuit()
		{
			m_bank.Clear();
		}
	}

	public static CSoundSystem		soundSystem;
	public static StationedSeBank	stationedSeBank;
	public static SND_ID			SystemSND_ID;		// bank of the system SEs
	public static VolumeSetting		volumeSetting = NoMix();		// the platform's mix of the sound kinds and ports

	public const SND_PORT		SYSTEM_PORT	= (SND_PORT)6;	// the system SEs' port ("SY" of the volume text)

	private const eSTRMHDL_ID	ME_STRM_ID	= eSTRMHDL_ID.STRM_HDL_ID_1;
	private const float			TIME_NIGHT_BEGIN	= 18f;
	private const float			TIME_NIGHT_END		= 6f;
	private const float			NIGHT_BGM_VOLUME	= 0.6f;

	private static bool			MeOpen;
	private static float		MeWait;
	private static SND_ID		LoadSoundID;
	private static mgCStack		SoundThreadStack;
	private static Dictionary<int, SND_FILE>	SndFileTable = new Dictionary<int, SND_FILE>();
	private static Dictionary<int, int>			SndSetBgmNo = new Dictionary<int, int>();
	private static Dictionary<string, MOVIE_SOUND_INFO>	MovieSoundInfo = new Dictionary<string, MOVIE_SOUND_INFO>();
	private static float[]		PortDefVol = new float[16];

	//-------------------------------------------
	// init

	// all at full volume, until the volume text is read (prog_libparam.InitPs2GameParam)
	private static VolumeSetting NoMix()
	{
		VolumeSetting vs = new VolumeSetting();
		vs.LoadTxt(new BytePtr(new byte[0]));
		return vs;
	}
	public static void SoundPluginInit()
	{
		soundSystem = new CSoundSystem();
	}

	public static void StationedSeInit()
	{
		GameObject obj = new GameObject("StationedSeBank");
		Object.DontDestroyOnLoad(obj);
		stationedSeBank = obj.AddComponent<StationedSeBank>();
		stationedSeBank.Initialize();
	}

	public static void SoundPortVolDefCtrlInit()
	{
		for (int i = 0; i < PortDefVol.Length; i++) {
			PortDefVol[i] = 1f;
		}
	}

	public static void SoundPortVolDefCtrlSet(SND_PORT port, float vol)
	{
		PortDefVol[(int)port] = vol;
	}

	//-------------------------------------------
	// volumes (the options hold 0..VOLUME_MAX)
	public static float GetSoundVolumeBGM()
	{
		SvSoundOption so = dq_main.SystemSaveData.SoundOption;
		return (so.BgmSw != 0) ? so.BgmVol / (float)CtrlVolumeSettings.VOLUME_MAX : 0f;
	}

	private static float GetSoundVolumeSE()
	{
		SvSoundOption so = dq_main.SystemSaveData.SoundOption;
		return (so.SeSw != 0) ? so.SeVol / (float)CtrlVolumeSettings.VOLUME_MAX : 0f;
	}

	public static float GetSoundVolumeVoice()
	{
		return GetSoundVolumeSE();
	}

	public static float GetSystemConfigVolume(DQSND_MCRPORT port)
	{
		return (port == DQSND_MCRPORT.BGM) ? GetSoundVolumeBGM() : GetSoundVolumeSE();
	}

	// the options' volumes go to the ports in the platform's mix: the BGM's stream and the ME's, each SE port at its
	// default volume, the event voices
	public static void SoundPortVolUpdate()
	{
		CStrmManager sman = mloop.GetStrmManager();
		sman.SetStrmVolume(eSTRMHDL_ID.STRM_HDL_ID_0, GetSoundVolumeBGM() * volumeSetting.BgmVol);
		sman.SetStrmVolume(ME_STRM_ID, GetSoundVolumeBGM() * volumeSetting.MeVol);
		for (int i = 0; i < PortDefVol.Length; i++) {
			snd_mngr.sndSetPortVolf((SND_PORT)i, PortDefVol[i] * GetSoundVolumeSE() * volumeSetting.SeVol * volumeSetting.GetPortVol(i));
		}
		SoundPortVoiceVolUpdate();
	}

	public static void SoundPortVoiceVolUpdate()
	{
		if (App.mainEvent != null && App.mainEvent.mScriptData != null) {
			for (int i = 0; i < 3; i++) {
				App.mainEvent.mScriptData.mEventStreamMan.SetStrmMasterVol(i, GetSoundVolumeVoice());
			}
		}
	}

	public static void SoundDefVolUpdate(object snd_ctrl)
	{
		SoundPortVolUpdate();
	}

	//-------------------------------------------
	// system SE
	public static SND_ID GetSystemSndID()
	{
		return SystemSND_ID;
	}

	public static void SystemSePlay(int se_no)
	{
		snd_mngr.sndSePlay(SystemSND_ID, se_no, 0);
	}

	//-------------------------------------------
	// ME (fanfare) stream
	public static void OpenStreamingMe(int me_no, bool loop)
	{
		CStrmManager sman = mloop.GetStrmManager();
		if (sman.GetStrmHdl(ME_STRM_ID) < 0) {	// the ME's stream, made on first use
			sman.AssignStrmDat(ME_STRM_ID, new CStrmObj());
			sman.AllocStrmBuff(ME_STRM_ID, new BytePtr(new byte[16]), game_stream.GetStreamSize(2, (int)eSTRM_CREATEMODE.STRM_CREATE_BGM));
			sman.CreateStrm(ME_STRM_ID, game_stream.STREAM_DEF_CHANNEL);
		}
		sman.OpenStrm(ME_STRM_ID, "snd2/me/me_" + me_no.ToString("000"), loop);
		MeOpen = true;
		MeWait = 0f;
	}

	public static void WaitMe(float sec)
	{
		MeWait = sec;
	}

	public static void PlayStreamingMe(bool block_input)
	{
		mloop.GetStrmManager().PlayStrm(ME_STRM_ID, GetSoundVolumeBGM(), (int)(MeWait * 60f));
	}

	public static bool IsOpenStreamingMe()
	{
		return MeOpen;
	}

	public static bool IsNowPlayingStreamingMe(int margin = 0)
	{
		CStrmManager sman = mloop.GetStrmManager();
		return MeOpen && sman.GetStatus(ME_STRM_ID) != STRM_STAT.STOP && sman.GetRestFrame(ME_STRM_ID) > margin;
	}

	public static void CloseStreamingMe()
	{
		CStrmManager sman = mloop.GetStrmManager();
		sman.StopStrm(ME_STRM_ID);
		sman.CloseStrm(ME_STRM_ID);
		MeOpen = false;
	}

	//-------------------------------------------
	// BGM
	public static void GetStreamBGMFile(out string file, int bgm_no)
	{
		file = "snd2/bgm/bgm_" + bgm_no.ToString("000");
	}

	public static int GetSoundSetBgmNo(int data_id)
	{
		int no;
		return SndSetBgmNo.TryGetValue(data_id, out no) ? no : -1;
	}

	private static bool IsNight(float time)
	{
		return TIME_NIGHT_BEGIN <= time || time < TIME_NIGHT_END;
	}

	// BGM volume by the time of day
	public static float get_time_bgmvolume(float time)
	{
		return IsNight(time) ? NIGHT_BGM_VOLUME : 1f;
	}

	public static bool CheckBGMVolTimeFade(int map_no)
	{
		DQ_MT type = dq_mapinfo.GetMapSelType(map_no);
		return type == DQ_MT.TOWN || type == DQ_MT.CASTLE || type == DQ_MT.FIELD;
	}

	public static float CheckBGMVolTimeFadeMin(int map_no)
	{
		return NIGHT_BGM_VOLUME;
	}

	// the BGM changes at night
	public static bool CheckBgmNoTime(int bgm_no)
	{
		return false;
	}

	public static bool ConvBgmNoMap(int map_no, float time, ref int bgm_no)
	{
		return false;
	}

	public static int ConvBgmNoTimeBand(int bgm_no, float time)
	{
		return bgm_no;
	}

	public static int ConvertIntroBGM(int bgm_no, INTRO_CHK chk)
	{
		return bgm_no;
	}

	//-------------------------------------------
	// sound data
	public static SND_FILE SearchSndDataID(int data_id)
	{
		SND_FILE file;
		return SndFileTable.TryGetValue(data_id, out file) ? file : null;
	}

	// the sound sets of snd2/sndfile.txt, a line a set (no layout is shown by the code; the file's heading names the columns)
	public static void LoadSndFileInfo(FileBytePtr read_buff, mgCStack stack)
	{
		SndFileTable.Clear();
		SndSetBgmNo.Clear();
		string text = @file.ReadAllText("snd2/sndfile.txt");
		if (text == null) {
			return;
		}
		foreach (string line in text.Replace("\r\n", "\n").Split('\n')) {
			string[] col = line.Split('\t');
			if (line.Length == 0 || line[0] == '#' || col.Length < 9) {
				continue;
			}
			SND_FILE f = new SND_FILE();
			int id = int.Parse(col[0]);
			SndSetBgmNo[id] = int.Parse(col[1]);
			f.bs		= int.Parse(col[2]);
			f.fg		= int.Parse(col[3]);
			f.env		= int.Parse(col[4]);
			f.ob		= System.Array.ConvertAll(col[5].Split(','), int.Parse);
			f.env_sq	= int.Parse(col[6]);
			f.env_vol	= int.Parse(col[7]);
			f.event_	= System.Array.ConvertAll(col[8].Split(','), int.Parse);
			SndFileTable[id] = f;
		}
	}

	public static MOVIE_SOUND_INFO GetMovieSoundInfo(string name)
	{
		MOVIE_SOUND_INFO info;
		return MovieSoundInfo.TryGetValue(name, out info) ? info : null;
	}

	// the sounds of a map: the SE sets of its sound set (the map table's sound data id)
	public static void DqSoundLoad(dqCScene scene, int map_no, int ext)
	{
		scene.LoadSound(dq_mapinfo.GetMapSndDataID(map_no), (FileBytePtr)scene.GetReadBufferEasy());
	}

	//-------------------------------------------
	// loading (done at once: the load "thread" is over when it starts)
	public static void AllocSoundThreadStack(mgCStack stack)
	{
		SoundThreadStack = stack;
	}

	public static void InitSoundTranslateThread()
	{
		LoadSoundID = snd_def.SND_ERROR;
	}

	public static void LoadSoundStart(SND_PORT port, FileBytePtr buff, mgCStack stack, int a, int b, SND_ID id, bool c)
	{
		LoadSoundID = snd_mngr.sndLoadSound(port, buff);
	}

	public static bool LoadSoundSync(bool block)
	{
		return false;
	}

	public static SND_ID GetLoadSoundID()
	{
		return LoadSoundID;
	}

	public static void DeleteLoadSoundThread()
	{
	}

	//-------------------------------------------
	// reads the words of the next line of a setting text into word[]; returns the position after it
	public static int GetLine(string[] word, string txt, int pos, int end_pos)
	{
		int eol = txt.IndexOf('\n', pos);
		if (eol < 0 || end_pos < eol) {
			eol = end_pos;
		}
		string[] w = txt.Substring(pos, eol - pos).Trim().Split(new char[] { ' ', '\t', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < word.Length; i++) {
			word[i] = (i < w.Length) ? w[i] : "";
		}
		return eol + 1;
	}
}
