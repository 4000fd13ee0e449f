/*
 * Drives the field status display through the shared menu parts manager. Init disables the
 * manager. Setup enables it, clears the extra layer, loads the field status and battle status
 * tables, moves the battle status control under the field status frame, shows and positions that
 * frame, and hides a fixed set of parts. Step and Draw forward to the manager each frame.
 */
using UnityEngine;

static public class field_status
{
	static public void InitFieldDrawStatus()
	{
		CMenuPartsGroupManager man = menu_base.GetMenuPartsMan();
		man.Disable();
	}
	static public void SetupFieldDrawStatus()
	{
		CMenuPartsGroupManager man = menu_base.GetMenuPartsMan();
		// Setup, Step and Draw all return early when no manager exists.
		if( man == false )return;

		man.Enable();
		man.ReleaseGroupLayer( eMPARTS_LAYER.MPTS_LAYER_EXT,
			       	eRELEASE_LAYERMODE_.RELEASE_LAYER_OVER );
		man.SetIndexEntry( menu_parts_tbl._menu_parts_fieldsts_table,
			       	(eMPARTS_LAYER.MPTS_LAYER_EXT),false,false );
		man.SetIndexEntry( menu_parts_tbl._menu_parts_btl_status,
			       	(eMPARTS_LAYER.MPTS_LAYER_EXT), false, false);
		man.ChangeParent( eMPTS_UNIQUE_ID.MUID_FRM_BTL_STATUS_CONTROL,
				eMPTS_UNIQUE_ID.MUID_FLDSTS_MAINFRAME,false );

		man.UpdateFrameRelation();
		man.SetVisibilityEx( eMPTS_UNIQUE_ID.MUID_FLDSTS_MAINFRAME, true , -1);

		int[] num = new int[]{1000, 1001, 1002, 1003, 1004, 100099, 1031, -1};
		menu_parts_utl.MenuPartsVisibilityFlag(num,false);


		int spc = (int)dq_menuwin.SetChrStatusWindow();
		// X is 482 minus the value SetChrStatusWindow returns, and Y sits 152 pixels above the
		// screen bottom. For example, a height of 720 gives Y = 568.
		man.SetPos(eMPTS_UNIQUE_ID.MUID_FLDSTS_MAINFRAME,482-spc,mglib.mgGetDrawManager().GetScreenHeight()-20 -132);


	}

	static public void StepFieldDrawStatus()
	{
		CMenuPartsGroupManager man = menu_base.GetMenuPartsMan();
		if( man == false )return;
		man.Step();
	}
	static public void DrawFieldDrawStatus()
	{
		CMenuPartsGroupManager man = menu_base.GetMenuPartsMan();
		if( man == false )return;
		man.Draw();
	}
}
