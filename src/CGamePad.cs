// Game pad of the console layer: the button bits held now, pressed (Down) and released (Up) since the last step, the sticks, and auto repeat.
// The device has no such pad (its input comes through the touch pad and CPadControl), so the raw bits read stay clear.
public class CGamePad : CppClass
{
	private bool	wait;			// 全ボタンが離されるまで入力を受けない
	private uint	raw;			// デバイスから読んだボタン
	private uint	on;
	private uint	old;
	private uint	down;
	private uint	up;
	private uint	rep_mask;		// オートリピートするボタン
	private int		rep_first;		// 最初のリピートまでのフレーム
	private int		rep_next;		// 以後のリピート間隔
	private int		rep_cnt;
	private uint	rep_status;		// リピートで立てた Down
	private float	lx, ly, rx, ry;

	public void Init(int port, int slot)
	{
		raw = on = old = down = up = rep_status = 0;
		rep_mask = 0;
		rep_cnt = 0;
		lx = ly = rx = ry = 0f;
		wait = false;
	}

	public void WaitEnable()
	{
		wait = true;
	}

	// VSync ごとのステップ(デバイスの読み込み)
	public void Step(int frame)
	{
		if (wait) {
			if (raw != 0) {
				return;
			}
			wait = false;
		}
	}

	// ゲームフレームの更新
	public void Update()
	{
		old = on;
		on = wait ? 0 : raw;
		down = on & ~old;
		up = old & ~on;
		rep_status = 0;
		if ((on & rep_mask) == 0 || down != 0) {
			rep_cnt = rep_first;
		} else if (--rep_cnt <= 0) {
			rep_cnt = rep_next;
			rep_status = on & rep_mask;
			down |= rep_status;
		}
	}

	public bool On(uint bits)		{ return (on & bits) != 0; }
	public bool Down(uint bits)		{ return (down & bits) != 0; }
	public bool Down(int bits)		{ return Down((uint)bits); }
	public int GetPadOn()			{ return (int)on; }
	public int GetPadDown()			{ return (int)down; }
	public int GetPadUp()			{ return (int)up; }
	public float GetLXf()			{ return lx; }
	public float GetLYf()			{ return ly; }
	public float GetRXf()			{ return rx; }
	public float GetRYf()			{ return ry; }

	public void SetAutoRepeat(int mask, int first, int next)
	{
		rep_mask = (uint)mask;
		rep_first = first;
		rep_next = next;
		rep_cnt = first;
	}

	public void AutoRepeatOff()
	{
		rep_mask = 0;
		rep_status = 0;
	}

	public uint GetAutoRepeatStatus(uint bits)
	{
		return rep_status & bits;
	}
}
