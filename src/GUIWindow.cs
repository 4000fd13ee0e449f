/*
 * Base component that builds a UI window instance from a prefab and manages the instance's labels,
 * button callbacks and tweens. The prefab is either assigned directly or fetched by filename from
 * NGUIResource. Start runs PreCreate, an optional asynchronous load, CreateFormPrefab under
 * linkParentPoint, and then PostWindowCreate. PostWindowCreate gathers labels from the PrefabTag
 * tree and fills their text before the PostCreate hook. While an instance exists, Update steps and
 * draws the label messages each frame. Destroying the instance runs a pre-destroy hook, then the
 * destroy itself, then OnDestroyWindowInstanceInner, which calls Dispose.
 */
using UnityEngine;

/// <summary>
/// GUIWindow
/// </summary>
[AddComponentMenu("GuiSystem/GUIWindow")]
public class GUIWindow : MonoBehaviour
{
	[SerializeField]
	public GameObject windowPrefab;
	[SerializeField]
	public GameObject windowInstance;
	[SerializeField]
	public PrefabTag windowPrefabTag;

	/// <summary>
	/// Callback settings matched to the prefab tag's buttons by position, or all taken from index 0
	/// when allInvokeSetIndex0 is set.
	/// </summary>
	public ButtonInvokeInf[] invokeInf = new ButtonInvokeInf[0];

	public InvokeParam[] endInvoke = new InvokeParam[0];

	public string windowPrefabFilename = null;

	public bool allInvokeSetIndex0 = false;

	/// <summary>
	/// The path NGUIResource resolves from windowPrefabFilename. An empty value means the window is
	/// built from windowPrefab instead of from a loaded file.
	/// </summary>
	private string realWindowPrefabFilename = null;

	protected GameObject linkParentPoint;

	private LabelMsgDictionary labelMsgDic;
	protected LabelMsgDictionary LabelMsgDic {
		get {
			return this.labelMsgDic;
		}
		private set {
			this.labelMsgDic = value;
		}
	}
	
	/// <summary>
	/// Becomes true once an instance is built or was already assigned. PostWindowCreate asserts
	/// that it is true.
	/// </summary>
	public bool IsCreateWindow { get; protected set; }

	protected virtual void Awake()
	{
		this.IsCreateWindow = false;
		this.IgnoreRootTrs = true;

		this.LoadType = NGUIResidentResource.LoadType;

		// Resolved in Awake so that IsLoaded and Start already see the final path. If
		// windowPrefabFilename changes later, UpdateRealWindowPrefabFilename must be called again.
		this.UpdateRealWindowPrefabFilename();
	}

	public virtual void Init()
	{
		
	}

	/// <summary>
	/// Drops references so the label dictionary and tag can be collected. Once LabelMsgDic is null,
	/// Update stops drawing messages.
	/// </summary>
	public virtual void Dispose()
	{
		UIDebug.Log("Dispose: " + this.name);

		this.LabelMsgDic = null;
		this.windowPrefabTag = null;
		this.linkParentPoint = null;				
	}

	void OnDestroy()
	{
		this.OnDestroyInner();

		// Dispose also runs from OnDestroyWindowInstanceInner. Here it runs only while memory
		// leaks are being measured.
		if (UIDebug.IsMeasuresMemoryLeak) {
			this.Dispose();
		}
	}
	protected virtual void OnDestroyInner()
	{
		UIDebug.Log(this.name + ": OnDestroyInner()");
	}

	void Update()
	{
		if (this.LabelMsgDic != null && this.windowInstance != null) {
			this.LabelMsgDic.StepMessage();
			this.LabelMsgDic.DrawMessage();
		}

		this.UpdateInner();
	}
	protected virtual void UpdateInner()
	{
		
	}

	void LateUpdate()
	{
		this.LateUpdateInner();
	}
	protected virtual void LateUpdateInner()
	{

	}

	protected virtual void PreCreate()
	{
		// By default the instance becomes a child of this GameObject. Overrides can point it
		// elsewhere before creation.
		this.linkParentPoint = this.gameObject;
	}
	protected virtual void PostCreate()
	{
		
	}

	// Use this for initialization
	protected virtual System.Collections.IEnumerator Start ()
	{
		if (DebugDefs.UI_PUT_GUIWINDOW_CREATE_TIME) {
			UIDebug.StartTimeMeasure(0);
		}

		this.PreCreate();

		// An instance assigned beforehand skips building entirely.
		if (this.windowInstance == null) {
			if (string.IsNullOrEmpty(this.realWindowPrefabFilename)) {
				
				this.CreateByWindowPrefabProperty();

			}else {

				//リソース要求完了まで待機
				if (!NGUIResource.Instance.IsExistFile(this.realWindowPrefabFilename)) {
					Debug.Log("Request Load:" + this.realWindowPrefabFilename);
					NGUIResource.Instance.Load(this.LoadType, this.realWindowPrefabFilename);
				}

				while(!NGUIResource.Instance.IsLoaded(this.realWindowPrefabFilename)) {
					yield return 0;
				}


				GameObject assetBundlePrefab = NGUIResource.Instance.GetPrefabResource(this.realWindowPrefabFilename);
				this.CreateFormPrefab(this.linkParentPoint, assetBundlePrefab);
			}
		}

		this.IsCreateWindow = true;

		this.PostWindowCreate();

		if (DebugDefs.UI_PUT_GUIWINDOW_CREATE_TIME) {
			UIDebug.EndTimeMeasure("GUIWindow.Start() " + this.name, 0);
		}
	}

	protected void PostWindowCreate()
	{
		// The instance must already be built or assigned. Labels are collected before any text is
		// set, so PostCreate in a subclass sees finished labels.
		Debug.Assert(this.IsCreateWindow);

		this.CollectLabels();

		this.BeforeSetLabelTextAuto();
		this.SetLabelTextAuto();

		this.PostCreate();
	}

	protected virtual void BeforeSetLabelTextAuto()
	{
		
	}

	protected void CreateByWindowPrefabProperty()
	{
		if(this.windowPrefab != null && this.windowInstance == null){
			this.CreateFormPrefab(this.linkParentPoint, this.windowPrefab);
		}
		else if(this.windowInstance != null){
			// An instance that was already assigned counts as created without being rebuilt.
			this.IsCreateWindow = true;
		}
	}

	protected void CreateFormPrefab(GameObject parentObj, GameObject buildTargetPrefab)
	{
		// IgnoreRootTrs, which Awake sets to true, is passed through to NGUITools.AddChild.
		this.windowInstance = NGUITools.AddChild(parentObj, buildTargetPrefab, this.IgnoreRootTrs);

		if (this.windowInstance != null) {
			GUIUtility.SetInstanceInitialPosition(this.windowInstance.transform, buildTargetPrefab);

			this.windowPrefabTag = this.windowInstance.GetComponent<PrefabTag>();
			if(this.windowPrefabTag != null){
				// Wires the buttons, and gives the tag a back-reference so that its OnDestroy can
				// unload and dispose an owner that is a GUIDelayWindow.
				this.SetInvoke(this.windowPrefabTag);
				this.windowPrefabTag.SetCallParent(this);
			}

			this.IsCreateWindow = true;
		}
	}

	protected virtual void SetInvoke(PrefabTag tag)
	{
		// Pairing is by position, and a null button still uses up its index. With three buttons
		// and two infos, the third button stays unset. With allInvokeSetIndex0, every button gets
		// invokeInf[0], and none do if invokeInf is empty.
		if(tag.setInvokeList.Length > 0){
			for(int i=0; i<tag.setInvokeList.Length; i++){
				if(tag.setInvokeList[i] != null){
					if(this.allInvokeSetIndex0){
						if(this.invokeInf.Length > 0){
							this.SetInvokeButton(tag.setInvokeList[i], this.invokeInf[0]);
						}
					}
					else{
						if(i < this.invokeInf.Length){
							this.SetInvokeButton(tag.setInvokeList[i], this.invokeInf[i]);
						}
					}
				}
			}
		}
	}	

	protected void SetInvoke(UIButtonInvoke[] setInvokeList)
	{
		if(setInvokeList.Length > 0){
			for(int i=0; i<setInvokeList.Length; i++){
				if(setInvokeList[i] != null){
					if(this.allInvokeSetIndex0){
						if(this.invokeInf.Length > 0){
							this.SetInvokeButton(setInvokeList[i], this.invokeInf[0]);
						}
					}
					else{
						if(i < this.invokeInf.Length){
							this.SetInvokeButton(setInvokeList[i], this.invokeInf[i]);
						}
					}
				}
			}
		}
	}

	protected void SetInvokeButton(UIButtonInvoke btn, ButtonInvokeInf inf)
	{
		UIButtonInvoke.SetInvokeParameter(
			btn, inf.target, inf.invoke, inf.delaySecond);
	}
	
	public void CreateWindow(GameObject parentObj)
	{
		if(this.windowPrefab != null && this.windowInstance == null){
			this.CreateFormPrefab(parentObj, this.windowPrefab);
		}
	}

	protected void DestroyInstanceImmediate()
	{
		if(this.windowInstance != null){

			// Runs while windowInstance is still set, because the hook searches the instance for
			// radio buttons.
			this.PreOnDestroyWindowInstanceInner();

			this.windowPrefabTag = null;

			if (DebugDefs.UI_INSTANTIATE_LOG_OUT) {
				Debug.Log("UI Destroy: " + this.windowInstance.name);
			}
			GameObject.DestroyImmediate(this.windowInstance);
			this.windowInstance = null;

			this.OnDestroyWindowInstanceInner();
		}
	}

	protected void DestroyInstanceDelay(float delay = 0.0f)
	{
		if(this.windowInstance != null){

			this.PreOnDestroyWindowInstanceInner();

			this.windowPrefabTag = null;

			if (DebugDefs.UI_INSTANTIATE_LOG_OUT) {
				Debug.Log("UI Destroy: " + this.windowInstance.name);
			}
			// The reference is cleared at once, although the object lives until the delay passes,
			// so CreateWindow can build a new instance in the meantime.
			GameObject.Destroy(this.windowInstance, delay);
			this.windowInstance = null;

			this.OnDestroyWindowInstanceInner();
		}
	}
	protected virtual void PreOnDestroyWindowInstanceInner()
	{
		UIDebug.Log("Pre On Destroy WindowInstance:" + this.gameObject.name);

		UIRadioButton[] rbs = this.windowInstance.GetComponentsInChildren<UIRadioButton>();
		UIDebug.Log("Search RadioButton[" + this.gameObject.name + "] Found:" + rbs.Length);
		for (int i = 0; i < rbs.Length; i++) {

			// Tears down each radio button's group before the instance holding those buttons is
			// destroyed.
			RadioButtonGroup.DestroyRadioButtonGroup(rbs[i].radioGroup);
		}
	}
	protected virtual void OnDestroyWindowInstanceInner()
	{
		UIDebug.Log("On Destroy WindowInstance: " + this.name);

		this.Dispose();
	}

	public virtual void MoveWindow(bool sw)
	{
		
	}

	protected static void SetPrefabChildTagTweenWhinished(PrefabChildTag childTag, int index, GameObject obj, string finished = "TweenFinished")
	{
		childTag.tweenList[index].eventReceiver = obj;
		childTag.tweenList[index].callWhenFinished = finished;
	}
	/// <summary>
	/// Sets the receiver object and the method name that this tween of the window's PrefabTag calls
	/// when it finishes.
	/// </summary>
	public virtual void SetPrefabTagTweenWhinished(int index, GameObject obj, string finished = "TweenFinished")
	{
		this.windowPrefabTag.tweenList[index].eventReceiver = obj;
		this.windowPrefabTag.tweenList[index].callWhenFinished = finished;
	}
	public static void SetTweenFinished(UITweener tweener, GameObject obj, string finished = "TweenFinished")
	{
		tweener.eventReceiver = obj;
		tweener.callWhenFinished = finished;
	}

	public virtual void TweenFinished()
	{
		Debug.Log("TweenFinished");
	}

	protected void SendEndInvoke()
	{
		// Entries with zero delay are sent now with SendMessage, and the others are scheduled with
		// Invoke after their delay in seconds.
		if(this.endInvoke.Length > 0){
			for(int i=0; i<this.endInvoke.Length; i++){
				if(this.endInvoke[i] != null){
					if(this.endInvoke[i].delay == 0.0f){
						this.endInvoke[i].activeScript.SendMessage(this.endInvoke[i].methodToInvoke);
					}
					else{
						this.endInvoke[i].activeScript.Invoke(this.endInvoke[i].methodToInvoke, this.endInvoke[i].delay);
					}
				}
			}
		}
	}

	protected void CollectLabels()
	{
		// A new dictionary is made on each call, so labels from an earlier instance are dropped.
		this.LabelMsgDic = new LabelMsgDictionary();

		if (this.windowPrefabTag != null) {
			foreach (UILabel l in this.windowPrefabTag.textList) {
				if (l == null) {
					continue;
				}
				this.LabelMsgDic.AddLabel(l);
			}

			this.CollectLabelsChildren(this.windowPrefabTag.prefabChildList);
		}
	}
	/// <summary>
	/// Walks nested child tags depth-first and adds every non-null label along the way.
	/// </summary>
	private void CollectLabelsChildren(PrefabChildTag[] tags)
	{
		foreach (PrefabChildTag child in tags) {

			if (child == null) {
				continue;
			}

			foreach (UILabel l in child.textList) {
				if (l == null) {
					continue;
				}
				this.LabelMsgDic.AddLabel(l);
			}

			this.CollectLabelsChildren(child.prefabChildList);
		}
	}

	protected void SetLabelTextAuto()
	{
		this.LabelMsgDic.SetTextAuto();
	}
	public void SetLabelText(UILabel label, int msgNo)
	{
		this.LabelMsgDic.SetText(label, msgNo);
	}
	public void SetLabelText(UILabel label, string str)
	{
		this.LabelMsgDic.SetText(label, str);
	}
	/// <summary>
	/// Marks the label for tag replacement and fills slot no. The text is rebuilt only when
	/// reCreate is set, so several tags can be set and the text rebuilt once, on the last call or
	/// through ReCreateText.
	/// </summary>
	public void SetTagString(UILabel label, int no, string str, bool reCreate = false)
	{
		this.LabelMsgDic.SetUseReplaceTag(label, true);
		this.LabelMsgDic.GetMessage(label).SetStr(no, str);
		if (reCreate) {
			this.ReCreateText(label);
		}
	}
	public void SetTagValue(UILabel label, int no, int val, bool reCreate = false)
	{
		this.LabelMsgDic.SetUseReplaceTag(label, true);
		this.LabelMsgDic.GetMessage(label).SetValue(no, val, 0);
		if (reCreate) {
			this.ReCreateText(label);
		}
	}
	public void SetTagItem(UILabel label, int no, int itemNo, bool reCreate = false)
	{
		this.LabelMsgDic.SetUseReplaceTag(label, true);
		this.LabelMsgDic.GetMessage(label).SetItemNo(no, itemNo);
		if (reCreate) {
			this.ReCreateText(label);
		}
	}
	public void SetTagColor(UILabel label, int no, string tagcolor, bool reCreate = false)
	{
		this.LabelMsgDic.SetUseReplaceTag(label, true);
		this.LabelMsgDic.GetMessage(label).SetTagColor2(no, tagcolor);
		if (reCreate) {
			this.ReCreateText(label);
		}
	}
	public void ReCreateText(UILabel label)
	{
		this.LabelMsgDic.SetTextAuto(label);
	}

	public virtual bool IsLoaded
	{
		get {
			// A window without a file has nothing to load. A missing resource manager counts as
			// not loaded.
			if (string.IsNullOrEmpty(this.realWindowPrefabFilename)) {
				return true;
			}
			if (NGUIResource.Instance == null) {
				return false;
			}

			return NGUIResource.Instance.IsLoaded(this.realWindowPrefabFilename);
		}
	}

	#region LoadType

	protected NGUIResource.LoadType LoadType { get; set; }

	#endregion

	protected bool IgnoreRootTrs { get; set; }

	protected string GetRealWindowPrefabFilename()
	{
		return this.realWindowPrefabFilename;
	}

	/// <summary>
	/// Returns true only when a non-empty name resolves to a non-empty path. Otherwise the earlier
	/// resolved path is kept.
	/// </summary>
	public bool UpdateRealWindowPrefabFilename()
	{
		bool result = false;

		if (!string.IsNullOrEmpty(this.windowPrefabFilename)) {
			this.realWindowPrefabFilename = NGUIResource.ReplacePath(this.windowPrefabFilename);
            if (!string.IsNullOrEmpty(this.realWindowPrefabFilename)) {
				result = true;
			}
		}

		return result;
	}

}
