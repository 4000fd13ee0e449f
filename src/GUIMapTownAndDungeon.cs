/*
 * Shows a full-screen town or dungeon map as a state machine that the caller drives once per frame
 * through OnUpdate, which returns a command at each fade step. Opening fades out, loads and
 * creates three windows, then builds the scene, places icons and cursor, and fades back in.
 * Buttons are bound by method name to OnSwitchIconVisible, OnPlus and OnMinus. Zoom toggles
 * currentStatus between UpdateSmallMap and UpdateBigMap, and the big state slides the map from the
 * slider each frame. OnClose starts a second fade sequence that tears the map down and ends with
 * GUIMapUpdateRetCmd.End. The static playerPos and playerRot fields are shared by every instance.
 */
using UnityEngine;


// トップ > ミニマップ > マップの画面
public class GUIMapTownAndDungeon : GUIMapDetailBase
{
	/// <summary>
	/// Overwritten in Start with the camera found by scene path, so an Inspector value is not kept;
	/// SetCursorTown reconfigures it to project world positions onto the town map.
	/// </summary>
	public Camera		convCamera;
    public GUIMapTownAndDungeonWindow windowControl;

    /// <summary>
    /// Added to every icon and cursor Y after scaling, e.g. a scaled Y of -62.15 becomes -24.15.
    /// </summary>
    private const float MAP_ORIGIN_OFFSET_Y = 38.0f;    //地図グラフィックの原点をずらすオフセット
    /// <summary>
    /// Multiplies slider travel in SlideMap, so slider 100 at map scale 2 moves the map by -220
    /// rather than -200.
    /// </summary>
    private const float MAP_SLIDE_CORRECT = 1.1f;       //スライドする値が小さかったので補正

	/// <summary>
	/// This field and the other scene references below stay null until InitGameObject runs in the
	/// PostCreate state, so anything that uses them must not run earlier.
	/// </summary>
	private GameObject			guiMap;
    private GameObject          guiMapWindow;
    private GameObject          mapTop;
    private GameObject          townAndDungeonMap;
    private GameObject          map;
    private GameObject          mapSprite;
    private GameObject          plusButton;
    private GameObject          minusButton;

    // 呼び出し元からデータ受け取りk
    private GUIMapWindow        pMapTopWindow;
    private FieldCloseButtonWindow      pCloseBtn;

	/// <summary>
	/// Filled by GetPlayerInfo in PostCreate. Because these fields are static, SetCursorDungeon's
	/// in-place adjustment of them is seen by every later reader and by other instances.
	/// </summary>
	private static Vector3		playerPos;		// 現在位置
	private static Vector3		playerRot;		// 向いている方向


    /// <summary>
    /// Starts at its default value until OnInit sets OpenFadeOut; OnUpdate only acts on the states
    /// it names.
    /// </summary>
    GUIMapTownAndDungeonStatus currentStatus;
    /// <summary>
    /// Map local position saved when zooming in and restored on every zoom change; OnInit resets it
    /// to zero.
    /// </summary>
    private Vector3 mapPosDefault;


    ColorChanger colorChanger = new ColorChanger();


    //=========================================================================
	// メンバ
	//=========================================================================
    public GUIMapTownAndDungeon()
	{
	}

    /// <summary>
    /// Static and passed by ref to the base map loader in PostCreate, which then has "Atlas"
    /// appended before the atlas prefab is created.
    /// </summary>
    static string textureName = string.Empty;     // ミニマップのテクスチャ名
    static string iconFileName = string.Empty;    //ミニマップデータのテキスト名


    /// <summary>
    /// Awake this instance.
    /// </summary>
	void Awake()
	{
	}

    /// <summary>
    /// Start this instance.
    /// </summary>
	void Start()
	{
		GameObject obj = GameObject.Find("/FieldNGUI/ConvMapPosCamera").gameObject;
		convCamera = obj.GetComponent<Camera>();
		colorChanger.GetType();
    }

    /// <summary>
    /// OnDestroyInner
    /// </summary>
    protected override void OnDestroyInner()
    {
        // References are released only when the leak-measuring debug flag is on; the base teardown
        // always runs.
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            convCamera = null;
            windowControl = null;
            guiMap = null;
            guiMapWindow = null;
            mapTop = null;
            townAndDungeonMap = null;
            map = null;
            mapSprite = null;
            plusButton = null;
            minusButton = null;
            pMapTopWindow = null;
            pCloseBtn = null;
            colorChanger = null;
        }

        base.OnDestroyInner();
    }

    /// <summary>
    /// トップ > ミニマップ > マップの画面 初期化
    /// </summary>
    /// <param name="mapTopWindow"></param>
    /// <param name="closeBtn"></param>
    public override void OnInit(GUIMapWindow mapTopWindow, FieldCloseButtonWindow closeBtn)
    {
        // Must be called before OnUpdate, because the Load, Create and PostCreate states
        // dereference both stored windows.
        pMapTopWindow = mapTopWindow;
        pCloseBtn = closeBtn;
        mapPosDefault = Vector3.zero;
        currentStatus = GUIMapTownAndDungeonStatus.OpenFadeOut;

    }

    /// <summary>
    /// トップ > ミニマップ > マップの画面 更新
    /// </summary>
    public override GUIMapUpdateRetCmd OnUpdate()
    {
        GUIMapUpdateRetCmd retCmd = GUIMapUpdateRetCmd.None;

        // Each call advances at most one state, so a full open takes several frames. The Wait
        // states poll until their fade or window condition holds, and retCmd stays None except at
        // the fade and end steps the caller reacts to.
        switch (currentStatus)
        {
            case GUIMapTownAndDungeonStatus.OpenFadeOut:
                mloop.GetMainScene().FadeOut(8, 0, 0, 0, true);
                retCmd = GUIMapUpdateRetCmd.OpenFadeOut;
                currentStatus = GUIMapTownAndDungeonStatus.WaitOpenFadeOut;
                break;

            case GUIMapTownAndDungeonStatus.WaitOpenFadeOut:
                if (mloop.GetMainScene().FadeCheck())
                {
                    currentStatus = GUIMapTownAndDungeonStatus.PostOpenFadeOut;
                }
                break;

            case GUIMapTownAndDungeonStatus.PostOpenFadeOut:
                retCmd = GUIMapUpdateRetCmd.PostOpenFadeOut;
                currentStatus = GUIMapTownAndDungeonStatus.Load;
                break;

            case GUIMapTownAndDungeonStatus.Load:
                // All three windows start loading in the same frame; WaitLoad then requires every
                // one to report IsLoaded.
                windowControl.Load();
                pMapTopWindow.Load();
                pCloseBtn.Load();
                currentStatus = GUIMapTownAndDungeonStatus.WaitLoad;
                break;

            case GUIMapTownAndDungeonStatus.WaitLoad:
                bool isLoad = true;
                isLoad &= windowControl.IsLoaded;
                isLoad &= pMapTopWindow.IsLoaded;
                isLoad &= pCloseBtn.IsLoaded;

                if (isLoad)
                {
                    currentStatus = GUIMapTownAndDungeonStatus.PostLoad;
                }
                break;

            case GUIMapTownAndDungeonStatus.PostLoad:
                currentStatus = GUIMapTownAndDungeonStatus.Create;
                break;

            case GUIMapTownAndDungeonStatus.Create:
                windowControl.CreateStart();
                pMapTopWindow.CreateStart();
                pCloseBtn.CreateStart();
                currentStatus = GUIMapTownAndDungeonStatus.WaitCreate;
                break;

            case GUIMapTownAndDungeonStatus.WaitCreate:
                bool isCreate = true;
                isCreate &= windowControl.IsCreateWindow;
                isCreate &= pMapTopWindow.IsCreateWindow;
                isCreate &= pCloseBtn.IsCreateWindow;

                if (isCreate)
                {
                    // Runs once, only after all three windows exist.
                    pCloseBtn.MoveWindow(true);
                    currentStatus = GUIMapTownAndDungeonStatus.PostCreate;
                }
                break;

            case GUIMapTownAndDungeonStatus.PostCreate:
                // InitGameObject has to come first because SetButtonInvoke and the icon and atlas
                // steps use the objects it finds.
                InitGameObject();
                SetButtonInvoke();

                // The player position is read before the navi data, because ReadNaviInfo and
                // SetDungeonIconPos both take playerPos.
                GetPlayerInfo(out playerPos, out playerRot);

                //マップデータをipx配信から受け取ったらそれから読み込む
                guidmap.GetLoadFileName(ref textureName, ref iconFileName, ref guidmap.pGuidMapInfo);
                guidmap.InitGuidMapReadBg(iconFileName);

                if (guidmap.GetDQMapMode == DQMAP.DQMAP_DUNGEON)
                {
                    string naviTexName = string.Empty;

                    guidmap.ReadNaviInfo(iconFileName, playerPos, ref textureName, ref naviTexName);
                    guiMap.GetComponent<GUIMap>().FieldOff();
                    // Dungeon icons are placed before SetMapDrawItem runs SetCursorDungeon, so
                    // they use playerPos before SetActiveHosei adjusts it.
                    SetDungeonIconPos();
                }

                if (guidmap.GetDQMapMode == DQMAP.DQMAP_TOWN)
                {
                    guidmap.ReadTownInfo(iconFileName);

                    guiMap.GetComponent<GUIMap>().FieldOff();
                    SetTownIconPos();
                }
                //マップのタイトル文字を変更
                guidmap.ReadTitleInfo();
                ChangeMapTitle();
                //マップテクスチャを変更
                textureName += "Atlas";
                // the atlas is loaded as the sub menus' prefabs are, and made once it is in
                NGUIResource.Instance.Load(NGUIResource.LoadType.AssetBundle, NGUIResource.ReplacePath(textureName));
                currentStatus = GUIMapTownAndDungeonStatus.WaitAtlas;
                break;

            case GUIMapTownAndDungeonStatus.WaitAtlas:
                if (!NGUIResource.Instance.IsLoaded(NGUIResource.ReplacePath(textureName))) break;
                // For example, a texture name "abc" becomes the prefab name "abcAtlas", which is
                // created under map and assigned to the map sprite.
                ChangeAtlas(textureName);

                SetMapDrawItem();

                currentStatus = GUIMapTownAndDungeonStatus.OpenFadeIn;
                break;

            case GUIMapTownAndDungeonStatus.OpenFadeIn:
                mloop.GetMainScene().FadeIn(8);
                currentStatus = GUIMapTownAndDungeonStatus.WaitOpenFadeIn;
                break;

            case GUIMapTownAndDungeonStatus.WaitOpenFadeIn:
                if (mloop.GetMainScene().FadeCheck())
                {
                    currentStatus = GUIMapTownAndDungeonStatus.PostOpenFadeIn;
                }
                break;

            case GUIMapTownAndDungeonStatus.PostOpenFadeIn:

                // UpdateSmallMap is the idle shown state; only zoom changes or OnClose move on
                // from it.
                currentStatus = GUIMapTownAndDungeonStatus.UpdateSmallMap;
                break;

            case GUIMapTownAndDungeonStatus.UpdateSmallMap:
                break;

            case GUIMapTownAndDungeonStatus.UpdateBigMap:
                // In the big state the map follows the slider every frame, until OnMinus or
                // OnClose changes the state.
                SlideMap();
                break;

            case GUIMapTownAndDungeonStatus.CloseFadeOut:
                mloop.GetMainScene().FadeOut(8, 0, 0, 0, true);
                retCmd = GUIMapUpdateRetCmd.CloseFadeOut;
                currentStatus = GUIMapTownAndDungeonStatus.WaitCloseFadeOut;
                break;

            case GUIMapTownAndDungeonStatus.WaitCloseFadeOut:
                if (mloop.GetMainScene().FadeCheck())
                {
                    currentStatus = GUIMapTownAndDungeonStatus.PostCloseFadeOut;
                }
                break;

            case GUIMapTownAndDungeonStatus.PostCloseFadeOut:
                // Runs while the screen is fully faded, so the background and windows vanish
                // unseen before CloseFadeIn.
                ResetMapDrawItem();
                retCmd = GUIMapUpdateRetCmd.PostCloseFadeOut;
                currentStatus = GUIMapTownAndDungeonStatus.CloseFadeIn;

                break;

            case GUIMapTownAndDungeonStatus.CloseFadeIn:
                mloop.GetMainScene().FadeIn(8);
                currentStatus = GUIMapTownAndDungeonStatus.WaitCloseFadeIn;
                break;

            case GUIMapTownAndDungeonStatus.WaitCloseFadeIn:
                if (mloop.GetMainScene().FadeCheck())
                {
                    currentStatus = GUIMapTownAndDungeonStatus.PostCloseFadeIn;
                }
                break;

            case GUIMapTownAndDungeonStatus.PostCloseFadeIn:
                retCmd = GUIMapUpdateRetCmd.End;
                // After End the state is None, which falls to default, so further OnUpdate calls
                // do nothing and return None.
                currentStatus = GUIMapTownAndDungeonStatus.None;
                break;

            default:
                break;
        }

        // Runs on every call, whatever the state.
        FadeTweenColor.CheckNonUsedObject();
        return retCmd;
    }

    /// <summary>
    /// IsThereCloseButton
    /// </summary>
    /// <returns></returns>
    public override bool IsThereCloseButton()
    {
        bool ret = false;

        // True only while the map is shown at either zoom, so no close button is offered during
        // fades, loading or teardown.
        if (currentStatus == GUIMapTownAndDungeonStatus.UpdateSmallMap ||
            currentStatus == GUIMapTownAndDungeonStatus.UpdateBigMap)
        {
            ret = true;
        }

        return ret;

    }

    /// <summary>
    /// OnClose
    /// </summary>
    public override void OnClose()
    {
        GameObject mapObj = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject m = mapObj.transform.FindChild("map").gameObject;
        GameObject iconObj = m.transform.FindChild("icon").gameObject;
        // Uses the same cursor choice as SetCursorTown: icon_cursor when Interior is 0, otherwise
        // icon_star.
        string CursorStr = (guidmap.GetTownMapInfo.Interior == 0) ? "icon_cursor" : "icon_star";
        GameObject cursor = iconObj.transform.FindChild(CursorStr).gameObject;
        string childStr = (guidmap.GetTownMapInfo.Interior == 0) ? "map_cursor" : "map_star";
        GameObject child = cursor.transform.FindChild(childStr).gameObject;

        TweenColor tweenColor = child.GetComponent<TweenColor>();
        // Stops the cursor's color tween before the close fades begin, then OnUpdate takes over
        // from CloseFadeOut.
        tweenColor.enabled = false;

        currentStatus = GUIMapTownAndDungeonStatus.CloseFadeOut;
    }

    /// <summary>
    /// OnSwitchIconVisible
    /// </summary>
    public override void OnSwitchIconVisible()
    {
        GameObject mapObj = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject m = mapObj.transform.FindChild("map").gameObject;
        GameObject iconObj = m.transform.FindChild("icon").gameObject;

        // Flips the whole icon root, so the markers and the player cursor hide or show together.
        iconObj.SetActive(!iconObj.activeInHierarchy);

        GameObject labelObj = mapTop.transform.FindChild("btn_02").gameObject;
        GameObject labelChildObj = labelObj.transform.FindChild("Label").gameObject;
        UILabel labelChild = labelChildObj.GetComponent<UILabel>();

        int mappIconText = 61100;
        int hideIconText = 61101;
        string strMappIconText = MessageManager.GetCommonMsgBody(mappIconText, true);
        string strhideIconText = MessageManager.GetCommonMsgBody(hideIconText, true);

        // The next label is chosen by comparing the displayed text with the message for 61100, so
        // the label alternates in step with the icon root only while that text is unchanged
        // elsewhere.
        if (labelChild.text == strMappIconText)
        {
            labelChild.messageId = hideIconText;
            labelChild.text = strhideIconText;
        }
        else
        {
            labelChild.messageId = mappIconText;
            labelChild.text = strMappIconText;
        }
    }

    // 拡大
    public void OnPlus()
    {
        // Zooming in is ignored when already big; OnMinus is likewise ignored when already small.
        if (currentStatus == GUIMapTownAndDungeonStatus.UpdateBigMap)
        {
            return;
        }

        OnPlusMinus();
    }

    // 縮小
    public void OnMinus()
    {
        if (currentStatus == GUIMapTownAndDungeonStatus.UpdateSmallMap)
        {
            return;
        }

        OnPlusMinus();
    }

    // 拡大/縮小共通処理
    public override void OnPlusMinus()
    {
        // ScaleMap and SetSlideBar read currentStatus before the toggle below, so their "small"
        // branch means zooming in; swapping this order would reverse both.
        ScaleMap();

        SetSlideBar();

        // Only swaps between the two given states. Any other state, such as a fade in progress, is
        // left unchanged, while the scale and slider tweens above still run.
        ToggleCurrentStatus(GUIMapTownAndDungeonStatus.UpdateSmallMap, GUIMapTownAndDungeonStatus.UpdateBigMap);
    }


    /// <summary>
    /// SetButtonInvoke
    /// </summary>
    private void SetButtonInvoke()
    {
        // Methods are bound by name string, so renaming OnSwitchIconVisible, OnPlus or OnMinus
        // needs the same change here.
        SetButtonInvoke(mapTop, "btn_02", this, "OnSwitchIconVisible");
        SetButtonInvoke(mapTop, "btn_Plus", this, "OnPlus");
        SetButtonInvoke(mapTop, "btn_Minus", this, "OnMinus");
    }

    /// <summary>
    /// SetButtonInvoke
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="buttonName"></param>
    /// <param name="instance"></param>
    /// <param name="funcName"></param>
    private void SetButtonInvoke(GameObject obj, string buttonName, MonoBehaviour instance, string funcName)
    {
        // Assumes the named child exists and has a UIButtonInvoke component; otherwise this
        // throws.
        GameObject button = obj.transform.FindChild(buttonName).gameObject;
        UIButtonInvoke invoke = (UIButtonInvoke)button.GetComponent("UIButtonInvoke");
        invoke.scriptWithMethodToInvoke = instance;
        invoke.methodToInvoke = funcName;
    }

	private void SetMapDrawItem()
    {
        // Only one branch matches a given map mode. Any other mode leaves the cursor where it is.
        if (guidmap.GetDQMapMode == DQMAP.DQMAP_DUNGEON)
        {
           SetCursorDungeon();
        }

        if (guidmap.GetDQMapMode == DQMAP.DQMAP_TOWN)
        {
            SetCursorTown();
        }

        plusButton.SetActive(true);
        minusButton.SetActive(true);

        // The btn_04blue button on the map top is hidden on this screen.
        GameObject mapLegEnd = mapTop.gameObject.transform.FindChild("btn_04blue").gameObject;
        mapLegEnd.SetActive(false);

        BackGroundUI.DispStart(true, "NGUI/Texture/BackGround/outside_screen");
        BackGroundUI.Instance.SetSolidColor(Color.black);

        Vector3 pos = pCloseBtn.transform.localPosition;
        // Moves the close button to z = -10, in front of the map and the background.
        pos.z = -10f;
        pCloseBtn.transform.localPosition = pos;
    }

    /// <summary>
    /// ResetMapDrawItem
    /// </summary>
    public void ResetMapDrawItem()
    {
        BackGroundUI.DispEnd();
        guiMap.GetComponent<GUIMap>().DestroyMapTopWindow();
        windowControl.DestroyImmediateWindow();
        NGUIResource.Instance.Unload(NGUIResource.ReplacePath(textureName));
    }


    /// <summary>
    /// プレイヤー情報取得
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="rot"></param>
    private void GetPlayerInfo(out Vector3 pos, out Vector3 rot)
    {
        // Returns the player's current position and rotation as the controlled character reports
        // them.
        CCharacter2	csP	= mloop.GetMainScene().GetControlChara();

        // デバッグ  プレイヤーが存在しない場合はそのまま終了
        Debug.AssertMsg((bool)csP, "player not exist!");

        pos = csP.GetPosition();
        rot = csP.GetRotation();
    }

    /// <summary>
    /// SetCursorTown
    /// </summary>
    private void SetCursorTown()
    {
        GameObject mapObj = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject m = mapObj.transform.FindChild("map").gameObject;
        GameObject iconObj = m.transform.FindChild("icon").gameObject;
        string str = (guidmap.GetTownMapInfo.Interior == 0) ? "icon_cursor" : "icon_star";
        GameObject cursor = iconObj.transform.FindChild(str).gameObject;
        Vector3 v1;
        // The town camera target and eye positions from the map info are each scaled by 20 before
        // the projection camera uses them.
        mg_calc.mgVu0ScaleVector(out v1, guidmap.GetTownMapInfo.TownCamRef, 20.0f);
        Vector3 v2;
        mg_calc.mgVu0ScaleVector(out v2, guidmap.GetTownMapInfo.TownCamPos, 20.0f);

        //カメラパラメーターを取得して調整
        convCamera.fieldOfView = guidmap.GetTownMapInfo.TownDebugFov;
        convCamera.nearClipPlane = 1.0f;
        convCamera.farClipPlane = 5000.0f;
        // A fixed 4:3 aspect makes the projection independent of the device's real aspect ratio.
        convCamera.aspect = 1.3333334f;

        //ゲーム座標からカメラでスクリーン座標に変換
        convCamera.transform.position = v2;
        convCamera.transform.LookAt(v1);

        // Indoors the town info's interior position replaces the player's, and the star icon is
        // used instead of the cursor.
        Vector3 pPos = (guidmap.GetTownMapInfo.Interior == 0) ? playerPos : guidmap.InteriorPos;
        Vector3 s = convCamera.WorldToScreenPoint(pPos);  //座標変換

        //指定したカメラビュー内に入るスクリーン座標に変換
        s.x -= Screen.width * 0.5f;
        // Screen coordinates are recentred on the middle. For example, on 1280x720 a point (800,
        // 400) becomes (160, 40).
        s.y -= Screen.height * 0.5f;

        //縦横反転調整と拡大縮小調整
        s.x = -s.x;
        // Continuing the example, x is flipped to -160 and scaled by 640/1280 to -80, and y
        // becomes 40 × 510/720 ≈ 28.3 and then 66.3 after the origin offset.
        s.x *= (640.0f / Screen.width);
        s.y *= (510.0f / Screen.height);
        s.y += MAP_ORIGIN_OFFSET_Y;

        // Keeps the cursor's existing depth so that only X and Y come from the projection.
        s.z = cursor.transform.position.z;
        cursor.transform.position = s;

        float angle = 0.0f;
        if (guidmap.GetTownMapInfo.Interior == 0)
        {
            // Indoors the angle stays 0. Outdoors the sum of the three angles is converted with
            // R2D and 180 is subtracted, e.g. a sum of π/2 gives -90 degrees.
            angle = (playerRot.y + guidmap.GetTownMapInfo.MapNorthRot + guidmap.GetTownMapInfo.TownDbgRot.y) * Conversion.R2D - 180.0f;
        }
        cursor.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);
    }

    /// <summary>
    /// SetCursorDungeon
    /// </summary>
    private void SetCursorDungeon()
    {
        GameObject mapObj = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject m = mapObj.transform.FindChild("map").gameObject;
        GameObject iconObj = m.transform.FindChild("icon").gameObject;
        string str = "icon_cursor";
        GameObject cursor = iconObj.transform.FindChild(str).gameObject;
        // Finds the dungeon map section that contains the player.
        DNGMAP_BASEINFO dBaseInfo = guidmap.GetNowActiveDngBaseInfo(playerPos);

        // With no section found, the cursor is left where it was and the static player fields are
        // not adjusted.
        if (!(bool)dBaseInfo)
            return;
        // Changes the static playerPos and playerRot through ref, so every later reader sees the
        // adjusted values.
        guidmap.SetActiveHosei(ref playerPos, ref playerRot);
        Vector3 pos = Vector3.zero;      //カーソル位置計算用一時パラメーター
        //ゲーム内の現在位置を、マップ画像サイズにスケーリングする
        pos.x = (playerPos.x - dBaseInfo.center_offset[0]) * dBaseInfo.scale[0];
        pos.y = (playerPos.z - dBaseInfo.center_offset[1]) * dBaseInfo.scale[1];

        // サイズが大きくなるので、調整
        //座標系をテクスチャの原点に合わせたあと⇒画面サイズx画像サイズ変換調整
        float px = pos.x;
        pos.x = pos.x * Conversion.cosf(guidmap.DngCurRotOffset) - pos.y * Conversion.sinf(guidmap.DngCurRotOffset);
        pos.y = px * Conversion.sinf(guidmap.DngCurRotOffset) + pos.y * Conversion.cosf(guidmap.DngCurRotOffset);
        // The Y axis is negated after the rotation step, and the origin offset is added before the
        // screen scaling, unlike the town icons where it comes after.
        pos.y = -pos.y;

        pos.y += MAP_ORIGIN_OFFSET_Y;

        // Map pixels are converted to screen units at 640/512 horizontally and 510/512 vertically.
        pos.x *= (640.0f / 512.0f);
        pos.y *= (510.0f / 512.0f);

        pos.z = cursor.transform.position.z;
        cursor.transform.position = pos;

        // The cursor faces the player's rotation plus the section rotation offset, converted to
        // degrees and turned by -180.
        float angle = (playerRot.y + guidmap.DngCurRotOffset) * Conversion.R2D - 180.0f;
        cursor.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);
    }

    /// <summary>
    /// スモール/ビック マップ画像拡大縮小
    /// </summary>
    private void ScaleMap()
    {
        GameObject mapObj = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject m = mapObj.transform.FindChild("map").gameObject;
        TweenScale tweenScale = m.GetComponent<TweenScale>();
        // Input is blocked while the scale tween plays, so a second zoom cannot start mid-tween.
        tweenScale.blockInputOnPlay = TweenScale.BlockInputOnPlay.All;

        if (currentStatus == GUIMapTownAndDungeonStatus.UpdateSmallMap)
        {
            //縮小する前マップ位置を保存
            mapPosDefault = m.transform.localPosition;
            tweenScale.Play(true);
        }
        else if (currentStatus == GUIMapTownAndDungeonStatus.UpdateBigMap)
        {
            tweenScale.Play(false);
        }

        // Runs for both directions: zooming in leaves the map where it was, and zooming out snaps
        // it back to the saved position.
        m.transform.localPosition = mapPosDefault;
    }

    /// <summary>
    /// SetSlideBar
    /// </summary>
    private void SetSlideBar()
    {
        GameObject slideBarObj = mapTop.transform.FindChild("slide_bar").gameObject;
        TweenPosition tweenPosition = slideBarObj.GetComponent<TweenPosition>();

        if (currentStatus == GUIMapTownAndDungeonStatus.UpdateSmallMap)
        {
            GUIScaleMapSlider slider = slideBarObj.GetComponent<GUIScaleMapSlider>();
            // Re-centers the slider whenever the map grows, so that sliding starts from the
            // default.
            slider.InitSlidePos();
            tweenPosition.Play(true);
        }
        else if (currentStatus == GUIMapTownAndDungeonStatus.UpdateBigMap)
        {
            tweenPosition.Play(false);
        }
    }

    /// <summary>
    /// SlideMap
    /// </summary>
    private void SlideMap()
    {
        GameObject slideBarObj = mapTop.transform.FindChild("slide_bar").gameObject;
        GUIScaleMapSlider slider = slideBarObj.GetComponent<GUIScaleMapSlider>();

        GameObject mapObj = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject town_map = mapObj.gameObject.transform.FindChild("map").gameObject;
        Vector3 defPos = town_map.transform.localPosition;

        float mapScale = town_map.transform.localScale.x;
        float slidePos = slider.GetSlidePos();

        // Only X follows the slider, scaled by the current map scale and the correction factor and
        // inverted in sign; Y and Z are kept.
        Vector3 pos = new Vector3((-1 * slidePos) * mapScale * MAP_SLIDE_CORRECT, defPos.y, defPos.z);
        town_map.transform.localPosition = pos;
    }

    /// <summary>
    /// 現在の状態を指定のものに切り替える
    /// </summary>
    /// <param name="toggle"></param>
    private void ToggleCurrentStatus(GUIMapTownAndDungeonStatus toggle_a, GUIMapTownAndDungeonStatus toggle_b)
    {
        if (currentStatus == toggle_a)
        {
            currentStatus = toggle_b;
        }
        else if (currentStatus == toggle_b)
        {
            currentStatus = toggle_a;
        }
    }


    /// <summary>
    /// InitGameObject
    /// </summary>
    private void InitGameObject()
    {
        // Expects this object's parent to hold GUIMapWindow/Map_Top(Clone), and windowControl to
        // hold T&D_Map(Clone)/map/Sprite_map; a missing child makes the lookup throw.
        guiMap = base.gameObject.transform.parent.gameObject;
        guiMapWindow = guiMap.transform.FindChild("GUIMapWindow").gameObject;
        mapTop = guiMapWindow.transform.FindChild("Map_Top(Clone)").gameObject;
        plusButton = mapTop.gameObject.transform.FindChild("btn_Plus").gameObject;
        minusButton = mapTop.gameObject.transform.FindChild("btn_Minus").gameObject;

        townAndDungeonMap = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        map = townAndDungeonMap.transform.FindChild("map").gameObject;
        mapSprite = map.transform.FindChild("Sprite_map").gameObject;
    }

    /// <summary>
    /// ChangeMapTitle
    /// </summary>
    private void ChangeMapTitle()
	{
        // Town and dungeon modes play different title tweens but pass the same DisplayName field.
        if (guidmap.GetDQMapMode == DQMAP.DQMAP_DUNGEON)
        {
            windowControl.SetDungeonMapTitle(guidmap.DngTitleInfo.DisplayName);
        }

        if (guidmap.GetDQMapMode == DQMAP.DQMAP_TOWN)
        {
            windowControl.SetTownMapTitle(guidmap.DngTitleInfo.DisplayName);
        }
	}

    /// <summary>
    /// ChangeAtlas
    /// </summary>
    /// <param name="textureName"></param>
    private void ChangeAtlas(string textureName)
    {
        // The atlas prefab is created as a child of map under the name built in PostCreate, and
        // its UIAtlas is put on the map sprite.
        GameObject atlasObj = GUIUtility.CreatePrefabUI(map, textureName, null, true);
        UIAtlas atlas = atlasObj.GetComponent<UIAtlas>();

        mapSprite.GetComponent<UISlicedSprite>().atlas = atlas;
    }

    /// <summary>
    /// SetTownIconPos
    /// </summary>
    private void SetTownIconPos()
    {
        GameObject mapObj = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject m = mapObj.transform.FindChild("map").gameObject;
        GameObject iconObj = m.transform.FindChild("icon").gameObject;

        // Each town mark is drawn as a copy of an icon template from the icon root, looked up by
        // the navi entry for the mark's id.
        for (int i = 0; i < guidmap.GetTownMarkNum; ++i)
        {
            TOWN_MARK_INFO tMInfo = guidmap.GetTownMarkInfo(i);
            TOWN_NAVI_MARKINFO tNInfo = guidmap.GetTownNaviMarkInfo(tMInfo.id);

            GameObject prefab = iconObj.transform.FindChild(tNInfo.name).gameObject;
            GameObject child = NGUITools.AddChild(iconObj, prefab, false);

            Vector3 pos = prefab.transform.localPosition;
            // Icons are centred on their texture, e.g. xy (100, 50) with size (20, 10) gives x =
            // 110 × 1.25 = 137.5 and y = -55 × 1.13 + 38 ≈ -24.2.
            pos.x = tMInfo.xy[0] + 0.5f * tNInfo.tex[2];
            pos.x *= (640.0f / 512.0f);		//画面サイズ/MAP_IMAGE_Size
            pos.y = -(tMInfo.xy[1] + 0.5f * tNInfo.tex[3]);
            pos.y *= 1.13f;		//画面サイズ/MAP_IMAGE_Size
            pos.y += MAP_ORIGIN_OFFSET_Y;
            child.transform.localPosition = pos;

            Vector3 scale = child.transform.localScale;
            // Each copy is made 1.2 times the template's size.
            scale.x *= 1.2f;	//テクスチャのサイズが変わるが、シーン調整の兼ね合いで拡大して対応
            scale.y *= 1.2f;
            child.transform.localScale = scale;
        }
    }

    /// <summary>
    /// SetDungeonIconPos
    /// </summary>
    private void SetDungeonIconPos()
    {
        GameObject mapObj = windowControl.gameObject.transform.FindChild("T&D_Map(Clone)").gameObject;
        GameObject m = mapObj.transform.FindChild("map").gameObject;
        GameObject iconObj = m.transform.FindChild("icon").gameObject;

        DNGMAP_BASEINFO dBaseInfo = guidmap.GetNowActiveDngBaseInfo(playerPos);
        if (!(bool)dBaseInfo)
            return;
        DNGMAP_BASEINFO tmpInfo = dBaseInfo;
        // Only jump entries whose texture matches the player's current section get an icon.
        for (int i = 0; i < guidmap.DngMapjumpInfoNum; ++i)
        {
            DNG_MAPJUMP_INFO dMJInfo = guidmap.GetDngMapjumpInfo(i);
            if (dMJInfo.tex_name != tmpInfo.tex_name)
                continue;

            // The cursor data is copied into a short array; indices 4 and 5 are then used as the
            // icon's width and height.
            int len = guidmap.GetLengthToDngMapjumpCursor();
            short[] tex = new short[len];
            for (int j = 0; j < tex.Length; ++j)
            {
                tex[j] = guidmap.GetDngMapjumpCursor(dMJInfo.id, j);
            }
            string curName = guidmap.GetDngMapjumpCurStr(dMJInfo.id);
            GameObject prefab = iconObj.transform.FindChild(curName).gameObject;
            GameObject child = NGUITools.AddChild(iconObj, prefab, false); ;

            Vector3 pos = prefab.transform.localPosition;
            // The position is shifted by 256 and 224 and then centred. For example, pos (300, 200)
            // with size 16 gives x = 52 × 1.25 = 65 and y = -(-16) + 38 = 54.
            pos.x = dMJInfo.pos[0] - 256 + 0.5f * tex[4];
            pos.x *= (640.0f / 512.0f);		//画面サイズ/MAP_IMAGE_Size
            pos.y = -(dMJInfo.pos[1] - 224 + 0.5f * tex[5]);
            pos.y *= (512.0f / 512.0f);     //画面サイズ/MAP_IMAGE_Size
            pos.y += MAP_ORIGIN_OFFSET_Y;
            child.transform.localPosition = pos;

            Vector3 scale = child.transform.localScale;
            scale.x *= 1.0f;
            scale.y *= 1.0f;

            child.transform.localScale = scale;
        }
    }

}

/// <summary>
/// トップ > ミニマップ > マップ画面 Windows マップ
/// </summary>
public class GUIMapTownAndDungeonWindow : GUIDelayWindow
{
    /// <summary>
    /// Both members are 0, so Tween and Child_map refer to the same index.
    /// </summary>
    private enum TAndD_MapIndex
    {
        Tween = 0,
        Child_map = 0,
    }

    /// <summary>
    /// LabelName and Tween are both 0; the title tweens are looked up at 31 and 32 in the tween
    /// list.
    /// </summary>
    private enum map_Index
    {
        LabelName = 0,
        Tween = 0,
        TweenTownTitle = 31,
        TweenDungeonTitle = 32,
    }

    //=========================================================================
    // メンバ
    //=========================================================================
    ///<summary> コンストラクタ </summary>
    public GUIMapTownAndDungeonWindow()
	{
	}

    //=====================================================================
    // 画像.テキストメッセージ
    //=====================================================================
    private PrefabChildTag child_map
    {
        get { return windowPrefabTag.prefabChildList[(int)TAndD_MapIndex.Child_map]; }
    }

    public void SetDungeonMapTitle(string title)
    {
        // The title tween is applied at once with no animation; then the label gets message 61104
        // and the title is put into its tag 0.
        child_map.tweenList[(int)map_Index.TweenDungeonTitle].PlayImmediate(true);
        SetLabelText(child_map.textList[(int)map_Index.LabelName], 61104);
        SetTagString(child_map.textList[(int)map_Index.LabelName], 0, title, true);
    }

    public void SetTownMapTitle(string title)
    {
        child_map.tweenList[(int)map_Index.TweenTownTitle].PlayImmediate(true);
        SetLabelText(child_map.textList[(int)map_Index.LabelName], 61104);
        SetTagString(child_map.textList[(int)map_Index.LabelName], 0, title, true);
    }
}
