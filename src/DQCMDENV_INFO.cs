/*
 * Holds the command menu's scene and a menu memory stack, and forwards allocation and address
 * calls to the stack pActiveStk points at. SetBuffer initialises read_stack over a given block and
 * makes it active, and ResetBuffer clears it and makes it active again. InheriteMem and BackMem
 * move pActiveStk. pActiveStk stays null until SetBuffer or ResetBuffer runs, so the Stk methods
 * need one of them first.
 */
using System.Runtime.InteropServices;

public class DQCMDENV_INFO : CppClass
{
	public const int MN_EXTIMG_NUM = 6;

	public dqCScene m_scene;

	protected CMenuMemory read_stack = new CMenuMemory();

	protected CMenuMemory pActiveStk;

	public short texb_no;

	public short texb_num;

	public short texb_sys_no;

	public short texb_load_no;

	public short ext_cmd_texno;

	public dqCScene GetScene()
	{
		return this.m_scene;
	}

	public void SetBuffer(BytePtr adr, int size)
	{
		this.read_stack.Init();
		this.read_stack.SetBuffer(adr, size);
		this.pActiveStk = this.read_stack;
	}

	public void ResetBuffer()
	{
		this.read_stack.Clear();
		this.pActiveStk = this.read_stack;
	}

	public int InheriteMem()
	{
		// CMenuMemory.InheritMemory returns null, so with that stack this returns 0 and the active
		// stack does not change.
		CMenuMemory cMenuMemory = this.pActiveStk.InheritMemory(-1);
		if (cMenuMemory)
		{
			this.pActiveStk = cMenuMemory;
			return 1;
		}
		return 0;
	}

	public int BackMem([Optional(), DefaultParameterValue(1)] int back)
	{
		this.pActiveStk = this.pActiveStk.BackMemory(back);
		return 1;
	}

	public void StkClear()
	{
		this.pActiveStk.Clear();
	}

	public mgCMemory getStack()
	{
		return this.pActiveStk;
	}

	public BytePtr StkAlloc64(int size)
	{
		return this.pActiveStk.Alloc64(size);
	}

	public BytePtr StkAlloc(int size)
	{
		return this.pActiveStk.Alloc(size);
	}

	public void StkAlign64()
	{
		mgCMemory mgCMemory = this.getStack();
		if (!mgCMemory)
		{
			return;
		}
		mgCMemory.Align64();
	}

	public BytePtr StkGetAddress([Optional(), DefaultParameterValue(MENV_GETADR.MENV_GETADR_NOW)] MENV_GETADR mode, [Optional(), DefaultParameterValue(0)] int ofs_byte)
	{
		if (mode == MENV_GETADR.MENV_GETADR_NOW)
		{
			BytePtr result = this.pActiveStk.GetAddress();
			// The offset is converted from bytes to 16-byte steps: 64 bytes moves 4, and offsets
			// below 16 have no effect.
			result.pos += ofs_byte >> 4;
			return result;
		}
		if (mode == MENV_GETADR.MENV_GETADR_BTM)
		{
			// Bottom mode starts at the end of the free space, then applies the same offset.
			BytePtr result = this.pActiveStk.GetAddress() + this.pActiveStk.GetRemain();
			UIDebug.Log(string.Format("ofs_byte:{0},{1}", ofs_byte, ofs_byte >> 4));
			result.pos += ofs_byte >> 4;
			return result;
		}
		return BytePtr.Null;
	}

	public void EntryCmdData(BytePtr dat)
	{
		int[] sizes = new int[8];
		FileBytePtr[] files = new FileBytePtr[8];
		// Up to 8 img entries are copied into stack space of (size >> 4) + 1 units, so 40 bytes
		// take 3. The allocated addresses are not kept.
		int count = @file.GetPackFileExt((FileBytePtr)dat, "img", files, 8, sizes, null, 0);
		for (int i = 0; i < count; i++)
		{
			BytePtr buff = this.StkAlloc((sizes[i] >> 4) + 1);
			Conversion.memcpy(buff, (BytePtr)files[i], sizes[i]);
		}
	}

	public void DeleteCmdData()
	{
		mgCTextureManager mgCTextureManager = mglib.mgGetTextureManager();
		mgCTextureManager.DeleteBlock(this.texb_load_no);
	}
}
