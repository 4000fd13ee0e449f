/*
 * Extends AudioCfgInfo with per-SE playback data: clip and accessor, message command, audio slot
 * index, fade-out time and wait frames. Initialize runs from the constructor and resets fields by
 * mode. With SoundNotUsePlugin it clears the clip and accessor; otherwise it resets the
 * stationed-bank fields and sets all six backup IDs to -1.
 */
using UnityEngine;

public class sndSeInfo : AudioCfgInfo {

	public const	int	BACKUP_SOUND_ID_NUM = 6;
	public AudioClip	m_Clip;
	public AssetAccessor	m_Accessor;
	public FileBytePtr		m_BytePtr;
	public SeMessageCommand m_MesCommand;
	public int			use_audio_index;

	public int 			stationedBankID;
	public int			useStationedSeBankIndex;
	public float		fadeOutTime;

	public int		waitFrame;

	public int[]		backupSoundID = new int[BACKUP_SOUND_ID_NUM];

	public sndSeInfo() {
		Initialize();
	}

	public override void Initialize() {
		base.Initialize();
		if(DebugDefs.SoundNotUsePlugin) {
			m_Clip		= null;
			m_Accessor  = null;
		}else {
			stationedBankID				= 0;
			useStationedSeBankIndex		= -1;
			for(int i = 0; i<BACKUP_SOUND_ID_NUM; i++ ) {
				backupSoundID[i] = -1;
			}
		}
		// Nulled first, so every Initialize builds a new SeMessageCommand instead of reusing the
		// old one.
		m_MesCommand	= null;
		if(m_MesCommand == null) {
			m_MesCommand	= new SeMessageCommand();
		}

		use_audio_index = -1;
		m_MesCommand.Init();
		fadeOutTime	= 0;
		waitFrame		= 0;
	}
}
