/*
 * Runs the shop's sell screen as a state machine that the shop UI calls once per frame through
 * Update. Update returns a status telling the caller to keep going, go back to the shop menu, or
 * leave to the field. The player picks a character tab or the bag tab, then picks an item from the
 * matching sell window. They may set a quantity in the increase/decrease window and confirm
 * through message boxes, with an extra prompt for valuable items, before the item is removed and
 * gold is added. Prices always come from GetItemMoney, which the quantity window also calls
 * through a delegate, so both use the same base sell count held in oldSellCount.
 */
using UnityEngine;

public class CtrlSell
{
	private enum eSellStatus
	{
		Init = 0,
		MsgWho = 1,
		InitSelectItem = 2,
		UpdateSelectItem = 3,
		TermSelectItem = 4,
		InitSelectNum = 5,
		UpdateSelectNum = 6,
		TermSelectNum = 7,
		InitValuable = 8,
		UpdateValuable = 9,
		TermValuable = 10,
		MsgConfirmGoldOne = 11,
		MsgConfirmGoldPlural = 12,
		InitSell = 13,
		LimmitMoney = 14,
		Sell = 15,
		InitFin = 16,
		UpdateFin = 17,
		TermFin = 18,
		MsgBought = 19,
		ReturnTopMenu = 20,
		ReturnField = 21,
		Term = 22,
		Unknown = 23
	}

	private enum eStep
	{
		Init,
		Update,
		Update2,
		Term
	}

	private const int MONEY_COUNTER_MAX = 30;

	private iBackBtnWindow pBackBtn;

	private iBackCloseBtnWindow pBackCloseBtn;

	private iItemSellWindow pSellWindow;

	private iItemSellBagWindow pSellBagWindow;

	private iIncDecWindow pIncDecWindow;

	private iMoneyWindow pMoneyWindow;

	private FieldCharacterTab pFiledCharTab;

	private FieldCharacterTabWindow pCharTab;

	private FieldPartyBagWindow pBagTab;

	/// <summary>
	/// The state that Update dispatches on; each handler sets the next state itself.
	/// </summary>
	private eSellStatus sellStatus;

	/// <summary>
	/// A state chosen in an Update-type state and applied in the following Term-type state, so
	/// input unlocking and window changes run in between.
	/// </summary>
	private eSellStatus nextSellStatus;

	/// <summary>
	/// Sub-step shared by every multi-step message state; each resets it to Init when it leaves, so
	/// the next message state starts from its first step.
	/// </summary>
	private eStep meStep;

	private int mMsgNo;

	/// <summary>
	/// When true, InitSelectItem rebuilds the sell list. Cancel paths set it false so the list and
	/// cursor stay where they were; a finished sale sets it true because the contents changed.
	/// </summary>
	private bool isChangeList;

	/// <summary>
	/// Tab index taken from the tapped radio button's Data: a player index selects the
	/// per-character window, anything else the bag window.
	/// </summary>
	private int curCharId;

	/// <summary>
	/// Quantity to sell; fixed at 1 when the chosen stack holds only one item.
	/// </summary>
	private int selectNum;

	private ShopListItemOne selectItemSet;

	private int beforeMoney;

	/// <summary>
	/// Sell count of the chosen item before this sale, read once the item is chosen; GetItemMoney
	/// prices units from this base.
	/// </summary>
	private int oldSellCount;

	private CUserData pUserData;

	private CPartyItemData pPartyItemData;

	public CtrlSell(iItemSellWindow sellWindow, iItemSellBagWindow sellBagWindow, iIncDecWindow incDecWindow, iMoneyWindow moneyWindow, iBackBtnWindow backBtn, iBackCloseBtnWindow backCloseBtn)
	{
		pSellWindow = sellWindow;
		pSellBagWindow = sellBagWindow;
		pBackBtn = backBtn;
		pBackCloseBtn = backCloseBtn;
		pIncDecWindow = incDecWindow;
		pMoneyWindow = moneyWindow;
		pFiledCharTab = StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get();
		pCharTab = pFiledCharTab.characterTab;
		pBagTab = pFiledCharTab.partyBag;
		pUserData = dq_main.SaveData.UserData;
		pPartyItemData = pUserData.PartyItemData;
	}

	/// <summary>
	/// Must run before Update, because the quantity window calls the three delegates registered
	/// here to limit its count and show the price.
	/// </summary>
	public void Init()
	{
		curCharId = 0;
		pSellWindow.Init();
		pSellBagWindow.Init();
		pIncDecWindow.SetCheckIncDelegate(CheckIncEnable);
		pIncDecWindow.SetCheckDecDelegate(CheckDecEnable);
		pIncDecWindow.SetGetMoneyDelegate(GetItemMoney);
		sellStatus = eSellStatus.Init;
	}

	/// <summary>
	/// Each handler returns true to run the next state in the same frame, or false to wait for the
	/// next call. For example, Init returns true, so MsgWho runs in the same call; MsgWho returns
	/// false and is polled every frame until its message box finishes.
	/// </summary>
	public eShopUIStatus Update()
	{
		bool flag = true;
		eShopUIStatus result = eShopUIStatus.None;
		// The close button overrides whatever state is active, so the loop ends at once with
		// InitFin.
		if (pBackCloseBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			sellStatus = eSellStatus.ReturnField;
		}
		while (flag)
		{
			switch (sellStatus)
			{
			case eSellStatus.Init:
				flag = SellStatusInit();
				break;
			case eSellStatus.MsgWho:
				flag = SellStatusMsgWho();
				break;
			case eSellStatus.InitSelectItem:
				flag = SellStatusInitSelectItem();
				break;
			case eSellStatus.UpdateSelectItem:
				flag = SellStatusUpdateSelectItem();
				break;
			case eSellStatus.TermSelectItem:
				flag = SellStatusTermSelectItem();
				break;
			case eSellStatus.InitSelectNum:
				flag = SellStatusInitSelectNum();
				break;
			case eSellStatus.UpdateSelectNum:
				flag = SellStatusUpdateSelectNum();
				break;
			case eSellStatus.TermSelectNum:
				flag = SellStatusTermSelectNum();
				break;
			case eSellStatus.InitValuable:
				flag = SellStatusInitValuable();
				break;
			case eSellStatus.UpdateValuable:
				flag = SellStatusUpdateValuable();
				break;
			case eSellStatus.TermValuable:
				flag = SellStatusTermValuable();
				break;
			case eSellStatus.MsgConfirmGoldOne:
				flag = SellStatusMsgConfirmGoldOne();
				break;
			case eSellStatus.MsgConfirmGoldPlural:
				flag = SellStatusMsgConfirmGoldPlural();
				break;
			case eSellStatus.InitSell:
				flag = SellStatusInitSell();
				break;
			case eSellStatus.LimmitMoney:
				flag = SellStatusLimmitMoney();
				break;
			case eSellStatus.Sell:
				flag = SellStatusSell();
				break;
			case eSellStatus.InitFin:
				flag = SellStatusInitFin();
				break;
			case eSellStatus.UpdateFin:
				flag = SellStatusUpdateFin();
				break;
			case eSellStatus.TermFin:
				flag = SellStatusTermFin();
				break;
			// The two return states end the loop but keep sellStatus, so later calls keep
			// reporting the same result until Init runs again.
			case eSellStatus.ReturnTopMenu:
				result = eShopUIStatus.MsgElse;
				flag = false;
				break;
			case eSellStatus.ReturnField:
				result = eShopUIStatus.InitFin;
				flag = false;
				break;
			// States with no handler, such as MsgBought, Term and Unknown, stop the loop without
			// changing state.
			default:
				flag = false;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// True only in states that are showing a message box or waiting on one inside their sub-steps.
	/// </summary>
	public bool CanOpenQuitDialog()
	{
		if (sellStatus == eSellStatus.MsgWho)
		{
			return true;
		}
		if (sellStatus == eSellStatus.UpdateValuable)
		{
			return true;
		}
		if (sellStatus == eSellStatus.MsgConfirmGoldOne)
		{
			return true;
		}
		if (sellStatus == eSellStatus.MsgConfirmGoldPlural)
		{
			return true;
		}
		if (sellStatus == eSellStatus.LimmitMoney)
		{
			return true;
		}
		if (sellStatus == eSellStatus.TermFin)
		{
			return true;
		}
		if (sellStatus == eSellStatus.MsgBought)
		{
			return true;
		}
		return false;
	}

	private bool SellStatusInit()
	{
		isChangeList = true;
		sellStatus = eSellStatus.MsgWho;
		return true;
	}

	private bool SellStatusMsgWho()
	{
		int mesNo = dq_shop.shop_menu_info.mes_offset + 40;
		// MessageBox returns false while the message is still up, so the tabs are set up only once
		// it has finished.
		if (MessageWindowUtility.MessageBox(mesNo, false))
		{
			pCharTab.ChangeTabKind(true, true);
			pCharTab.Selected(curCharId);
			pCharTab.SetTapCharacterTabDelegate(TapCharTab);
			pBagTab.ShowBag();
			pBagTab.SetTapCharacterTabDelegate(TapBagTab);
			sellStatus = eSellStatus.InitSelectItem;
		}
		return false;
	}

	private bool SellStatusInitSelectItem()
	{
		// Opens either the per-character list or the bag list, and refreshes its contents only
		// when isChangeList asks for it.
		if (GUIUtility.IsPlayerIndex(curCharId))
		{
			pSellWindow.Open();
			if (isChangeList)
			{
				pSellWindow.ChangeList(curCharId);
			}
			pSellWindow.SetEnable(true);
		}
		else
		{
			pSellBagWindow.Open();
			if (isChangeList)
			{
				pSellBagWindow.ChangeList(curCharId);
			}
			pSellBagWindow.SetEnable(true);
		}
		pBackBtn.Close();
		pBackCloseBtn.Open();
		// Undoes the darkened, disabled tabs that InitSelectNum set.
		pFiledCharTab.RevertCharacterTabStatus();
		pIncDecWindow.Close();
		sellStatus = eSellStatus.UpdateSelectItem;
		return true;
	}

	private bool SellStatusUpdateSelectItem()
	{
		if (pBackCloseBtn.PressBtn == nameShop.ePressCmnBtn.Back)
		{
			sellStatus = eSellStatus.ReturnTopMenu;
			return false;
		}
		if (pSellWindow.IsPressSellBtn || pSellBagWindow.IsPressSellBtn)
		{
			// Input stays locked until TermSelectItem runs on the next frame, because this handler
			// returns false.
			UICamera.LockInput(GetType().FullName);
			if (pSellWindow.IsPressSellBtn)
			{
				selectItemSet = pSellWindow.GetSelectShopListItemOne();
			}
			if (pSellBagWindow.IsPressSellBtn)
			{
				selectItemSet = pSellBagWindow.GetSelectShopListItemOne();
			}
			pSellWindow.ClearSellBtn();
			pSellBagWindow.ClearSellBtn();
			// Stacks of more than one go to the quantity window; a single item skips it with a
			// quantity of 1.
			if (selectItemSet.num > 1)
			{
				nextSellStatus = eSellStatus.InitSelectNum;
			}
			else
			{
				selectNum = 1;
				nextSellStatus = eSellStatus.InitValuable;
			}
			sellStatus = eSellStatus.TermSelectItem;
		}
		return false;
	}

	private bool SellStatusTermSelectItem()
	{
		UICamera.UnlockInput(GetType().FullName);
		// Taken before the quantity window opens, because the window's price display calls
		// GetItemMoney, which reads this value.
		oldSellCount = pUserData.GetSellItemCount(selectItemSet.item_no);
		sellStatus = nextSellStatus;
		return true;
	}

	private bool SellStatusInitSelectNum()
	{
		pIncDecWindow.SetEnable(true);
		pIncDecWindow.Open(selectItemSet.item_no, selectItemSet.num);
		pBackCloseBtn.Close();
		pBackBtn.Open();
		pSellWindow.SetEnable(false);
		pSellBagWindow.SetEnable(false);
		pFiledCharTab.DisableAndDarknessCharacterTab();
		sellStatus = eSellStatus.UpdateSelectNum;
		return true;
	}

	private bool SellStatusUpdateSelectNum()
	{
		if (pBackBtn.PressBtn == nameShop.ePressCmnBtn.Back)
		{
			UICamera.LockInput(GetType().FullName);
			// Going back from the quantity window keeps the current list and cursor.
			isChangeList = false;
			nextSellStatus = eSellStatus.InitSelectItem;
			sellStatus = eSellStatus.TermSelectNum;
		}
		else if (pIncDecWindow.IsPressDecideBtn)
		{
			UICamera.LockInput(GetType().FullName);
			nextSellStatus = eSellStatus.InitValuable;
			sellStatus = eSellStatus.TermSelectNum;
		}
		return false;
	}

	private bool SellStatusTermSelectNum()
	{
		UICamera.UnlockInput(GetType().FullName);
		pIncDecWindow.SetEnable(false);
		selectNum = pIncDecWindow.SelectNum;
		sellStatus = nextSellStatus;
		return true;
	}

	private bool SellStatusInitValuable()
	{
		pBackCloseBtn.Close();
		pBackBtn.Close();
		pSellWindow.SetEnable(false);
		pSellBagWindow.SetEnable(false);
		nameShop.sItemInfo.GetInfo(selectItemSet.item_no, false);
		// A valuable item shows the warning first. Answering Yes there goes straight to InitSell
		// and skips the gold confirmation. Other items get the one-item or several-item
		// confirmation, chosen by selectNum.
		if (nameShop.sItemInfo.IsValuable)
		{
			sellStatus = eSellStatus.UpdateValuable;
		}
		else
		{
			if (selectNum == 1)
			{
				nextSellStatus = eSellStatus.MsgConfirmGoldOne;
			}
			else
			{
				nextSellStatus = eSellStatus.MsgConfirmGoldPlural;
			}
			sellStatus = eSellStatus.TermValuable;
		}
		return true;
	}

	private bool SellStatusUpdateValuable()
	{
		bool result = false;
		int mesNo = dq_shop.shop_menu_info.mes_offset + 44;
		// Returns false while waiting for Yes or No, so this state is polled every frame.
		if (MessageWindowUtility.MessageBox(mesNo, true, MessageWindow.Style.MessageWithSelect2))
		{
			MessageWindowUtility.InputResult messageBoxResult = MessageWindowUtility.GetMessageBoxResult();
			if (messageBoxResult == MessageWindowUtility.InputResult.Yes)
			{
				nextSellStatus = eSellStatus.InitSell;
			}
			else
			{
				isChangeList = false;
				nextSellStatus = eSellStatus.InitSelectItem;
			}
			sellStatus = eSellStatus.TermValuable;
			result = true;
		}
		return result;
	}

	private bool SellStatusTermValuable()
	{
		sellStatus = nextSellStatus;
		return true;
	}

	private bool SellStatusMsgConfirmGoldOne()
	{
		bool result = false;
		// Init sets the message tags and returns true so the box starts in the same frame. Update
		// polls until the player answers. Term applies nextSellStatus and resets meStep.
		switch (meStep)
		{
		case eStep.Init:
			mMsgNo = dq_shop.shop_menu_info.mes_offset + 45;
			nameShop.sItemInfo.GetInfo(selectItemSet.item_no, false);
			MessageWindowUtility.SetTagString(0, nameShop.sItemInfo.itemName);
			// Tag value 0 holds the total price for the chosen quantity.
			MessageWindowUtility.SetTagValue(0, GetItemMoney(selectItemSet.item_no, selectNum));
			// Languages other than Japanese also get the item number for tag 0.
			if (lang_func.GetLanguageCode() != eDQ_LANG_CODE.LANG_NIPPON)
			{
				MessageWindowUtility.SetGameItemNo(0, selectItemSet.item_no);
			}
			meStep = eStep.Update;
			result = true;
			break;
		case eStep.Update:
			if (MessageWindowUtility.MessageBox(mMsgNo, true, MessageWindow.Style.MessageWithSelect2))
			{
				if (MessageWindowUtility.GetInputResult() == MessageWindowUtility.InputResult.Yes)
				{
					nextSellStatus = eSellStatus.InitSell;
				}
				else
				{
					isChangeList = false;
					nextSellStatus = eSellStatus.InitSelectItem;
				}
				meStep = eStep.Term;
				result = true;
			}
			break;
		case eStep.Term:
			sellStatus = nextSellStatus;
			meStep = eStep.Init;
			result = true;
			break;
		}
		return result;
	}

	private bool SellStatusMsgConfirmGoldPlural()
	{
		bool result = false;
		switch (meStep)
		{
		case eStep.Init:
			mMsgNo = dq_shop.shop_menu_info.mes_offset + 46;
			nameShop.sItemInfo.GetInfo(selectItemSet.item_no, false);
			MessageWindowUtility.SetTagString(0, nameShop.sItemInfo.itemName);
			MessageWindowUtility.SetTagValue(0, selectNum);
			if (lang_func.GetLanguageCode() != eDQ_LANG_CODE.LANG_NIPPON)
			{
				MessageWindowUtility.SetGameItemNo(0, selectItemSet.item_no);
			}
			meStep = eStep.Update;
			result = true;
			break;
		case eStep.Update:
			// The first box only needs a click. Once it closes, tag value 0 is reused: it changes
			// from the quantity to the total price for the second, Yes/No message.
			if (MessageWindowUtility.MessageBox(mMsgNo, true, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, true, true, false))
			{
				MessageWindowUtility.FadeBg(false);
				mMsgNo = dq_shop.shop_menu_info.mes_offset + 47;
				MessageWindowUtility.SetTagValue(0, GetItemMoney(selectItemSet.item_no, selectNum));
				meStep = eStep.Update2;
			}
			break;
		case eStep.Update2:
			if (MessageWindowUtility.MessageBox(mMsgNo, true, MessageWindow.Style.MessageWithSelect2))
			{
				if (MessageWindowUtility.GetInputResult() == MessageWindowUtility.InputResult.Yes)
				{
					nextSellStatus = eSellStatus.InitSell;
				}
				else
				{
					isChangeList = false;
					nextSellStatus = eSellStatus.InitSelectItem;
				}
				meStep = eStep.Term;
				result = true;
			}
			break;
		case eStep.Term:
			sellStatus = nextSellStatus;
			meStep = eStep.Init;
			result = true;
			break;
		}
		return result;
	}

	private bool SellStatusInitSell()
	{
		MessageWindowUtility.FadeBg(false);
		// The sale is refused if it would push gold past 99999999. For example, 99999000 plus a
		// price of 1500 gives 100000500, so the flow goes to LimmitMoney and nothing is removed. A
		// total of exactly 99999999 is allowed.
		int num = pUserData.Money + GetItemMoney(selectItemSet.item_no, selectNum);
		if (num <= 99999999)
		{
			sellStatus = eSellStatus.Sell;
		}
		else
		{
			sellStatus = eSellStatus.LimmitMoney;
		}
		return true;
	}

	private bool SellStatusLimmitMoney()
	{
		bool result = false;
		switch (meStep)
		{
		case eStep.Init:
			mMsgNo = dq_shop.shop_menu_info.mes_offset + 50;
			meStep = eStep.Update;
			result = true;
			break;
		// After the message the quantity window is closed. Term returns false, so the
		// ReturnTopMenu state is only reported on the next Update call.
		case eStep.Update:
			if (MessageWindowUtility.MessageBox(mMsgNo))
			{
				pIncDecWindow.Close();
				nextSellStatus = eSellStatus.ReturnTopMenu;
				meStep = eStep.Term;
			}
			break;
		case eStep.Term:
			sellStatus = nextSellStatus;
			meStep = eStep.Init;
			break;
		}
		return result;
	}

	private bool SellStatusSell()
	{
		// Indices below 4 are converted to a unit id and removed from that character's slots; any
		// other index removes from the party item data under id 4.
		if (curCharId < 4)
		{
			int unitIDByOrder = GUIUtility.GetUnitIDByOrder(curCharId);
			// An equip value of byte.MaxValue skips RemoveEquipType; any other value is removed
			// from the unit first. DeleteItem then skips slots that CheckEquipListNo reports as
			// equipped.
			if (selectItemSet.equip != byte.MaxValue)
			{
				pUserData.RemoveEquipType(unitIDByOrder, selectItemSet.equip);
			}
			DeleteItem(unitIDByOrder, selectItemSet.item_no, selectNum);
		}
		else
		{
			pPartyItemData.DeleteItem(4, selectItemSet.item_no, (short)selectNum);
		}
		// Priced from oldSellCount, which is not changed here. AddSellItemCount afterwards raises
		// the stored count, so the next sale starts from a new base.
		int itemMoney = GetItemMoney(selectItemSet.item_no, selectNum);
		pUserData.Money += itemMoney;
		pUserData.AddSellItemCount(selectItemSet.item_no, selectNum);
		sellStatus = eSellStatus.InitFin;
		return true;
	}

	private bool SellStatusInitFin()
	{
		// The money window still shows the old amount, so the count-up starts there and runs
		// toward the new Money value.
		beforeMoney = pMoneyWindow.GetDispMoney();
		pMoneyWindow.InitDispCount(beforeMoney, Time.realtimeSinceStartup, 0f);
		sellStatus = eSellStatus.UpdateFin;
		return true;
	}

	private bool SellStatusUpdateFin()
	{
		pMoneyWindow.UpdateDispCount();
		// Returns false every frame until the counter finishes, so the gold animates across
		// frames.
		if (pMoneyWindow.IsFinishedDispCount())
		{
			sellStatus = eSellStatus.TermFin;
		}
		return false;
	}

	private bool SellStatusTermFin()
	{
		bool result = false;
		switch (meStep)
		{
		case eStep.Init:
			mMsgNo = dq_shop.shop_menu_info.mes_offset + 48;
			meStep = eStep.Update;
			result = true;
			break;
		case eStep.Update:
			if (MessageWindowUtility.MessageBox(mMsgNo, true, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, true, true, false))
			{
				MessageWindowUtility.FadeBg(false);
				mMsgNo = dq_shop.shop_menu_info.mes_offset + 52;
				meStep = eStep.Update2;
			}
			break;
		case eStep.Update2:
			if (MessageWindowUtility.MessageBox(mMsgNo))
			{
				meStep = eStep.Term;
			}
			break;
		case eStep.Term:
			// Selling continues only while gold is strictly below 99999999 and IsSellEnableItem
			// finds something to sell. Reaching exactly 99999999 returns to the menu, and the list
			// is rebuilt because the sale changed it.
			if (pUserData.Money < 99999999 && IsSellEnableItem())
			{
				isChangeList = true;
				sellStatus = eSellStatus.InitSelectItem;
			}
			else
			{
				sellStatus = eSellStatus.ReturnTopMenu;
			}
			meStep = eStep.Init;
			result = true;
			break;
		}
		return result;
	}

	/// <summary>
	/// Takes the character tabs out of sell mode and hides the bag tab that MsgWho showed.
	/// </summary>
	public void Term()
	{
		pCharTab.ChangeTabKind(false);
		pBagTab.ShowBag(false);
	}

	/// <summary>
	/// Swaps from the bag list to the character list. The first-item-active state is carried
	/// across, then the list is loaded for the tapped character.
	/// </summary>
	private void TapCharTab(UIRadioButton obj)
	{
		curCharId = obj.Data;
		pSellBagWindow.Close();
		pSellWindow.Open();
		if (pSellBagWindow.IsListFirstActive())
		{
			pSellWindow.ListFirstActive();
		}
		pSellWindow.ChangeList(curCharId);
		pSellWindow.SetEnable(true);
	}

	private void TapBagTab(UIRadioButton obj)
	{
		curCharId = obj.Data;
		pSellWindow.Close();
		pSellBagWindow.Open();
		if (pSellWindow.IsListFirstActive())
		{
			pSellBagWindow.ListFirstActive();
		}
		pSellBagWindow.ChangeList(curCharId);
		pSellBagWindow.SetEnable(true);
	}

	/// <summary>
	/// Allows one more only while it stays within max_num: with num 3 and max_num 3, 4 would exceed
	/// the limit, so this returns false.
	/// </summary>
	public bool CheckIncEnable(int select_item, int num, int max_num)
	{
		return num + 1 <= max_num;
	}

	/// <summary>
	/// The quantity never goes below 1.
	/// </summary>
	public bool CheckDecEnable(int select_item, int num)
	{
		return num - 1 >= 1;
	}

	/// <summary>
	/// Adds the per-unit price for each sell count from oldSellCount+1 to oldSellCount+num. With
	/// oldSellCount 2 and num 3, it asks for counts 3, 4 and 5 and sums them. A num of 0 returns 0.
	/// </summary>
	public int GetItemMoney(int select_item, int num)
	{
		int num2 = 0;
		for (int i = 1; i < num + 1; i++)
		{
			num2 += shop_cmd_func.GetItemShopSellMoney(select_item, oldSellCount + i);
		}
		return num2;
	}

	/// <summary>
	/// Clears up to num slots that hold item_id and are not listed as equipped, then packs the
	/// slots. Returns true only if all num were removed. For a cid of 4 or more no slot is touched.
	/// </summary>
	private bool DeleteItem(int cid, int item_id, int num)
	{
		if (cid < 4)
		{
			USER_PERSON_ITEM_DATA[] itemAdr = pPartyItemData.GetItemAdr(cid);
			for (int i = 0; i < itemAdr.Length; i++)
			{
				if (item_id == itemAdr[i].item_no && pPartyItemData.CheckEquipListNo(cid, i) == 0)
				{
					itemAdr[i].item_no = 0;
					if (--num <= 0)
					{
						break;
					}
				}
			}
			// Packing closes the gaps left by cleared slots.
			pPartyItemData.PackItem(cid);
		}
		Debug.AssertMsg(num == 0, "売る個数がおかしい！");
		return num == 0;
	}

	/// <summary>
	/// Checks the five party-order entries and skips members not currently in the party. For each
	/// remaining entry it scans slot numbers and returns true at the first slot with a list number
	/// of at least 1 and item bit 8 clear. The scan count num starts at 12 and becomes 396 once an
	/// order value of 4 is met.
	/// </summary>
	private bool IsSellEnableItem()
	{
		int num = 12;
		for (int i = 0; i < 5; i++)
		{
			int num2 = pUserData.GetPartyOrder(i);
			if (num2 != 4)
			{
				if (!pUserData.CheckCharaNowParty(num2))
				{
					continue;
				}
			}
			else
			{
				num = 396;
			}
			for (int j = 0; j < num; j++)
			{
				int itemListNo = pPartyItemData.GetItemListNo(num2, j);
				if (itemListNo >= 1 && itemdata.IsCheckItemBit(itemListNo, 8) == 0)
				{
					return true;
				}
			}
		}
		return false;
	}
}
