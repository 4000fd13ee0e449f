// Top menu of the church: pray (save) and the three treatments. A press is kept until PressBtn is read again after Open or Close.
public class ChurchTopMenuWindow : ChurchDelayWindow
{
	private eChurchUIStatus pressBtn = eChurchUIStatus.None;

	public bool Open()
	{
		pressBtn = eChurchUIStatus.None;
		return base.Open(0);
	}

	public bool Close()
	{
		pressBtn = eChurchUIStatus.None;
		return base.Close(0);
	}

	// ボタンから名前で呼ばれる
	public void PressPrayBtn()
	{
		pressBtn = eChurchUIStatus.InitPray;
	}

	public void PressTreatDeathBtn()
	{
		pressBtn = eChurchUIStatus.InitTreatDeath;
	}

	public void PressTreatPoisonBtn()
	{
		pressBtn = eChurchUIStatus.InitTreatPoison;
	}

	public void PressTreatCurseBtn()
	{
		pressBtn = eChurchUIStatus.InitTreatCurse;
	}

	// 押されたボタンの行き先（None：押されていない）
	public eChurchUIStatus PressBtn
	{
		get { return pressBtn; }
	}
}
