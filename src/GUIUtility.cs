/*
 * Static menu helpers that read and change the party data in dq_main.SaveData.UserData. They
 * convert between party order slots and unit IDs, list usable spells and skills, and enable, tint
 * or place NGUI objects. Order indices from 0 to GAME_PLAYER_NUM-1 name party members, and the one
 * index just past them names the shared bag. The Assert helpers check these ranges, and
 * IsPlayerIndex and IsBagIndex branch on them. HP and MP readers use live battle values when
 * battle mode is on, and the coordinate helpers shift between centre-origin and corner-origin
 * positions on a 640 by 960 layout.
 */
using System;
using UnityEngine;

public static class GUIUtility
{
	/// <summary>
	/// Selects which common message GetStringSystem returns.
	/// </summary>
	public enum GUIUtilityString {
		FUKURO_NO_NAKA,
		FUKURO,
	}


	public const string CLEAR_SPRITE_NAME = "_air";

	/// <summary>
	/// Indexed by unitId + 1, so unitId -1 reads entry 0, which holds the same name as entry 1.
	/// Five entries make -1 to 3 the valid range.
	/// </summary>
	private static readonly string[] FACE_NAME_TABLE = new string[] {
		"FaceEight"  ,
		"FaceEight"  ,
		"FaceYangus" ,
		"FaceJessica",
		"FaceKukulu" ,
	};

	/// <summary>
	/// Parallel to FACE_NAME_TABLE, with the same unitId + 1 indexing.
	/// </summary>
	private static readonly string[] FACE_NAME_BUTTON_TABLE = new string[] {
		"btnFaceEight"  ,
		"btnFaceEight"  ,
		"btnFaceYangus" ,
		"btnFaceJessica",
		"btnFaceKukulu" ,
	};

	public static int GetUnitIDByOrder( int partyOrderIndex )
	{
		AssertPartyOrderIndex( partyOrderIndex );
		return user_param.GetPartyCharaID( partyOrderIndex, 0 );
	}

	public static int GetOrderByUnitID( int unitId )
	{
		CUserData userData = dq_main.SaveData.UserData;
		return userData.GetPartyOrderUnitID( unitId );
	}

	/// <summary>
	/// Counts the characters 0..GAME_PLAYER_NUM-1 that UserData reports as currently in the party.
	/// For example, two members in the party gives 2.
	/// </summary>
	public static int GetCurrentPartyPlayerNum()
	{
		CUserData userData = dq_main.SaveData.UserData;
		int partyPlayerNum = 0;
		for( int charID = 0; charID < ConstParam.GAME_PLAYER_NUM; ++charID )
		{
			if( userData.CheckCharaNowParty( charID ) )
			{
				++partyPlayerNum;
			}
		}
		return partyPlayerNum;
	}

	/// <summary>
	/// The three listed unit IDs take their name from the battle monster parameters, and every
	/// other ID goes through the language table.
	/// </summary>
	public static string GetTeamMonsterShortName( int unit_id )
	{
		string name = string.Empty;
		if( unit_id == 894 ||
			unit_id == 895 ||
			unit_id == 897 ) {
			name = dq_battle_data.btlMonsterParam.GetMonsterParam( unit_id ).name;
		}
		else {
			name = lang_func.GetSystemHaikaiMonsName( unit_id );
		}
		return name;
	}

	public static PLAYER_AI_TYPE GetTacticsByOrder( int partyOrderIndex )
	{
		AssertPartyOrderIndex( partyOrderIndex );
		
		CUserData userData = dq_main.SaveData.UserData;
		int unitId = GetUnitIDByOrder( partyOrderIndex );
		return (PLAYER_AI_TYPE) userData.GetTactics( unitId );
	}

	public static string GetTacticsStringByOrder( int partyOrderIndex )
	{
		AssertPartyOrderIndex( partyOrderIndex );
		PLAYER_AI_TYPE aiType = GetTacticsByOrder( partyOrderIndex );
		return MsgUtility.GetBattleTacticsString( aiType );
	}

	public static void SetTacticsByOrder( int partyOrderIndex, PLAYER_AI_TYPE aiType )
	{
		AssertPartyOrderIndex( partyOrderIndex );
		
		CUserData userData = dq_main.SaveData.UserData;
		int unitId = GetUnitIDByOrder( partyOrderIndex );
		userData.SetTactics( unitId, (int) aiType );
	}

	/// <summary>
	/// Only member slots are accepted here. An item index outside the member's item array returns 0
	/// instead of reading the array.
	/// </summary>
	public static short GetPlayerCarryItem( int partyOrderIndex, int itemInsideIndex )
	{
		AssertPartyOrderIndex( partyOrderIndex );
		
		CUserData user = dq_main.SaveData.UserData;
		int a_idx = user.GetPartyOrder( partyOrderIndex );
		CPartyItemData userPersonParam = user.PartyItemData;
		USER_PERSON_ITEM_DATA[] itemAdr = userPersonParam.GetItemAdr( a_idx );
		
		if( itemInsideIndex < 0 || itemAdr.Length <= itemInsideIndex )
		{
			return 0;
		}
		
		return itemAdr[itemInsideIndex].item_no;
	}

	/// <summary>
	/// Also accepts the bag slot: a player index reads that member's personal items, and any other
	/// index reads the shared bag list. itemInsideIndex must lie within whichever array is chosen.
	/// </summary>
	public static short GetCarryItem( int partyOrderIndex, int itemInsideIndex )
	{
		short itemNo = -1;
		AssertPartyOrderIndexWithBag( partyOrderIndex );
		
		if( IsPlayerIndex( partyOrderIndex ) )
		{
			CUserData user = dq_main.SaveData.UserData;
			int a_idx = user.GetPartyOrder( partyOrderIndex );
			CPartyItemData userPersonParam = user.PartyItemData;
			USER_PERSON_ITEM_DATA[] itemAdr = userPersonParam.GetItemAdr( a_idx );
			itemNo = itemAdr[itemInsideIndex].item_no;
		}
		else
		{
			CPartyItemData userCommonParam = dq_main.SaveData.UserData.PartyItemData;
			USER_ITEM_DATA[] commonItem = userCommonParam.GetItemAdrHukuro();
			itemNo = commonItem[itemInsideIndex].item_no;
		}
		
		return itemNo;
	}

	/// <summary>
	/// True for 0..GAME_PLAYER_NUM-1 only, so negatives and the bag slot give false.
	/// </summary>
	public static bool IsPlayerIndex( int partyOrderIndex )
	{
		bool isPlayer = false;
		
		if( 0 <= partyOrderIndex && partyOrderIndex < ConstParam.GAME_PLAYER_NUM )
		{
			isPlayer = true;
		}
		
		return isPlayer;
	}

	/// <summary>
	/// Any index at or past GAME_PLAYER_NUM counts as bag, with no upper bound. Negative indices
	/// are neither player nor bag.
	/// </summary>
	public static bool IsBagIndex( int partyOrderIndex )
	{
		bool isBag = false;
		
		if( partyOrderIndex >= ConstParam.GAME_PLAYER_NUM )
		{
			isBag = true;
		}
		
		return isBag;
	}
	
	public static void SetItemIconSprite( UISprite itemIcon, short itemNo )
	{
		itemIcon.spriteName = ItemUtility.GetIconNameByItemNo( itemNo );
	}

	/// <summary>
	/// Only IDs above zero are valid, so 0 and negatives give false.
	/// </summary>
	public static bool IsValidNameItemID( int itemID )
	{
		bool isValid = false;
		if( itemID > 0 ) isValid = true;
		return isValid;
	}
	
	/// <summary>
	/// True only when the action's direction is SIDE and its range is ONE. Any other direction, or
	/// SIDE with another range, gives false.
	/// </summary>
	public static bool IsNeedTargetPartyPlayer( ACTION_LIST_E id )
	{
		bool is_target = false;
		TARGET_DIR target = btl_act.bactGetActionData( id ).direction;
		switch( target ) {
		case TARGET_DIR.SIDE:
			if ( btl_act.bactGetActionData( id ).range == TARGET_RANGE.ONE ) {
				is_target = true;
			}
			break;
		}
		return is_target;
	}

	public static int GetEnableRulaLocationNum( int charIndex )
	{
		return 35;
	}

	/// <summary>
	/// actionRadius is tested as bit flags, so one action can report both field and battle use.
	/// </summary>
	public static bool IsFieldMagic( ACTION_LIST_E id )
	{
		ACTION_DATA data = btl_act.bactGetActionData( id );		
		return ( ( data.actionRadius & ACTION_RADIUS.FIELD ) != 0 );
	}

	public static bool IsBattleMagic( ACTION_LIST_E id )
	{
		ACTION_DATA data = btl_act.bactGetActionData( id );		
		return ( ( data.actionRadius & ACTION_RADIUS.BATTLE ) != 0 );
	}

	public static TARGET_DIR GetMagicTargetDir( ACTION_LIST_E id )
	{
		return btl_act.bactGetActionData( id ).direction;
	}

	public static TARGET_RANGE GetMagicRange( ACTION_LIST_E id )
	{
		return btl_act.bactGetActionData( id ).range;
	}

	/// <summary>
	/// charIndex is first turned into a party order. FIELD and BATTLE rebuild the menu ability list
	/// for that order (modes 0 and 1) and copy its sorted entries. ALL asks user_param for spells
	/// into a scratch array. Any other radius returns null.
	/// </summary>
	public static ACTION_LIST_E[] GetUsableMagicList( int charIndex,
													  ACTION_RADIUS radius )
	{
		int order = dq_main.SaveData.UserData.GetPartyOrder( charIndex );
		// Scratch buffer for the ALL case, so at most 128 entries can come back.
		int[] usableArray = new int[128];
		ACTION_LIST_E[] usableList = null;

		switch( radius ) {
		case ACTION_RADIUS.FIELD:
			menu_parts_utl.UpdateAbilityList( order, 0 );
			int field_num = menu_parts_utl.GetAblilityNum( 1 );
			usableList = new ACTION_LIST_E[field_num];
			CopyToActionList( menu_parts_utl.GetAbilityListSort(),
							  usableList,
							  field_num );
			break;
		case ACTION_RADIUS.BATTLE:
			menu_parts_utl.UpdateAbilityList( order, 1 );
			field_num = menu_parts_utl.GetAblilityNum( 1 );
			usableList = new ACTION_LIST_E[field_num];
			CopyToActionList( menu_parts_utl.GetAbilityListSort(),
							  usableList,
							  field_num );
			break;
		case ACTION_RADIUS.ALL:
			int num = user_param.GetUseableActMagicList( order,
														 radius,
														 usableArray,
														 0,
														 usableArray.Length,
														 ACTION_TYPE.SPELL,
														 0 );
			usableList = new ACTION_LIST_E[num];
			CopyToActionList(usableArray, usableList, num );
			break;
		default:
			break;
		}
		return usableList;	
	}

	/// <summary>
	/// BATTLE rebuilds the menu ability list in mode 2. FIELD and ALL query user_param for skills
	/// and pass the radius through. Other radius values return null.
	/// </summary>
	public static ACTION_LIST_E[] GetUsableSkillList( int charIndex,
													  ACTION_RADIUS radius )
	{
		int order = dq_main.SaveData.UserData.GetPartyOrder( charIndex );
		int[] usableArray = new int[128];
		int num;
		ACTION_LIST_E[] usableList = null;
		switch( radius ) {
		case ACTION_RADIUS.BATTLE:
			menu_parts_utl.UpdateAbilityList( order, 2 );
			num = menu_parts_utl.GetAblilityNum( 1 );
			usableList = new ACTION_LIST_E[num];
			CopyToActionList( menu_parts_utl.GetAbilityListSort(),
							  usableList,
							  num );
			break;
		case ACTION_RADIUS.FIELD:
		case ACTION_RADIUS.ALL:
			num = user_param.GetUseableActMagicList(
						order,
						radius,
						usableArray,
						0,
						usableArray.Length,
						ACTION_TYPE.SKILL,
						0 );
			usableList = new ACTION_LIST_E[num];
			CopyToActionList(usableArray, usableList, num);
			break;
		default:
			break;
		}
		return usableList;
	}

	/// <summary>
	/// Calls SetActive on obj alone. Children follow through the hierarchy, but their own active
	/// flags are left as they were.
	/// </summary>
	public static void SetActiveRecursively( GameObject obj, bool sw )
	{
		obj.SetActive( sw );
	}
	
	public static void SetInstanceInitialPosition( Transform instanceTrans, GameObject prefab )
	{
		instanceTrans.localPosition = new Vector3(
											prefab.transform.localPosition.x,
											prefab.transform.localPosition.y,
											prefab.transform.localPosition.z );
	}
	
	/// <summary>
	/// Accepts null, and starts creation only when the window is not yet created, so repeated calls
	/// do not restart it.
	/// </summary>
	public static void SafeCreateWindow( GUIDelayWindow windowTarget )
	{
		if( windowTarget != null && windowTarget.IsCreateWindow != true )
		{
			windowTarget.CreateStart();
		}
	}
			
	public static void ChangeColliderEnable( Collider[] colliders, bool enable )
	{
		foreach( Collider collider in colliders ) {
			collider.enabled = enable;
		}
	}
	
	/// <summary>
	/// Returns true only when obj exists and has a Collider that was switched. A missing object or
	/// collider returns false without error.
	/// </summary>
	public static bool SetEnableCollider( GameObject obj, bool sw )
	{
		bool ret = false;
		if( obj != null ) {
			Collider collider = obj.GetComponent<Collider>();		
			if( collider != null )
			{
				collider.enabled = sw;
				ret = true;
			}
		}
		return ret;
	}

	/// <summary>
	/// The path is normalised through NGUIResource.ReplacePath, and the prefab must already be
	/// loaded (asserted). The clone is added under root with ignoreTrs passed on. When layerName is
	/// given, the clone is moved to that layer.
	/// </summary>
	public static GameObject CreatePrefabUI( GameObject root, string path
		,string layerName = null
		,bool ignoreTrs = true
		)
	{
		path = NGUIResource.ReplacePath( path );
		Debug.Assert( NGUIResource.Instance.IsLoaded( path ) );
		GameObject obj = NGUIResource.Instance.GetPrefabResource( path );
		obj = NGUITools.AddChild( root, obj, ignoreTrs );
		if( ! string.IsNullOrEmpty( layerName ) ){
			int layer = LayerMask.NameToLayer( layerName );
			NGUITools.SetLayer(obj,layer);
		}

		return obj;
	}

	/// <summary>
	/// When the tween finishes, the method named finished is called on eventReceiver.
	/// </summary>
	public static void SetTweenParams( UITweener tweener, GameObject eventReceiver, string finished )
	{
		tweener.eventReceiver = eventReceiver;
		tweener.callWhenFinished = finished;
	}

	/// <summary>
	/// Enabling restores full brightness (rate 1). Disabling darkens every child widget by
	/// DEFAULT_DARKNESS_RATE.
	/// </summary>
	public static void EnableObjectColor(GameObject go ,bool enb){
		ColorChanger colorChanger = new ColorChanger();
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		if(enb){
			colorChanger.ChangeBrightness(widgets,1f,false);
		}
		else{
			colorChanger.ChangeBrightness(widgets,ColorChangerSettings.DEFAULT_DARKNESS_RATE,false);
		}
	}
	
	/// <summary>
	/// Touches only BoxCollider components, including one on go itself.
	/// </summary>
	public static void EnableObjectCollider(GameObject go ,bool enb)
	{
		BoxCollider[] colliders = go.GetComponentsInChildren<BoxCollider>();
		for(int i=0;i<colliders.Length;i++)
		{
			colliders[i].enabled = enb;
		}
	}

	/// <summary>
	/// When disabling, each TweenColor stops on whichever end colour has the lower alpha rather
	/// than mid-tween. For example, from alpha 0.2 and to alpha 1 leaves the from colour.
	/// </summary>
	public static void EnableObjectTweenColor(GameObject go ,bool enb)
	{	
		TweenColor[] new_array = go.GetComponentsInChildren<TweenColor>();
		if( new_array != null ) {
			for( int i = 0; i < new_array.Length; i++ ) {
				new_array[i].enabled = enb;
				if( ! enb ) {
					new_array[i].color = new_array[i].from.a < new_array[i].to.a
									   ? new_array[i].from : new_array[i].to;
				}
			}
		}
	}
	
	/// <summary>
	/// Applies the brightness, BoxCollider and TweenColor toggles together, so one call greys out
	/// and blocks, or restores, the whole object.
	/// </summary>
	public static void EnableObject(GameObject go ,bool enb)
	{
		EnableObjectColor(go,enb);
		EnableObjectCollider(go,enb);
		EnableObjectTweenColor(go,enb);
	}
	
	public static void SetUIWidgetColor( UIWidget[] widget_list, Color color )
	{
		foreach( UIWidget widget in widget_list ) {
			widget.color = color;
		}
	}	
	
	public static string GetFaceName( int unitId )
	{
		return FACE_NAME_TABLE[unitId + 1];
	}
	
	public static string GetFaceButtonName( int unitId )
	{
		return FACE_NAME_BUTTON_TABLE[unitId + 1];
	}
	
	/// <summary>
	/// Maps the current/max HP ratio to a font colour. For example, 30 of 120 passes 0.25.
	/// </summary>
	public static Color GetHPColor( int unitId )
	{
		CUserData userData = dq_main.SaveData.UserData;
		int now = userData.GetHp( unitId, GETUSER_PARAM.GETUSER_PARAM_NOW );
		int max = userData.GetHp( unitId, GETUSER_PARAM.GETUSER_PARAM_MAX );
		float rate = (float) now / (float) max;
		return NGUIGlobalSetting.GetFontColorByHpRate( rate );
	}
	
	/// <summary>
	/// Returns HP_RATE_DEFAULT for the bag or any non-player index, and also when max HP is 0.
	/// Otherwise it returns now/max, e.g. 45 of 90 gives 0.5.
	/// </summary>
	public static float GetRateByHP( int orderIndex )
	{
		float rateHp = NGUIGlobalSetting.HP_RATE_DEFAULT;
		
		if( IsPlayerIndex( orderIndex ) )
		{
			CUserData userData = dq_main.SaveData.UserData;
			int unitId = GetUnitIDByOrder( orderIndex );
			int now = userData.GetHp( unitId, GETUSER_PARAM.GETUSER_PARAM_NOW );
			int max = userData.GetHp( unitId, GETUSER_PARAM.GETUSER_PARAM_MAX );
			if( max != 0 )
			{
				rateHp = (float) now / (float) max;
			}
		}
		
		return rateHp;
	}
	
	/// <summary>
	/// HP of zero or below counts as dead.
	/// </summary>
	public static bool IsPlayerDead( int charId )
	{
		CUserData userData = dq_main.SaveData.UserData;
		int hp = userData.GetHp( charId, GETUSER_PARAM.GETUSER_PARAM_NOW );
		return ( hp <= 0 );
	}
	
	/// <summary>
	/// Converts the party slot to a character ID with GetPartyOrder before the HP check.
	/// </summary>
	public static bool IsPlayerIndexDead( int playerIndex )
	{
		CUserData userData = dq_main.SaveData.UserData;
		int charId = userData.GetPartyOrder( playerIndex );
		return IsPlayerDead( charId );
	}
		
	/// <summary>
	/// Indices below MEMBER_MAX return the party member's name. The bag slot returns the same
	/// common message as GUIUtilityString.FUKURO.
	/// </summary>
	public static string GetNameByOrder( int partyOrderIndex )
	{
		AssertPartyOrderIndexWithBag( partyOrderIndex );
		
		if( partyOrderIndex < ConstValue.MEMBER_MAX )
		{
			return user_param.GetCharacterPartyName( partyOrderIndex );
		}
		else
		{
			return MessageManager.GetCommonMsgBody( 60020, true );
		}	
	}

	public static string GetNameByUnitID( int unit_id )
	{
		CUserData userData = dq_main.SaveData.UserData;
		return userData.GetName( unit_id );
	}

	public static DQ_PERSON_STATUS_PARAM GetPersonStatusParam( int partyOrder )
	{
		AssertPartyOrderIndex( partyOrder );
		
		CUserData userData = dq_main.SaveData.UserData;
		DQ_PERSON_STATUS_PARAM param = userData.GetUnitParamOrderID( partyOrder );
		return param;
	}
	
	/// <summary>
	/// A zero max yields 0 instead of dividing by zero. For example, 3 and 4 give 0.75.
	/// </summary>
	public static float CalcRate( int now, int max )
	{
		if( max == 0 ) return 0f;
		return (float)now / (float)max;
	}
	
	/// <summary>
	/// Same rule for long values beyond int range.
	/// </summary>
	public static float CalcRate( long now, long max )
	{
		if( max == 0 ) return 0f;
		return (float)now / (float)max;
	}
	
	//----------------------------------------------
	public static void GetHpInfo( int unitId, ref int now, ref int max )
	{
		// Starts from the saved HP and max. In battle mode, the current value is replaced by the
		// live battle character's HP, found by offsetting unitId from MAN_P_00 and kept as saved
		// if none is found. The result is clamped so now never exceeds max.
		CUserData userData = dq_main.SaveData.UserData;
		now = userData.GetHp( unitId, GETUSER_PARAM.GETUSER_PARAM_NOW );
		max = userData.GetHpMax( unitId );
		if( dq_main.IsBattleMode() )
		{
			BTL_CHARA_INFO char_info = dq_battle.btlChrMan.GetCharaInfoPtrUnitId( (int) PLAYER_UNITID.MAN_P_00 + unitId );
			if( char_info != null ) {
				now = char_info.GetHp();
			}
		}
		if(now > max)now = max;
	}
	
	//----------------------------------------------
	public static void GetMpInfo( int unitId, ref int now, ref int max )
	{
		// Mirrors GetHpInfo for MP, with the same battle override and clamp.
		CUserData userData = dq_main.SaveData.UserData;
		now = userData.GetMp( unitId, GETUSER_PARAM.GETUSER_PARAM_NOW );
		max = userData.GetMpMax( unitId );
		if( dq_main.IsBattleMode() )
		{
			BTL_CHARA_INFO char_info = dq_battle.btlChrMan.GetCharaInfoPtrUnitId( (int) PLAYER_UNITID.MAN_P_00 + unitId );
			if( char_info != null ) {
				now = char_info.GetMp();
			}
		}
		if(now > max)now = max;
	}
	
	/// <summary>
	/// Valid member slots are 0..GAME_PLAYER_NUM-1.
	/// </summary>
	public static void AssertPartyOrderIndex( int partyOrderIndex )
	{
		Debug.AssertMsg( 0 <= partyOrderIndex && partyOrderIndex < ConstParam.GAME_PLAYER_NUM,
						 "invalid partyOrderIndex: {0}", partyOrderIndex );
	}
	
	/// <summary>
	/// Allows one extra slot past the members for the shared bag. If GAME_PLAYER_NUM were 4,
	/// indices 0..4 would pass.
	/// </summary>
	public static void AssertPartyOrderIndexWithBag( int partyOrderIndex )
	{
		Debug.AssertMsg( 0 <= partyOrderIndex && partyOrderIndex < ConstParam.GAME_PLAYER_NUM + 1,
						 "invalid partyOrderIndex: {0}", partyOrderIndex );
	}

	public static string GetStringSystem( GUIUtilityString eStr, int opt0 = 0, int opt1 = 0 )
	{
		string str = string.Empty;

		// Unlisted enum values fall through and return string.Empty.
		switch (eStr) {

			case GUIUtilityString.FUKURO_NO_NAKA:
				str = MessageManager.GetCommonMsgBody( 61200, true );		// ふくろの　なか
				break;

			case GUIUtilityString.FUKURO:
				str = MessageManager.GetCommonMsgBody( 60020, true );		// ふくろ
				break;
		}

		return str;
	}

	public static void UpdateCharacterStatus()
	{
		// Does nothing when no DrawTriggerManager exists. Otherwise it raises the CharStatus draw
		// trigger with zero arguments.
		if( DrawTriggerManager.Get() != null ) {
			DrawTriggerManager.Get().CallEvent( DrawTrg.Type.CharStatus, 0, 0 );
		}
	}

	/// <summary>
	/// LB座標系(NGUIを左下0,0とする座標系)へ変換
	/// CC座標系(NGUIを中央0,0とする座標系)からの変換
	/// </summary>
	public static Vector2 CCToLB( Vector2 CC )
	{
		// Half of a 640 by 960 layout. Centre (0,0) becomes (320,480), and (-320,-480) becomes
		// (0,0).
		const float HALF_W = 320f;
		const float HALF_H = 480f;
		
		return new Vector2( CC.x + HALF_W, CC.y + HALF_H );
	}
	
	//逆変換
	public static Vector2 LBToCC( Vector2 LB )
	{
		const float HALF_W = 320f;
		const float HALF_H = 480f;
		
		// Inverse of CCToLB: (320,480) becomes (0,0).
		return new Vector2( LB.x - HALF_W, LB.y - HALF_H );
	}
	
	// わかりやすいエイリアス
	public static Vector2 CCToLT( Vector2 CC )
	{
		return CCToLT( CC.x, CC.y );
	}
	
	/// <summary>
	/// LT座標系(NGUIを左上0,0とする座標系)へ変換
	/// CC座標系(NGUIを中央0,0とする座標系)からの変換
	/// </summary>
	public static Vector2 CCToLT( float CCx, float CCy )
	{
		const float HALF_W = 320f;
		const float HALF_H = 480f;
		
		// Y is flipped for a top-left origin. CC (100,200) becomes (420,280), and the top edge at
		// y 480 becomes 0.
		return new Vector2( CCx + HALF_W, HALF_H - CCy );
	}

	/// <summary>
	/// 1次元配列のジェネリックインスタンスの作成
	/// </summary>
	public static T[] DimCreate<T>( int length ) where T : new()
	{
		T[] newArray = new T[length];

		// Fills every slot with a fresh instance, so a class-type T leaves no null entries. A
		// length of 0 gives an empty array.
		for( int i=0; i < length; i++ ) {
			newArray[i] = new T();
		}

		return newArray;
	}

	public static void CopyToActionList( short[] array, ACTION_LIST_E[] actlist, int count )
	{
		// Copies the first count entries, casting each to the enum. Both arrays must hold at least
		// count items.
		for( int i = 0; i < count; i++ ) {
			actlist[i] = (ACTION_LIST_E) array[i];
		}
	}

	public static void CopyToActionList( int[] array, ACTION_LIST_E[] actlist, int count )
	{
		for( int i = 0; i < count; i++ ) {
			actlist[i] = (ACTION_LIST_E) array[i];
		}
	}
}
