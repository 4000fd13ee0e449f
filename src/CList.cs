// A node of a doubly linked list holding one T; the list is known by its first node.
public class CList<T> : CppClass where T : class, new()
{
	public CList<T>	_manager_prev;
	public CList<T>	_manager_next;
	protected T		m_data = new T();
	protected int	m_id;
	protected uint	m_delete_key;

	public void Initialize()
	{
		_manager_prev = null;
		_manager_next = null;
		m_id = 0;
		m_delete_key = 0;
	}

	public T pGetData()			{ return m_data; }
	public T GetData()			{ return m_data; }
	public int GetID()			{ return m_id; }
	public void SetID(int id)	{ m_id = id; }
	public uint GetDeleteKey()	{ return m_delete_key; }
	public void SetDeleteKey(uint key)	{ m_delete_key = key; }
	public CList<T> GetNext()	{ return _manager_next; }
	public CList<T> GetPrev()	{ return _manager_prev; }

	// links next after this node
	public void SetNext(CList<T> next)
	{
		_manager_next = next;
		if (next != null) {
			next._manager_prev = this;
		}
	}

	public CList<T> GetTop()
	{
		CList<T> p = this;
		while (p._manager_prev != null) p = p._manager_prev;
		return p;
	}

	public CList<T> GetLast()
	{
		CList<T> p = this;
		while (p._manager_next != null) p = p._manager_next;
		return p;
	}

	public int GetNum()
	{
		int n = 0;
		for (CList<T> p = GetTop(); p != null; p = p._manager_next) n++;
		return n;
	}

	public void AddLast(CList<T> add)
	{
		GetLast().SetNext(add);
	}

	// unlinks this node and returns the first node of what is left (null when empty)
	public CList<T> Remove()
	{
		CList<T> prev = _manager_prev;
		CList<T> next = _manager_next;
		if (prev != null) {
			prev._manager_next = next;
		}
		if (next != null) {
			next._manager_prev = prev;
		}
		_manager_prev = null;
		_manager_next = null;
		if (prev != null) {
			return prev.GetTop();
		}
		return next;
	}
}
