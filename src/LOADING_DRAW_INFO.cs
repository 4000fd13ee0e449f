public partial class LOADING_DRAW_INFO : CppClass
{
	/// <summary>
	/// Defaults are priority -1 and no saved stack. The mark rectangle sits at the origin with
	/// width 512 and height 448, following the x,y,w,h layout, and draw mode is 0.
	/// </summary>
	public LOADING_DRAW_INFO() : base()
	{
		this.priority = -1;
		this.stack = null;
		this.stack_size = 0;

		this.put_rect[0] = 0;
		this.put_rect[1] = 0;
		this.put_rect[2] = 512;
		this.put_rect[3] = 448;

		this.draw_mode = 0;
	}

	public int priority;				// 優先順位「小さい方が、大きい方より上に描画される」
	public short[] put_rect = new short[4];		// ローディングマーク描画位置(x,y,w,h)
	public object stack;			// 描画の順番を変えるために描画コンテキストにloadingフラグを追加すると
									// 描画コンテキストに絵を表示するコードが含まれる
									// スタック上で退避しちゃう場合ね
									// これ、この構造体に保障される？
	public int stack_size;			// ・・・スタックの大きさだけ退避しているので。。。
	/// <summary>
	/// fade_wait, wait_cnt and fade_step are not set in the constructor, so they start at the C#
	/// default of zero.
	/// </summary>
	public short draw_mode;
	public int fade_wait;
	public int wait_cnt;
	public float fade_step;
}
