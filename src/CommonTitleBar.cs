/// <summary>
/// Runs the menu's shared title bar as a status machine. Begin loads the bar and starts at Init,
/// where it waits for loading and starts window creation. The Begin status waits for the window,
/// clears the title and hides the field command label, then settles in WaitCommand, which is also
/// the ready-to-use status. Finish passes to Exit, which calls finishDelegate once. Each update
/// ends with ChangeNextStatus to apply any status chosen by SetNextStatus, and Quit slides the
/// window out and destroys it.
/// </summary>
public class CommonTitleBar : StateFieldFlowBase<CommonTitleBar, CommonTitleBarStatus>
{
	public CommonTitleScreen titleBar;

	private void Awake()
	{
		base.InitInstance(this);
	}

	public override void Begin()
	{
		base.Begin();
		this.titleBar.Load();
		this.oldStatus = CommonTitleBarStatus.Idling;
		this.currentStatus = CommonTitleBarStatus.Init;
		this.updateStatus = true;
		this.EnableUIPanel(true);
	}

	public override void End()
	{
		base.End();
		this.updateStatus = false;
	}

	protected override void UpdateStatus()
	{
		switch (this.currentStatus)
		{
		case CommonTitleBarStatus.Init:
			if (!this.titleBar.IsLoaded)
			{
				return;
			}
			if (!this.titleBar.IsCreateWindow)
			{
				this.titleBar.CreateStart();
			}
			this.SetNextStatus(CommonTitleBarStatus.Begin);
			break;
		case CommonTitleBarStatus.Begin:
			if (this.titleBar.IsCreateWindow)
			{
				this.titleBar.Init();
				this.titleBar.SetScreenTitleText(string.Empty);
				this.titleBar.EnableFieldCommandLabel(false);
				this.SetNextStatus(CommonTitleBarStatus.WaitCommand);
			}
			break;
		case CommonTitleBarStatus.Finish:
			this.SetNextStatus(CommonTitleBarStatus.Exit);
			break;
		case CommonTitleBarStatus.Exit:
			if (!this.isRunFinishDelegate)
			{
				if (this.finishDelegate != null)
				{
					this.finishDelegate();
				}
				// Set even without a delegate, so Exit does nothing on later frames.
				this.isRunFinishDelegate = true;
			}
			break;
		}
		this.ChangeNextStatus();
	}

	public override void BackButton()
	{
	}

	protected override void Quit()
	{
		this.titleBar.MoveWindowAndDestroy();
	}

	public override void CloseButton()
	{
		base.CloseButton();
	}

	public override void BringInBack(int type)
	{
	}

	private void MoveWindowAndDestroyFinish()
	{
	}

	protected override CommonTitleBarStatus GetStatusReadyToUse()
	{
		return CommonTitleBarStatus.WaitCommand;
	}

	public IUICommonSpecification01 GetBar()
	{
		return this.titleBar;
	}
}
