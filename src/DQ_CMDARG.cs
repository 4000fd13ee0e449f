/*
 * Holds a command call's arguments: call mode, party-talk flag, end action, two integer tables and
 * four untyped values. Initialize resets them to off, false, none, zero and null, keeping the
 * array lengths.
 */
using System;
using UnityEngine;

public class DQ_CMDARG : CppClass
{
	public const int DQ_CMD_USED_READBUFFER	= (1<<0);	// 呼び出し側でbufferが占有されている

	public DQ_CMD				callmode;
	public bool					partytalk;
	public DQ_CMDENDACT			endact;
	public int[]				initvol = new int[8];	// 会話開始時点の変数を保存
	public int[]				endvol = new int[16];		// ０〜１５ ST_CONTROL、・・
	public System.Object[]		p_value = new System.Object[4];

	/// <summary>
	/// ゲーム起動後に一回のみ行われるであろう初期化処理
	/// </summary>
	/// <remarks>
	/// 不要なものは要らぬ。というかC#の仕様に合わせると、もろに外部仕様の関数だったりするが、
	/// 初期化処理ぐらいのためにあるんだろうけど、混乱の原因になるので、できれば排除したい
	/// </remarks>
	public void Initialize()
	{
		this.callmode = DQ_CMD.DQ_CMD_OFF;
		this.partytalk = false;
		this.endact = DQ_CMDENDACT.DQ_CMDENDACT_NONE;
		System.Array.Clear( this.initvol , 0 , this.initvol.Length );
		System.Array.Clear( this.endvol , 0, this.endvol.Length );
		System.Array.Clear( this.p_value , 0 , this.p_value.Length );
	}
};
