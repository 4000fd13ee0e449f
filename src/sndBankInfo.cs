/*
 * Holds the registration data for one sound bank: the SE table, the sequence names and addresses,
 * and the SE sequence data. When DebugDefs.SoundNotUsePlugin is set, it also holds a GameObject
 * with a fixed pool of five AudioSource slots. Initialize clears the registered flag and rebuilds
 * that pool, then InitParam zeroes the counts and drops every table. GetSeInfo and GetSeSeqData
 * check indices against SeNum and SeSeqNum, so those counts must match the array lengths.
 */
using UnityEngine;

public class sndBankInfo : CppClass {

	public const	int		AUDIO_SOURCE_NUM	= 5;
	public bool		 use_flag;			// 登録状態
	public uint		hd_addr;			// HEADADDR
	public uint		bd_addr;			// BODYADDR
	public int		bd_size;			// body_size
	public int		hdbd_id;			// HB-REGID

	public string	vol_file;			// VOLINFOのファイル名

	public int		SeNum;
	public sndSeInfo[]	SeInfo;

	public string	sndName;

	public GameObject m_AudioObject;
	public AudioSource[]	m_Source;
	public bool[]	useAudioSource;
	public int		packLoadSeIndex;	//分割ファイルSE読み込み用
	public PackSeLoad packLoadType;

	public int		SeqNum;
	public string[]	SeqName;
	public uint[]	pSqAdr;		// SQアドレスリストの先頭
	public int[]	pSqID;	// SQIDリスト先頭

	public int		SeSeqNum;
	public sndCSeSeqData[]	SeSeq;

	public enum PackSeLoad {
		UsePack = 0,
		UseStationedPack,
		Unuse,
	}

	public sndBankInfo() {
	}

	// SE登録情報よりSE_SEQ。セット済みの場合はそのファイルを検索
	public SE_TYPE SearchSeq(string name, out int seq_no, out int sq_data_id) {
		seq_no = sq_data_id = 0;
		return SE_TYPE.NORMAL;
	}
	
	public sndSeInfo GetSeInfo(int se_no) {
		// After InitParam sets SeNum to 0, every index fails this check and null comes back.
		if( se_no < 0 || se_no >= SeNum ) return null;
		return SeInfo[se_no];
	}
	public sndCSeSeqData GetSeSeqData(int seq_no) {
		if( seq_no < 0 || seq_no >= SeSeqNum ) return null;
		return SeSeq[seq_no];
	}
	public void Initialize() {
		use_flag = false;			// 登録状態

		if(DebugDefs.SoundNotUsePlugin) {
			// The GameObject is made once and reused on later Initialize calls, parented under
			// App.soundPlace.
			if(m_AudioObject == null) {
				m_AudioObject = new GameObject("BankObject");
				m_AudioObject.transform.parent = App.soundPlace.transform;
			}
			// Playing sources are stopped before the arrays are replaced. The new slots start as
			// null and unused.
			if(m_Source != null) {
				for(int i = 0; i<AUDIO_SOURCE_NUM; i++ ) {
					if(m_Source[i] != null && m_Source[i].isPlaying) {
						m_Source[i].Stop();
					}
				}
			}
			m_Source	= new AudioSource[AUDIO_SOURCE_NUM];	
			useAudioSource = new bool[AUDIO_SOURCE_NUM];

			for(int i = 0; i<AUDIO_SOURCE_NUM; i++) {
				m_Source[i] = null;
				useAudioSource[i] = false;
			}
		}

		InitParam();			// 登録情報の初期化
	}
	public void InitParam() {

		hd_addr		= 0;
		bd_addr		= 0;
		bd_size		= 0;
		hdbd_id		= -1;

		SeNum = SeqNum = SeSeqNum     = 0;
		SeInfo    = null;
		SeqName   = null;
		SeSeq     = null;
		vol_file  = null;

		pSqAdr	  = null;
		pSqID	  = null;

		sndName = null;

		// -1 and Unuse mean no split-file SE load is set for the bank.
		packLoadSeIndex = -1;
		packLoadType = PackSeLoad.Unuse;
	}
}
