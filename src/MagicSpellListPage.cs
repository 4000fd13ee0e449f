/*
 * Fills and draws spell rows for one character and tints every row with that character's HP
 * colour. SetPlayerMagicList stores the spell array, resolves unit_id and caches mHPColor, and it
 * must run before filling or drawing. SetListDataOne builds ListMagicSpellOne entries with the
 * adjusted MP cost and a usability check based on MP only. When drawing, unusable spells are
 * darkened through colorChanger only if the HP colour equals COLOR_DEFAULT. The tap flag is false
 * for an unusable spell or when the colour equals COLOR_DEAD.
 */
using UnityEngine;

public class MagicSpellListPage : AbstractGetSetListPage
{
	public		const int		fieldMagicListNumPerPage	= 12;
	public		const int		battleMagicListNumPerPage	= 6;

	private		int				unit_id = -1;

	/// <summary>
	/// Cached once in SetPlayerMagicList, so a later HP change is not seen until that method runs
	/// again.
	/// </summary>
	private		Color			mHPColor;

	/// <summary>
	/// Created in the constructor and reused for every row that is darkened.
	/// </summary>
	private		ColorChanger	colorChanger;

	protected bool  canTouchEmptyToolItem = true;

	public MagicSpellListPage()
	: base()
	{
		colorChanger = new ColorChanger();
	}

	private ACTION_LIST_E[] magicList;
	public void SetPlayerMagicList(int charIndex, ACTION_LIST_E[] orgBuf){
		magicList = orgBuf;
		unit_id = GUIUtility.GetUnitIDByOrder(charIndex);
		mHPColor = GUIUtility.GetHPColor(unit_id);
	}

	public object GetPlayerMagicListData(int index) {
		return magicList[index];
	}

	public override bool SetListDataOne(
		ListDataOne		orginalDat,
		GetSourceData	getDat,
		int				getDatIndex,
		int				currentIndex
	){
		ACTION_LIST_E sourceData = (ACTION_LIST_E)(getDat(getDatIndex));
		ACTION_DATA  actData       = btl_act.bactGetActionData(sourceData);
		ACTION_EFFECT_E effectType = actData.effectType;
		// This is a direct cast, so orginalDat must be a ListMagicSpellOne or it throws.
		ListMagicSpellOne   setDat = (ListMagicSpellOne)orginalDat;
		setDat.item_no  = (int)sourceData;
		setDat.itemType = (int)effectType;
		setDat.optValue = (int)sourceData;//itemMeで利用
		setDat.optIndex = currentIndex;
		int OriginalMP = actData.usedMP;
		setDat.adjustUsedMP = dq_main.SaveData.UserData.GetUseMp(unit_id, OriginalMP, 1, -1);
		// Only MP is checked here, whereas the ability page also requires the equipment check.
		setDat.useable   = MagicSpellUtility.CheckUseActionMP(unit_id, (int)(sourceData));
		return true;
	}

	public override bool SetListDataNone(
		ListDataOne	orginalDat
	){
		// The four fields are overwritten directly instead of through Init, so useable and
		// adjustUsedMP keep whatever an earlier fill left.
		orginalDat.item_no  = -1;//1つ目の空きのみすぐ表示するのでNONEで検索
		orginalDat.itemType = 0;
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

		if( listItemTag == null ) return ret;

		UILabel      st        = listItemTag.textList[(int)PrefabChildTagIndex.Text_Name];
		UISprite     icon      = listItemTag.spriteList[(int)PrefabChildTagIndex.Sprite_Icon];
		ListMagicSpellOne    targetDataDat = null;

		if( dat != null )
			targetDataDat = dat.GetData(dataIndex) as ListMagicSpellOne;

		if( targetDataDat != null ){

			setArea.listItemsOpt[dataIndex]   = targetDataDat.item_no;
			setArea.listItemsIndex[dataIndex] = targetDataDat.optIndex;

			ACTION_LIST_E actNo = (ACTION_LIST_E)targetDataDat.item_no;

			if( actNo != ACTION_LIST_E.NONE)
			{
				st.text         = MsgUtility.GetMagicName(actNo);
				icon.spriteName = MagicSpellUtility.GetIconName((ACTION_EFFECT_E)(targetDataDat.itemType));
				icon.enabled    = true;
				//カラー
				SetNGUIWidgetColor(st,   mHPColor);
				SetNGUIWidgetColor(icon, mHPColor);
				// For example, an unusable spell with the default colour is first set to mHPColor
				// and then darkened by DEFAULT_DARKNESS_RATE; with any other HP colour the row
				// keeps that colour and is not darkened.
				if( (targetDataDat.useable == false)
				&&	(mHPColor == NGUIGlobalSetting.COLOR_DEFAULT))
				{
					colorChanger.ChangeBrightness(st,   ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
					colorChanger.ChangeBrightness(icon, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
				}
				// For example, a usable spell while the colour is COLOR_DEAD still gives false.
				bool touchSe = (targetDataDat.useable && mHPColor != NGUIGlobalSetting.COLOR_DEAD);
				setArea.listItems[dataIndex].SetSeTwiceTap(touchSe, SystemSeCall.SystemSeId.SY_OK, SystemSeCall.SystemSeId.SY_NG);
				setArea.ListItemEnable(dataIndex, true);
			}else{
				st.text = MsgUtility.MarkNone;
				icon.enabled = false;
				SetNGUIWidgetColor(st,   mHPColor);
				SetNGUIWidgetColor(icon, mHPColor);
				setArea.ListItemEnable(dataIndex, canTouchEmptyToolItem);
			}
			ret = true;
		}else{
			// Rows without data still take mHPColor, but they are always disabled.
			st.text         = string.Empty;
			icon.enabled    = false;
			SetNGUIWidgetColor(st,   mHPColor);
			SetNGUIWidgetColor(icon, mHPColor);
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
