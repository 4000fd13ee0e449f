// The field's flick tab: a row of icons opened and closed by a flick. It counts the icons shown,
// whether it is open, whether an icon move is under way, and hides its objects in first-person view.
public class FlickTab
{
	private int dispIconNum;
	private bool isOpen;
	private bool isMoving;
	private bool inputPressed;
	private bool dispObjs;

	public void Init()
	{
		dispIconNum = 0;
		isOpen = false;
		isMoving = false;
		inputPressed = false;
		dispObjs = true;
	}

	public int GetDispIconNum()
	{
		return dispIconNum;
	}

	public void SetFirstPersonViewDispObjs(bool sw)
	{
		dispObjs = sw;
	}

	// 開閉を強制する（force: 動いている途中でも）
	public void ForceOpenClose(bool open, bool force)
	{
		if (isMoving && !force)
			return;
		isOpen = open;
		isMoving = false;
	}

	public void ClearInputStatus()
	{
		inputPressed = false;
	}

	// アイコン移動の終了
	public void SendFlickTabMove()
	{
		isMoving = false;
	}

	public void UpdateFlickTabStatus(int num)
	{
		dispIconNum = num;
	}

	public void LateUpdate()
	{
		if (!dispObjs)
			inputPressed = false;
	}
}
