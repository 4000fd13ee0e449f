//サウンドドライバクラス
public static class sndrv
{
	/// <summary>
	/// スレッドスタックサイズ
	/// </summary>
	public const int STACK_SIZE = 8 * 1024;

	/// <summary>
	/// マスタ音量最大値
	/// </summary>
	public const int MASTER_VOLUME_MAX = 127;

	/// <summary>
	/// サウンドポートの数
	/// </summary>
	public const int PORT_NUM = 16;

	/// <summary>
	/// サウンドスレッド初期化
	/// </summary>
	public static void InitSound()
	{}

	/// <summary>
	/// サウンドスレッド生成
	/// </summary>
	/// <param name="param">スレッド生成時の作業情報</param>
	public static bool CreateSound(CreateParam param)
	{
		return true;
	}

	/// <summary>
	/// サウンドスレッドを削除
	/// </summary>
	public static void DeleteSound()
	{}

	public static int SendCommand(int cmd, object arg = null, int arg_size = 0)
	{
		return 0;
	}

	public static int SendCommandInt(COMMAND cmd, int arg_num, params object[] args)
	{
		return 0;
	}

	private static int ExecCommand(int cmd, object arg, int arg_size)
	{
		return 0;
	}

	#region サウンドコマンド

	/// <summary>
	/// オールノートオフ
	/// </summary>
	/// <param name="trk_id">トラックID</param>
	public static int AllNoteOff(int trk_id)
	{
		return SendCommandInt(COMMAND.ALL_NOTE_OFF, 1, trk_id);
	}

	/// <summary>
	/// オールサウンドオフ
	/// </summary>
	/// <param name="trk_id">トラックID</param>
	public static int AllSoundOff(int trk_id)
	{
		return SendCommandInt(COMMAND.ALL_SOUND_OFF, 1, trk_id);
	}

	/// <summary>
	/// MIDI停止
	/// </summary>
	/// <param name="trk_id">トラックID</param>
	public static int StopMidi(int trk_id)
	{
		return SendCommandInt(COMMAND.STOP_MIDI, 1, trk_id);
	}

	/// <summary>
	/// ベンドチェンジ
	/// </summary>
	/// <param name="trk_id">トラックID</param>
	/// <param name="v_id">ボイスID</param>
	/// <param name="midi_ch">MIDIチャンネル</param>
	/// <param name="note">音程</param>
	/// <param name="pitch">ベンドチェンジ値</param>
	public static int VoicePitchBend(int trk_id, int v_id, int midi_ch, int note, int pitch)
	{
		return SendCommandInt(COMMAND.VOICE_PITCH_BEND, 5, trk_id, v_id, midi_ch, note, pitch);
	}

	/// <summary>
	/// SPUリモートドライバにBINDしているSEを開放
	/// </summary>
	/// <param name="id">BINDしたID</param>
	public static int BindMsin(int id)
	{
		return SendCommandInt(COMMAND.BIND_MSIN, 1, id);
	}

	/// <summary>
	/// マスターボリュームを設定
	/// </summary>
	/// <param name="l">Lチャンネルの音量</param>
	/// <param name="r">Rチャンネルの音量</param>
	public static int SetMasterVolume(int l, int r)
	{
		return 0;
	}

	/// <summary>
	/// エフェクト入力音量を設定
	/// </summary>
	/// <param name="core">CPUコア番号(Core0 or Core1)</param>
	/// <param name="vol">SE+ボイスの音量</param>
	public static int SetInputVolume(int core, int vol)
	{
		return 0;
	}

	/// <summary>
	/// SPUリモートドライバにコマンドを発行
	/// </summary>
	/// <param name="cmd">SPU2リモートコマンド</param>
	/// <param name="a0">引数</param>
	public static int SdRemote(int cmd, int a0, int a1 = 0, int a2 = 0, int a3 = 0, int a4 = 0)
	{
		return 0;
	}

	#endregion

	//リモートドライバ作成時のパラメータ
	public class CreateParam: CppClass
	{
		public int Priority;     //スレッド優先度      （default:5
		public byte[] ThreadStack = null;       //スレッドスタック    （default:NULL
		public int StackSize;   //スレッドスタックサイズ（default:0
		public bool async_enable;// 非同期燃焼機構ON/OFF(default:true

		public CreateParam()
		{
			Priority = 5;
			ThreadStack = null;
			StackSize  = 0;
			async_enable = true;	// 非同期燃焼機構ON
		}
	}

	public enum COMMAND
	{
		QUIT = -1,
		IDLE = 0,
		ALL_NOTE_OFF,
		ALL_SOUND_OFF,
		BIND_MIDI,
		BIND_MSIN,
		BIND_HDBD,
		BIND_TRACK_MIDI,
		BIND_TRACK_MSIN,
		BIND_TRACK_HDBD,
		TRANS_IOPtoSPU2,
		SET_OUTPUT_MODE,
		GET_OUTPUT_MODE,
		SET_MASTER_VOL,
		PAUSE_MIDI,
		PLAY_MIDI,
		STOP_MIDI,
		PLAY_ABS_TEMPO_MIDI,
		PLAY_REL_TEMPO_MIDI,
		SET_PLAY_VOL_MIDI,
		STATUS_MIDI,
		STATUS_VOICE,
		UNBIND_MIDI,
		UNBIND_MSIN,
		UNBIND_HDBD,
		UNBIND_TRACK_MIDI,
		UNBIND_TRACK_MSIN,
		UNBIND_TRACK_HDBD,
		VOICE_NOTE_OFF,
		VOICE_NOTE_ON,
		VOICE_EXPRESSION,
		VOICE_PANPOT,
		VOICE_PITCH_BEND,
		VOICE_NOTE_ON_EXPT,
		SET_EFFECT,
		SET_EFFECT_MODE,
		SET_EFFECT_VOL,
		SET_EFFECT_MEM,
		SET_INPUT_VOL,
		SD_REMOTE,
		COMMAND_NUM,

		NOOP = 0,        // 通常
		ST_RUN = 1,      // 実行中
		ST_QUIT = 2,     // 終了要求
	}

	public enum EFF_MODE
	{
		EFF_MODE_OFF,
		EFF_MODE_ROOM,
		EFF_MODE_STUDIO_A,
		EFF_MODE_STUDIO_B,
		EFF_MODE_STUDIO_C,
		EFF_MODE_HALL,
		EFF_MODE_SPACE,
		EFF_MODE_ECHO,
		EFF_MODE_DELAY,
		EFF_MODE_PIPE,
		EFF_MODE_MAX,
	}
}

#region サウンド用クラス

/// <summary>
/// オーディオ上記用構造体
/// </summary>
public class AudioCfgInfo : CppClass
{
	public string name;		// SE名
	public short prog_no;	// プログラム番号
	public sbyte _type;
	public sbyte key_no;	// キー番号
	public sbyte def_vol;	// デフォルトボリューム
	public sbyte data_id;	// Mdata用ＩＤ
	public sbyte extern_port;
	public sbyte loop;
	public float vol;
	public sbyte randomPitch;
	public float pitchUpper;
	public float pitchLower;
	public int soundID;	// xwb用ＩＤ
	public int bankID;

	public AudioCfgInfo()
	{
		Initialize();
	}

	public SE_TYPE type { get { return (SE_TYPE)_type; } set { _type = (sbyte)value; } }

	/// <summary>
	/// 初期化
	/// </summary>
	public virtual void Initialize()
	{
		name = null;				// SE名
		type = SE_TYPE.NOT;			// ＳＥタイプ
		data_id = -1;				// sセットID
		extern_port = -1;			// 外部割当ポート
		soundID = -1;				// sセットID
		bankID = 0;					// バンクID
	}
}

public class SeMessageCommand
{
	public file_strm.StaticQueue<CSndStream.MESSAGE>	messageQueue = new file_strm.StaticQueue<CSndStream.MESSAGE>(24);

	public CSndStream.STATUS status { get; set; }

	public void Init()
	{
		messageQueue.Reset();
		status = CSndStream.STATUS.NOT_READY;
	}

	public void PushSeMessage(CSndStream.MESSAGE mes)
	{
		messageQueue.Push(mes);
	}
	
	public void SetStatus(CSndStream.STATUS status)
	{
		this.status = status;
	}
}

/// <summary>
/// Sequserで使用するデータ構造
/// </summary>
public class sndCSeSeqData : CppClass
{
	public string		name_;
	public short		add_cnt;		//同時発声数
	public short		MesSize;		//バイト数
	public sndMidiMes	MidiMes;		//演奏用データ

	public sndCSeSeqData()
	{
		Initialize();
	}

	public void Initialize()
	{
		add_cnt = 1;
		MesSize = 0;
		MidiMes = null;
	}
}

public class sndSeSeqStatus: CppClass
{
	public short se_seq_id;				// SE シーケンスID
	public short se_id;					// 鳴らし中のSE_IDの格納
	public sbyte bank;
	public sbyte play_id;				// Sequenceの処理ID
	public sbyte status;

	public sndSeSeqStatus()
	{
		Initialize();
	}

	public void Initialize()
	{
		se_seq_id = -1;
	}
}

#endregion
