/*
 * A window whose prefab is built on demand rather than in Start. The caller runs Load to request
 * the prefab resource, waits until IsLoaded holds, and then calls CreateStart to build the
 * instance. isCallLoad records whether this window itself issued the load, and Unload, which also
 * runs on destroy, releases only such a resource. The move methods play tween 0 of the prefab tag
 * with different finish receivers. MoveWindowAndDestroy ends in TweenFinished, which destroys the
 * instance a frame later and fires the finishedInvoke entries.
 */
using UnityEngine;

/// <summary>
/// GUIDelayWindow
/// </summary>
[AddComponentMenu("GuiSystem/GUIDelayWindow")]
public class GUIDelayWindow : GUIWindow
{
	/// <summary>
	/// Equals 1/60 of a second. TweenFinished waits this long before the instance is destroyed.
	/// </summary>
	private const float DelayNextFrame = 0.0166666675f;

	protected const int ListIndexMoveTween = 0;	// 移動系のTween番号

	public StateFlowBase stateFlowBase;
	
	private bool isCallLoad;
	
	public InvokeParam[] finishedInvoke = new InvokeParam[0];

	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	protected override System.Collections.IEnumerator Start()
	{
		// Only sets the load type. Unlike the base Start it builds nothing, and leaves creation to
		// CreateStart.
		this.LoadType = NGUIResidentResource.LoadType;

		return null;
	}

	protected override void OnDestroyInner()
	{
		this.Unload();

		base.OnDestroyInner();
	}

	public void Load()
	{
		// EditorTime Can't Load
		if (!Application.isPlaying) {
			return;
		}

		if (this.isCallLoad) {
			return;
		}

		string filename = this.GetRealWindowPrefabFilename();
		if (string.IsNullOrEmpty(filename)) {
			return;
		}
		// When another owner has already loaded the file, isCallLoad stays false, so this window's
		// Unload does not release a resource it did not request.
		if (NGUIResource.Instance.IsLoaded(filename)) {	// 二重Load防止必要
			return;
		}
		NGUIResource.Instance.Load(this.LoadType, filename);

		this.isCallLoad = true;
	}

	public void Unload()
	{
		// EditorTime Can't Load
		if (!Application.isPlaying) {
			return;
		}

		if (!this.isCallLoad) {
			return;
		}

		string filename = this.GetRealWindowPrefabFilename();
		if (string.IsNullOrEmpty(filename)) {
			return;
		}
		NGUIResource.Instance.Unload(filename);

		this.isCallLoad = false;
	}

	public void CreateStart()
	{
		string prefabFilename = this.GetRealWindowPrefabFilename();
		// Preconditions: a window backed by a file must be loaded first, and CreateStart must not
		// run again until the window has been destroyed.
		Debug.Assert(string.IsNullOrEmpty(prefabFilename) || this.IsLoaded);
		Debug.Assert(!this.IsCreateWindow);

		if (DebugDefs.UI_PUT_GUIWINDOW_CREATE_TIME) {
			UIDebug.StartTimeMeasure(0);
		}

		this.PreCreate();	// linkParentPointを取得できるようにするためのテンプレートメソッド。こうするとSet/Getしやすいの

		if (string.IsNullOrEmpty(prefabFilename)) {
			this.CreateByWindowPrefabProperty();
		}else {
			GameObject assetBundlePrefab = NGUIResource.Instance.GetPrefabResource(prefabFilename);
			this.CreateFormPrefab(this.linkParentPoint, assetBundlePrefab);
		}

		this.PostWindowCreate();

		if (DebugDefs.UI_PUT_GUIWINDOW_CREATE_TIME) {
			UIDebug.EndTimeMeasure("GUIDelayWindow.CreateStart() " + this.name, 0);
		}
	}

	/// <summary>
	/// Any non-zero delay goes through the delayed destroy. IsCreateWindow is cleared at once in
	/// both cases, even while a delayed instance still exists.
	/// </summary>
	public virtual void DestroyWindow(float delay = 0.0f)
	{
		if(delay != 0.0f){
			this.DestroyInstanceDelay(delay);
		}else{
			this.DestroyInstanceImmediate();
		}
		this.IsCreateWindow = false;
	}

	public void DestroyImmediateWindow()
	{
		this.DestroyInstanceImmediate();
		this.IsCreateWindow = false;
	}

	public override void MoveWindow(bool sw)
	{
		this.SetPrefabTagTweenWhinished(GUIDelayWindow.ListIndexMoveTween, null, string.Empty);	// 通知先を登録しない(上に流れます)

		// Needs the created instance, because windowPrefabTag and its first tween exist only after
		// CreateStart.
		this.windowPrefabTag.tweenList[GUIDelayWindow.ListIndexMoveTween].Play(sw);
	}

	public virtual void MoveWindowAndFinished(bool sw, GameObject callTarget, string callMethod)
	{
		this.SetPrefabTagTweenWhinished(GUIDelayWindow.ListIndexMoveTween, callTarget, callMethod);
		
		this.windowPrefabTag.tweenList[GUIDelayWindow.ListIndexMoveTween].Play(sw);
	}

	public virtual void MoveWindowImmediate(bool sw)
	{
		this.SetPrefabTagTweenWhinished(GUIDelayWindow.ListIndexMoveTween, null, string.Empty);	// 通知先を登録しない(上に流れます)
		
		this.windowPrefabTag.tweenList[GUIDelayWindow.ListIndexMoveTween].PlayImmediate(sw);
	}

	public virtual void MoveWindowAndDestroy()
	{
		// With the parent panel inactive the tween would not advance, so the instance is destroyed
		// at once instead of waiting for TweenFinished.
		if (this.IsActiveParentUIPanel()) {
			this.SetPrefabTagTweenWhinished(GUIDelayWindow.ListIndexMoveTween, this.gameObject, "TweenFinished");

			// Plays the move tween backwards. When it ends, it calls TweenFinished on this object.
			this.windowPrefabTag.tweenList[GUIDelayWindow.ListIndexMoveTween].Play(false);
		}else {
			this.DestroyImmediateWindow();
		}
	}

	public override void TweenFinished()
	{
		UIDebug.Log("TweenFinished:" + this.gameObject.name);

		// 1フレームだけフィルタの効果を残す。そのあとに破棄する。
		this.DestroyInstanceDelay(DelayNextFrame);
		this.IsCreateWindow = false;

		this.FinishedInvoke();
	}

	public bool IsActiveParentUIPanel()
	{
		bool result = false;

		// Expects the window to have a transform parent. Only that parent's own active flag is
		// checked, not its ancestors'.
		UIPanel parentPanel = this.gameObject.transform.parent.gameObject.GetComponent<UIPanel>();
		if (parentPanel != null && parentPanel.gameObject.activeSelf) {
			result = true;
		}

		return result;
	}

	protected void FinishedInvoke()
	{
		// Entries with zero delay are sent at once with SendMessage, and the others are scheduled
		// with Invoke after their delay in seconds. Null entries are skipped, and entries run in
		// array order.
		if(this.finishedInvoke.Length > 0){
			for(int i=0; i<this.finishedInvoke.Length; i++){
				if(this.finishedInvoke[i] != null){
					if(this.finishedInvoke[i].delay == 0.0f){
						this.finishedInvoke[i].activeScript.SendMessage(this.finishedInvoke[i].methodToInvoke);
					}
					else{
						this.finishedInvoke[i].activeScript.Invoke(this.finishedInvoke[i].methodToInvoke, this.finishedInvoke[i].delay);
					}
				}
			}
		}
	}

	public virtual float GetMoveWindowFactor()
	{
		return this.windowPrefabTag.tweenList[GUIDelayWindow.ListIndexMoveTween].tweenFactor;
	}

	public virtual void MoveWindowAndDisablePanel(bool sw)
	{
		// Unlike MoveWindowAndDestroy, nothing is destroyed here. The finish is only passed on to
		// the state flow.
		this.SetPrefabTagTweenWhinished(GUIDelayWindow.ListIndexMoveTween, this.gameObject, "TweenMoveBackFinished");
		
		this.windowPrefabTag.tweenList[GUIDelayWindow.ListIndexMoveTween].Play(sw);
	}

	public virtual void TweenMoveBackFinished()
	{
		if (this.stateFlowBase != null) {
			this.stateFlowBase.SendMessage("MoveWindowAndDisablePanelFinish");
		}
	}
}
