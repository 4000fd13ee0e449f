// Button pressed in the adventure-log (save slot) window; None is -1, slot buttons index from 0.
public enum eAdventurePressBtn
{
	None = -1,
	Button01,
	Button02,
	Button03,
	Create,
	Delete,
}
