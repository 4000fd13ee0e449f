/*
 * Shows the adventure log window, whose save-slot panels are filled from save data according to
 * the display mode set with Init. SetDispInfo reads the three normal slots, the interrupt slot or
 * the auto-save slot and writes name, play time, map and party faces into the matching child
 * panels through SetUpdateSaveDataInfoOne. Each press handler locks UI input under this class's
 * full name and records the button; Close unlocks the same key, so input stays locked from a press
 * until the window closes. Open and Close play a mode-specific tween sequence forward and in
 * reverse.
 */
using UnityEngine;


public class iTitleWritingOfAdventureWindow : ShopDelayWindow
{
	// ========================================================================	//
	// 定数.																	//
	public enum eDispMode
	{
		/// <summary>
		/// Load, Delete, SaveTitle and SaveChurch show the three normal slots; Interrupt and
		/// AutoSavedata show one slot each.
		/// </summary>
		Load = 0,
		Delete,
		SaveTitle,
		SaveChurch,
		Interrupt,
		AutoSavedata,
	}



	/// <summary>
	/// Child_ indexes prefabChildList, Tween_ tweenList and Text_ textList of one save-slot panel.
	/// </summary>
	private enum eChildSaveDataListIndex
	{
		Child_FaceIcon = 0,
		Tween_windowMini_d = 0,
		Tween_Background = 1,
		Text_Label_1Name = 0,	//!<
		Text_Label_2Time = 1,
		Text_Label_3Place = 2,
	}
	/// <summary>
	/// Other_ indexes otherGameObjectList, Position_ positionList and Text_ textList of the face
	/// icon group; SetUpdateSaveDataInfoOne reorders the Other_ entries by party member id.
	/// </summary>
	private enum eChildFaceIconListIndex
	{
		Other_Eight = 0,
		Other_Jessica = 1,
		Other_Kukulu = 2,
		Other_Yangus = 3,
		Position_01_pos = 0,
		Position_02_pos = 1,
		Position_03_pos = 2,
		Position_04_pos = 3,
		Text_Label_Eight = 0,	//!<
		Text_Label_Eight_point = 1,
		Text_Label_Jessica = 2,
		Text_Label_Jessica_point = 3,
		Text_Label_Kukulu = 4,
		Text_Label_Kukulu_point = 5,
		Text_Label_Yangus = 6,
		Text_Label_Yangus_point = 7,
	}
	/// <summary>
	/// Groups share numbers because each indexes a different list of windowPrefabTag.
	/// Child_save_data entries are not in name order: position 3 is save_data05 and 5 is
	/// save_data04; Child_save_data_MAX (6) is the bound checked before any panel is filled.
	/// </summary>
	private enum eListIndex
	{
		TweenPos_WritingOfAdventure1 = 0,
		TweenPos_WritingOfAdventure2 = 1,
		TweenPos_list01_pos_1 = 2,
		TweenPos_list01_pos_2 = 3,
		TweenPos_list01_pos_3 = 4,
		TweenPos_list01_pos_4 = 5,
		TweenPos_list02_pos_1 = 6,
		TweenPos_list02_pos_2 = 7,
		TweenPos_list02_pos_3 = 8,
		TweenPos_list02_pos_4 = 9,
		TweenPos_list03_pos_1 = 10,
		TweenPos_list03_pos_2 = 11,
		TweenPos_list03_pos_3 = 12,
		TweenPos_list03_pos_4 = 13,
		TweenPos_list04_pos_1 = 14,
		TweenPos_list04_pos_2 = 15,
		TweenPos_list04_pos_3 = 16,
		TweenPos_list05_pos_1 = 17,
		TweenPos_win_01 = 18,
		TweenSca_window_normal = 19,
		TweenPos_win_13 = 20,
		TweenPos_WritingOfAdventure3 = 21,
		TweenPos_list01_pos_5 = 22,
		TweenPos_list02_pos_5 = 23,
		TweenPos_list03_pos_5 = 24,
		TweenPos_btn_02LR_pos_1 = 25,
		TweenPos_list06_pos_1 = 26,
		Child_save_data01 = 0,
		Child_save_data02 = 1,
		Child_save_data03 = 2,
		Child_save_data05 = 3,
		Child_save_data06 = 4,
		Child_save_data04 = 5,
		Child_save_data_MAX = 6,
		TweenSpecial_Update1 = 0,
		TweenSpecial_Update2 = 1,
		TweenSpecial_Update3 = 2,
		TweenSpecial_SaveLoad = 3,
		TweenSpecial_SaveChurch = 4,
		TweenSpecial_Interrupt = 5,
		TweenSpecial_AutoSavedata = 6,
		savedata_01_btn_02 = 0,
		savedata_02_btn_02 = 1,
		savedata_03_btn_02 = 2,
		btn_02L = 3,
		btn_02R = 4,
	}

	// ========================================================================	//
	// 変数.//
	private eDispMode	meDispMode;
	private eAdventurePressBtn	pressBtn;		//!< 押したボタン情報


	// ========================================================================	//
	// 処理.	//

	//------------------------------------------------------------------------//
	public void Init( eDispMode disp_mode )
	{
		// SetDispInfo and Open branch on this mode; if Init is never called it stays Load, the
		// enum's zero value.
		meDispMode = disp_mode;
	}
	public bool SetDispInfo()
	{
		bool expent_data = false;

		// Only the modes that read the three normal slots can report true; Interrupt and
		// AutoSavedata always return false.
		switch( meDispMode ){
		case eDispMode.Load:
		case eDispMode.Delete:
			expent_data = SetSaveDataInfo();
			break;
		case eDispMode.SaveTitle:
		case eDispMode.SaveChurch:
			expent_data = SetSaveDataInfo();
			break;
		case eDispMode.Interrupt:
			SetInterruptDataInfo();
			break;
		case eDispMode.AutoSavedata:
			SetAutoSavedataInfo();
			break;
		}

		return expent_data;
	}
	//------------------------------------------------------------------------//
	public bool Open()
	{
		pressBtn = eAdventurePressBtn.None;
		// pressBtn is cleared before opening; the tween plays only if the base Open(0) succeeds.
		if( Open(0) ){
			OpenCloseTweenPlay();
			return true;
		}
		return false;
	}
	public bool Close()
	{
		pressBtn = eAdventurePressBtn.None;
		if( Close(0) ){
			OpenCloseTweenPlay(false);
			// Releases the input lock taken by the press handlers under the same key; it is
			// released only when the base Close(0) succeeds.
			UICamera.UnlockInput(this.GetType().FullName);
			return true;
		}
		return false;
	}

    private void OpenCloseTweenPlay(bool is_forward = true)
    {
        // Load, Delete and SaveTitle share the save/load sequence at index 3; SaveChurch uses 4,
        // Interrupt 5 and AutoSavedata 6, and an unmatched mode falls back to index 0.
        int list_index = 0;
        switch (meDispMode)
        {
        case eDispMode.Load:
        case eDispMode.Delete:
            list_index = (int)eListIndex.TweenSpecial_SaveLoad;
            break;
        case eDispMode.SaveTitle:
            list_index = (int)eListIndex.TweenSpecial_SaveLoad;
            break;
        case eDispMode.SaveChurch:
            list_index = (int)eListIndex.TweenSpecial_SaveChurch;
            break;
        case eDispMode.Interrupt:
            list_index = (int)eListIndex.TweenSpecial_Interrupt;
            break;
        case eDispMode.AutoSavedata:
            list_index = (int)eListIndex.TweenSpecial_AutoSavedata;
            break;
        }
        UIDebug.Log("OpenCloseTweenPlay() list_index=" + list_index);
        if( is_forward ){
			windowPrefabTag.tweenSpecialPlayList[list_index].PlayForward();
		}
		else{
			windowPrefabTag.tweenSpecialPlayList[list_index].PlayReverse();
		}
	}
//------------------------------------------------------------------------//
//	ボタン制御																//
//------------------------------------------------------------------------//

	public void Press01Btn()
	{
		// Every press handler locks input under the class's full name before recording the button,
		// so input stays locked until Close unlocks the same key.
		UICamera.LockInput(this.GetType().FullName);
		pressBtn = eAdventurePressBtn.Button01;
	}
	public void Press02Btn()
	{
		UICamera.LockInput(this.GetType().FullName);
		pressBtn = eAdventurePressBtn.Button02;
	}
	public void Press03Btn()
	{
		UICamera.LockInput(this.GetType().FullName);
		pressBtn = eAdventurePressBtn.Button03;
	}

	public void PressCreateAdventureBtn()	// 新しい冒険をはじめる.
	{
		UICamera.LockInput(this.GetType().FullName);
		pressBtn = eAdventurePressBtn.Create;
	}
	public void PressDeleteAdventureBtn()
	{
		UICamera.LockInput(this.GetType().FullName);
		pressBtn = eAdventurePressBtn.Delete;
	}

	//------------------------------------------------------------------------//
	public eAdventurePressBtn PressBtn{
		get{
			return pressBtn;
		}
	}
//------------------------------------------------------------------------//
//	選択アニメ																//
//------------------------------------------------------------------------//

	public void SaveUpdateTweenPlay( bool is_forward=true )
	{
		// Negative button values have no update sequence; otherwise the value is the offset from
		// TweenSpecial_Update1, so a value of 2 plays TweenSpecial_Update3.
		if( (int)pressBtn < 0 ){
			return;
		}

		int listIndex = (int)eListIndex.TweenSpecial_Update1 + (int)pressBtn;
		if( is_forward ){
			windowPrefabTag.tweenSpecialPlayList[listIndex].PlayForward();
		}
		else{
			windowPrefabTag.tweenSpecialPlayList[listIndex].PlayReverse();
		}
	}

	//------------------------------------------------------------------------//
	public void SetEnableCustom( bool enb )
	{
		// Enables or disables everything except the big arrow, then, if a button was pressed, sets
		// the matching panel back to the enabled colour so the chosen slot keeps it while the rest
		// changes.
		SetEnable(enb);

		// アクティブのカラー設定	//
		if( pressBtn != eAdventurePressBtn.None ){
			
			// The button value is used directly as a prefabChildList position, so a value of 1
			// maps to Child_save_data02.
			int listIndex = ((int)eListIndex.Child_save_data01) + (int)pressBtn;
			GameObject target_obj = windowPrefabTag.prefabChildList[listIndex].gameObject;
			EnableObjectColor( target_obj, true, null );

		}
	}

	public void SetUpdateSaveDataInfo( CDqSaveData save_data )
	{
		// Writes into panel position 5 (Child_save_data04) rather than the pressed slot's own
		// panel; the pressed button only supplies the number shown before the name.
		SetUpdateSaveDataInfoOne( save_data, 5, pressBtn );
	}

	/// セーブウィンドウ： 通常データがちゃんと読みだせた分をセーブデータに反映.
	private bool SetSaveDataInfo()
	{
		bool expent_data = false;	// 何らかのデータが存在しているかどうか.

		// One CDqSaveData is reused; each successful Load is written to its panel before the next
		// slot is read.
		CDqSaveData save_data = new CDqSaveData();

		// Slots 0 to 2 are passed to Load as eSaveCommonProcess values and fill panels 0 to 2; an
		// unreadable slot gets the empty-slot display.
		for( int list_index=0; list_index<3; ++list_index ){
			// 読み込みチェック.
			bool ret = save_data.Load((eSaveCommonProcess)list_index);
			if( ret ){
				SetUpdateSaveDataInfoOne( save_data, (int)eListIndex.Child_save_data01+list_index, eAdventurePressBtn.None );
				expent_data = true;
			}
			else{
				SetUpdateSaveDataInfoOne( null, list_index );
			}
		}
		return expent_data;
	}

	// キャラごとに変更になる部分をここまとめます.
	private void SetUpdateSaveDataInfoOne( CDqSaveData save_data, int child_list_index, eAdventurePressBtn btn = eAdventurePressBtn.None )
	{
		const int FACE_ICON_MAX = 4;
		int[] party = new int[FACE_ICON_MAX];
		GameObject[] face_icon_other = new GameObject[FACE_ICON_MAX];
		UILabel[] point_list_label = new UILabel[FACE_ICON_MAX];
		// Message tag per party member id, used when writing that member's level: id 0 uses tag 1,
		// id 1 tag 4, id 2 tag 2 and id 3 tag 3.
		int[] msgTag = {1, 4, 2, 3};
		// Every icon is first moved to x 700 with its label emptied, and only current party
		// members are then moved to a slot position.
		Vector3 init_pos = new Vector3( 700, 0, 0);

		// Positions 6 and above are outside the save-slot panels and are ignored.
		if( child_list_index >= (int)eListIndex.Child_save_data_MAX ){
			return;
		}

		PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[child_list_index];
		PrefabChildTag prefabFadeiconTag = prefabChildTag.prefabChildList[(int)eChildSaveDataListIndex.Child_FaceIcon];		// ウィンドウ下	顔ｘ４

		// 顔ｘ４
		face_icon_other[(int)eChildFaceIconListIndex.Other_Eight] = prefabFadeiconTag.otherGameObjectList[(int)eChildFaceIconListIndex.Other_Eight];
		// The local arrays are indexed by party member id while the prefab lists use another
		// order: id 0 keeps the Eight entries, id 1 takes the Yangus ones, id 2 the Jessica ones
		// and id 3 the Kukulu ones, for both icons and point labels.
		face_icon_other[(int)eChildFaceIconListIndex.Other_Jessica] = prefabFadeiconTag.otherGameObjectList[(int)eChildFaceIconListIndex.Other_Yangus];
		face_icon_other[(int)eChildFaceIconListIndex.Other_Kukulu] = prefabFadeiconTag.otherGameObjectList[(int)eChildFaceIconListIndex.Other_Jessica];
		face_icon_other[(int)eChildFaceIconListIndex.Other_Yangus] = prefabFadeiconTag.otherGameObjectList[(int)eChildFaceIconListIndex.Other_Kukulu];
		point_list_label[(int)eChildFaceIconListIndex.Other_Eight] = prefabFadeiconTag.textList[(int)eChildFaceIconListIndex.Text_Label_Eight_point];
		point_list_label[(int)eChildFaceIconListIndex.Other_Jessica] = prefabFadeiconTag.textList[(int)eChildFaceIconListIndex.Text_Label_Yangus_point];
		point_list_label[(int)eChildFaceIconListIndex.Other_Kukulu] = prefabFadeiconTag.textList[(int)eChildFaceIconListIndex.Text_Label_Jessica_point];
		point_list_label[(int)eChildFaceIconListIndex.Other_Yangus] = prefabFadeiconTag.textList[(int)eChildFaceIconListIndex.Text_Label_Kukulu_point];

		// 始めに .			//
		for( int i = 0; i < FACE_ICON_MAX; ++i )
        {
			face_icon_other[i].transform.localPosition = init_pos;
			point_list_label[i].text = string.Empty;
		}

		if( save_data != null ){

			// ユーザーデータ.
			CUserData user_data = save_data.UserData;

			// The shown number is the pressed button plus one, or the panel position plus one when
			// no button is given; only numbers below 4 get a prefix, so panels 0 to 2 show 1： to
			// 3： while the interrupt (position 3) and auto-save (4) panels show none.
			int btn_index = (( btn == eAdventurePressBtn.None ) ? child_list_index : (int)btn ) + 1 ;
			string name_prefix = string.Empty;

			if( btn_index < 4 ){
				name_prefix = btn_index.ToString() + "：";
			}
			// A star is appended when FileAttr is 1.
			prefabChildTag.textList[(int)eChildSaveDataListIndex.Text_Label_1Name].text = name_prefix + save_data.UserData.PlayerName
				+ ( save_data.FileAttr == 1 ? "★" : string.Empty ) ;
			prefabChildTag.textList[(int)eChildSaveDataListIndex.Text_Label_2Time].text = MsgUtility.GetHourMinString( save_data.PlayTimeSec );
			prefabChildTag.textList[(int)eChildSaveDataListIndex.Text_Label_3Place].text = FieldSaveInfo.GetSaveMapName( save_data.SaveMapNo );

			// party receives up to four member ids in line order; negative entries are empty
			// places.
			user_data.GetNowPartyLine(party, CUserData.eGETPARTYLINEMODE.GETPARTYLINE_NORMAL );

			// 仲間に入っていない＆ジェシカは除外する.
			var scenario        = save_data.Scenario;
			bool join_hero      = scenario.GetBitFlag(2);
			bool exist_jessica  = scenario.GetBitFlag(21);

			for (int i = 0; i < FACE_ICON_MAX ; ++i)
			{
				// Line position 1 is left empty when scenario flag 2 is clear and flag 21 is set;
				// every other occupied position moves that member's icon to position i and shows
				// its level through the member's message tag.
				if (party[i] < 0 || (i == 1 && !join_hero && exist_jessica))
				{
					continue;
				}

				int posIndex = (int)eChildFaceIconListIndex.Position_01_pos + i;
				face_icon_other[party[i]].transform.localPosition = prefabFadeiconTag.positionList[posIndex].transform.localPosition;	// 位置.
				SetTagValue( point_list_label[party[i]], msgTag[party[i]], user_data.GetLevel( party[i], 1 ), true );
			}
			// 非表示を外します.
			EnableObject( prefabChildTag.gameObject, true );
		}
		else{
			// 名前.
			SetTagValue( prefabChildTag.textList[(int)eChildSaveDataListIndex.Text_Label_1Name], 0, child_list_index+1, true );
			// An empty slot shows its 1-based number and common message 65050 in the name label,
			// with time and place left blank.
			SetTagString( prefabChildTag.textList[(int)eChildSaveDataListIndex.Text_Label_1Name], 0, MessageManager.GetCommonMsgBody( 65050, true ), true );
			// セーブ時間.
			prefabChildTag.textList[(int)eChildSaveDataListIndex.Text_Label_2Time].text = string.Empty ;
			// マップ名：.
			prefabChildTag.textList[(int)eChildSaveDataListIndex.Text_Label_3Place].text = string.Empty ;

			// 非表示を付けます.
			bool tween_or_stay = ( meDispMode == eDispMode.SaveTitle || meDispMode == eDispMode.Load );
			// Empty panels stay visible only in SaveTitle and Load modes; in the other modes they
			// are hidden.
			EnableObject( prefabChildTag.gameObject, tween_or_stay );
		}
	}

	private void SetInterruptDataInfo()
	{
		
		CDqSaveData save_data = new CDqSaveData();

		// 読み込み.
		int list_index = 3;
		// The interrupt save is read as slot 3 and shown in panel position 3 (Child_save_data05).
		bool ret = save_data.Load((eSaveCommonProcess)list_index);
		if( ret ){
			SetUpdateSaveDataInfoOne( save_data, (int)eListIndex.Child_save_data01+list_index );
		}
		else{
			SetUpdateSaveDataInfoOne( null, list_index );
		}
	}

	private void SetAutoSavedataInfo()
	{
		CDqSaveData save_data = new CDqSaveData();

		// 読み込み.
		int list_index = 4;
		// The auto-save is read as slot 4 and shown in panel position 4 (Child_save_data06).
		bool ret = save_data.Load((eSaveCommonProcess)list_index);
		if( ret ){
			SetUpdateSaveDataInfoOne( save_data, (int)eListIndex.Child_save_data01+list_index );
		}
		else{
			SetUpdateSaveDataInfoOne( null, list_index );
		}
	}

	public void MoveCreateDeleteBtn( bool enable )
	{
		UITweener tween_sprite = windowPrefabTag.tweenList[(int)eListIndex.TweenPos_btn_02LR_pos_1];
		// Plays the create/delete button position tween forward when enable is true and backward
		// otherwise.
		tween_sprite.Play( enable );
	}

	public override void SetEnable( bool enable )
	{
		// 矢印以外の有効化.
		GameObject obj = gameObject.transform.Find("WritingOfAdventure(Clone)/_arrowBig").gameObject;
		UIWidget[] excludeObjectList = obj.GetComponentsInChildren<UIWidget>();
		SetEnableExclude(enable, excludeObjectList);
	}

	public void SetEnableDeleteButton(bool enable)
	{
		// btn_02R, position 4 of the window's own setInvokeList, is the object switched as the
		// delete button.
		GameObject obj = windowPrefabTag.setInvokeList[(int)eListIndex.btn_02R].gameObject;
		EnableObject(obj, enable);
	}
}
