/*
 * Base for a message window's button group built from a UI prefab. Make instantiates the prefab
 * once under a parent, reads its PrefabTag and then calls Prepare; Delete destroys the instance
 * and clears the tag so Make can build again. Text, tap handler and collider changes reach each
 * button through GetLabel, GetInvoke and GetCollider; here these return null and ButtonNum returns
 * 0, so a subclass supplies them. SetActive and the per-button setters need Make to have run
 * first.
 */
using UnityEngine;

/// ==================================================================================================================================
///	<summary>
///	メッセージ用ウインドウボタンセットクラス
///	</summary>
/// ==================================================================================================================================
internal class MessageWindowButtonSet
{
	//------------------------------------------------------------------
	//	inner
	//------------------------------------------------------------------
	private PrefabTag _prefabTag;

	//------------------------------------------------------------------
	//	メンバ変数
	//------------------------------------------------------------------
	private GameObject	_buttonInstance;

	//------------------------------------------------------------------
	// コンストラクタ
	//------------------------------------------------------------------
	public MessageWindowButtonSet()
	{
	}
	
	//------------------------------------------------------------------
	//	プロパティ
	//------------------------------------------------------------------
	// Note: ボタン数はprefabファイル毎に決められるので継承先で実装
	public virtual int ButtonNum { get { return 0; } }

	/// <summary>
	/// Only this class assigns it, in Make and Delete; subclasses can read it, for example inside
	/// Prepare.
	/// </summary>
	protected PrefabTag	PrefabTag
	{
		get { return _prefabTag; }
		private set { _prefabTag = value; }
	}

	public void Make(GameObject parentObj, string prefabFileName)
	{
		// A second Make call does nothing, even with another prefab name; Delete has to come
		// first.
		if (_buttonInstance != null)
		{
			return;
		}

		_buttonInstance = GUIUtility.CreatePrefabUI(parentObj, prefabFileName, null, true);
		Debug.Assert(_buttonInstance != null); 
		this.PrefabTag = _buttonInstance.GetComponent<PrefabTag>();
		Debug.Assert(this.PrefabTag != null);
		// Prepare runs after PrefabTag is set, so an override can already use it.
		Prepare();
	}

	public void Delete()
	{
		if (_buttonInstance == null)
		{
			return;
		}
		// DestroyImmediate removes the object at once instead of at the end of the frame.
		MonoBehaviour.DestroyImmediate(_buttonInstance);
		_buttonInstance = null;
		this.PrefabTag = null;
	}

	public void SetActive(bool active)
	{
		_buttonInstance.SetActive(active);
	}
	
	public void SetText(int buttonNo, string str)
	{
		// A valid buttonNo runs from 0 to ButtonNum-1.
		Debug.Assert((0 <= buttonNo) && (buttonNo < ButtonNum));
		GetLabel(buttonNo).text = str;
	}

	public void SetTapInvoke(int buttonNo, MonoBehaviour script, string methodName)
	{
		Debug.Assert((0 <= buttonNo) && (buttonNo < ButtonNum));
		var invoke = GetInvoke(buttonNo);
		invoke.scriptWithMethodToInvoke = script;
		invoke.methodToInvoke = methodName;
		// The delay is set to 0 each time, so the tap calls the method without waiting.
		invoke.delay = 0;
	}
	
	/// <summary>
	/// Unlike SetText, this overload does not check the button number.
	/// </summary>
	public void SetEnableCollider(int buttonNo, bool enable)
	{
		GetCollider(buttonNo).enabled = enable;
	}

	public void SetEnableCollider(bool enable)
	{
		// With the base ButtonNum of 0 the loop does nothing.
		for (var i=0; i<ButtonNum; i++)
		{
			SetEnableCollider(i, enable);
		}
	}

	// Note: ボタン毎の要素法則に合わせて継承先で実装する
	protected virtual UILabel GetLabel(int buttonNo)							{ return null; }
	protected virtual UIButtonInvoke GetInvoke(int buttonNo)					{ return null; }
	protected virtual BoxCollider GetCollider(int buttonNo)						{ return null; }
	
	// Note: 生成後直接必要なポーズを指定したい場継承先で overrideして利用する
	protected virtual void Prepare() {}
}
