// The arena reception's two-button menu: first the arena or the own-team match, then which team.
public class iReceptionMenuWindow : ShopDelayWindow
{
	/// <summary>
	/// Chooses which pair of label children Open shows. The High and Low buttons call the same
	/// handlers under either setting, so a caller reads PressBtn in light of the setting it opened
	/// with.
	/// </summary>
	public enum eLabelSetting
	{
		First,		// 闘技場 / チーム対決
		Team,		// チーム1 / チーム2
	}

	/// <summary>
	/// Invoke_ members index setInvokeList and Child_ members index otherGameObjectList, so their
	/// equal values, 0 and 1, refer to different arrays.
	/// </summary>
	private enum eListIndex
	{
		Invoke_High = 0,
		Invoke_Low = 1,
		Child_First = 0,
		Child_Team = 1,
	}

	/// <summary>
	/// Stays None until a button is pressed. Both Open and Close reset it, so polling after a
	/// reopen never sees an earlier press.
	/// </summary>
	private eReceptionMenuPressBtn	pressBtn;		//!< 押したボタン情報

	protected override void PostCreate()
	{
		base.PostCreate();
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eListIndex.Invoke_High], this, "PressHighBtn", 0.0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eListIndex.Invoke_Low], this, "PressLowBtn", 0.0f);
	}

	// ラベルの組を切り替えて開く
	public bool Open(eLabelSetting setting)
	{
		pressBtn = eReceptionMenuPressBtn.None;
		// For First or Team, exactly one of the two label children is active.
		windowPrefabTag.otherGameObjectList[(int)eListIndex.Child_First].SetActive(setting == eLabelSetting.First);
		windowPrefabTag.otherGameObjectList[(int)eListIndex.Child_Team].SetActive(setting == eLabelSetting.Team);
		return base.Open(0);
	}

	public override bool Close(int move_no = 0)
	{
		pressBtn = eReceptionMenuPressBtn.None;
		return base.Close(move_no);
	}

	public eReceptionMenuPressBtn PressBtn {
		get { return pressBtn; }
	}

	public void PressHighBtn()
	{
		pressBtn = eReceptionMenuPressBtn.High;
	}

	public void PressLowBtn()
	{
		pressBtn = eReceptionMenuPressBtn.Low;
	}
}
