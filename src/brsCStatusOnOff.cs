// Status on/off result of an action: the status bits set and cleared, the effect that did it and the defence/agility change.
public class brsCStatusOnOff : brsCBase
{
	protected bool m_Success;
	protected long m_StatusOn;
	protected long m_StatusOff;
	protected ACTION_EFFECT_E m_EffectType;
	protected ACTION_SUBEFFECT_E m_SubEffect;
	protected int m_ChgDef;
	protected int m_ChgAgi;

	public bool Success()
	{
		return m_Success;
	}

	public long GetStatusOnFlag()
	{
		return m_StatusOn;
	}

	public long GetStatusOffFlag()
	{
		return m_StatusOff;
	}

	public ACTION_EFFECT_E GetEffectType()
	{
		return m_EffectType;
	}

	public ACTION_SUBEFFECT_E GetSubEffect()
	{
		return m_SubEffect;
	}

	public int GetChgDef()
	{
		return m_ChgDef;
	}

	public int GetChgAgi()
	{
		return m_ChgAgi;
	}

	/// <summary>
	/// Overwrites the success flag, both masks and both effect kinds together; it leaves m_ChgDef
	/// and m_ChgAgi as they were, so those keep 0 unless set elsewhere.
	/// </summary>
	public void SetStatusResult(bool success, long on, long off, ACTION_EFFECT_E effect, ACTION_SUBEFFECT_E sub)
	{
		m_Success = success;
		m_StatusOn = on;
		m_StatusOff = off;
		m_EffectType = effect;
		m_SubEffect = sub;
	}

	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_ST_ONOFF;
	}

	/// <summary>
	/// Answers true only for brsACT_ST_ONOFF: the class derives from brsCBase, not brsCStatus, so
	/// asking for brsACT_STATUS returns false.
	/// </summary>
	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_ST_ONOFF || base.Interface(type);
	}
}
