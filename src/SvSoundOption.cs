/*
 * Serializable holder for four integer sound settings: a switch and a volume for BGM and for SE.
 * Each property reads or writes its private field directly. The constructor applies Initialize,
 * which sets both switches to 1 and both volumes to 4. CopyTo overwrites all four values on
 * another instance.
 */
using System;


[Serializable]
public class SvSoundOption : CppClass{
	public SvSoundOption(){
		Initialize();
	}
	
	//-- (accessor) --
	public int BgmSw {
		get{
			return m_bgmSw;
		}
		set{
			m_bgmSw = value;
		}
	}
	
	public int BgmVol {
		get{
			return m_bgmVol;
		}
		set{
			m_bgmVol = value;
		}
	}
	
	public int SeSw {
		get{
			return m_seSw;
		}
		set{
			m_seSw = value;
		}
	}
	
	
	public int SeVol {
		get{
			return m_seVol;
		}
		set{
			m_seVol = value;
		}
	}
	
	public void Initialize(){
		BgmSw	= 1;
		BgmVol	= 4;
		SeSw	= 1;
		SeVol	= 4;
	}
	
	public void CopyTo(SvSoundOption other){
		other.BgmSw	= BgmSw;
		other.BgmVol = BgmVol;
		other.SeSw = SeSw;
		other.SeVol = SeVol;
	}
	
	// NON-PUBLIC VARIABLES
	
	private int m_bgmSw;
	private int m_bgmVol;
	private int m_seSw;
	private int m_seVol;
};//class SvSoundOption
