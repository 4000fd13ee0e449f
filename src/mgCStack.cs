public class mgCStack : mgCMemory
{
	// Sizes are in 16-byte units, as the callers count them ((size >> 4) + 1).
	const int UNIT = 16;

	protected string	m_name;
	protected mgCStack	m_parent;
	protected mgCStack	m_child;
	protected int		m_users;

	public void Init()
	{
		m_buffer = BytePtr.Null;
		m_size = 0;
		m_used = 0;
		m_stack_top = -1;
		m_parent = null;
		m_child = null;
	}

	public void SetName(string name)
	{
		m_name = name;
	}

	// buff: the BytePtr to manage (null for none), size in units
	public void SetBuffer(object buff, int size)
	{
		m_buffer = buff is BytePtr ? (BytePtr)buff : BytePtr.Null;
		m_size = m_buffer.isNull ? 0 : size * UNIT;
		m_used = 0;
		m_stack_top = -1;
	}

	public void stSetBuffer(object buff, int size)
	{
		SetBuffer(buff, size);
	}

	public void SetHeapMem(object buff, int size)
	{
		SetBuffer(buff, size);
	}

	public void Clear()
	{
		m_used = 0;
		m_stack_top = -1;
	}

	public void stClear()
	{
		Clear();
	}

	public void ClearHeapMem()
	{
		Clear();
	}

	// Takes size units from the front; a stack with no buffer hands out fresh memory.
	public BytePtr Alloc(int size)
	{
		int bytes = size * UNIT;
		if (m_buffer.isNull) {
			return new BytePtr(new byte[bytes]);
		}
		if (m_used + bytes > m_size) {
			return BytePtr.Null;
		}
		BytePtr adr = m_buffer + m_used;
		m_used += bytes;
		return adr;
	}

	public BytePtr Alloc64(int size)
	{
		Align64();
		return Alloc(size);
	}

	public BytePtr stAlloc64(int size)
	{
		return Alloc64(size);
	}

	public BytePtr GetTopAddress()
	{
		return m_buffer;
	}

	// Units left
	public int GetRemain()
	{
		return (m_size - m_used) / UNIT;
	}

	// Units in use
	public int GetSize()
	{
		return m_used / UNIT;
	}

	// Manages the rest of the parent's memory (or size units of it).
	public void InheritMemory(mgCStack parent, int size = -1)
	{
		SetBuffer(parent.GetAddress(), size < 0 ? parent.GetRemain() : size);
		m_parent = parent;
		parent.m_child = this;
	}

	public void InheritClear()
	{
		if (m_parent != null) {
			m_parent.m_child = null;
		}
		m_parent = null;
		SetBuffer(null, 0);
	}

	public void DeleteChild()
	{
		if (m_child != null) {
			m_child.InheritClear();
		}
	}

	public void RegisterUser()
	{
		m_users++;
	}
}
