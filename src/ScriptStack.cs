// A pointer into the script machine's value stack: the arguments of an extension function are
// read from it, and its results written back, one slot at a time (stack++ moves to the next slot).
public class ScriptStack
{
	// one value on the stack
	public class Value
	{
		public SCRIPT_DATA_TYPE	type;
		public int				i;
		public float			f;
		public string			s;
	}

	private Value[]	slots;
	private int		pos;

	public ScriptStack(Value[] slots, int pos)
	{
		this.slots	= slots;
		this.pos	= pos;
	}

	public static ScriptStack operator ++(ScriptStack stack)
	{
		return new ScriptStack(stack.slots, stack.pos + 1);
	}

	public void Inc()
	{
		pos++;
	}

	public SCRIPT_DATA_TYPE GetStackType()
	{
		return slots[pos].type;
	}

	public int GetInt()
	{
		Value v = slots[pos];
		return (v.type == SCRIPT_DATA_TYPE.TYPE_FLOAT) ? (int)v.f : v.i;
	}

	public float GetFloat()
	{
		Value v = slots[pos];
		return (v.type == SCRIPT_DATA_TYPE.TYPE_INT) ? v.i : v.f;
	}

	public string GetString()
	{
		return slots[pos].s;
	}

	public void Set(int val)
	{
		Value v = slots[pos];
		v.type	= SCRIPT_DATA_TYPE.TYPE_INT;
		v.i		= val;
		v.f		= val;
		v.s		= null;
	}

	public void Set(float val)
	{
		Value v = slots[pos];
		v.type	= SCRIPT_DATA_TYPE.TYPE_FLOAT;
		v.f		= val;
		v.i		= (int)val;
		v.s		= null;
	}

	public void Set(string val)
	{
		Value v = slots[pos];
		v.type	= SCRIPT_DATA_TYPE.TYPE_STR;
		v.s		= val;
		v.i		= 0;
		v.f		= 0f;
	}
}
