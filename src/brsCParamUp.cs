// Parameter up result (seeds and the like): the actual rise of each parameter.
public class brsCParamUp : brsCBase
{
	protected int m_Str;
	protected int m_Agi;
	protected int m_Sta;
	protected int m_Wis;
	protected int m_Mhp;
	protected int m_Mmp;

	public int GetActualStr() { return m_Str; }
	public int GetActualAgi() { return m_Agi; }
	public int GetActualSta() { return m_Sta; }
	public int GetActualWis() { return m_Wis; }
	public int GetActualMhp() { return m_Mhp; }
	public int GetActualMmp() { return m_Mmp; }

	/// <summary>
	/// Sets all six rises in one call, replacing any earlier values; until it is called, each
	/// GetActual getter returns 0, the default of its field.
	/// </summary>
	public void SetParamUp(int str, int agi, int sta, int wis, int mhp, int mmp)
	{
		m_Str = str; m_Agi = agi; m_Sta = sta; m_Wis = wis; m_Mhp = mhp; m_Mmp = mmp;
	}

	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_PARAM_UP;
	}

	/// <summary>
	/// True only for brsACT_PARAM_UP, since brsCBase answers false for every type; it matches the
	/// type GetType reports.
	/// </summary>
	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_PARAM_UP || base.Interface(type);
	}
}
