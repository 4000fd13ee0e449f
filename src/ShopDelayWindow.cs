/*
 * Base for shop windows that open and close by playing a tween picked by index from the prefab's
 * tween list. openFlg flips as soon as a move starts, while moveFlg stays set until the tween's
 * finish callback fires. IsOpen therefore reports the target state and IsMove reports the
 * animation. The other members hand out prefab elements by index and dim or disable child widgets
 * and colliders.
 */
using System;
using UnityEngine;


public class ShopDelayWindow : GUIDelayWindow
{
	private bool					openFlg;
	private bool					moveFlg;
	protected ColorChanger	colorChanger;


	public ShopDelayWindow()
	{
		openFlg = false;
		moveFlg = false;
		colorChanger = new ColorChanger();
	}


	/**
	 * 常駐される必須リストの読み込み
	 */
	public bool Load(bool syn)
	{
		// 読み込み開始
		Load();

		// 読み込み終了待ち
		if (syn)
		{
			while (IsLoaded == false)
			{
				App.assetManager.Update();
			}
		}

		// 読み込みフラグを返す
		return IsLoaded;
	}


	/**
	 * ウィンドウを開く
	 * モードの切り替え
	 */
	public virtual bool Open(int move_no = 0)
	{
		// A second Open while the window is already open does nothing and returns false; opening
		// plays the tween forward.
		if (openFlg == false)
		{
			moveFlg = true;
			// MoveFinishCallback is passed by name, so it is looked up on gameObject when the
			// tween ends; renaming it stops moveFlg from ever being cleared.
			MoveWindowAndFinished(true, gameObject, "MoveFinishCallback", move_no);
			openFlg = true;
			return true;
		}
		return false;
	}


	/**
	 * ウィンドウを閉じる
	 * モードの切り替え
	 */
	public virtual bool Close(int move_no = 0)
	{
		if (openFlg)
		{
			moveFlg = true;
			MoveWindowAndFinished(false, gameObject, "MoveFinishCallback", move_no);
			openFlg = false;
			return true;
		}
		return false;
	}


	/**
	 * アニメーションの終わりのコールバック
	 */
	private void MoveFinishCallback()
	{
		moveFlg = false;
	}


	/**
	 * モーションと終了
	 */
	public virtual void MoveWindowAndFinished(bool sw,GameObject callTarget, string callMethod, int twn_list_id)
	{
		// The finish target is registered before Play, so it is attached to this run of the tween.
		SetPrefabTagTweenWhinished(twn_list_id, callTarget, callMethod);
		windowPrefabTag.tweenList[twn_list_id].Play(sw);
	}


	/**
	 * モーション中
	 */
	public bool GetMove()
	{
		return moveFlg;
	}
	public bool IsMove { get { return moveFlg; } }


	/**
	 * 開いてる中
	 */
	public bool GetOpen()
	{
		return openFlg;
	}
	public bool IsOpen{ get { return openFlg; } }


	/**
	 * 画面終了
	 */
	public void Destroy()
	{
		TweenFinished();
	}


	/**
	 * プレハブのタグ要素を取得
	 */
	public PrefabChildTag GetPrefabChild(int lno)
	{
		// Each getter indexes the prefab's arrays directly, so an index outside the prefab's list
		// throws IndexOutOfRangeException.
		return windowPrefabTag.prefabChildList[lno];
	}
	public PrefabChildTag[] GetPrefabChildList()
	{
		return windowPrefabTag.prefabChildList;
	}


	/**
	 * ウィンドウのトゥイーン要素の取得
	 */
	public UITweener GetTween(int lno)
	{
		return windowPrefabTag.tweenList[lno];
	}
	public UITweener[] GetTweenList()
	{
		return windowPrefabTag.tweenList;
	}


	/**
	 * ウィンドウのエリアパネル要素を取得
	 */
	public UIAreaItemPanelRadioButton GetAreaPanel(int lno)
	{
		return windowPrefabTag.areaItemPanelList[lno];
	}
	public UIAreaItemPanelRadioButton[] GetAreaPanelList()
	{
		return windowPrefabTag.areaItemPanelList;
	}


	/**
	 * ウィンドウの説明用パネル要素を取得
	 */
	public DescriptionTag GetDescriptionTag(int lno = 0)
	{
		// Reads the description tag held by an area panel, so the prefab needs at least lno+1 area
		// panels.
		return windowPrefabTag.areaItemPanelList[lno].descriptionTag;
	}


	/**
	 * ウィンドウのその他オブジェクト要素を取得
	 */
	public GameObject GetOtherGameObject(int lno)
	{
		return windowPrefabTag.otherGameObjectList[lno];
	}
	public GameObject[] GetOtherGameObjectList()
	{
		return windowPrefabTag.otherGameObjectList;
	}


	/**
	 * ウィンドウのボタンインボーク要素を取得
	 */
	public UIButtonInvoke GetInvoke(int lno)
	{
		return windowPrefabTag.setInvokeList[lno];
	}
	public UIButtonInvoke[] GetInvokeList()
	{
		return windowPrefabTag.setInvokeList;
	}


	/**
	 * ウィンドウのテキスト要素を取得
	 */
	public UILabel GetText(int lno)
	{
		return windowPrefabTag.textList[lno];
	}
	public UILabel[] GetTextList()
	{
		return windowPrefabTag.textList;
	}


	public void EnableObjectColor(GameObject go, bool enb, UIWidget[] out_list = null)
	{
		UIWidget[] widgetList = go.GetComponentsInChildren<UIWidget>();
		foreach (UIWidget widget in widgetList)
		{
			if (out_list != null && Array.Exists(out_list, (item) => (UnityEngine.Object)item == (UnityEngine.Object)widget))
			{
				continue;
			}

			if (enb)
			{
				colorChanger.Revert(new UIWidget[] { widget });
			}
			else
			{
				colorChanger.ChangeBrightness(new UIWidget[] { widget }, ColorChangerSettings.DEFAULT_DARKNESS_RATE);
			}
		}
	}


	public void EnableObjectCollider(GameObject go, bool enb)
	{
		// ボタンの当たり判定
		BoxCollider[] colliderList = go.GetComponentsInChildren<BoxCollider>();
		// GetComponentsInChildren without includeInactive skips inactive children, so colliders
		// under inactive objects keep their current state; the object's own collider is included.
		for (int i = 0; i < colliderList.Length; i++)
		{
			colliderList[i].enabled = enb;
		}
	}

	public void EnableObject(GameObject go, bool enb, UIWidget[] out_list = null)
	{
		// EnableObjectCollider ignores out_list, so out_list only affects the coloring.
		EnableObjectColor(go, enb, out_list);
		EnableObjectCollider(go, enb);
	}


	public virtual void SetEnable(bool enb)
	{
		// Unlike SetEnableExclude, this goes through GUIUtility.EnableObject instead of this
		// class's EnableObject.
		GUIUtility.EnableObject(gameObject, enb);
	}


	public void SetEnableExclude(bool enb, UIWidget[] out_list)
	{
		EnableObject(gameObject, enb, out_list);
	}
}
