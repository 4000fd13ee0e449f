/*
 * Decides which buttons a field tool or equipment screen shows for a carried item, and carries out
 * equip, unequip and exchange queries against the saved party data. Each per-member method first
 * turns the on-screen player index into a party order with CUserData.GetPartyOrder. It then reads
 * or changes dq_main.SaveData.UserData and its PartyItemData. Button layouts come from fixed
 * tables: the code computes a state row from the equip status (and, for tools, from whether the
 * member is dead), copies out the three slots and counts those that are not None. Bag indexes,
 * detected by GUIUtility.IsBagIndex, take separate paths.
 */
using System;


public class ToolMethod
{

	private const int ToolButtonSetMax = 3;
	private const int ButtonSetMax = 3;
	
	public enum ButtonType 
	{
		None = 0,
		Use,
		Equip,
		UnEquip,
		Pass,
		Through,
		
		Num,
	}
	
	public enum ButtonPassType
	{
		Pass = 0,
		Exchange,
		Add,
	}
	
	public enum ToolUseTarget
	{
		None = 0,
		
		ToPlayer = 1,
		
		Special0,
		Special1,
		Special2,
		Special3,
	}
	
	public enum EquipInfo
	{
		None = 0,
		
		NoEquipNoCurse = 1,
		EquipNoCurse = 2,
		EquipCurse = 3,
	}

	private EquipInfo exchageItemAction = EquipInfo.None;
	private bool willEquip = false;
	
	
	/// <summary>
	/// True only when CheckEquipListNo reports 1 for that member and slot.
	/// </summary>
	public bool IsEquipedTargetInsideIndexItem(int partyOrderIndex, int insideItemIndex)
	{
		bool ret = false;
		CUserData ud = dq_main.SaveData.UserData;
		int partyOrder = ud.GetPartyOrder(partyOrderIndex);
		if (ud.CheckEquipListNo(partyOrder, insideItemIndex) == 1)
		{
			ret = true;
		}
		return ret;

	}
	#region tool
	/// <summary>
	/// Indexed [dead, row, slot]. dead is 1 for a dead member. Row 0 is an equipped item, row 1 an
	/// item the member can equip but has not, and row 2 an item the member cannot equip. For
	/// example, [0,1] gives Use, Equip, Pass.
	/// </summary>
	private ButtonType[,,] fieldToolButtonStyle =
	{
		//Normal
		{
			//None
			{ButtonType.Use, ButtonType.UnEquip, ButtonType.Pass},

			//CanUse
			{ButtonType.Use, ButtonType.Equip, ButtonType.Pass},

			//NoCanNUse
			{ButtonType.Use, ButtonType.Pass, ButtonType.None},
		},
		//Dead
		{
			//None
			{ButtonType.UnEquip, ButtonType.Pass, ButtonType.None},

			//CanUse
			{ButtonType.Equip, ButtonType.Pass, ButtonType.None},

			//NoCanNUse
			{ButtonType.Pass, ButtonType.None, ButtonType.None},
		}
	};
	
	private ButtonType[] fieldToolButtonStyleForBag =
	{
		ToolMethod.ButtonType.Use, ToolMethod.ButtonType.Pass, ToolMethod.ButtonType.None
	};



	/// <summary>
	/// Always replaces buttons with a new three-slot array and returns how many slots are not None.
	/// A bag index gives Use, Pass, None and returns 2.
	/// </summary>
	public int GetToolButtonStyle(int playerOrderIndex, int insideItemIndex, ref ButtonType[] buttons)
	{
		int ret = 0;
		
		if (GUIUtility.IsBagIndex(playerOrderIndex))
		{
			buttons = new ButtonType[ToolButtonSetMax];
			for (int i = 0 ; i < ToolButtonSetMax; i++)
			{
				buttons[i] = fieldToolButtonStyleForBag[i];
				if (buttons[i] != ButtonType.None)
				{
					ret++;
				}
	       	}
     	}
     	else
     	{
			CUserData ud = dq_main.SaveData.UserData;
			int partyOrder = ud.GetPartyOrder(playerOrderIndex);
			short itemId = GUIUtility.GetPlayerCarryItem(playerOrderIndex, insideItemIndex);
				int canEquip = 0;
				// Checked in this order: an item the member cannot equip takes row 2 whatever its
				// equipped status, an equipped item takes row 0, and anything else takes row 1. A
				// dead member holding an item they cannot equip gets only Pass, so the method
				// returns 1.
				if (itemdata.CheckEquipItemChara(itemId, partyOrder) == 0)
				{
					canEquip = 2;
				}
				else if (ud.CheckEquipListNo(partyOrder, insideItemIndex) == 1)
				{
					canEquip = 0;
				}
				else
				{
					canEquip = 1;
				}
				int dead = GUIUtility.IsPlayerDead(partyOrder) ? 1 : 0;
				buttons = new ButtonType[ToolButtonSetMax];
				for (int i = 0 ; i < ToolButtonSetMax; i++)
				{
					buttons[i] = fieldToolButtonStyle[dead,canEquip,i];
					if (buttons[i] != ButtonType.None)
					{
						ret++;
			       	}
		     	}
		}
		
		return ret;
	}


	public bool IsPlayingCurseBGM()
	{
		bool ret = false;
	
		return ret;
	}
	
	public void PlayCurseBGM()
	{
	}

	public void StopCurseBGM()
	{
	}
	
	public void SetItemPassWindow(int passPlayerIndex, int passItemIndex)
	{
	}
	
	/// <summary>
	/// A bag index always gives Add. For a member, an empty target slot (item id 0) gives Pass, and
	/// any item in that slot gives Exchange.
	/// </summary>
	public ButtonPassType GetButtonPassType(int partyOrderIndex, int targetInsideItemIndex)
	{
		ButtonPassType ret = ButtonPassType.Pass;

		if (GUIUtility.IsBagIndex(partyOrderIndex))
		{
			ret = ButtonPassType.Add;
		}
		else
		{
			CUserData ud = dq_main.SaveData.UserData;
			CPartyItemData pd = ud.PartyItemData;
			int partyOrder = ud.GetPartyOrder(partyOrderIndex);
			int itemId = pd.GetItemListNo(partyOrder, targetInsideItemIndex);
			if (itemId == 0)
			{
				ret = ButtonPassType.Pass;
			}
			else
			{
				ret = ButtonPassType.Exchange;
			}
		}
		return ret;
	}


	
	public void DisplayMessage()
	{
	}
	
	public bool CanTargetPlayerIndexBeCursed(int targetPlayerIndex)
	{
		int unitId = dq_main.SaveData.UserData.GetPartyOrder(targetPlayerIndex);
		return CanTargetPlayerIDBeCursed(unitId);
	}
	
	/// <summary>
	/// Any nonzero unit id counts as able to be cursed; only 0 returns false.
	/// </summary>
	public bool CanTargetPlayerIDBeCursed(int unitID)
	{
		bool ret = false;
		
		if (unitID != 0)
		{
			ret = true;
		}
		
		return ret;
		
	}

	/// <summary>
	/// This method and EquipPlayerCarryItem report success only when the CPartyItemData call
	/// returns 1.
	/// </summary>
	public bool UnEquipPlayerCarryItem(int targetPlayerIndex, int targetInsideItemIndex)
	{
		bool ret = false;

		CUserData ud = dq_main.SaveData.UserData;
		int partyOrder = ud.GetPartyOrder(targetPlayerIndex);
		CPartyItemData pd = ud.PartyItemData;
		if (pd.RemoveEquip(partyOrder, targetInsideItemIndex) == 1)
		{
			ret= true;
		}

		return ret;
	}

	public bool EquipPlayerCarryItem(int targetPlayerIndex, int targetInsideItemIndex)
	{
		bool ret = false;

		CUserData ud = dq_main.SaveData.UserData;
		int partyOrder = ud.GetPartyOrder(targetPlayerIndex);
		CPartyItemData pd = ud.PartyItemData;
		if (pd.EquipItem(partyOrder, targetInsideItemIndex) == 1)
		{
			ret = true;
		}

		return ret;
	}
	
	/// <summary>
	/// The removal by equip type runs first and its result is not checked, so the returned value
	/// reflects only the equip step.
	/// </summary>
	public bool UnEquipAndEquipPlayerCarryItem(int targetPlayerIndex, int targetInsideItemIndex)
	{
		bool ret = false;

		CUserData ud = dq_main.SaveData.UserData;
		int partyOrder = ud.GetPartyOrder(targetPlayerIndex);
		CPartyItemData pd = ud.PartyItemData;
		int itemId = pd.GetItemListNo(partyOrder, targetInsideItemIndex);
		int iTemplateType = user_param.equip_type_convert2(itemId);

		pd.RemoveEquipType(partyOrder, iTemplateType);
		ret = EquipPlayerCarryItem(targetPlayerIndex, targetInsideItemIndex);

		return ret;
	}
	#endregion
	#region field
	/// <summary>
	/// exchange is first reset to 0 and then set through get_item_exchange_mesno, whose message
	/// number is returned.
	/// </summary>
	public int ExchangePlayerCarryItem(int srcPlayerIndex, int srcInsideItemIndex,
		int dstPlayerIndex, int dstInsideItemIndex, ref int exchange)
	{
		int mesNo = 1200;
		exchange = 0;
		
		CUserData ud = dq_main.SaveData.UserData;
		int srcPartyOrder = ud.GetPartyOrder(srcPlayerIndex);
		int dstPartyOrder = ud.GetPartyOrder(dstPlayerIndex);
		// All 396 entries are created before GetPersonItemInfo fills them. srcInsideItemIndex must
		// be below 396 to index the array.
		PICKUP_ITEMINFO[] personItemInfo = new PICKUP_ITEMINFO[396];
		for (int i = 0 ; i < 396 ; i++)
		{
			personItemInfo[i] = new PICKUP_ITEMINFO();
		}
		ud.GetPersonItemInfo(srcPartyOrder, ref personItemInfo, 396);
		
		mesNo = fldcmd_item.get_item_exchange_mesno(srcPartyOrder, 
			personItemInfo[srcInsideItemIndex], dstPartyOrder, dstInsideItemIndex, ref exchange);

		string format = "Woo{0} Yahoo{1}";
		string output = string.Format(format, 200, "Japan");
		UnityEngine.Debug.Log("output" + output);

		return mesNo;
	}



#endregion
	public ToolUseTarget GetItemUseTargetInfo(int targetPlayerIndex, int targetItemId)
	{
		UIDebug.Log("Use Item is " + MsgUtility.GetNameStringForItem(targetItemId));
		
		// The pair of player index 4 and item 228 returns ToPlayer before any action data is read.
		if ((targetPlayerIndex == 4 && targetItemId == 228) )
		{
			return ToolUseTarget.ToPlayer;
		}
		
		ToolUseTarget ret = ToolUseTarget.None;
		// Otherwise the item's normal action is looked up. Only direction 2 with range 1 gives
		// ToPlayer; every other combination gives None.
		ACTION_LIST_E aletIdex = (ACTION_LIST_E)itemdata.GetActionNormalID(targetItemId);
		int iDirection = (int)btl_act.bactGetActionData(aletIdex).direction;
		int iRange = (int)btl_act.bactGetActionData(aletIdex).range;

		if ((iDirection == 2) &&
			(iRange == 1))
		{
			ret = ToolUseTarget.ToPlayer;
		}
		return ret;
	}
	
	public int GetUseItemId(int targetPlayerIndex, int targetItemId)
	{
		return targetItemId;
	}
	
	#region equip
	
	/// <summary>
	/// Returns None whenever the member cannot equip the item. An equipped item becomes EquipCurse
	/// or EquipNoCurse, depending on the curse check. An unequipped one is NoEquipNoCurse, whatever
	/// the curse check says.
	/// </summary>
	public EquipInfo GetItemEquipInfo(int targetPlayerIndex, int insideItemIndex)
	{
		EquipInfo ret = EquipInfo.None;
		CUserData ud = dq_main.SaveData.UserData;
		CPartyItemData pd = ud.PartyItemData;
		int partyOrder = ud.GetPartyOrder(targetPlayerIndex);
		int itemId = pd.GetItemListNo(partyOrder, insideItemIndex);
		
		bool canEquip = (itemdata.CheckEquipItemChara(itemId, partyOrder) != 0) ? true : false;
		bool isEquip = (ud.CheckEquipListNo(partyOrder, insideItemIndex) == 1) ? true : false;
		bool isCurse = dq_menu_sub.IsCheckItemCurse(dq_menu_sub.CHK_CURSE.PLAYER , partyOrder, itemId);

		if (!canEquip)
		{
			//nothing
			ret = EquipInfo.None;
		}
		else if (isEquip)
		{
			if (isCurse)
			{
				ret = EquipInfo.EquipCurse;
			}
			else
			{
				ret = EquipInfo.EquipNoCurse;
			}
		}
		else  //(!isEquip)
		{
			ret = EquipInfo.NoEquipNoCurse;
		}
		return ret;
	}
	
	public bool IsCursedPlayerCarryItem(int targetPlayerIndex, int insideItemIndex)
	{
		bool ret = false;
		CUserData ud = dq_main.SaveData.UserData;
		CPartyItemData pd = ud.PartyItemData;
		int partyOrder = ud.GetPartyOrder(targetPlayerIndex);
		int itemId = pd.GetItemListNo(partyOrder, insideItemIndex);
		
		if (dq_menu_sub.IsCheckItemCurse(dq_menu_sub.CHK_CURSE.PLAYER , partyOrder, itemId))
		{
			ret = true;
		}
		
		return ret;
	}
	
	public EquipInfo GetItemUnEquipInfo(int targetPlayerIndex, int insideItemIndex)
	{
		return GetItemEquipInfo(targetPlayerIndex, insideItemIndex);
	}

	public void ExchangeItem(ButtonPassType type)
	{
		EquipInfo Info = exchageItemAction;
		switch (type)
		{
		case ButtonPassType.Pass:
			break;
		case ButtonPassType.Exchange:
			break;
		case ButtonPassType.Add:
			break;
		}

	}


	#endregion
	
	public bool IsEquip()
	{
		return willEquip;
	}

	/// <summary>
	/// True when CountNumChara exceeds the equipped count by at least one. For example, 5 counted
	/// and 3 equipped gives 2, so the result is true. The equipped count is read from the shared
	/// user_param.Equip_Sort right after it is reset and filled for this member, so those two calls
	/// must come first.
	/// </summary>
	public bool IsDisplayDisposeItemButton(int targetPlayerIndex)
	{
		bool ret = false;
		CUserData ud = dq_main.SaveData.UserData;
		CPartyItemData pd = ud.PartyItemData;
		int partyOrder = ud.GetPartyOrder(targetPlayerIndex);
		user_param.EquipSort_InitStruct();
		user_param.PrintNowEquipList(partyOrder, 0, 0);
		int EquipNum = user_param.Equip_Sort.EquipNum;
		int selesctNum = pd.CountNumChara(partyOrder);
		
		if ((selesctNum - EquipNum) >= 1)
		{
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// Uses the same count and rule as IsDisplayDisposeItemButton.
	/// </summary>
	public bool IsDisplaySorItemButton(int targetPlayerIndex)
	{
		bool ret = false;
		CUserData ud = dq_main.SaveData.UserData;
		CPartyItemData pd = ud.PartyItemData;
		int partyOrder = ud.GetPartyOrder(targetPlayerIndex);
		user_param.EquipSort_InitStruct();
		user_param.PrintNowEquipList(partyOrder, 0, 0);
		int EquipNum = user_param.Equip_Sort.EquipNum;
		int selesctNum = pd.CountNumChara(partyOrder);
		
		if ((selesctNum - EquipNum) >= 1)
		{
			ret = true;
		}
		return ret;
	}

	
	/// <summary>
	/// The value order matches the row numbers GetToolButtonStyle computes: 0 equipped, 1 can equip
	/// but not equipped, 2 cannot equip.
	/// </summary>
	private enum ToolButtonStatus
	{
		EquipableEquiped = 0,
		
		EquipableNoEquip,
		
		Disequipable,
		
		Num
	}
	

	#region equipment	
	/// <summary>
	/// Rows follow the EquipmentButtonStatus values 0..2. Every row has Through in the middle slot,
	/// so a member index always yields at least one button.
	/// </summary>
	private ButtonType[,] equipmentButtonStyle =
	{
		//Equiped
		{ButtonType.UnEquip, ButtonType.Through, ButtonType.None},

		//NoEquip
		{ButtonType.Equip, ButtonType.Through, ButtonType.None},

		//NoHave
		{ButtonType.None, ButtonType.Through, ButtonType.None},
	};
	private enum EquipmentButtonStatus
	{
		Equiped = 0,
		
		NoEquip,
		
		NoHave,
		
		Num
	}
		
	public int GetEquipmentButtonStyle(int playerOrderIndex, int insideItemIndex, ref ButtonType[] buttons)
	{
		int ret = 0;

		// A bag index returns 0 and leaves buttons as the caller passed it.
		if (GUIUtility.IsBagIndex(playerOrderIndex))
		{

		}
		else
		{
			CUserData ud = dq_main.SaveData.UserData;
			int partyOrder = ud.GetPartyOrder(playerOrderIndex);
			int equipable = Convert.ToInt32(EquipmentButtonStatus.Equiped);
			short itemId = 0;
			// A negative slot index skips the item lookup and uses the NoHave row, which gives
			// None, Through, None and a count of 1.
			if (insideItemIndex < 0)
			{
				equipable = Convert.ToInt32(EquipmentButtonStatus.NoHave);
			}
			else
			{
				itemId = GUIUtility.GetPlayerCarryItem(playerOrderIndex, insideItemIndex);
				if (itemdata.CheckEquipItemChara(itemId, partyOrder) == 0)
				{
					equipable = Convert.ToInt32(EquipmentButtonStatus.NoHave);
				}
				else if (ud.CheckEquipListNo(partyOrder, insideItemIndex) == 1)
				{
					equipable = Convert.ToInt32(EquipmentButtonStatus.Equiped);
				}
				else
				{
					equipable = Convert.ToInt32(EquipmentButtonStatus.NoEquip);
				}
			}

			buttons = new ButtonType[ToolButtonSetMax];
			for (int i = 0 ; i < ToolButtonSetMax; i++)
			{
				buttons[i] = equipmentButtonStyle[equipable,i];
				if (buttons[i] != ButtonType.None)
				{
					ret++;
				}
	       	}
     	}
		
		return ret;
	}
	
	#endregion
}
