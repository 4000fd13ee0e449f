using UnityEngine;

// A radio button: one button of its group is on at a time. The target sprite shows the true or
// false sprite, and the on button blinks with its tween color.
public class UIRadioButton : MonoBehaviour
{
	public delegate void OnPressTrueDelegate(UIRadioButton obj);
	public delegate void ValueChangedDelegate(UIRadioButton obj);

	public int							radioGroup;			// group number (0 : no group)
	public UISprite						target;
	public string						trueSprite;
	public string						falseSprite;
	public TweenColor					trueColor;			// blink of the on button
	public TweenColor					targetTweenColor;
	public SystemSeCall.SystemSeId		HoldSeTrueFromFalse = SystemSeCall.SystemSeId.DUMMY;
	public bool							controlIsEnabled = true;
	public SystemSeCall.SystemSeId		SeTwiceTap = SystemSeCall.SystemSeId.DUMMY;	// played when the row is decided
	public int							Data;

	[SerializeField]
	private bool						mValue;
	private OnPressTrueDelegate			onPressTrue;
	private ValueChangedDelegate		valueChanged;

	public bool Value {
		get { return mValue; }
		set {
			if (mValue == value) {
				return;
			}
			mValue = value;
			if (mValue) {
				RadioButtonGroup.TurnOffOthers(this);
			}
			UpdateLook();
			if (valueChanged != null) {
				valueChanged(this);
			}
		}
	}

	void Awake()
	{
		RadioButtonGroup.Add(this);
	}

	void Start()
	{
		UpdateLook();
	}

	void OnDestroy()
	{
		RadioButtonGroup.Remove(this);
	}

	void OnClick()
	{
		if (!enabled || !controlIsEnabled) {
			return;
		}
		if (!mValue) {
			if (HoldSeTrueFromFalse != SystemSeCall.SystemSeId.DUMMY) {
				SystemSeCall.Play(HoldSeTrueFromFalse);
			}
			Value = true;
		}
		if (onPressTrue != null) {
			onPressTrue(this);
		}
	}

	private void UpdateLook()
	{
		if (target != null) {
			string sprite = mValue ? trueSprite : falseSprite;
			if (!string.IsNullOrEmpty(sprite)) {
				target.spriteName = sprite;
			}
		}
		if (targetTweenColor != null && trueColor != null && !mValue) {
			SetColor(trueColor.from);
		}
	}

	public void SetColor(Color c)
	{
		if (target != null) {
			target.color = c;
		}
	}

	public void AddValueChangedDelegate(ValueChangedDelegate method)
	{
		valueChanged += method;
	}

	// the sound of a second tap on the on button: okSe when enable, else ngSe
	public void SetSeTwiceTap(bool enable, SystemSeCall.SystemSeId okSe, SystemSeCall.SystemSeId ngSe)
	{
		SeTwiceTap = enable ? okSe : ngSe;
	}

	public void SetOnPressTrueDelegate(OnPressTrueDelegate method)
	{
		onPressTrue = method;
	}
}
