/*
 * Runs the map screen as a state flow. Start does the field-side setup and enters Init; Init
 * pushes the interface and hands the mode and windows to mapCommon. Update forwards each command
 * mapCommon returns to ProcessRetCmd, and Term tears the map down. Create instantiates the prefab
 * and sets mode, entrance and both fade delegates before Start runs, so StartMap already sees the
 * entrance. Input locks, the main camera and a draw bit are switched around the open and close
 * fades.
 */
using UnityEngine;

public class GUIMap : StateFlowBaseTemplate<GUIMap, GUIMapStatus>, IControlPhysicalButton, IPhysicalBackButton
{
	public GUIMapCommon		mapCommon;
	public GUIMapWindow		windowControl;
	public FieldCloseButtonWindow closeBtn;
	/// <summary>
	/// Static, so SetMapMode on any instance changes the mode every GUIMap passes to mapCommon in
	/// Init.
	/// </summary>
	private static GUIMapMode	mapMode;
	public GUIMapEntrance	mapEntrance;

	public static	GUIMapMode	gMapMode;
	public static	GUIMapEntrance	gMapEntrance;

	void Awake()
	{
		// Awake runs when the prefab is instantiated, before Create sets the real entrance, so
		// None is only the default.
		mapEntrance = GUIMapEntrance.None;
	}

	// Use this for initialization
	void Start () 
	{
		StartMap();

		currentStatus = GUIMapStatus.Init;
		updateStatus = true;
	}

	protected override void OnDestroyInner()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			mapCommon = null;
			windowControl = null;
			closeBtn = null;
		}

		base.OnDestroyInner();
	}

	protected override void UpdateStatus () 
	{
		switch ( currentStatus )
		{
		case GUIMapStatus.Init:
			UICamera.PushInterface(this);
			mapCommon.OnInit(mapMode, windowControl, closeBtn);
			SetNextStatus( GUIMapStatus.Update );
			break;
		case GUIMapStatus.Update:
		{
			GUIMapUpdateRetCmd	cmd = mapCommon.OnUpdate();
			ProcessRetCmd(cmd);
			break;
		}
		case GUIMapStatus.Term:
			EndMap();
			// EndMap runs before the object is destroyed and the interface popped, restoring the
			// field GUI or the map guide first.
			NGUITools.Destroy(gameObject);
			UICamera.PopInterface(this);
			break;
		default:
			break;
		}

		ChangeNextStatus();
	}
	
	protected override void Quit()
	{
		mapCommon.CloseButton();
	}
	
	public override void CloseButton()
	{
		base.CloseButton();
	}

    public virtual void OnClickPhysicalBackButton()
    {
        // Back closes only when mapCommon reports a close button.
        if (mapCommon.IsThereCloseButton())
            CloseButton();
    }

    public virtual bool CanOpenQuitDialog() { return false; }

	//ＵＩ破棄
	public void DestroyMapTopWindow()
	{
		this.windowControl.DestroyImmediateWindow();
		this.closeBtn.DestroyImmediateWindow();
	}
	
	void ProcessRetCmd( GUIMapUpdateRetCmd cmd )
	{
		switch ( cmd )
		{
		case GUIMapUpdateRetCmd.OpenFadeOut:
			UICamera.LockInput( gameObject.name );
			// After locking input for the map, the item route unlocks Tool only for one world-map
			// drive value, and the field route unlocks ButtonPanel; both read the static
			// gMapEntrance.
			if (gMapEntrance == GUIMapEntrance.Item)
			{
				if (fldcmd_item.drive_world_map_info == GUID_SUBI.GUID_SUBI_HIKARI_KOURO)
				{
					UICamera.UnlockInput("Tool");
				}
			}
			else if (gMapEntrance == GUIMapEntrance.Field)
			{
				UICamera.UnlockInput("ButtonPanel");
			}
			break;
		case GUIMapUpdateRetCmd.PostOpenFadeOut:
			UICamera.UnlockInput( gameObject.name );
			// The field is switched off only outside dungeon and town map modes.
			if( guidmap.GetDQMapMode != DQMAP.DQMAP_DUNGEON &&
				guidmap.GetDQMapMode != DQMAP.DQMAP_TOWN ){
				this.FieldOff();
			}
			break;
		case GUIMapUpdateRetCmd.CloseFadeOut:
			UICamera.LockInput( gameObject.name );
			break;
		case GUIMapUpdateRetCmd.PostCloseFadeOut:
			UICamera.UnlockInput( gameObject.name );
			this.FieldOn();
			guidmap.ResetMapMotion();
			break;
		case GUIMapUpdateRetCmd.End:
			SetNextStatus( GUIMapStatus.Term );
			break;
		}
	}

	public void FieldOff()
	{
		if (mapEntrance == GUIMapEntrance.Field)
		{
			App.cameraManager.UnityCameraEnable( CameraID.MAIN, false );
			// Only a field entrance turns off the main camera and sets bit 4 of the main draw
			// info; FieldOn reverses both.
			dq_main.GetMainDrawInfo().SetBit( 4, true );
		}
	}
	
	public void FieldOn()
	{
		if (mapEntrance == GUIMapEntrance.Field)
		{
			App.cameraManager.UnityCameraEnable( CameraID.MAIN, true );
			dq_main.GetMainDrawInfo().SetBit( 4, false );
		}
	}

	//-------------------
	//操作フラグ、マップの起動等
	//-------------------
	private void StartMap()
	{
		// The shared mapWindowOpened flag makes a second StartMap do nothing while a map is open,
		// and EndMap skips its restore unless the flag is set, so setup and teardown pair up once.
		if (TouchGameUtility.mapWindowOpened)
		{
			return;
		}
		TouchGameUtility.mapWindowOpened = true;

		if (mapEntrance == GUIMapEntrance.Field)
		{
			FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		}
		guidmap.SetMapMotion();

		dq_ctrl.ClearNoInputTime();
	}
	
	private void EndMap()
	{
		if (!TouchGameUtility.mapWindowOpened)
		{
			return;
		}
		TouchGameUtility.mapWindowOpened = false;

		if (mapEntrance == GUIMapEntrance.Field)
		{
			FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		}
		else
		{
			guidmap.InitGuidMapEach(mloop.GetMainScene(), -1, GUID_SUBI.GUID_SUBI_NONE);
		}
	}

	public void SetMapMode( GUIMapMode	mode )
	{
		mapMode = mode;
	}

	public void SetMapEntrance( GUIMapEntrance entrance )
	{
		mapEntrance = entrance;
	}

	public static void Create( GUIMapMode mode, GUIMapEntrance entrance, GUIMapWorld.FadeFuncion openFadeOutEndFunc, GUIMapWorld.FadeFuncion closeFadeOutEndFunc )
	{
		GameObject prefab = GUIUtility.CreatePrefabUI( SubMenuPrefabs.Instance.guiMapRoot,
		                                              SubMenuPrefabs.Instance.guiMapPrefabPath );
		GUIMap	inGuiMap = prefab.GetComponent<GUIMap>();
		inGuiMap.SetMapMode( mode );
		inGuiMap.SetMapEntrance( entrance );
		inGuiMap.mapCommon.mapWorld.SetOpenFadeOutDelegate( openFadeOutEndFunc );
		inGuiMap.mapCommon.mapWorld.SetCloseFadeOutDelegate( closeFadeOutEndFunc );
	}
}
