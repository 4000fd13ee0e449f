/*
 * Loads, shows and tears down the notes screen as a status machine that the caller steps by
 * calling Update each frame. Begin locks UI input and starts the asset-bundle load. The lock is
 * released once the prefab has been created and MorryMemo's menu has started. When MorryMemo
 * reports exit, input is locked again while the object is destroyed and the bundle unloaded, and
 * then unlocked. From then on Update returns 1.
 */
using UnityEngine;

// モリーのメモ機能一式
public class MorryMemoLoop {
    [HideInInspector]
    protected MorryMemoLoopStatus currentStatus;
    [HideInInspector]
    protected MorryMemoLoopStatus oldStatus;
    [HideInInspector]
    protected MorryMemoLoopStatus nextStatus;
    /// <summary>
    /// Never assigned, so it keeps the enum's default value. That value stands for "no pending
    /// transition" in SetNextStatus and ChangeNextStatus.
    /// </summary>
    protected readonly MorryMemoLoopStatus noneStatus;

    private GameObject createObject;
    private bool isCallLoad;

    public MorryMemoLoop() {
        createObject = null;
        isCallLoad = false;
    }

    ~MorryMemoLoop() {
    }

    public void Begin() {
        UICamera.LockInput("MorryMemoLoop");
        Load();
        oldStatus = MorryMemoLoopStatus.LoadAssetBundle;
        // Skips the LoadAssetBundle step, because Load has just been called.
        currentStatus = MorryMemoLoopStatus.WaitLoadAssetBundle;
    }

    protected void SetNextStatus(MorryMemoLoopStatus next) {
        // Logs a warning when a pending transition is overwritten before ChangeNextStatus applies
        // it.
        if (nextStatus.Equals(noneStatus) == false) {
            Debug.LogWarning(string.Format("override Next Status: {0} {1}", nextStatus.ToString(), next.ToString()));
        }
        nextStatus = next;
    }

    protected void ChangeNextStatus() {
        if (nextStatus.Equals(noneStatus) == false) {
            oldStatus = currentStatus;
            currentStatus = nextStatus;
            nextStatus = noneStatus;
        }
    }

    public void Load() {
        if (!Application.isPlaying) {
            return;
        }
        // If the bundle was already loaded by someone else, isCallLoad stays false, so Unload will
        // not unload a bundle this object did not load.
        if (isCallLoad) {
            return;
        }
        string filePath = GetFilePath();
        if (string.IsNullOrEmpty(filePath)) {
            return;
        }
        if (NGUIResource.Instance.IsLoaded(filePath)) {
            return;
        }
        NGUIResource.Instance.Load(NGUIResource.LoadType.AssetBundle, filePath);
        isCallLoad = true;
    }

    public void Unload() {
        if (!Application.isPlaying) {
            return;
        }
        if (!isCallLoad) {
            return;
        }
        string filePath = GetFilePath();
        if (string.IsNullOrEmpty(filePath)) {
            return;
        }
        NGUIResource.Instance.Unload(filePath);
        isCallLoad = false;
    }

    public virtual bool IsLoaded {
        get {
            // When no path is set, this counts as loaded, so the load wait finishes at once.
            if (string.IsNullOrEmpty(GetFilePath())) {
                return true;
            }
            if (NGUIResource.Instance == null) {
                return false;
            }
            return NGUIResource.Instance.IsLoaded(GetFilePath());
        }
    }

    protected string GetFilePath() {
        return SubMenuPrefabs.Instance.morryMemoPrefabPath;
    }

    private void Create() {
        createObject = GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.morryMemoRoot, GetFilePath(), null, true);
        // MorryMemo's menu is started only when the prefab was actually created.
        if (createObject != null) {
            MorryMemo.Get().StartMenu();
        }
    }

    private void Destroy() {
        if (createObject == null) {
            return;
        }
        NGUITools.Destroy(createObject);
        createObject = null;
    }

    // Return 0: Continue, 1: Finished
    public int Update() {
        int result = 0;
        switch (currentStatus) {
        case MorryMemoLoopStatus.LoadAssetBundle: {
            Load();
            SetNextStatus(MorryMemoLoopStatus.WaitLoadAssetBundle);
                break;
            }

        case MorryMemoLoopStatus.WaitLoadAssetBundle: {
            if (IsLoaded == false) {
                break;
            }
            Create();
            UICamera.UnlockInput("MorryMemoLoop");
            SetNextStatus(MorryMemoLoopStatus.Running);
                break;
            }
        case MorryMemoLoopStatus.Running: {
            // Input stays locked through teardown, from this point until the bundle has been
            // unloaded.
            if (MorryMemo.Get().IsStatusExit()) {
                UICamera.LockInput("MorryMemoLoop");
                SetNextStatus(MorryMemoLoopStatus.EndAssetBundle);
            }
            break;
            }

        case MorryMemoLoopStatus.EndAssetBundle: {
            Destroy();
            SetNextStatus(MorryMemoLoopStatus.UnloadAssetBundle);
            break;
            }

        case MorryMemoLoopStatus.UnloadAssetBundle: {
            Unload();
            UICamera.UnlockInput("MorryMemoLoop");
            SetNextStatus(MorryMemoLoopStatus.Exit);
            break;
            }

        case MorryMemoLoopStatus.Exit: {
            result = 1;
            break;
            }
        }
        ChangeNextStatus();
        return result;
    }
}
