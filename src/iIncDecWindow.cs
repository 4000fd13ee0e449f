/*
 * Lets the player pick how many of one item to trade. Open records the item, starts the count at 1
 * and fills in the name and icon. The arrow buttons step the count, and every update redraws the
 * count and the price. The limits and the price come from delegates the owner sets before opening;
 * without them the arrows never change the count and the price reads 0. The owner then reads
 * IsPressDecideBtn and SelectNum.
 */
using UnityEngine;

/// <summary>
/// icon,name,WOZcount,book,とかかれた親ウィンドウを持たない子ウィンドウのベース
/// 循環参照になるのが嫌なので差し替え式で用いる
/// </summary>
public class iIncDecWindow : ShopDelayWindow
{
	/// <summary>
	/// The owner supplies these limit checks and the price lookup, so the window holds no shop
	/// logic itself; each one gets the item and the current count.
	/// </summary>
	public delegate bool CheckDecDelegate(int select_item , int num);
	public delegate bool CheckIncDelegate(int select_item, int num, int max_num);
	public delegate int GetMoneyDelegate(int select_item, int num);
	private const int ITEM_BUY_MAX = 9;


	CheckIncDelegate checkIncDelegate;
	CheckDecDelegate checkDecDelegate;
	GetMoneyDelegate getMoneyDelegate;

	enum eGameObject : int
	{
		BtnArrowBack = 0,
		BtnArrowForward,
	}

	enum ePrefabChild : int
	{
		LabelSet = 0,
		Icon01,
	}

	enum eTextList : int
	{
		Name = 0,
		NumberPoint,
		GoldPoint,
		Unit,
		GUnit,
	}

	const int pcInconIndex = 1;// windowPrefabTag.prefabChildList[1]のアイコン部分
	private int selectItem;
	private nameShop.eIncDecMode Mode;
	private int curNum;
	private int maxNum;
	private bool pressDecideBtn;

	public iIncDecWindow()
	{
		checkIncDelegate = null;
		checkDecDelegate = null;
		getMoneyDelegate = null;
	}

	public void SetCheckIncDelegate(CheckIncDelegate dlgt)
	{
		checkIncDelegate = dlgt;
	}

	public void SetCheckDecDelegate(CheckDecDelegate dlgt)
	{
		checkDecDelegate = dlgt;
	}

	public void SetGetMoneyDelegate(GetMoneyDelegate dlgt)
	{
		getMoneyDelegate = dlgt;
	}

	protected override void PostCreate()
	{
		// Both arrows get the same repeat settings and differ only in the method name the
		// component is told to use on this window: entry 0 steps down and entry 1 steps up.
		UIButtonLongPress LongPress = windowPrefabTag.setInvokeList[0].gameObject.GetComponent<UIButtonLongPress>();
		if( LongPress != null )
		{
			//長押しの挙となるようにアウトゲームUI.csの設定を参照してやる
			LongPress.intervalSec = 0.08f;
			LongPress.countUpSec = float.MaxValue;
			LongPress.countUpMono = this;
			LongPress.countUpInvoke = "LongPressCountUpArrowBackButton";
			LongPress.countDelay = 0.0f;
		}
		LongPress = windowPrefabTag.setInvokeList[1].gameObject.GetComponent<UIButtonLongPress>();
		if( LongPress != null )
		{
			//長押しの挙となるようにアウトゲームUI.csの設定を参照してやる
			LongPress.intervalSec = 0.08f;
			LongPress.countUpSec = float.MaxValue;
			LongPress.countUpMono = this;
			LongPress.countUpInvoke = "LongPressCountUpArrowForwardButton";
			LongPress.countDelay = 0.0f;
		}

		PrefabChildTag prefab = windowPrefabTag.prefabChildList[(int)ePrefabChild.LabelSet];

		UILabel gLabel = prefab.textList[(int)eTextList.GoldPoint];
		LabelMsgDic.GetMessage(gLabel).ClearIconFont();
	}

	public bool Open(int item, int max_num = ITEM_BUY_MAX)
	{
		// The item, count, limit and labels are set only when the base open succeeds, but the
		// decide flag is reset either way, so an old press never carries over.
		bool ret = base.Open(0);
		if (ret == true)
		{
			selectItem = item;
			curNum = 1;
			maxNum = max_num;
			nameShop.sItemInfo.GetInfo(item, false);
			SetLabelText(eTextList.Name, nameShop.sItemInfo.itemName);
			SetItemIcon(item);
			SetArrowEnable();
		}

		pressDecideBtn = false;
		return ret;
	}

	protected override void UpdateInner()
	{
		// Redraws on every update rather than on each change, so a step from an arrow shows on the
		// next update.
		if (IsCreateWindow && windowPrefabTag != null && IsOpen)
		{
			PrefabChildTag prefab = windowPrefabTag.prefabChildList[(int)ePrefabChild.LabelSet];
			SetTagValue(prefab.textList[(int)eTextList.NumberPoint], 0, curNum);
			SetLabelTextMoney();

		}
	}

	private void SetLabelText(eTextList tl, string str)
	{
		windowPrefabTag.prefabChildList[(int)ePrefabChild.LabelSet].textList[(int)tl].text = str;
	}

	private void SetLabelTextMoney()
	{
		int gold;
		if (getMoneyDelegate != null)
		{
			gold = getMoneyDelegate(selectItem, curNum);
		}
		else
		{
			gold = 0;
		}

		PrefabChildTag prefab = windowPrefabTag.prefabChildList[(int)ePrefabChild.LabelSet];
		// Chooses one of two message ids by shop mode, then writes the price into that label as
		// its value.
		prefab.textList[(int)eTextList.GoldPoint].messageId = 63000 + (ShopUtility.IsShopMode() ? 52 : 552);
		SetTagValue(prefab.textList[(int)eTextList.GoldPoint], 1, gold);

	}

	private void PressIncBtn()
	{
		++curNum;
		SetArrowEnable();
	}

	private void PressDecBtn()
	{
		--curNum;
		SetArrowEnable();
	}

	void LongPressCountUpArrowForwardButton()
	{
		//右矢印
		bool ck = false;
		// The check gets the count before the step, so it decides whether one more is allowed;
		// with maxNum 9 and curNum 9 it is asked about going to 10.
		if (checkIncDelegate != null)
		{
			ck = checkIncDelegate(selectItem, curNum, maxNum);
		}
		if (ck) curNum++;

		SetArrowEnable();
	}

	void LongPressCountUpArrowBackButton()
	{
		bool ck = false;
		if (checkDecDelegate != null)
		{
			ck = checkDecDelegate(selectItem, curNum);
		}

		if (ck) curNum--;
		SetArrowEnable();
	}

	/// <summary>
	/// Uses the same delegates that gate the steps, so an arrow is enabled only while another step
	/// would be accepted; an unset delegate leaves that arrow as it was.
	/// </summary>
	private void SetArrowEnable()
	{
		bool ck;
		if (checkIncDelegate != null)
		{
			ck = checkIncDelegate(selectItem , curNum , maxNum);
			EnableObject(GetOtherGameObject((int)eGameObject.BtnArrowForward), ck);
		}

		if (checkDecDelegate != null)
		{
			ck = checkDecDelegate(selectItem, curNum);
			EnableObject(GetOtherGameObject((int)eGameObject.BtnArrowBack), ck);
		}
	}

	private void SetItemIcon(int item_id)
	{
		// GetInfo fills the shared sItemInfo, and iconName is read right after, before any other
		// item is looked up.
		nameShop.sItemInfo.GetInfo(item_id, false);
		//いまのところparent以下にSpriteがない
		GetPrefabChild((int)ePrefabChild.Icon01).spriteList[0].spriteName = nameShop.sItemInfo.iconName;
	}

	private void PressDecideBtn()
	{
		pressDecideBtn = true;
	}

	/// <summary>
	/// The owner polls these: the flag turns true once decide is pressed, and SelectNum gives the
	/// chosen count.
	/// </summary>
	public bool IsPressDecideBtn { get { return pressDecideBtn; } }
	public int SelectNum { get { return curNum; } }
}
