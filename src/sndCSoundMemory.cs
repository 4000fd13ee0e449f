/// <summary>
/// Hands out address ranges from one heap range using a caller-supplied pool of block records, kept
/// in a doubly linked list that starts at TopBlock. Each record owns alloc up to free_top, plus the
/// free gap from free_top to free_end. A new allocation splits some record's gap. Supply the pool
/// with SetMemoryBlock and the range with SetHeapMemory before calling Malloc, Malign or MendAlign,
/// each of which returns 0 on failure.
/// </summary>
public class sndCSoundMemory
{
	public class MEMORY_BLOCK
	{
		public uint alloc;		// 確保されたアドレス（0の時は無効）
		public uint free_top;	// フリーメモリの先頭アドレス
		public uint free_end;	// フリーメモリの末尾アドレス
		public MEMORY_BLOCK next;
		public MEMORY_BLOCK prev;

		public bool IsEmpty()
		{
			return alloc == 0;
		}

		public void Init()
		{
			next = prev = null;
			alloc = 0;
			free_top = free_end = 0;
		}

		public void Del()
		{
			Init();
		}
	}
	
	private int MemBlockNum;
	private MEMORY_BLOCK[] MemoryBlock;
	private uint HeapMem;
	private int HeapSize;
	private MEMORY_BLOCK MemoryLink;
	private MEMORY_BLOCK TopBlock = new MEMORY_BLOCK();

	public sndCSoundMemory()
	{
		Init();
	}
	
	/// <summary>
	/// Linear scan for the first unused pool entry. Returns null when there is no pool or every
	/// entry is in use.
	/// </summary>
	private MEMORY_BLOCK GetEmptyBlock()
	{
		if( MemoryBlock == null ) {
			return null;
		}

		for(int i = 0; i < MemBlockNum; ++i) {
			if( MemoryBlock[i].IsEmpty() ) {
				return MemoryBlock[i];
			}
		}
	
		return null;
	}
	
	/// <summary>
	/// First fit from the head: each free_top is rounded up to align (which must be nonzero) and
	/// the gap is split there. For example, free_top 0x1003, free_end 0x1100, align 16 and size
	/// 0x40 give alloc 0x1010 and a new gap of 0x1050 to 0x1100.
	/// </summary>
	private MEMORY_BLOCK AddBlock(uint size, uint align)
	{
		if( MemoryLink == null ) {
			return null;
		}
		
		MEMORY_BLOCK block = GetEmptyBlock();
		if( block == null ) {
			return null;
		}
		// The entry is cleared before the search, so if nothing fits it keeps alloc 0 and stays
		// free.
		block.Init();

		MEMORY_BLOCK link = MemoryLink;
		uint new_size	= size;
		
		while( link != null ) {
			uint aligned_top = link.free_top;
			if( aligned_top % align != 0 ) {
				aligned_top += align - (aligned_top % align);
			}
			// Skipped when rounding passes the end, since the unsigned subtraction below would
			// otherwise wrap.
			if( link.free_end < aligned_top ) {
				link = link.next;
				continue;
			}
			uint free_size = link.free_end - aligned_top;
			
			if( free_size >= size ) {
				block.alloc = aligned_top;
				block.free_top = block.alloc + new_size;
				block.free_end = link.free_end;
				
				link.free_end = block.alloc;
				
				block.next	= link.next;
				if ( block.next != null ) {
					block.next.prev = block;
				}
			
				link.next	= block;
				block.prev	= link;

				return block;
			}
			link = link.next;
		}
		
		return null;
	}
	
	/// <summary>
	/// Last fit from the tail, walking prev: free_end is rounded down to e_align and the block ends
	/// there. For example, free_top 0x1000, free_end 0x1105, e_align 0x100 and size 0x40 give alloc
	/// 0x10C0 and a gap of 0x1100 to 0x1105.
	/// </summary>
	private MEMORY_BLOCK AddBlockEndAlign(uint size, uint e_align)
	{
		MEMORY_BLOCK link = MemoryLink;
		if( link == null ) {
			return null;
		}

		// 一度、最終ブロックまでポインタを移動
		while (link.next != null) {
			link = link.next;
		}

		MEMORY_BLOCK block = GetEmptyBlock();
		if( block == null ) {
			return null;
		}
		block.Init();

		uint new_size	= size;
		
		while( link != null ) {
			uint aligned_end = link.free_end;
			if( aligned_end % e_align != 0 ) {
				aligned_end -= aligned_end % e_align;
			}
			if( aligned_end < link.free_top ) {
				link = link.prev;
				continue;
			}
			uint free_size = aligned_end - link.free_top;
			
			if( free_size >= new_size ) {
				block.alloc = aligned_end - new_size;
				block.free_top = aligned_end;
				block.free_end = link.free_end;

				link.free_end = block.alloc;

				block.next	= link.next;
				if (block.next != null) {
					block.next.prev = block;
				}
			
				link.next	= block;
				block.prev	= link;

				return block;
			}
			link = link.prev;
		}
		
		return null;
	}

	/// <summary>
	/// Every entry must be non-null, and each is reset to unused.
	/// </summary>
	public void SetMemoryBlock(MEMORY_BLOCK[] mem, uint size)
	{
		MemoryBlock = mem;
		MemBlockNum = mem.Length;
		for (int i = 0; i < MemBlockNum; ++i) {
			MemoryBlock[i].Init();
		}
	}
	
	public void SetHeapMemory(uint adr, uint size)
	{
		HeapMem = adr;
		HeapSize = (int)size;
		
		TopBlock.Init();
		TopBlock.alloc = 0;							// 0でデフォルトブロック
		TopBlock.free_top = adr;					// 全領域フリー
		TopBlock.free_end = adr + size;
			
		MemoryLink = TopBlock;
	}

	public uint Malloc(uint size)
	{
		MEMORY_BLOCK block = AddBlock(size, 1);
		if ( block == null ) {
			return 0;
		}
		return block.alloc;
	}

	public uint Malign(uint size, uint align)
	{
		MEMORY_BLOCK block = AddBlock( size, align );
		if( block == null ) {
			return 0;
		}
		return block.alloc;
	}
	public uint MendAlign(uint size, uint e_align)
	{
		MEMORY_BLOCK block = AddBlockEndAlign(size, e_align);
		if (block == null) {
			return 0;
		}
		return block.alloc;
	}

	/// <summary>
	/// Until SetMemoryBlock and SetHeapMemory run again, every allocation returns 0.
	/// </summary>
	public void Init()
	{
		MemoryLink = null;
		MemBlockNum = 0;
		MemoryBlock = null;
		HeapMem = 0;
		HeapSize = 0;
	}
}
