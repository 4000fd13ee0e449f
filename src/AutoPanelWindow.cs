/*
 * Manages the auto panel buttons for each field control mode. SetButtonPanelType picks one button
 * object per FieldControllerType, and an Index derived from that type selects the matching
 * wrapper, background image button, color, label, tween and message row. PostCreate caches these
 * per-slot components and then shows the default button. Showing and hiding go through
 * StartDisplayTransition and bit 0 of dispObjPatturn, while SetPressed swaps sprites, text and
 * colors between the auto and stop states. InputLock disables the current button's collider and
 * later restores the state recorded at creation.
 */
using UnityEngine;
using System.Collections;


[ExecuteInEditMode]
public class AutoPanelWindow : GUIDelayWindow
{
	#region Values
	/// <summary>
	/// The groups each restart at 0 because they index different prefab-tag lists that share one
	/// slot order; btnTopo reuses the KP slot.
	/// </summary>
	private enum ListIndex
	{
		LabelDefault = 0,
		LabelKP,
		LabelShip,
		LabelSpeedUp,

		FadeDefaultTween = 0,
		FadeKPTween,
		FadeShipTween,
		FadeSpeedUpTween,

		InvokeDefault = 0,
		InvokeKP,
		InvokeShip,
		InvokeSpeedUp,
		
		btnDefault = 0,
		btnKP,
		btnShip,
		btnSpeedUp,
		btnNum,
		btnTopo = btnKP,
	}
	
	/// <summary>
	/// Slot order shared by all per-button arrays and lists; Topo has no slot of its own and uses
	/// the KP one, so Num stays 4.
	/// </summary>
	private enum Index : int
	{
		Default = 0,
		KP,
		Ship,
		SpeedUp,
		Num,
		Topo = KP,
	}
	
	private const int	 AutoMsgID = 61030;
	private const int	 StopMsgID = 61031;
	
	private const int	SpeedUpMsgID = 61032;
	private const int	SpeedDownMsgID = 61033;

	#endregion

	private bool _inputLock = false;
	public bool InputLock
	{
		get { return _inputLock; }
		set
		{
			// Work happens only on a change. Unlocking restores the collider flag that PostCreate
			// captured for the current slot rather than forcing it on, and with no current object
			// only the flag is stored.
			if (_inputLock != value)
			{
				if (currentGameObject != null)
				{
					UnityEngine.BoxCollider boxCol = currentGameObject.GetComponentInChildren<UnityEngine.BoxCollider>();
					if (boxCol != null)
					{
						if (value)
						{
							boxCol.enabled = false;
						}
						else
						{
							boxCol.enabled = colliderEnableBits[(int)GetIndex(currentSetType)];
						}
					}
				}

				_inputLock = value;
			}
		}
	}

	private UnityEngine.GameObject	currentGameObject;
	public bool IsDisp{ get; private set; }

	private bool isAutoPanelPressed = false;

	private int dispObjPatturn = 0;

    private UIImageButton[] bg2ImageButton = new UIImageButton[4];
    private UIButtonColor[] btnColor = new UIButtonColor[4];
	private ButtonUtility[] buttonWrapper = new ButtonUtility[(int)Index.Num];
    private System.Collections.BitArray colliderEnableBits = new System.Collections.BitArray((int)Index.Num);
    private FieldControllerType currentSetType = FieldControllerType.None;
	/// <summary>
	/// Rows follow Index and columns are the pressed state, 0 when not pressed and 1 when pressed;
	/// for example SpeedUp pressed reads row 3, column 1, giving SpeedDownMsgID.
	/// </summary>
	private readonly int[,] autoBtnMsgIDTBL =
	{
		{AutoMsgID, StopMsgID},
		{AutoMsgID, StopMsgID},
		{AutoMsgID, StopMsgID},
		{SpeedUpMsgID, SpeedDownMsgID},
	};

    protected override void PostCreate()
    {
		// get stuff
		for (int i = 0; i < (int)Index.Num; i++)
		{
			this.buttonWrapper[i] = new ButtonUtility(this.windowPrefabTag.otherGameObjectList[i]);
			// Records each slot's initial collider state so InputLock can return to it after
			// unlocking.
			colliderEnableBits[i] = this.buttonWrapper[i].Target.GetComponent<UnityEngine.BoxCollider>().enabled;
        }

        for (int i = 0; i < 4; ++i)
        {
            var buttons = this.windowPrefabTag.otherGameObjectList[i].GetComponents<UIImageButton>();
            // Keeps only the first UIImageButton whose target is named Background2; a slot without
            // one stays null and is skipped later.
            for (int j = 0; j < buttons.Length; ++j)
                if (buttons[j].target.name == "Background2")
                {
                    bg2ImageButton[i] = buttons[j];
                    break;
                }
        }
        for (int i = 0; i < 4; ++i)
            this.btnColor[i] = this.windowPrefabTag.otherGameObjectList[i].GetComponent<UIButtonColor>();

		// currentSetType starts as None, so this call always passes the change check and shows the
		// default button.
		SetButtonPanelType(FieldControllerType.Default);
    }

    public void SetButtonPanelType(FieldControllerType bpType)
    {
        if (bpType != this.currentSetType)
        {
            // Every panel object is hidden and the display bit reset before the new one is chosen,
            // so only the chosen object is turned back on.
            foreach (var autoPanel in this.windowPrefabTag.otherGameObjectList)
            {
                GUIUtility.SetActiveRecursively(autoPanel, false);
            }

            this.dispObjPatturn = 0;

            switch (bpType)
            {
            case FieldControllerType.None:
				this.currentGameObject = null;
                break;

            case FieldControllerType.Default:
				currentGameObject = this.windowPrefabTag.otherGameObjectList[(int)ListIndex.InvokeDefault];
				SetEnableAutoButton( true );
                break;

            case FieldControllerType.KillerPanther:
				currentGameObject = this.windowPrefabTag.otherGameObjectList[(int)ListIndex.InvokeKP];
				SetEnableAutoButton( true );
                break;

            case FieldControllerType.Ship:
				currentGameObject = this.windowPrefabTag.otherGameObjectList[(int)ListIndex.InvokeShip];
				SetEnableAutoButton( true );
                break;

			case FieldControllerType.GodBird:
				currentGameObject = this.windowPrefabTag.otherGameObjectList[(int)ListIndex.InvokeSpeedUp];
				SetEnableAutoButton( true );
				break;

			// Topo shares the KP button object, matching Index.Topo.
			case FieldControllerType.Topo:
				currentGameObject = this.windowPrefabTag.otherGameObjectList[(int)ListIndex.InvokeKP];
				SetEnableAutoButton( true );
				break;

            default:
                UnityEngine.Debug.LogError("no-impl");
                break;
            }

            this.currentSetType = bpType;
			// Resets the new button to its unpressed sprite, text and color; with None it only
			// clears the flag.
			SetPressed(false);
        }
    }

    public void Mirror()
    {
        foreach (var autoPanel in this.windowPrefabTag.otherGameObjectList)
        {
            TouchGUICommon.TransformMirror(autoPanel.transform);
        }
    }

    public virtual void StartDisplayTransition(bool sw, bool quickFlg)
    {
		if (this.currentSetType == FieldControllerType.None)
		{
			return;
		}
        var gameObj = this.currentGameObject;
        if (gameObj == null)
            return;
        var tweenListStartIndex = 0;
		tweenListStartIndex += (int)GetIndex( currentSetType );

		// Quick mode sets visibility at once and snaps the tween to its end. A non-quick hide
		// keeps the object active and passes this object and the TweenFinished name to the tween
		// setup, so the buttons stay visible while animating out.
		if (quickFlg)
		{
			SetEnableAutoButton( sw );
			SetPrefabTagTweenWhinished( tweenListStartIndex, null, null );
			this.windowPrefabTag.tweenList[tweenListStartIndex].PlayImmediate(sw);
			this.IsDisp = sw;
		}
		else
		{
			if (sw)
			{
				SetEnableAutoButton( true );
				SetPrefabTagTweenWhinished( tweenListStartIndex, null, null );
			}
			else
			{
				SetPrefabTagTweenWhinished( tweenListStartIndex, this.gameObject, "TweenFinished" );
			}
			this.windowPrefabTag.tweenList[tweenListStartIndex].Play(sw);
			this.IsDisp = sw;
		}
    }
    
    public override void TweenFinished()
    {
        SetEnableAutoButton(false);
    }

    public void SetEnableAutoButton(bool enable)
    {
        if (enable)
        {
			// Bit 0 is the only bit SetDispObjs reads; it decides whether the current button
			// object is active.
			dispObjPatturn |= 0x0001;
        }
        else
        {
			dispObjPatturn &= ~0x0001;
        }
        SetDispObjs();
    }

    private void SetDispObjs()
    {
		int patIndex = 0;

		GameObject	tgt = currentGameObject;
		if( tgt == null ){
			return;
		}
		
		if( (dispObjPatturn & (1 << patIndex)) != 0){
			GUIUtility.SetActiveRecursively(tgt, true);
		}
		else{
			GUIUtility.SetActiveRecursively(tgt, false);
		}
    }

    public void SetPressed(bool pressed)
    {
        this.isAutoPanelPressed = pressed;
		if (this.currentSetType == FieldControllerType.None)
		{
			return;
		}
        this.ChangeButtonDetail(pressed);
    }

    public bool GetPressed()
    {
        return this.isAutoPanelPressed;
    }

    private void ChangeButtonDetail(bool pressed)
    {
		if (this.currentSetType == FieldControllerType.None)
		{
			return;
		}
		Index index = this.GetIndex(this.currentSetType);
		var buttonWrapper = this.buttonWrapper[(int)index];
        if (pressed)
        {
            // change sprite
            buttonWrapper.ChangeToSelectedSprite();
        }
        else
        {
            // change sprite
            buttonWrapper.ChangeToDefaultSprite();
        }
        // change Text
       
		ChangeButtonText(index, pressed);

        if (this.bg2ImageButton[(int)index] != null)
        {
            // Pressed makes the pressed sprite the normal one so the background stays in that
            // look; unpressed sets the sprite name _air.
            if (pressed)
                this.bg2ImageButton[(int)index].normalSprite = this.bg2ImageButton[(int)index].pressedSprite;
            else
                this.bg2ImageButton[(int)index].normalSprite = "_air";
            this.bg2ImageButton[(int)index].StartOnPress(pressed);
        }
    }

    private Index GetIndex( FieldControllerType bpType )
    {
		if (bpType == FieldControllerType.Topo)
		{
			return Index.Topo;
		}
		// Other types are converted by their underlying number, so each picks the Index entry with
		// the same number.
		return (Index)bpType;
	}
    
	private void ChangeButtonText(Index autoTypeIndex, bool pressed)
    {
        var buttonText = this.windowPrefabTag.textList[(int)autoTypeIndex];
        if (MessageManager.GetCommonMsg() != null)
        {
			// Convert.ToInt32 turns the pressed flag into column 0 or 1 of the message table.
			buttonText.text = MessageManager.GetCommonMsgBody(this.autoBtnMsgIDTBL[(int)autoTypeIndex, System.Convert.ToInt32(pressed)], true);
		}

        if (this.btnColor[(int)autoTypeIndex] != null)
        {
            // The resting color becomes the pressed color while pressed and the hover color
            // otherwise.
            if (pressed)
                this.btnColor[(int)autoTypeIndex].defaultColor = this.btnColor[(int)autoTypeIndex].pressed;
            else
                this.btnColor[(int)autoTypeIndex].defaultColor = this.btnColor[(int)autoTypeIndex].hover;
            this.btnColor[(int)autoTypeIndex].StartOnPress(pressed);
        }
    }
}
