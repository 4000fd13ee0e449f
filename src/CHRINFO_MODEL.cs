public class CHRINFO_MODEL : CppClass
{
	public int m_DataID;
	public int m_BodyID;	// ボディーID
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CHRINFO_MODEL ()
	{
		Init ();
	}

	/// <summary>
	/// 状態をクリア
	/// </summary>
	public void Init ()
	{
		m_BodyID = -1;
		m_DataID = -1;
	}
}
