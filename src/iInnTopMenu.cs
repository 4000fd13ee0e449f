/// <summary>
/// Inn top menu with Stay and Rest buttons labelled from message ids 63300 and 63301. Open clears
/// the recorded choice and, unless the time band is NOON, disables the Rest button. The press
/// methods record the choice, which is read through PressBtn.
/// </summary>
public class iInnTopMenu : ShopDelayWindow
{
	private enum eText
	{
		StayBtn,
		RestBtn
	}

	private enum eInvoke
	{
		StayBtn,
		RestBtn
	}

	private eInnPressBtn pressBtn;

	protected override void BeforeSetLabelTextAuto()
	{
		GetText(0).messageId = 63300;
		GetText(1).messageId = 63301;
	}

	public bool Open(dqCScene.NOW_SCN time_band)
	{
		pressBtn = eInnPressBtn.None;
		if (base.Open(0))
		{
			if (time_band != dqCScene.NOW_SCN.NOON)
			{
				EnableObject(GetInvoke(1).gameObject, false, null);
			}
			return true;
		}
		return false;
	}

	public bool Close()
	{
		pressBtn = eInnPressBtn.None;
		return base.Close(0);
	}

	public void PressStayBtn()
	{
		pressBtn = eInnPressBtn.Stay;
	}

	public void PressRestBtn()
	{
		pressBtn = eInnPressBtn.Rest;
	}

	public eInnPressBtn PressBtn
	{
		get
		{
			return pressBtn;
		}
	}
}
