/*
 * Shared behaviour for field menu state flows. Begin turns off input on the menu background camera
 * and the balloon camera, and End turns them back on. Screen dimming is reference counted in
 * brightnessCount, so only the first DownScreenBrightness fades the background, locks input and
 * darkens the character tab and party select, and only the matching last reset restores them
 * through the shared colorChanger. Subclasses list their panels in targetPanelIndex and may
 * override the input lock, active key check and branch hooks.
 */
using System;

public class StateFieldFlowBase<TClass, TStatus> : StateFlowBaseTemplate<TClass, TStatus> {
    /// <summary>
    /// Nesting depth of DownScreenBrightness calls; zero means the screen is at normal brightness.
    /// </summary>
    protected int brightnessCount = 0;
    public FieldUIPanelManager.FieldPanelIndex[] targetPanelIndex = new FieldUIPanelManager.FieldPanelIndex[0];
    /// <summary>
    /// Shared by the fade, the character tab and party select so that one Revert in
    /// ResetScreenBrightnessProcess undoes the dimming.
    /// </summary>
    protected ColorChanger colorChanger = new ColorChanger();

    public override void Begin() {
        base.Begin();
        // Begin and End must stay mirrored, or menu background input stays disabled after the flow
        // ends.
        App.cameraManager.menuBgCamera.GetComponent<UICamera>().enabled = false;
        if (App.GUIRoot != null) {
            ((FieldNGUI) App.GUIRoot).SetBalloonCameraEnabled(false);
        }
    }

    public override void End() {
        base.End();
        App.cameraManager.menuBgCamera.GetComponent<UICamera>().enabled = true;
        if (App.GUIRoot != null) {
            ((FieldNGUI) App.GUIRoot).SetBalloonCameraEnabled(true);
        }
    }

    protected override void OnDestroyInner() {
        UIDebug.Log(this.name + ":OnDestroyInner()_StateFieldFlowBase");

        if (UIDebug.IsMeasuresMemoryLeak == true) {
            PartySelect.UnsetColorFromOutside();
        }

    }

    /// <summary>
    /// Applies sw to every listed panel, so an empty array toggles nothing.
    /// </summary>
    protected override void EnableUIPanel(bool sw) {
        if (FieldUIPanelManager.Get() != null) {
            for (int i = 0; i < this.targetPanelIndex.Length; ++i) {
                FieldUIPanelManager.Get().EnableFieldPanel(this.targetPanelIndex[i], sw);
            }
            UIDebug.LogWarning(this.targetPanelIndex.Length <= 1, this.gameObject.name + ":Panelが2つ以上あるときは、パネルを無効にするタイミングに注意せよ");
        }
    }

    public override void DownScreenBrightness() {
        // Only the outermost call dims: a count of 0 dims and becomes 1, while a count of 1 just
        // becomes 2.
        if (this.brightnessCount < 1) {
            MessageWindowUtility.FadeBg(false, this.colorChanger);
            NoColliderInput.LockInput();

            if (StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get() != null &&
                    StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab != null) {
                StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.SetColorFromOutside(true, ColorChangerSettings.DEFAULT_DARKNESS_RATE);
            }

            PartySelect.SetColorFromOutside(true, ColorChangerSettings.DEFAULT_DARKNESS_RATE, this.colorChanger);
        }

        ++this.brightnessCount;
    }

    /// <summary>
    /// Fades again without touching the count, and does nothing when the screen is not dimmed.
    /// </summary>
    public override void AddDownScreenBrightness() {
        if (this.brightnessCount >= 1) {
            MessageWindowUtility.FadeBg(false, this.colorChanger);
        }
    }

    public override void ResetScreenBrightness() {
        // Only the reset that takes the count from 1 to 0 restores the screen; the count never
        // drops below zero, so unmatched resets do nothing.
        if (this.brightnessCount == 1) {
            this.ResetScreenBrightnessProcess();
        }

        if (this.brightnessCount > 0) {
            --this.brightnessCount;
        }
    }

    /// <summary>
    /// Restores the screen at any nesting depth and clears the count, unlike the counted reset.
    /// </summary>
    public override void ForceResetScreenBrightness() {
        if (this.brightnessCount >= 1) {
            this.ResetScreenBrightnessProcess();
        }

        this.brightnessCount = 0;
    }

    private void ResetScreenBrightnessProcess() {
        this.colorChanger.Revert();
        NoColliderInput.UnlockInput();

        if (StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get() != null &&
                StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab != null) {
            StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.SetColorFromOutside(false, 0f);
        }

        PartySelect.SetColorFromOutside(false, 0f, this.colorChanger);

        // Redraws the character status once its colors are back to normal.
        if (DrawTriggerManager.Get() != null) {
            DrawTriggerManager.Get().CallEventImmediate(DrawTrg.Type.CharStatus, 0, 0);
        }
    }

    protected virtual void LockInputFieldFlow() {
        // Saves the global log flag and puts it back afterwards, so the lock is not logged and the
        // setting is left as it was.
        bool isBlockInputLog = UICamera.isBlockInputLog;
        UICamera.isBlockInputLog = true;
        UICamera.LockInput(this.name);
        UICamera.isBlockInputLog = isBlockInputLog;
    }

    protected virtual void UnlockInputFieldFlow() {
        bool isBlockInputLog = UICamera.isBlockInputLog;
        UICamera.isBlockInputLog = true;
        UICamera.UnlockInput(this.gameObject.name);
        UICamera.isBlockInputLog = isBlockInputLog;
    }

    /// <summary>
    /// Empty by default; subclasses supply the menu key they wait for.
    /// </summary>
    protected virtual string GetTargetActiveKey() {
        return string.Empty;
    }

    /// <summary>
    /// True only when the current menu key definition's name equals keyname, and false when the
    /// interface or its definition is null, so callers can poll it until the menu reaches the
    /// expected key.
    /// </summary>
    protected virtual bool WaitFlowSync(string keyname) {
        bool endFlag = false;
        CMenuPartsCtrlIF menuCtrlIF = dq_menu.GetMenuCtrlIF();

        if (menuCtrlIF != null) {
            MKEY_CTRL_DEF mkeyCtrlDef = menuCtrlIF.GetDef();

            if (mkeyCtrlDef != null) {
                UIDebug.Log("activekey is " + mkeyCtrlDef.name);

                if (mkeyCtrlDef.name == keyname) {
                    endFlag = true;
                }
            }
            else {
                UIDebug.Log("MKEY_CTRL_DEF is null");
            }

        }
        else {
            UIDebug.Log("MenuCtrlIF is null");
        }

        return endFlag;
    }

    protected virtual void BranchFlow() {
    }
}
