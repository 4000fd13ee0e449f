/*
 * Base class for shop list windows that slide in and out by tween and can be greyed out. Open and
 * Close play a tween from the prefab's tween list and flip the open flag at once. The moving flag
 * stays true until the tween calls MoveFinishCallback by name. SetEnable darkens the whole window
 * and disables its colliders, restarts or stops the cursor animation, and leaves page and
 * extra-object handling to subclasses through two abstract hooks. The remaining getters return the
 * prefab tag's lists, or one entry by index.
 */
using UnityEngine;

public abstract class ShopListDelayWindow2 : ListWindowBase
{
	protected ShopListUtility mSLUtility;

	/// <summary>
	/// Changes as soon as Open or Close starts, not when the tween ends.
	/// </summary>
	private bool openFlg;

	/// <summary>
	/// True from the start of Open or Close until the tween's finish callback clears it.
	/// </summary>
	private bool moveFlg;

	protected ColorChanger colorChanger;

	public bool IsMove
	{
		get
		{
			return moveFlg;
		}
	}

	public bool IsOpen
	{
		get
		{
			return openFlg;
		}
	}

	public ShopListDelayWindow2()
	{
		openFlg = false;
		moveFlg = false;
		colorChanger = new ColorChanger();
	}

	/// <summary>
	/// A new ShopListUtility is created every time the item list is initialised.
	/// </summary>
	protected override void InitItemList(NGUICircularListManager targetListManager, UIAreaItemPanelRadioButton[] targetAreaItemPanel)
	{
		base.InitItemList(targetListManager, targetAreaItemPanel);
		mSLUtility = new ShopListUtility();
	}

	/// <summary>
	/// Passes the inverted value, so the base method receives false when show is true.
	/// </summary>
	public override void ShowButtonsWindow(bool show)
	{
		base.ShowButtonsWindow(!show);
	}

	/// <summary>
	/// With syn true, this loops until IsLoaded before returning. Otherwise it returns whatever
	/// IsLoaded is right after starting the load.
	/// </summary>
	public bool Load(bool syn)
	{
		Load();
		if (syn)
		{
			while (!IsLoaded)
			{
				App.assetManager.Update();
			}
		}
		return IsLoaded;
	}

	/// <summary>
	/// Does nothing and returns false if the window is already open. move_no picks which tween in
	/// the prefab's tween list to play.
	/// </summary>
	public virtual bool Open(int move_no = 0)
	{
		bool result;
		if (!openFlg)
		{
			moveFlg = true;
			MoveWindowAndFinished(true, base.gameObject, "MoveFinishCallback", move_no);
			openFlg = true;
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	public virtual bool Close(int move_no = 0)
	{
		bool result;
		if (openFlg)
		{
			moveFlg = true;
			MoveWindowAndFinished(false, base.gameObject, "MoveFinishCallback", move_no);
			openFlg = false;
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	private void MoveFinishCallback()
	{
		moveFlg = false;
	}

	/// <summary>
	/// Registers callMethod on callTarget as the tween's finish handler, then plays the tween
	/// forward when sw is true and in reverse when it is false.
	/// </summary>
	public virtual void MoveWindowAndFinished(bool sw, GameObject callTarget, string callMethod, int twn_list_id)
	{
		SetPrefabTagTweenWhinished(twn_list_id, callTarget, callMethod);
		windowPrefabTag.tweenList[twn_list_id].Play(sw);
	}

	public bool GetMove()
	{
		return moveFlg;
	}

	public bool GetOpen()
	{
		return openFlg;
	}

	public void Destroy()
	{
		TweenFinished();
	}

	public PrefabChildTag GetPrefabChild(int lno)
	{
		return windowPrefabTag.prefabChildList[lno];
	}

	public PrefabChildTag[] GetPrefabChildList()
	{
		return windowPrefabTag.prefabChildList;
	}

	public UITweener GetTween(int lno)
	{
		return windowPrefabTag.tweenList[lno];
	}

	public UITweener[] GetTweenList()
	{
		return windowPrefabTag.tweenList;
	}

	public UIAreaItemPanelRadioButton GetAreaPanel(int lno)
	{
		return windowPrefabTag.areaItemPanelList[lno];
	}

	public UIAreaItemPanelRadioButton[] GetAreaPanelList()
	{
		return windowPrefabTag.areaItemPanelList;
	}

	public DescriptionTag GetDescriptionTag(int lno = 0)
	{
		return windowPrefabTag.areaItemPanelList[lno].descriptionTag;
	}

	public GameObject GetOtherGameObject(int lno)
	{
		return windowPrefabTag.otherGameObjectList[lno];
	}

	public GameObject[] GetOtherGameObjectList()
	{
		return windowPrefabTag.otherGameObjectList;
	}

	public UIButtonInvoke GetInvoke(int lno)
	{
		return windowPrefabTag.setInvokeList[lno];
	}

	public UIButtonInvoke[] GetInvokeList()
	{
		return windowPrefabTag.setInvokeList;
	}

	public UILabel GetText(int lno)
	{
		return windowPrefabTag.textList[lno];
	}

	public UILabel[] GetTextList()
	{
		return windowPrefabTag.textList;
	}

	/// <summary>
	/// Full brightness when enabled; the default darkness rate from the settings when disabled.
	/// </summary>
	public void EnableObjectColor(GameObject go, bool enb)
	{
		UIWidget[] widgetList = go.GetComponentsInChildren<UIWidget>();
		if (enb)
		{
			colorChanger.ChangeBrightness(widgetList, 1f, false);
		}
		else
		{
			colorChanger.ChangeBrightness(widgetList, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
		}
	}

	public void EnableObjectCollider(GameObject go, bool enb)
	{
		int i;
		BoxCollider[] collider = go.GetComponentsInChildren<BoxCollider>();
		for (i = 0; i < collider.Length; i++)
		{
			collider[i].enabled = enb;
		}
	}

	/// <summary>
	/// When disabling, each color tween's color is set to its end color, so the widget stops on
	/// that color and not partway through.
	/// </summary>
	public void EnableObjectTweenColor(GameObject go, bool enb)
	{
		int i;
		TweenColor[] tweenColor = go.GetComponentsInChildren<TweenColor>();
		if (tweenColor != null)
		{
			for (i = 0; i < tweenColor.Length; i++)
			{
				tweenColor[i].enabled = enb;
				if (!enb)
				{
					tweenColor[i].color = tweenColor[i].to;
				}
			}
		}
	}

	public void EnableObject(GameObject go, bool enb)
	{
		EnableObjectColor(go, enb);
		EnableObjectCollider(go, enb);
	}

	/// <summary>
	/// Colliders and brightness change first. Enabling then refreshes the current page through the
	/// subclass and restarts the cursor blink; disabling stops the animation. The extra-object hook
	/// runs in both cases.
	/// </summary>
	public virtual void SetEnable(bool enb)
	{
		EnableObject(base.gameObject, enb);
		if (enb)
		{
			abSetEnableItemPage(circularManager.currentPanelIndex, itemListItem.areaItemPanel);
			UIDebug.Log("RestartAnimation");
			RestartCursorBlinkAll();
		}
		else
		{
			UIDebug.Log("StopAnimation");
			StopAnimation(true);
		}
		abEnableObjectOther(enb);
	}

	/// <summary>
	/// Color and collider are set separately, so a line can look enabled while it cannot be tapped.
	/// The tap sound is the OK sound or the NG sound, chosen by enb_col.
	/// </summary>
	public void SetEnableListLine(UIAreaItemPanelRadioButton area, int line, bool enb_col, bool enb_inv)
	{
		GameObject gameObject = area.listItems[line].gameObject;
		EnableObjectColor(gameObject, enb_col);
		EnableObjectCollider(gameObject, enb_inv);
		area.listItems[line].SetSeTwiceTap(enb_col, SystemSeCall.SystemSeId.SY_OK, SystemSeCall.SystemSeId.SY_NG);
	}

	/// <summary>
	/// Returns true if at least one list button was restarted, and false when the panel is null or
	/// every button is null.
	/// </summary>
	public bool RestartCursorBlinkAll()
	{
		bool result = false;
		UIAreaItemPanelRadioButton areaItemPanel = itemListItem.areaItemPanel;
		if (areaItemPanel != null)
		{
			UIRadioButton[] listItems = areaItemPanel.listItems;
			for (int i = 0; i < listItems.Length; i++)
			{
				UIRadioButton uIRadioButton = listItems[i];
				if (!(uIRadioButton == null))
				{
					uIRadioButton.targetTweenColor.enabled = true;
					uIRadioButton.SetColor(Color.white);
					result = true;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Subclass hook called when the window is enabled, given the circular list's current panel
	/// index and its item panel.
	/// </summary>
	protected abstract int abSetEnableItemPage(int page, UIAreaItemPanelRadioButton area);

	protected abstract void abEnableObjectOther(bool enb);
}
