/// <summary>
/// Maps numeric key IDs to button states and analog values, using 128 CPC_KEY_MAP slots and 32
/// CPC_ANALOG_MAP slots created on the first Initialize, which must run before any call that
/// indexes them. Update advances every key slot, and Btn answers most IDs from a slot's flag, while
/// a few IDs read message-window, landing or virtual-pad state instead.
/// </summary>
public class CPadControl : CppClass {
	const int BTNTYPE_BTN = 0;
	const int BTNTYPE_ANALOG = 1;

	float Rx, Ry;
	float Lx, Ly;
	CPC_KEY_MAP[] KeyMap;
	CPC_ANALOG_MAP[] AnalogMap;

	public CPadControl() {
	}

	public bool RegisterBtn(int key_id, CPC_KEY_MAP.UpdateRequestDelegate delFunc) {
		// Out-of-range IDs are rejected; registering resets the slot before attaching its request
		// callback.
		if(key_id < 0 || key_id >= 128) {
			return false;
		}
		this.KeyMap[key_id].Init();
		this.KeyMap[key_id].requestFunc = delFunc;
		return true;
	}

	public CPC_KEY_MAP GetBtnSetting(int key_id) {
		if(key_id < 0 || key_id >= 128)	{
			return null;
		}
		return this.KeyMap[key_id];
	}

	public void SetBtnRequest(int key_id, bool sw) {
		if(key_id < 0 || key_id >= 128)	{
			return;
		}
		this.KeyMap[key_id].SetRequest(sw);
	}
	public bool RegisterAnalog(int key_id, int analog_type) {
		if(key_id < 0 || key_id >= 32) {
			return false;
		}
		// Only records the analog type and zeroes the value.
		this.AnalogMap[key_id].analog_id = analog_type;
		this.AnalogMap[key_id].analog = 0.0f;
		return true;
	}
	public bool Btn(int key_id) {
		MessageWindowControl msgCtrl;
		AnotherMessageControl anotherMsgCtrl;
		switch(key_id) {
		// True when the message window can skip a page in window input style or with CloseTag set,
		// or when the opening message has finished drawing and an anywhere click occurred.
		case 16:
			msgCtrl = MessageWindowManager.Instance.Controller;
			if(msgCtrl!=null && msgCtrl.WindowControl.CanPageSkip() &&
			   ( msgCtrl.GetInputStyle()==MessageWindow.InputStyle.Window ||
				 MessageWindowControl.CloseTag ) ) {
				return true;
			}
			anotherMsgCtrl = AnotherMessageControl.OpeningInstance;
			if(anotherMsgCtrl!=null && anotherMsgCtrl.IsDrawFinished()) {
				GameInputManager inputMgr = GameInputManager.Get();
				if(inputMgr!=null && inputMgr.IsAnywhereClick()==true) {
					return true;
				}
			}
			return false;
		case 24:
			/* not used */
			Debug.AssertMsg (false, "BTN_CMD_BTLOK is not implemented.");
			return false;
		case 27:
		case 28:
			/* not used */
			Debug.AssertMsg (false, "BTN_SEARCH_ACTION. BTN_BENRIACTION. is not implemented.");
			return false;
		case 31:
			return UnityMain.LandingTrigger;
		case 32:
			return FieldGUIManager.Get()._joyWindow.Pad.isSpeedUp;
		case 37:
			if(MessageWindowControl.LastSelectButton != -1)
				return true;
			return false;
		case 38:
			return false;
		default:
			// The remaining IDs read the slot's flag, and out-of-range IDs read false.
			if(key_id < 0 || key_id >= 128)	{
				return false;
			}
			return this.KeyMap[key_id].flag;
		}
	}
	public float Analog(int key_id) {
		if(key_id < 0 || key_id >= 32) {
			return 0.0f;
		}
		return this.AnalogMap[key_id].analog;
	}
	public void EntryFile(BytePtr buff) {
		if(buff.isNull) {
			return;
		}
	}
	public void Update(CGamePad pad) {
		for(int i = 0; i < 128; i++) {
			this.KeyMap[i].Update();
		}
	}
	public void Initialize() {
		// The tables are allocated once; later calls only reset every slot.
		if(this.KeyMap == null) {
			this.KeyMap = mg_memory.NEW_TABLE<CPC_KEY_MAP>(null, 128);
			this.AnalogMap = mg_memory.NEW_TABLE<CPC_ANALOG_MAP>(null, 32);
		}
		for(int i = 0; i < 128; i++) {
			this.KeyMap[i].Init();
		}
		for(int i = 0; i < 32; i++) {
			this.AnalogMap[i].Init();
		}
	}
	
}
