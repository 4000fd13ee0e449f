/*
 * Party bag window that slides in and out with a single move tween. PostCreate scans the direct
 * children of the window instance for radio buttons, tags them and keeps one as the bag button.
 * Selection, input through the first child BoxCollider, and darkening through a ColorChanger are
 * set from outside, mainly by FieldCharacterTab.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FieldPartyBagWindow : CharacterTabWindowBase
{
    private enum ListIndex
    {
        MoveTween,
    }


    private UIRadioButton partyBagStatusImgBtn;
    private ColorChanger colorChanger;


    public FieldPartyBagWindow()
        : base()
    {
    }


    public override void Dispose()
    {
        base.Dispose();
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            partyBagStatusImgBtn = null;
        }
        colorChanger = null;
    }


    protected override void PostCreate()
    {
        partyBagStatusImgBtn = null;
        // Data numbering starts at 4, after the character tab indices 0 to 3. If there are several
        // radio children, the last one found is kept.
        int i = 4;
        foreach (Transform child in windowInstance.transform)
        {
            UIRadioButton button = child.gameObject.GetComponent<UIRadioButton>();
            if (button == null)
            {
                continue;
            }
            button.Data = i++;
            button.AddValueChangedDelegate(ValueChangedDelegate);
            partyBagStatusImgBtn = button;
        }
        tapCharacterTabDelegate = null;
        colorChanger = new ColorChanger();
    }


    public override void MoveWindow(bool sw)
    {
        windowPrefabTag.tweenList[(int)ListIndex.MoveTween].Play(sw);
    }


    public override void MoveWindowAndDestroy()
    {
        // Registers TweenFinished on this object to run when the tween ends, then plays the move
        // tween backwards to slide the window out.
        SetPrefabTagTweenWhinished((int)ListIndex.MoveTween, gameObject, "TweenFinished");
        windowPrefabTag.tweenList[(int)ListIndex.MoveTween].Play(false);
    }


    public void ShowBag(bool show = true)
    {
        if (show)
        {
            MoveWindow(true);
        }
        else
        {
            MoveWindow(false);
        }
    }


    public void InputEnabled(bool enable)
    {
        // Only the first BoxCollider found among the children is switched.
        BoxCollider boxCollider = gameObject.GetComponentInChildren<BoxCollider>();
        if (boxCollider != null)
        {
            boxCollider.enabled = enable;
        }
    }


    public void Enabled(bool enable)
    {
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
        // colorChanger is created in PostCreate, so this needs PostCreate to have run first.
        if (enable)
        {
            colorChanger.Revert();
        }
        else
        {
            colorChanger.ChangeBrightness(widgets, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
        }
    }


    public void LightBagBtn(bool light)
    {
        UISprite sprite = windowPrefabTag.prefabChildList[0].spriteList[0];
        UIRadioButton button = windowPrefabTag.prefabChildList[0].GetComponent<UIRadioButton>();
        TweenScale tween = windowPrefabTag.prefabChildList[0].GetComponent<TweenScale>();
        // Picks the button's true or false sprite, then plays the scale tween forward to light it
        // or backward to unlight it.
        sprite.spriteName = light ? button.trueSprite : button.falseSprite;
        tween.Play(light);
    }


    public void SetPartyStatus(int index, bool status)
    {
        // Sets the kept bag button. Does nothing if PostCreate found no radio button.
        if (partyBagStatusImgBtn != null)
        {
            partyBagStatusImgBtn.Value = status;
        }
    }


    public void SelectClear()
    {
        // blockDelegate is raised only while the bag button's value is cleared. Selected does the
        // same when setting it.
        blockDelegate = true;
        SetPartyStatus(0, false);
        blockDelegate = false;
    }


    public void Selected(int charIndex)
    {
        blockDelegate = true;
        SetPartyStatus(0, true);
        blockDelegate = false;
    }
}
