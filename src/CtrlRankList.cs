// The arena's rank list at the reception: the list of ranks with the close button under the rank question. A rank picked
// is asked about: one the team has won is fought again free of charge, else its fee is asked and paid from the party's
// gold (too little gold: said so). Yes, and the rank's fights are decided for the reception's team
// (mos_team_arange.DecideRankBtl: the main loop starts them); no, or too little gold, goes back to the list. Update is true
// once the list is done: the close button, or the fights decided.
public class CtrlRankList
{
	private enum eStatus
	{
		InitList,
		UpdateList,
		UpdateConfirm,
		UpdateAnswer,
	}

	private iBattleLoadReceptionUI mUI;
	private eStatus mStatus;
	private mos_team_arange.BL_RANK mRank;
	private int mFee;
	private bool mDecided;
	private int[] mMsgNo;

	public CtrlRankList(iBattleLoadReceptionUI ui)
	{
		mUI = ui;
	}

	public void Init()
	{
		mStatus = eStatus.InitList;
		mDecided = false;
	}

	// 閉じたら true
	public bool Update()
	{
		switch (mStatus) {
		case eStatus.InitList:
			mUI.rankListWindow.Open(0);
			mUI.closeBtn.Open(0);
			MessageWindowUtility.Open(Message(iBattleLoadReceptionUI.eMES_NO.RANK_SELECT), MessageWindow.Style.Message, MessageWindow.Position.Upper, false, true);
			mStatus = eStatus.UpdateList;
			break;
		case eStatus.UpdateList:
			if (mUI.closeBtn.PressBtn == nameShop.ePressCmnBtn.Close) {
				CloseList();
				return true;
			}
			if (mUI.rankListWindow.PressRank == mos_team_arange.BL_RANK.UNKNOWN) {
				break;
			}
			mRank = mUI.rankListWindow.PressRank;
			CloseList();
			// 勝利記録があれば無料
			mFee = iBattleLoadReceptionUI.IsVictory(mRank) ? 0 : mos_team_arange.GetRankFee(mRank);
			MessageWindowUtility.SetTagValue(0, mFee);
			Message(mFee == 0 ? iBattleLoadReceptionUI.eMES_NO.CONFIRM_RANK_WON : iBattleLoadReceptionUI.eMES_NO.CONFIRM_RANK_GOLD);
			mStatus = eStatus.UpdateConfirm;
			break;
		case eStatus.UpdateConfirm:
			if (!MessageBox(MessageWindow.Style.MessageWithSelect2)) {
				break;
			}
			CUserData ud = dq_main.SaveData.UserData;
			if (MessageWindowUtility.GetMessageBoxResult() != MessageWindowUtility.InputResult.Yes) {
				Message(iBattleLoadReceptionUI.eMES_NO.CANCEL151);
			} else if (ud.Money < mFee) {
				MessageWindowUtility.SetTagValue(1, ud.Money);
				Message(iBattleLoadReceptionUI.eMES_NO.GOLD_SHORT);
			} else {
				ud.Money -= mFee;
				mUI.moneyWindow.SetDispMoney();
				mos_team_arange.DecideRankBtl(mRank, mUI.TeamId);
				mDecided = true;
				Message(mFee == 0 ? iBattleLoadReceptionUI.eMES_NO.RETS_GO_FREE : iBattleLoadReceptionUI.eMES_NO.RETS_GO_PAY);
			}
			mStatus = eStatus.UpdateAnswer;
			break;
		case eStatus.UpdateAnswer:
			if (!MessageBox(MessageWindow.Style.MessageClick)) {
				break;
			}
			mStatus = eStatus.InitList;
			return mDecided;
		}
		return false;
	}

	public bool CanOpenQuitDialog()
	{
		return !mUI.rankListWindow.IsMove;
	}

	// the reception's message of the offset (its base: before or after rank S)
	private int[] Message(iBattleLoadReceptionUI.eMES_NO no)
	{
		mMsgNo = new int[] { mUI.MsgBaseNo + (int)no };
		return mMsgNo;
	}

	// the message made last, shown until it is answered
	private bool MessageBox(MessageWindow.Style style)
	{
		return MessageWindowUtility.MessageBox(mMsgNo, false, style, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true);
	}

	private void CloseList()
	{
		mUI.rankListWindow.Close(0);
		mUI.closeBtn.Close(0);
		MessageWindowUtility.Close(true);
	}
}
