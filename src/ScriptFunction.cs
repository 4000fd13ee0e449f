// The extension functions an event script may call, looked up by name in the function table.
public class ScriptFunction
{
	// an extension function: reads argc values from stack; sets retry to be called again next frame
	public delegate bool ExtFunc(ScriptStack stack, int argc, ref int retry, object obj);

	private ScriptExtFunctionTable mTable;

	public ScriptFunction(ScriptExtFunctionTable table)
	{
		mTable = table;
	}

	// null when the table has no function of that name
	public ExtFunc GetFunc(string name)
	{
		return mTable.Search(name);
	}
}
