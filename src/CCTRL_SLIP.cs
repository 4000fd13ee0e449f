// Slip-down state of the controlled character on the dark castle's floors.
public class CCTRL_SLIP : CppClass
{
	// 滑り落ち情報の初期化（まだ何も持っていない）
	public void Init()
	{
	}
}
