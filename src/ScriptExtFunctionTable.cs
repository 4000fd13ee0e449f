/*
 * Builds, for this instance, a name-to-delegate map of ScriptExtFunctionCode's public instance
 * methods bound to this object. Search then resolves a script's call by exact name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

// The table of the script's extension functions: every _NAME command of ScriptExtFunctionCode, by name.
public class ScriptExtFunctionTable : ScriptExtFunctionCode
{
	private Dictionary<string, ScriptFunction.ExtFunc> mTable = new Dictionary<string, ScriptFunction.ExtFunc>();

	public ScriptExtFunctionTable()
	{
		foreach (MethodInfo m in typeof(ScriptExtFunctionCode).GetMethods(BindingFlags.Instance | BindingFlags.Public)) {
			// Only methods named with a leading underscore, returning bool and taking four
			// parameters are kept.
			if (!m.Name.StartsWith("_") || m.ReturnType != typeof(bool) || m.GetParameters().Length != 4) {
				continue;
			}
			// With throwOnBindFailure false, a signature mismatch yields null rather than an
			// exception, and that method is skipped.
			ScriptFunction.ExtFunc f = (ScriptFunction.ExtFunc)Delegate.CreateDelegate(typeof(ScriptFunction.ExtFunc), this, m, false);
			if (f != null) {
				mTable[m.Name] = f;
			}
		}
	}

	public ScriptFunction.ExtFunc Search(string name)
	{
		ScriptFunction.ExtFunc f;
		return mTable.TryGetValue(name, out f) ? f : null;
	}
}
