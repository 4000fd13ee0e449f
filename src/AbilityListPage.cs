/*
 * Fills and draws list rows for one character's abilities. SetPlayerAbilityList stores the source
 * array and resolves unit_id from the character order, and it must run before SetListDataOne,
 * which uses unit_id for the MP cost and the usability check. SetListDataOne turns each
 * ACTION_LIST_E into a ListAbilityOne, and SetListDataNone marks blank slots with item_no -1.
 * SetUIRadioButtonFromListDataOne then paints one radio-button row from that data and greys out
 * abilities that cannot be used.
 */
using UnityEngine;

public class AbilityListPage : AbstractGetSetListPage
{
	public		const int		fieldAbilityListNumPerPage	= 12;
	public		const int		battleAbilityListNumPerPage	= 6;

	/// <summary>
	/// Stays -1 until SetPlayerAbilityList runs; SetListDataOne passes it unchanged to GetUseMp and
	/// both usability checks.
	/// </summary>
	private		int				unit_id = -1;

	/// <summary>
	/// Decides whether a row holding ACTION_LIST_E.NONE stays touchable; only the drawing method
	/// reads it.
	/// </summary>
	protected bool  canTouchEmptyToolItem = true;

	public AbilityListPage()
	: base()
	{
	}

	private ACTION_LIST_E[] abilityList;
	public void SetPlayerAbilityList(int charIndex, ACTION_LIST_E[] orgBuf){
		abilityList = orgBuf;
		unit_id = GUIUtility.GetUnitIDByOrder(charIndex);
	}

	/// <summary>
	/// Returns the entry as object, the same boxed form SetListDataOne casts back to ACTION_LIST_E;
	/// the index goes straight into abilityList, so SetPlayerAbilityList must have run and the
	/// index must be in range.
	/// </summary>
	public object GetPlayerAbilityListData(int index) {
		return abilityList[index];
	}

	public override bool SetListDataOne(
		ListDataOne		orginalDat,
		GetSourceData	getDat,
		int				getDatIndex,
		int				currentIndex
	){
		// The object from getDat is unboxed to ACTION_LIST_E; a value of an unrelated type throws
		// InvalidCastException.
		ACTION_LIST_E sourceData = (ACTION_LIST_E)(getDat(getDatIndex));
		ACTION_DATA  actData       = btl_act.bactGetActionData(sourceData);
		ACTION_EFFECT_E effectType = actData.effectType;
		// This is a direct cast, so orginalDat must be a ListAbilityOne or it throws, unlike the
		// as-checks in the drawing method.
		ListAbilityOne  setDat = (ListAbilityOne)orginalDat;
		setDat.item_no  = (int)sourceData;
		setDat.itemType = (int)effectType;
		setDat.optValue = (int)sourceData;//itemMeで利用
		setDat.optIndex = currentIndex;
		int OriginalMP = actData.usedMP;
		// The displayed cost is the action's base usedMP passed through GetUseMp for this unit_id;
		// the raw cost in the action data is left as it is.
		setDat.adjustUsedMP = dq_main.SaveData.UserData.GetUseMp(unit_id, OriginalMP, 1, -1);
		// The ability is usable only when both the MP check and the equipment check pass for
		// unit_id.
		setDat.useable = MagicSpellUtility.CheckUseActionMP(unit_id, (int)(sourceData)) && AbilityUtility.CheckUseActionEquip(unit_id, sourceData);
		return true;
	}

	public override bool SetListDataNone(
		ListDataOne	orginalDat
	){
		orginalDat.item_no  = -1;//1つ目の空きのみすぐ表示するのでNONEで検索
		orginalDat.itemType = 0;
		// The four fields are overwritten directly instead of through Init, so useable and
		// adjustUsedMP keep whatever an earlier fill left in this entry.
		orginalDat.optValue = -1;
		orginalDat.optIndex = -1;
		return true;
	}

	public override bool SetUIRadioButtonFromListDataOne(
		UIAreaItemPanelRadioButton	setArea,
		ListItemTag					listItemTag,
		ListPageOne					dat,
		int							dataIndex
	){
		bool    ret = false;

		// Only a missing tag returns false, and it does so without touching setArea; every other
		// path returns true.
		if( listItemTag == null ) return ret;

		UILabel      st        = listItemTag.textList[(int)PrefabChildTagIndex.Text_Name];
		UISprite     icon      = listItemTag.spriteList[(int)PrefabChildTagIndex.Sprite_Icon];
		ListAbilityOne    targetDataDat = null;

		if( dat != null )
			targetDataDat = dat.GetData(dataIndex) as ListAbilityOne;

		// There are three states: a real ability, a NONE placeholder, and no data object at all.
		if( targetDataDat != null ){

			// These slots are written only when data exists; the no-data branch leaves the earlier
			// values in listItemsOpt and listItemsIndex.
			setArea.listItemsOpt[dataIndex]   = targetDataDat.item_no;
			setArea.listItemsIndex[dataIndex] = targetDataDat.optIndex;

			ACTION_LIST_E actNo = (ACTION_LIST_E)targetDataDat.item_no;

			if( actNo != ACTION_LIST_E.NONE)
			{
				st.text         = MsgUtility.GetAbilityName(actNo);
				icon.spriteName = AbilityUtility.GetIconName((ACTION_EFFECT_E)(targetDataDat.itemType));
				icon.enabled    = true;
				//カラー
				if(targetDataDat.useable)
				{
					SetNGUIWidgetColor(st, NGUIGlobalSetting.COLOR_VALID_USE);
					SetNGUIWidgetColor(icon, NGUIGlobalSetting.COLOR_VALID_USE);
				}
				else
				{
					//とくぎ使用不可色
					SetNGUIWidgetColor(st, NGUIGlobalSetting.COLOR_INVALID_USE);
					SetNGUIWidgetColor(icon, NGUIGlobalSetting.COLOR_INVALID_USE);
				}
				// useable is passed along with SY_OK and SY_NG, so the tap sound follows the same
				// flag as the colour above.
				setArea.listItems[dataIndex].SetSeTwiceTap(targetDataDat.useable, 
					SystemSeCall.SystemSeId.SY_OK, SystemSeCall.SystemSeId.SY_NG);
				setArea.ListItemEnable(dataIndex, true);
			}else{
				st.text = MsgUtility.MarkNone;
				icon.enabled = false;
				SetNGUIWidgetColor(st, NGUIGlobalSetting.COLOR_VALID_USE);
				SetNGUIWidgetColor(icon, NGUIGlobalSetting.COLOR_VALID_USE);
				// NONE rows show MarkNone and take their touchability from canTouchEmptyToolItem,
				// while rows without data are always disabled.
				setArea.ListItemEnable(dataIndex, canTouchEmptyToolItem);
			}
			ret = true;
		}else{
			st.text         = string.Empty;
			icon.enabled    = false;
			//とくぎ使用可能色
			SetNGUIWidgetColor(st, NGUIGlobalSetting.COLOR_VALID_USE);
			SetNGUIWidgetColor(icon, NGUIGlobalSetting.COLOR_VALID_USE);
			setArea.ListItemEnable(dataIndex, false);
			ret = true;
		}

		return ret;
		
	}

	private void SetNGUIWidgetColor(UIWidget uiwidget, Color setcol)
	{
		uiwidget.color = setcol;
	}
}
