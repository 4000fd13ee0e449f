// Tension (tame) result of an action: the change, the tension volume, fail flags and the super high tension state.
public class brsCTame : brsCValue
{
	public enum SUPER_HIGH_TENSION
	{
		OFF,
	}

	protected bool m_TameFail;
	protected bool m_TameStatusFail;
	protected int m_TensionVolume;
	protected SUPER_HIGH_TENSION m_SHTension = SUPER_HIGH_TENSION.OFF;

	public bool GetTameFailFlag()
	{
		return m_TameFail;
	}

	public bool GetTameStatusFailFlag()
	{
		return m_TameStatusFail;
	}

	public int GetTensionVolume()
	{
		return m_TensionVolume;
	}

	public void SetTameResult(bool fail, int volume)
	{
		m_TameFail = fail;
		m_TensionVolume = volume;
	}

	public SUPER_HIGH_TENSION GetSHTensionStatus()
	{
		return m_SHTension;
	}

	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_TAME;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_TAME || base.Interface(type);
	}
}
