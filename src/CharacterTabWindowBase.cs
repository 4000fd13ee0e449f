/// <summary>
/// Moves go to _statusWindow when one is set and are ignored otherwise. ValueChangedDelegate passes
/// only radio buttons that turn on to the delegate set by SetTapCharacterTabDelegate, unless
/// blockDelegate is set, and Dispose clears the delegate.
/// </summary>
public class CharacterTabWindowBase : GUIDelayWindow {

    public CharacterTabPlayerStatusWindow _statusWindow;
    protected bool blockDelegate = false;
    protected TapCharacterTab tapCharacterTabDelegate = null;

    public override void Dispose() {
        base.Dispose();
        this.tapCharacterTabDelegate = null;
    }

    public override void MoveWindow(bool sw) {
        if (this._statusWindow != null) {
            this._statusWindow.MoveWindow(sw);
        }
    }

    public override void MoveWindowAndDestroy() {
        if (this._statusWindow != null) {
            this._statusWindow.MoveWindowAndDestroy();
        }
    }

    public void SetTapCharacterTabDelegate(TapCharacterTab del) {
        this.tapCharacterTabDelegate = del;
    }

    protected void ValueChangedDelegate(UIRadioButton obj) {
        if (this.blockDelegate)
            return;

        // Deselect events are ignored, so one tab switch calls the delegate once.
        if (obj.Value) {
            if (this.tapCharacterTabDelegate != null) {
                UIDebug.Log("Change:" + obj.Data);
                this.tapCharacterTabDelegate.Invoke(obj);
            }
        }
    }

}
