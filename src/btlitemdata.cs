/// <summary>
/// Loads the battle weapon-item file and answers battle queries for each item from it.
/// LoadBtlItemFileBin must run first: it creates weapon_file_bin in every case and, when the buffer
/// is valid and the file loads, parses it from wep_data_buff. Each getter maps an item number to a
/// battle item id through itemdata.GetBtlItemNo and fetches that record with a bounds check. It
/// then returns a raw field or uses the field as an index into a defbtlitem_param table. With no
/// record it returns a neutral default such as 0, 1 or -1.
/// </summary>
public static class btlitemdata
{
	static public WEAPON_ITEM_FILEBIN weapon_file_bin = null;
	static public BytePtr wep_data_buff = BytePtr.Null;

	static public void LoadBtlItemFileBin(FileBytePtr read_buff)
	{
		weapon_file_bin = new WEAPON_ITEM_FILEBIN();

		// weapon_file_bin is created before this check, so with an invalid buffer it exists but
		// stays unloaded.
		if (!read_buff) return;

		int file_size;
		if(file.LoadFile2( "btlitem5.bin" , ref read_buff , out file_size ) ){
			wep_data_buff = (BytePtr)read_buff;

			weapon_file_bin.Load( ref wep_data_buff );
		}
	}

	/// <summary>
	/// 戦闘に影響するアイテム情報を取得
	/// </summary>
	static WEAPON_LIST_INFO GetWeaponItemListInfo(int id)
	{
		// Returns null when the file object is missing or the id is outside 0 to num-1, e.g. for
		// any negative id.
		if( weapon_file_bin == false ){ return null; }
		if( id < 0 || weapon_file_bin.num <= id ){ return null; }
		return weapon_file_bin.data[id];
	}

	/// <summary>
	/// アイテムの魔王ダメージ補正
	/// </summary>
	public static int getItemDamageHosei(int item_no,ITEM_DMGHOSEI_INFO arginf)
	{
		// arginf is reset first, so a caller sees type NONE and bit 0 whenever 0 is returned.
		arginf.type = defbtlitem_param.WEPITEM_HOSEITYPE_.WEPITEM_HOSEITYPE_NONE;
		arginf.bit = 0;
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		if( listinf == false ){ return 0; }
		
		arginf.type = (defbtlitem_param.WEPITEM_HOSEITYPE_)listinf.hosei_type;
		arginf.bit = (uint)listinf.damage_bit;
		arginf.value_i = listinf.hosei_val;
		int tmp_val = arginf.value_i;
		// value_f is value_i divided by 255; e.g. 128 gives about 0.502.
		arginf.value_f = tmp_val / 255.0f;
		return 1;
	}
	
	/// <summary>
	/// アイテムの固定ダメージ
	/// </summary>
	public static int getItemDamageFix(int item_no)
	{
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		if( listinf == false ){ return 0; }
		return listinf.dm_fix;
	}
	
	/// <summary>
	/// アイテムのダメージ量（攻撃力の何パーセント）
	/// </summary>
	public static defbtlitem_param.WEPITEM_DMGRYOU_ getItemDamageRyou(int item_no)
	{
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		if( listinf == false ){ return defbtlitem_param.WEPITEM_DMGRYOU_.WEPITEM_DMGRYOU_NONE; }
		return (defbtlitem_param.WEPITEM_DMGRYOU_)listinf.dm_ryou;
	}
	
	/// <summary>
	/// アイテムの射程距離
	/// </summary>
	public static int getItemBattleRange(int item_no)
	{
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		if( listinf == false ){ return 0; }
		return listinf.muchi;
	}
	
	/// <summary>
	/// アイテムのダメージ還し
	/// </summary>
	public static float getItemDamageReturn(int item_no)
	{
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		if( listinf == false ){ return 0.0f; }
		// dm_return is an index into a rate table, not the rate itself, and the getters below
		// follow the same pattern.
		return defbtlitem_param.btlitem_dmg_return_value[listinf.dm_return];
	}
	
	public static float getItemMikawashiRate(int item_no)
	{
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		if( listinf == false ){ return 0.0f; }
		return defbtlitem_param.btlitem_mikawashi_rate[listinf.mikawashi];
	}
	
	
	public static int getItemAttackNum(int item_no)
	{
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		// With no record the default is a single attack rather than 0.
		if( listinf == false ){ return 1; }
		return defbtlitem_param.btlitem_attack_num[listinf.fukusuukai];
	}

	public static float getItemMahokantaRate(int item_no)
	{
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		if( listinf == false ){ return 0.0f; }
		return defbtlitem_param.btlitem_mahokanta_rate[listinf.mahokanta];
	}
	
	public static float getItemMahokiteRate(int item_no)
	{
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		if( listinf == false ){ return 0.0f; }
		return defbtlitem_param.btlitem_mahokite_rate[listinf.mahokite];
	}
	
	public static float getItemMitoreruRate(int item_no)
	{
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		if( listinf == false ){ return 0.0f; }
		return defbtlitem_param.btlitem_mitoreru_rate[listinf.mitoreru];
	}

	public static float getItemMissRate(int item_no)
	{
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		if( listinf == false ){ return 0.0f; }
		return defbtlitem_param.btlitem_action_miss_rate[listinf.miss];
	}
	
	public static float getItemKaishinRateUp(int item_no)
	{
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		// Unlike the other rate getters, the default with no record here is 1.0 rather than 0.0.
		if( listinf == false ){ return 1.0f; }
		return defbtlitem_param.btlitem_kaishin_uprate[listinf.kaishin_up];	
	}
	
	/// <summary>
	/// ターン終了時HP加算
	/// </summary>
	public static int getItemRoundAfterHP(int item_no)
	{
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		if( listinf == false ){ return 0; }
		return defbtlitem_param.btlitem_dmg_round_after_hp[listinf.round_fin_hp_add];
	}

	/// <summary>
	/// パラメータ　アクション交代効果
	/// </summary>
	public static bool getItemSkipturn(int item_no, ITEM_SKIPTURN_INFO arginf)
	{
		// Cleared first, so a false result from a missing record leaves rate 0 and effect id 0.
		arginf.rate = 0.0f;
		arginf.action_subeffect_id = 0;
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		if( listinf == false ){ return false; }
		
		arginf.rate = defbtlitem_param.btlitem_skipturn_rate[listinf.skipturn_rate];
		arginf.action_subeffect_id = listinf.skipturn_effect;
		// True only when both the rate and the effect id are positive.
		if( arginf.rate > 0.0f && arginf.action_subeffect_id > 0 ){ return true; }
		return false;
	}

	/// <summary>
	/// モンスター斬りアイテム(呪文系で防御力を変更するもの)
	/// </summary>
	public static int getItemSpellDefence(int item_no,int spell_kind)
	{
		WEAPON_LIST_INFO listinf = GetWeaponItemListInfo( itemdata.GetBtlItemNo( item_no ) );
		if( listinf == false ){ return -1; }
		// Each element of chg_spell_defence holds eight 4-bit fields; the low three bits are kept
		// and 1 is subtracted. E.g. spell_kind 10 reads element 1 shifted by 8: a field of 3 gives
		// 2, and a field of 0 gives -1, the same result as no record.
		return ((listinf.chg_spell_defence[(spell_kind/8)] >> ((spell_kind % 8) * 4)) & 7 ) - 1 ;
	}
}
