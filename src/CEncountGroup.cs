/// <summary>
/// Base for encounter groups. Each constructor appends the new instance to one static singly linked
/// list, which first() and next() walk in creation order. Subclasses gate getAppearRate with
/// RETRIEVE_* bits, count picks in m_cGroups through appear(), and set m_isActive in _create.
/// release() only clears the head pointer, so groups built afterwards start a fresh list.
/// </summary>
public abstract class CEncountGroup
{
	public const int RETRIEVE_NONE		= 0;
	public const int RETRIEVE_MULTI		= 1;
	public const int RETRIEVE_SINGLE	= 2;
	public const int RETRIEVE_SPECIAL	= 4;

	protected static CEncountGroup m_pFirst;
    protected CEncountGroup m_pNext;
    protected int m_cGroups;
    protected bool m_isActive;

    public abstract int getAppearRate(int nMode);
    public abstract int appear();
    public abstract int getMonsterID();
    public abstract int getMonsterCount();
    public abstract void _create(bool isActive);

	public CEncountGroup()
	{
		m_cGroups = 0;
		m_isActive = false;

		if ( m_pFirst == null )
		{
			m_pFirst = this;
		}
		else
		{
			CEncountGroup p = m_pFirst;
			while ( p.m_pNext != null )
				p = p.m_pNext;
			p.m_pNext = this;
		}
		m_pNext = null;
	}

	// ポインタ（リスト）を返します
	public static CEncountGroup first()
	{
		return m_pFirst;	
	}

	// ポインタ（グループ）を返します
	public CEncountGroup next()
	{
		return m_pNext;
	}

	// ポインタ（リスト）を破棄します
	public static void release()
	{
		// 静的な破棄処理をしなくても、
		// メンバは削除されているはずなので、
		// ポインタを初期化しておく
		m_pFirst = null;
	}

	// モンスター出現情報を出力
	public int getGroupCount()
	{
		return m_cGroups;
	}
};
