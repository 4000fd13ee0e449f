// Hands NGUI's back-key stack and key check to the game's PhysicalButtonManager, as the project's UICamera did:
// each frame a released back key goes to the window on top, or opens the quit dialog when that window (or, with
// none, the anywhere input) lets it.
using UnityEngine;

public class UICameraPhysicalButtons : UICamera.IPhysicalButtons
{
	private PhysicalButtonManager manager = new PhysicalButtonManager();

	public UICameraPhysicalButtons()
	{
		manager.Init();
	}

	public void Push(Component target)
	{
		manager.PushInterface(target);
	}

	public void Pop(Component target)
	{
		manager.PopInterface(target);
	}

	public void Check()
	{
		manager.CheckPhysicalButton();
		if (!manager.IsPressedEscape()) {
			return;
		}
		if (manager.CanOpenQuitDialog()) {
			manager.SendMessageOpenQuitDialog();
		}
		else {
			manager.SendMessagePressPhysicalButton();
		}
	}
}
