// What a button calls when pressed: the method name on a target script, after a delay (set in the inspector).
using UnityEngine;

[System.Serializable]
public class ButtonInvokeInf
{
	public MonoBehaviour	target;
	public string			invoke;
	public float			delaySecond;
}
