/*
 * Keeps a single persistent MonoBehaviour that links a MessageWindowControl to its MessageWindow
 * and moves that window between its starting parent and a scene object named "MessageWindowRoot".
 * Awake registers the instance, keeps it alive across scene loads and records the window's first
 * parent. MoveWindowOnHierarchy then places the window under the root, and
 * ResetWindowPosOnHierarchy puts it back, resets the controller and hides it. The static checks go
 * through Instance, so they report false before Awake and after OnDestroy.
 */
using UnityEngine;
using TouchUI;

/// <summary>
/// メッセージウィンドウの表示管理とシーン切り替えの橋渡しを行うクラス
/// メッセージ以外のレンダリングを阻害しないよう渡り廊下に配置するため、任意にシーンを切り替える場にはなれない。
/// シーンを渡り歩くのはMessageWindowVobでの役目
/// </summary>
public class MessageWindowManager : MonoBehaviour
{
  public MessageWindowControl _controller = null;
  public MessageWindow _window = null;

  public MessageWindowControl Controller { get { return _controller; } }
  public MessageWindow WindowControl { get { return Controller.WindowControl; } }

  private static MessageWindowManager _instance = null;
  private Transform _windowInitialPosOnHierarchy = null;  //sys_prgのシーン上でのwindowのあった場所（親設定用）


  // シングルトンでアクセスする場合
  public static MessageWindowManager Instance
  {
    get { return _instance; }
    // A non-null value asserts that no instance is registered yet, so a second manager trips the
    // assertion; null clears the slot.
    private set
    {
      if (value == null)
      {
        _instance = null;
      }
      else
      {
        Debug.Assert(_instance == null);
        _instance = value;
      }
    }
  }

  ////////////////

  public static bool IsMessageWindowUsable()
  {
    // シングルトンまたはウィンドウが未設定
    if (
      (Instance == null) ||
      (Instance.Controller == null) ||
      (Instance.Controller.WindowControl == null) ||
      (!Instance.Controller.WindowControl.IsCreateWindow) ||
      (Instance.WindowControl == null) ||
      (!Instance.WindowControl.IsCreateWindow)
    )
    {
      return false;
    }

    return true;
  }

  //外から呼べないのでラッパー
  public static bool IsOpened()
  {
    if (!IsMessageWindowUsable())
    {
      return false;
    }

    // Reached only when every link from Instance to a created window exists.
    return Instance.Controller.IsOpened();
  }

  void Awake()
  {
    Debug.Assert(_controller != null);//_windowにUIRootが設定されていなかったり、prefab名が違うとここ。また、_windowの中にMessageWindowControlがアタッチされていない
    Debug.Assert(_window != null);

    UIDebug.Log("MessageWindowManager.Awake()");
    Instance = this;

    // 消えないように
    DontDestroyOnLoad(gameObject);

    // This has to happen before WindowControl is read, because that property reads the window
    // through the controller.
    _controller.WindowControl = _window;

    // Recorded so that ResetWindowPosOnHierarchy can return the window to this parent after it has
    // been moved under the root.
    _windowInitialPosOnHierarchy = _window.transform.parent;
  }

  ////////////////

  private void Start()
  {
    // When this debug flag is on, the window stays hidden and both hierarchy moves return early.
    if (DebugDefs.UI_FIELDNGUI_SCENE_OFF)
    {
      _window.gameObject.SetActive(false);
      return;
    }
  }

  void OnDestroy()
  {
    Instance = null;

    UIDebug.Log("MessageWindowManager.OnDestroy()");
  }

  ////////////////

  //ウィンドウをUIRootの下へ潜らせる
  public void MoveWindowOnHierarchy()
  {
    if (DebugDefs.UI_FIELDNGUI_SCENE_OFF)
    {
      return;
    }

    //Field/Battleシーンに構築されたUIRootを参照
    GameObject uiRootGameObject = GetRootGameObject();

    _window.gameObject.SetActive(true);

    // 親設定
    _window.transform.parent = uiRootGameObject.transform;
    // Zeroing the local position places the window at the root's origin.
    _window.transform.localPosition = Vector3.zero;
  }

  //ウィンドウを元の階層へ戻す
  public void ResetWindowPosOnHierarchy()
  {
    if (DebugDefs.UI_FIELDNGUI_SCENE_OFF)
    {
      return;
    }

    //親設定
    _window.transform.parent = _windowInitialPosOnHierarchy;

    //設定が残らないようにリセット
    Controller.Reset();
    // The window is moved out of screen and deactivated so that it does not show again until the
    // next MoveWindowOnHierarchy.
    _window.SetMessageWindowPosition(MessageWindow.GetPosFromPosition(MessageWindow.Position.OutOfScreen));
    _window.gameObject.SetActive(false);
  }

  //MessageWindowRootを取得
  public GameObject GetRootGameObject()
  {
    GameObject uiRootGameObject = GameObject.Find("MessageWindowRoot");
    Debug.Assert(uiRootGameObject != null);

    return uiRootGameObject;
  }
}
