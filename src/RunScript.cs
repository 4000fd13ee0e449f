/*
 * Runs compiled event scripts on a small stack machine. Load parses a binary image (a header with
 * a magic word and counts, then the program table, the function names, the code as op/a/b triples
 * and the string pool), and BindFuncs resolves every function name once through the ScriptFunction
 * given to SetExtFunc, in whichever order those two are called. Run finds a program by number and
 * executes until END, a top-level RET, WAIT or a function that asks to be called again. Resume
 * then carries on from the saved pc on a later frame.
 */
using System.IO;
using System.Text;

// The script machine: loads a compiled event script (SCRIPTCMD) and runs one of its programs,
// calling the extension functions by name; a program stops for the frame on WAIT or when a
// function asks to be called again, and goes on with Resume.
public class RunScript
{
	private SCRIPTCMD				mCmd;
	private ScriptFunction			mExtFunc;
	private ScriptFunction.ExtFunc[] mFuncs;

	/// <summary>
	/// Operand stack. The slot objects are allocated once in Load and reused, so Pop hands back the
	/// slot itself, which stays readable until something writes that slot again.
	/// </summary>
	private ScriptStack.Value[]		mStack;
	private int						mSp;
	/// <summary>
	/// Variable slots addressed by operand a of PUSHV and POPV. There are as many as stack slots.
	/// </summary>
	private ScriptStack.Value[]		mVar;
	/// <summary>
	/// Return addresses for GOSUB and RET, call_num deep.
	/// </summary>
	private int[]					mCall;
	private int						mCallSp;
	private int						mPc = -1;		// -1 : not running
	private int						mRetry;			// the retry of a function called again, kept until it gives 0

	public void Load(byte[] data, int stack_num, int call_num)
	{
		mCmd	= null;
		mFuncs	= null;
		mPc		= -1;
		mStack	= new ScriptStack.Value[stack_num];
		mVar	= new ScriptStack.Value[stack_num];
		for (int i = 0; i < stack_num; i++) {
			mStack[i]	= new ScriptStack.Value();
			mVar[i]		= new ScriptStack.Value();
		}
		mCall	= new int[call_num];
		// With no data the machine stays empty, and Run then answers 0.
		if (data == null) {
			return;
		}

		BinaryReader r = new BinaryReader(new MemoryStream(data));
		SCRIPTCMD cmd = new SCRIPTCMD();
		cmd.head = new RS_PROG_HEADER();
		cmd.head.magic		= r.ReadInt32();
		// The magic word is checked before any of the counts that follow are trusted.
		if (cmd.head.magic != RS_PROG_HEADER.MAGIC) {
			throw new ScriptAssertException("RunScript.Load: not a script");
		}
		cmd.head.prog_num	= r.ReadInt32();
		cmd.head.func_num	= r.ReadInt32();
		cmd.head.code_num	= r.ReadInt32();
		cmd.head.str_num	= r.ReadInt32();

		cmd.table = new RS_PROG_TABLE[cmd.head.prog_num];
		for (int i = 0; i < cmd.table.Length; i++) {
			cmd.table[i] = new RS_PROG_TABLE();
			cmd.table[i].prog_no	= r.ReadInt32();
			cmd.table[i].code_pos	= r.ReadInt32();
		}
		cmd.func = new FUNCDATA[cmd.head.func_num];
		for (int i = 0; i < cmd.func.Length; i++) {
			cmd.func[i] = new FUNCDATA();
			cmd.func[i].name = ReadString(r);
		}
		cmd.code = new VMCODE_T[cmd.head.code_num];
		for (int i = 0; i < cmd.code.Length; i++) {
			cmd.code[i] = new VMCODE_T();
			cmd.code[i].op	= r.ReadInt32();
			cmd.code[i].a	= r.ReadInt32();
			cmd.code[i].b	= r.ReadInt32();
		}
		cmd.str = new string[cmd.head.str_num];
		for (int i = 0; i < cmd.str.Length; i++) {
			cmd.str[i] = ReadString(r);
		}
		mCmd = cmd;
		// Binding here, and again in SetExtFunc, means the script and the function set can arrive
		// in either order.
		BindFuncs();
	}

	// a string is its length in bytes, then its UTF-8 bytes
	private static string ReadString(BinaryReader r)
	{
		int len = r.ReadInt32();
		return Encoding.UTF8.GetString(r.ReadBytes(len));
	}

	public void SetExtFunc(ScriptFunction func)
	{
		mExtFunc = func;
		BindFuncs();
	}

	private void BindFuncs()
	{
		// Nothing is bound until both are present. A name GetFunc doesn't resolve stays null, and
		// it only throws when a CALL reaches it.
		if (mCmd == null || mExtFunc == null) {
			return;
		}
		mFuncs = new ScriptFunction.ExtFunc[mCmd.func.Length];
		for (int i = 0; i < mFuncs.Length; i++) {
			mFuncs[i] = mExtFunc.GetFunc(mCmd.func[i].name);
		}
	}

	public bool IsEnd()
	{
		return mPc < 0;
	}

	// starts program prog_no: 1 while it runs on, 0 when it has ended (or there is no such program)
	public int Run(int prog_no, object obj)
	{
		mPc = -1;
		if (mCmd == null) {
			return 0;
		}
		// Linear search of the program table, where the first entry with a matching number wins.
		for (int i = 0; i < mCmd.table.Length; i++) {
			if (mCmd.table[i].prog_no == prog_no) {
				mPc		= mCmd.table[i].code_pos;
				mSp		= 0;
				mCallSp	= 0;
				// A fresh run clears the stacks and any retry left over from an earlier program.
				mRetry	= 0;
				return Exec(obj);
			}
		}
		return 0;
	}

	public void Resume(object obj)
	{
		if (mPc >= 0) {
			Exec(obj);
		}
	}

	private ScriptStack.Value Push()
	{
		if (mSp >= mStack.Length) {
			throw new ScriptAssertException("RunScript: stack over");
		}
		return mStack[mSp++];
	}

	private ScriptStack.Value Pop()
	{
		if (mSp <= 0) {
			throw new ScriptAssertException("RunScript: stack under");
		}
		return mStack[--mSp];
	}

	private static void Copy(ScriptStack.Value dst, ScriptStack.Value src)
	{
		dst.type	= src.type;
		dst.i		= src.i;
		dst.f		= src.f;
		dst.s		= src.s;
	}

	private static bool Equal(ScriptStack.Value x, ScriptStack.Value y)
	{
		if (x.type == SCRIPT_DATA_TYPE.TYPE_STR || y.type == SCRIPT_DATA_TYPE.TYPE_STR) {
			return x.s == y.s;
		}
		return x.f == y.f;
	}

	private int Exec(object obj)
	{
		while (true) {
			VMCODE_T c = mCmd.code[mPc];
			switch (c.op) {
			case VMCODE_T.END:
				mPc = -1;
				return 0;
			case VMCODE_T.PUSHI:
				// The value is written into the free slot at mSp first, and Push then claims that
				// slot. PUSHF and PUSHS follow the same pattern.
				new ScriptStack(mStack, mSp).Set(c.a);
				Push();
				break;
			case VMCODE_T.PUSHF:
				// Operand a carries the raw bits of the float.
				new ScriptStack(mStack, mSp).Set(System.BitConverter.Int32BitsToSingle(c.a));
				Push();
				break;
			case VMCODE_T.PUSHS:
				new ScriptStack(mStack, mSp).Set(mCmd.str[c.a]);
				Push();
				break;
			case VMCODE_T.PUSHV:
				Copy(Push(), mVar[c.a]);
				break;
			case VMCODE_T.POPV:
				Copy(mVar[c.a], Pop());
				break;
			case VMCODE_T.POP:
				for (int i = 0; i < c.a; i++) {
					Pop();
				}
				break;
			case VMCODE_T.CALL: {
				// A CALL's arguments are the top b values. The function sees them from mSp - b and
				// can write results back into those same slots, because the CALL leaves mSp where
				// it was.
				ScriptFunction.ExtFunc f = (mFuncs != null) ? mFuncs[c.a] : null;
				if (f == null) {
					throw new ScriptAssertException("RunScript: no function " + mCmd.func[c.a].name);
				}
				// Example: a function sets retry to 1, so Exec returns 1 without moving pc, and
				// Resume re-enters the same CALL. When the function finally leaves retry at 0,
				// waited is true, so pc steps past the CALL and the machine still yields that
				// frame.
				bool waited = mRetry != 0;
				// A function returning false ends the whole program.
				if (!f(new ScriptStack(mStack, mSp - c.b), c.b, ref mRetry, obj)) {
					mPc = -1;
					mRetry = 0;
					return 0;
				}
				if (mRetry != 0) {
					return 1;	// the same call again next frame
				}
				if (waited) {
					mPc++;
					return 1;	// a wait has ended: the program goes on next frame
				}
				break;
			}
			case VMCODE_T.JMP:
				mPc = c.a;
				continue;
			case VMCODE_T.JZ:
				// JZ pops its condition and tests only the integer field.
				if (Pop().i == 0) {
					mPc = c.a;
					continue;
				}
				break;
			case VMCODE_T.ADD: {
				ScriptStack.Value y = Pop();
				ScriptStack.Value x = Pop();
				// The sum is integer only when both operands are ints. It is computed before being
				// written into mStack[mSp], which after the two pops is x's own slot.
				if (x.type == SCRIPT_DATA_TYPE.TYPE_INT && y.type == SCRIPT_DATA_TYPE.TYPE_INT) {
					new ScriptStack(mStack, mSp).Set(x.i + y.i);
				} else {
					new ScriptStack(mStack, mSp).Set(x.f + y.f);
				}
				Push();
				break;
			}
			case VMCODE_T.EQ: {
				ScriptStack.Value y = Pop();
				ScriptStack.Value x = Pop();
				bool eq = Equal(x, y);
				new ScriptStack(mStack, mSp).Set(eq ? 1 : 0);
				Push();
				break;
			}
			case VMCODE_T.GOSUB:
				if (mCallSp >= mCall.Length) {
					throw new ScriptAssertException("RunScript: call over");
				}
				// The return address is the instruction after the GOSUB.
				mCall[mCallSp++] = mPc + 1;
				mPc = c.a;
				continue;
			case VMCODE_T.RET:
				// A RET with nothing to return to ends the program the same way END does.
				if (mCallSp <= 0) {
					mPc = -1;
					return 0;
				}
				mPc = mCall[--mCallSp];
				continue;
			case VMCODE_T.WAIT:
				mPc++;
				return 1;
			default:
				throw new ScriptAssertException("RunScript: bad code " + c.op);
			}
			// Every opcode that doesn't jump falls through to here. Taken jumps, GOSUB and RET
			// skip this line with continue.
			mPc++;
		}
	}
}
