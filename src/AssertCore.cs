/*
 * Reports an assertion once. Error captures the current stack, reads file, line and method from
 * the frame at stackLevel, and formats the message. It can append a trimmed Unity stack trace from
 * StackFrameUtility, then hands everything to DumpMethod. DumpMethod falls back to Dump, which
 * writes one Debug.LogError line, unless a handler was assigned. The static isError latch is set
 * on the first call and is never cleared, so every later Error call returns at once.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public static class AssertCore
{
	public delegate void DumpDelegate( string srcFileName, int line, string methodName, string msg );
	
	/// <summary>
	/// アサートダンプメソッド．
	/// アサート用メッセージをディスプレイに表示する．
	/// </summary>
	public static DumpDelegate DumpMethod {
		get {
            // Installs Dump lazily whenever the handler is read while none is set, so assigning
            // null brings back the default logging on the next call.
            if ( dumpMethod == null )
            {
				dumpMethod = new DumpDelegate( Dump );
            }
			
			return dumpMethod;
		}
		set { dumpMethod = value; }
	}
	private static DumpDelegate dumpMethod;

    private static bool isError;

	#region PUBLIC_FUNCTIONS
	
	/// <param name="stackLevel">
	/// 事象を判定した場所のスタックレベル．
	/// 0でAssertCoreのメソッド，1で呼び出し元のメソッドとなり
	/// ユーザ側がアサートを呼び出したメソッドである．
	/// メソッドを更にネストする場合，2以降を
	/// 指示する必要が出てくる．
	/// またUnityの仕様で，このさらに下の階層は
	/// 状況によって異なる．たとえばMonoBehaviourを使うクラスを生成してStartで
	/// 呼び出された場合，ランタイムの内部が HogeMonoScript.StartHogeMethod() で
	/// 呼び出されてからアサートメソッドが呼び出されるため，レベル3のメソッドは
	/// Start()メソッドになる．なので後でここを見直した方がよい．
	/// ただしスタックホールドが複雑に動作すると見えなくなることもあるので注意が
	/// 必要．
	/// </param>
	/// <param name="withStackTrace">
	/// 実行時スタックを表示する場合trueにする．
	/// ただし効率は微妙．
	/// </param>
	/// <param name="format">
	/// 表示内容のフォーマット．
	/// string.Formatにフォワードされる．
	/// </param>
	/// <param name="args">
	/// 表示内容のオプション引き数部
	/// </param>
	public static void Error( int stackLevel, bool withStackTrace,
		string format, params object[] args )
	{
		if ( isError ) {
			return;
		}
		isError = true;

		// 情報取得
		StackTrace st = new StackTrace( true );
		StackFrame[] frames = st.GetFrames();
		// Frame 0 is Error itself, so stackLevel 1 names its caller; the array is indexed
		// directly, so the level must be below the frame count.
		StackFrame frame = frames[stackLevel];
		
		string srcFileName;
		int line;
		string methodName;
		if ( frame == null ) {
			srcFileName = "????";
			line = -1;
			methodName = "????";
		}
		else {
			srcFileName = GetFileName( frame );
			line = GetLineNumber( frame );
			methodName = GetMethodName( frame );
		}
		
		string msg = string.Format( format, args );
		// Passing stackLevel as the start line also drops that many leading lines of Unity's
		// trace.
		if ( withStackTrace ) {
			msg += "\n\n";
			msg += StackFrameUtility.GetStringForScreenDisp(
				UnityEngine.StackTraceUtility.ExtractStackTrace(),
				stackLevel );
		}
		
		DumpMethod( srcFileName, line, methodName, msg );
	}

	public static void Stop()
	{
	}

	#endregion
	
	public static void Dump( string srcFileName, int line, string methodName,
		string msg )
	{
		string text = string.Format( "<<ASSERT>>   File: {0}   Line: {1}   "
			+ "Method: {2}\nMessage: {3}\n", srcFileName, line, methodName, msg );
        
		UnityEngine.Debug.LogError( text );
	}

	private static string GetFileName( StackFrame frame )
	{
		if ( frame == null )
		{
			return null;
		}

		return Path.GetFileName( frame.GetFileName() );
	}

	private static int GetLineNumber( StackFrame frame )
	{
		if ( frame == null )
		{
			return -1;
		}

		return frame.GetFileLineNumber();
	}

	private static string GetMethodName( StackFrame frame )
	{
		if ( frame == null )
		{
			return null;
		}

		System.Reflection.MethodBase mb = frame.GetMethod();

		string text = string.Empty;

		// Builds names like Namespace.Type.Method() and leaves out the namespace prefix when the
		// type has none; ReflectedType is the type through which the method was obtained.
		string namespaceName = mb.ReflectedType.Namespace;
		if ( !string.IsNullOrEmpty( namespaceName ) )
		{
			text += namespaceName + ".";
		}

		text += mb.ReflectedType.Name + ".";
		text += mb.Name + "()";

		return text;
	}

}

public static class StackFrameUtility
{
	/// <summary>
	/// Turns each trace line into a numbered entry: with startStackLevel 1, the line "Foo:Bar ()
	/// (at Assets/Foo.cs:12)" at index 1 becomes "1: Foo:Bar () --- Foo.cs:12".
	/// </summary>
	public static string GetStringForScreenDisp( string stackTraceStr, int startStackLevel = 1 )
	{
		string result = string.Empty;

		string[] lines = stackTraceStr.Split( new char[] { '\n' } );

		result += "StackTrace:\n";
		// The final element after the last newline is never printed.
		for ( int i = startStackLevel; i < ( lines.Length - 1 ); i++ )
		{
			result = result + ( i - startStackLevel + 1 ) + ": ";

			int iAt = lines[i].IndexOf( ')' );
			result += lines[i].Substring( 0, iAt + 1 );

			result += " --- ";
			// Steps past the ")" and the following space so the regex sees "(at path:line)"; if a
			// line has no ")", iAt goes from -1 to 1 and nothing before it is kept.
			iAt += 2;
			if ( iAt < lines[i].Length )
			{
				var r = new Regex( @"\(at ([\w\\/]+\.cs):([0-9]+)\)" );
				var m = r.Match( lines[i].Substring( iAt ) );
				if ( m.Success )
				{
					int lineNumber;
					string srcFileName = m.Groups[1].Value;
					if ( !int.TryParse( m.Groups[2].Value, out lineNumber ) )
					{
						lineNumber = -1;
					}

					result = result + Path.GetFileName( srcFileName ) + ":" + lineNumber;
				}
			}
			result += "\n";
		}

		return result;
	}
}
