/*
 * Defines an exception whose message carries a fixed script-assert prefix.
 */
using System;

public class ScriptAssertException : Exception
{
	public ScriptAssertException( string s ) : base("@+Script ASSERT - " + s){}
}
