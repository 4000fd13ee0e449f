// What a button calls when pressed: the method name on a target script, after a delay (set in the inspector).
using UnityEngine;

[System.Serializable]
public class ButtonInvokeInf
{
	public MonoBehaviour	target;
	public string			invoke;
	public float			delaySecond;

	public ButtonInvokeInf(MonoBehaviour target, string invoke, float delaySecond)
	{
		this.target = target;
		this.invoke = invoke;
		this.delaySecond = delaySecond;
	}
}
