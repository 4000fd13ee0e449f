// The two choice buttons under the message window: a MessageWindowButtonSet whose prefab's PrefabTag
// holds a label and a button (with its collider) a choice, in the buttons' order.
using UnityEngine;

internal class MessageWindow2SelectButton : MessageWindowButtonSet
{
	public override int ButtonNum {
		get { return 2; }
	}

	protected override UILabel GetLabel(int buttonNo)			{ return PrefabTag.textList[buttonNo]; }
	protected override UIButtonInvoke GetInvoke(int buttonNo)	{ return PrefabTag.setInvokeList[buttonNo]; }
	protected override BoxCollider GetCollider(int buttonNo)	{ return GetInvoke(buttonNo).GetComponent<BoxCollider>(); }
}
