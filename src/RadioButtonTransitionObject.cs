/// <summary>
/// トランジションオブジェクト
/// </summary>
public class RadioButtonTransitionObject : UnityEngine.MonoBehaviour, IRadioButtonTransition
{
	/// <summary>
	/// Trigger reference set from outside; PlayTransition does nothing here unless a subclass
	/// overrides it.
	/// </summary>
	public UIRadioButtonTrigger trigger;

    /// <summary>
    /// 遷移開始
    /// </summary>
    public virtual void PlayTransition()
    {
    }


}
