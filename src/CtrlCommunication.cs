// The communication page of the title: a campaign code typed on the alphabet keyboard is checked
// with the campaign server, kept in the system save with its items, and the items go into the bag
// of the adventure log the player picks, which is saved. Update returns the title status to go to
// once the page is left (None while it runs).
using UnityEngine;

/// <summary>
/// Update runs one step of this state machine per call. SetAlphabetInputWindow must come before
/// Init, because Init reads the keyboard window, and Init must come before the first Update.
/// </summary>
public class CtrlCommunication
{
	private enum eStatus
	{
		Init,
		Top,
		InitCodeInput,
		CodeInput,
		Auth,
		WaitAuth,
		InitSelectData,
		SelectData,
		Message,
		Close,
		WaitClose,
	}

	// 共通ウィンドウの文言
	private const int MES_TOP			= 65300;	// 何をしますか
	private const int MES_CODE_INPUT	= 65301;	// コードを入力してください
	private const int MES_CONNECTING	= 65302;	// 通信中
	private const int MES_CONNECT_ERROR	= 65303;	// サーバーにつながらない
	private const int MES_USED_CODE		= 65304;	// 使用済みのコード
	private const int MES_INVALID_CODE	= 65305;	// 正しくないコード
	private const int MES_RECEIVED		= 65321;	// ふくろに入れてセーブした
	private const int MES_SAVE_FAILED	= 65322;	// セーブできなかった

	private CommunicationWindow	mpWindow;
	private iBackBtnWindow		mpBackBtn;
	private AlphabetInputWindow	mpAlphabetWindow;
	/// <summary>
	/// The code input and the campaign item store are each created once with the controller and
	/// reused across every Init.
	/// </summary>
	private CodeInput			mCodeInput = new CodeInput();
	private CCampaignItem		mCampaignItem = new CCampaignItem();
	/// <summary>
	/// Init makes a new GameObject for this on each call, and Term destroys it, so each Init needs
	/// its own Term.
	/// </summary>
	private CampaignWrapper		mCampaign;

	private eStatus	mStatus;
	private eStatus	mNextStatus;		// メッセージの後
	/// <summary>
	/// Set when a code is committed, and read again in Auth, CheckCode and SelectData to look the
	/// code up in the saves.
	/// </summary>
	private string	mCode;
	/// <summary>
	/// Holds the item list, either as received from the server or as read back from the system save
	/// for a used code. InitSelectData and AddItemAndSave both use it.
	/// </summary>
	private string	mItemJson;

	public CtrlCommunication(CommunicationWindow window, iBackBtnWindow backBtn)
	{
		mpWindow = window;
		mpBackBtn = backBtn;
	}

	public void SetAlphabetInputWindow(AlphabetInputWindow window)
	{
		mpAlphabetWindow = window;
	}

	public void Init()
	{
		mpWindow.Init();
		mpWindow.SetDispBG(true);
		// This reload lets CheckCode's used-code checks see codes stored by earlier visits.
		mCampaignItem.LoadSaveData();
		mCampaign = new GameObject("CampaignWrapper").AddComponent<CampaignWrapper>();
		mCampaign.Init();
		// The keyboard load starts here; InitCodeInput waits for it to finish before creating the
		// window.
		if (!mpAlphabetWindow.IsCreateWindow) {
			mpAlphabetWindow.Load();
		}
		mStatus = eStatus.Init;
	}

	public void Term()
	{
		mCodeInput.Close();
		mpBackBtn.Close(0);
		mpWindow.SetDispBG(false);
		mCampaign.Term();
		Object.Destroy(mCampaign.gameObject);
		mCampaign = null;
	}

	public eTitleUIStatus Update()
	{
		switch (mStatus) {
		case eStatus.Init:
			mpWindow.ClearPressBtn();
			mpWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.Top);
			mpWindow.SetTopButtonCommonWindow(true);
			mpWindow.MoveCommonWindow(true);
			SetComment(MES_TOP);
			mpBackBtn.Open(0);
			mStatus = eStatus.Top;
			break;

		case eStatus.Top:
			// Back is checked first, so if both buttons register in the same frame, back wins.
			if (mpBackBtn.PressBtn == nameShop.ePressCmnBtn.Back) {
				mStatus = eStatus.Close;
			} else if (mpWindow.PressBtn == CommunicationWindow.ePressBtn.CommonTopInput) {
				mStatus = eStatus.InitCodeInput;
			}
			// Presses are cleared every frame, so a press left over from Top cannot act in the
			// next state.
			mpWindow.ClearPressBtn();
			break;

		case eStatus.InitCodeInput:
			if (!mpAlphabetWindow.IsCreateWindow) {
				if (!mpAlphabetWindow.IsLoaded) {
					// The status stays InitCodeInput, so this step runs again on every later
					// Update until the keyboard is loaded.
					break;		// キーボードのロード待ち
				}
				mpAlphabetWindow.CreateStart();
			}
			PrefabChildTag tag = mpWindow.GetTagCodeInputWindow();
			mCodeInput.SetInput(mpAlphabetWindow.InputData);
			mCodeInput.SetLabel(
				tag.textList[(int)CommunicationWindow.eCodeInputListIndex.Text_UserID1],
				tag.textList[(int)CommunicationWindow.eCodeInputListIndex.Text_UserID2],
				tag.textList[(int)CommunicationWindow.eCodeInputListIndex.Text_UserID3],
				tag.textList[(int)CommunicationWindow.eCodeInputListIndex.Text_UserID4]);
			mCodeInput.ResetDisplayCode();
			mCodeInput.Open();
			// The keyboard's submit key hands the current text to the code input. CloseCodeInput
			// removes this handler.
			mpAlphabetWindow.InputData.onSubmit = () => mCodeInput.PressSubmitKey(mCodeInput.GetNowText());
			mpAlphabetWindow.Open(0);
			mpWindow.MoveCommonWindow(false);
			mpWindow.MoveCodeInputWindow(true);
			mpWindow.SetFocusCodeInputField(true);
			SetLabel(tag.textList[(int)CommunicationWindow.eCodeInputListIndex.Text_Message], MES_CODE_INPUT);
			mStatus = eStatus.CodeInput;
			break;

		case eStatus.CodeInput:
			mCodeInput.UpdateLabel();
			mpWindow.SetEnabledInputDecideButton(mCodeInput.IsFillCode());
			if (mpBackBtn.PressBtn == nameShop.ePressCmnBtn.Back) {
				CloseCodeInput();
				mStatus = eStatus.Init;
			} else if ((mpWindow.PressBtn == CommunicationWindow.ePressBtn.InputDecide && mCodeInput.IsFillCode()) || mCodeInput.IsCommit()) {
				mCode = mCodeInput.GetNowText();
				CloseCodeInput();
				// CheckCode chooses the next status: Auth, InitSelectData, or a message.
				CheckCode();
			}
			mpWindow.ClearPressBtn();
			break;

		case eStatus.Auth:
			// A false result means the request did not start, which is shown as a connection
			// error; after OK the page returns to Init.
			if (!mCampaign.StartAuthCode(CCampaignItem.GetCampaignID(mCode), mCode)) {
				ShowMessage(MES_CONNECT_ERROR, eStatus.Init);
				break;
			}
			SetComment(MES_CONNECTING);
			mStatus = eStatus.WaitAuth;
			break;

		case eStatus.WaitAuth:
			if (!mCampaign.IsEndAuthCode()) {
				break;
			}
			mItemJson = mCampaign.GetAuthCodeResult();
			if (mItemJson == null) {
				// A null result with no campaign error means the server answered that the code is
				// invalid. Any other error is treated as a connection problem.
				ShowMessage(mCampaign.GetError() == CampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_NONE ? MES_INVALID_CODE : MES_CONNECT_ERROR, eStatus.Init);
				break;
			}
			// 受け取ったコードとアイテムはまずシステムセーブに残す
			if (!mCampaignItem.SaveGetCode(mCode, mItemJson)) {
				ShowMessage(MES_SAVE_FAILED, eStatus.Init);
				break;
			}
			mStatus = eStatus.InitSelectData;
			break;

		case eStatus.InitSelectData:
			int[] items, nums;
			// Returns the number of entries; items and nums are parallel arrays, so entry i is
			// nums[i] of item items[i].
			int num = mCampaignItem.GetItemByJson(mItemJson, out items, out nums);
			mpWindow.ClearGetItem();
			for (int i = 0; i < num; i++) {
				CommunicationWindow.ItemInfo info = new CommunicationWindow.ItemInfo();
				info.id = items[i];
				info.num = nums[i];
				mpWindow.AddGetItem(info);
			}
			mpWindow.SetItemListSelectDataWindow();
			mpWindow.ResetSelectSaveDataIndex();
			mpWindow.MoveCommonWindow(false);
			mpWindow.MoveSelectDataWindow(true);
			mStatus = eStatus.SelectData;
			break;

		case eStatus.SelectData:
			if (mpBackBtn.PressBtn == nameShop.ePressCmnBtn.Back) {
				mpWindow.MoveSelectDataWindow(false);
				mStatus = eStatus.Init;
			} else if (mpWindow.PressBtn == CommunicationWindow.ePressBtn.SelectDecide) {
				int slot = mpWindow.GetCurrentSaveSlot();
				mpWindow.MoveSelectDataWindow(false);
				// A slot that has already received this code is refused. Otherwise the items are
				// added and saved, and the system save is reloaded so later checks see the slot as
				// served.
				if (mCampaignItem.IsUsedCodeSave(slot, mCode)) {
					ShowMessage(MES_USED_CODE, eStatus.Init);
				} else if (mCampaignItem.AddItemAndSave(mItemJson, (eSaveCommonProcess)slot, mCode)) {
					mCampaignItem.LoadSaveData();
					ShowMessage(MES_RECEIVED, eStatus.Init);
				} else {
					ShowMessage(MES_SAVE_FAILED, eStatus.Init);
				}
			}
			mpWindow.ClearPressBtn();
			break;

		case eStatus.Message:
			// The message only waits for OK; back is not checked in this state.
			if (mpWindow.PressBtn == CommunicationWindow.ePressBtn.CommonOK) {
				mpWindow.ClearPressBtn();
				mStatus = mNextStatus;
			}
			break;

		case eStatus.Close:
			mpWindow.MoveOutWindowAll();
			mpBackBtn.Close(0);
			mStatus = eStatus.WaitClose;
			break;

		case eStatus.WaitClose:
			// WaitClose keeps returning None until every window has moved out, so the title does
			// not switch while windows are still moving.
			if (mpWindow.IsClosedWindowAll()) {
				return eTitleUIStatus.InitTopMenu;
			}
			break;
		}
		return eTitleUIStatus.None;
	}

	public void OnClickPhysicalBackButton()
	{
		// The device back key acts only at Top, just as the on-screen back does there.
		if (mStatus == eStatus.Top) {
			mStatus = eStatus.Close;
		}
	}

	public bool CanOpenQuitDialog()
	{
		return mStatus == eStatus.Top;
	}

	// 使ったコードでも、アイテムをまだ受け取っていない冒険の書があれば選べる
	private void CheckCode()
	{
		// A code kept in the system save skips the server. Its stored items go to slot selection,
		// unless the save has nothing left to hand out, in which case the used-code message is
		// shown.
		if (mCampaignItem.IsUsedCode(mCode)) {
			if (mCampaignItem.GetItemByUsedCode(mCode, ref mItemJson)) {
				mStatus = eStatus.InitSelectData;
			} else {
				ShowMessage(MES_USED_CODE, eStatus.Init);
			}
		} else if (mCampaignItem.IsUsedCodeCampaign(mCode)) {
			ShowMessage(MES_USED_CODE, eStatus.Init);
		} else {
			mStatus = eStatus.Auth;
		}
	}

	private void CloseCodeInput()
	{
		mCodeInput.Close();
		// The handler is cleared so the submit key cannot call the code input after the page has
		// moved on.
		mpAlphabetWindow.InputData.onSubmit = null;
		mpAlphabetWindow.Close(0);
		mpWindow.SetFocusCodeInputField(false);
		mpWindow.MoveCodeInputWindow(false);
	}

	private void ShowMessage(int msgNo, eStatus next)
	{
		// The common window switches to its OK type. Message then waits for OK and moves to next.
		mpWindow.SetTypeCommonWindow(CommunicationWindow.eCommonWindowType.OK);
		mpWindow.MoveCommonWindow(true);
		SetComment(msgNo);
		mNextStatus = next;
		mStatus = eStatus.Message;
	}

	private void SetComment(int msgNo)
	{
		SetLabel(mpWindow.GetTagCommonWindow().textList[(int)CommunicationWindow.eCommonListIndex.Text_Message], msgNo);
	}

	private void SetLabel(UILabel label, int msgNo)
	{
		mpWindow.SetLabelText(label, msgNo);
	}
}
