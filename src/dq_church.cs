/*
 * Prepares the church menu. It opens the church GUI, derives working stacks from the menu command
 * stack, and background-loads the hero icon pack into the first one.
 */
using UnityEngine;

using ItemData   = CTableFormatFile.SItemData;
using TrsData    = CTableFormatFile.STrsData;
using WeaponData = CTableFormatFile.SWeaponData;
using ArmorData  = CTableFormatFile.SArmorData;
using EnemyData  = CTableFormatFile.SCharaDictionaryEnemy;

public static class dq_church {

	public class CHURCH_MENU_ARG{
		public CDQMes[]		mes = new CDQMes[8];
	}
	static mgCStack[] church_sv_stack;

	static public void StaticInit()
	{
		church_sv_stack = null;
		mc_icon_data_adr = BytePtr.Null;
	}

	static public void	ChurchMenuInit( CHURCH_MENU_ARG carg )
	{
		FieldGUIManager.Get().OpenChurch();
		mgCStack stack = new mgCStack();
		menuutil.MenuInheriteStack( (mgCStack)dq_menu.GetCmdEnvInfo().getStack(), stack );
		church_sv_stack = mg_memory.NEW_TABLE<mgCStack>(null, 6);
		menuutil.MenuInheriteStack( stack, church_sv_stack[0] );

		int dummy;
	
		/*	主人公アイコンの取得	*/
		@file.StartReadBG();
		church_sv_stack[0].Align64();
		mc_icon_data_adr = church_sv_stack[0].GetAddress();

		if( lang_func.LoadFileBG_Lang("menu/mcard2.pak",
			mc_icon_data_adr, out dummy )){
			// Reserves (size >> 4) + 1 units past the loaded data, e.g. 100 gives 7. stack[1] then
			// inherits from stack[0], so it starts beyond the icons.
			church_sv_stack[0].Alloc( ( dummy >> 4 ) + 1 );
		}
		else {
			mc_icon_data_adr = BytePtr.Null;
		}
		menuutil.MenuInheriteStack( church_sv_stack[0], church_sv_stack[1] );
	}

	/*	教会MENU利用のデータアドレス	*/
	public static BytePtr	mc_icon_data_adr;
	
	/// <summary>
	/// Returns 1 once ChurchUI no longer exists, and 0 otherwise.
	/// </summary>
	static public int ChurchMenuKey(int skey, int pkey)
	{
		if(ChurchUI.Get() == null) {
			return 1;
		}
		return(0);
	}
}
