// Base of the memory managers: one byte buffer handed out from the front like a stack (mgCStack builds on it).
public class mgCMemory : CppClass
{
	// 空きを探す向き（REVERSE は常駐側から取る）
	public enum FLDMEM_ALC
	{
		NORMAL,
		REVERSE,
	}

	public FLDMEM_ALC	search_type		= FLDMEM_ALC.NORMAL;

	protected BytePtr	m_buffer		= BytePtr.Null;		// 管理バッファの先頭
	protected int		m_size			= 0;				// バッファのサイズ
	protected int		m_used			= 0;				// 使用済みサイズ（次の確保位置）
	protected int		m_stack_top		= -1;				// スタックモード開始位置（-1 は通常）

	// 次に確保される位置
	public virtual BytePtr GetAddress()
	{
		if (m_buffer.isNull) {
			return BytePtr.Null;
		}
		return m_buffer + m_used;
	}

	// 次の確保位置を64バイト境界に揃える
	public virtual void Align64()
	{
		m_used = (m_used + 63) & ~63;
		if (m_used > m_size) {
			m_used = m_size;
		}
	}

	// スタックモード開始：揃えた先頭を返し、以降の確保はここから積む
	public virtual BytePtr StartStackMode(int mode, int size, int align)
	{
		if (align > 0) {
			m_used = (m_used + align - 1) / align * align;
			if (m_used > m_size) {
				m_used = m_size;
			}
		}
		m_stack_top = m_used;
		return GetAddress();
	}

	public virtual void EndStackMode()
	{
		m_stack_top = -1;
	}

	// adr 以降を解放する（このバッファ内のアドレスのみ）
	public virtual void Free(object adr)
	{
		if (!(adr is BytePtr) || m_buffer.isNull) {
			return;
		}
		BytePtr p = (BytePtr)adr;
		if (p.isNull || p.bytes != m_buffer.bytes) {
			return;
		}
		int ofs = p.pos - m_buffer.pos;
		if (ofs >= 0 && ofs < m_used) {
			m_used = ofs;
		}
	}
}
