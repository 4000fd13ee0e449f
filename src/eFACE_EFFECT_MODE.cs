// Modes of the party face effect: field or battle.
public enum eFACE_EFFECT_MODE
{
	FACE_EFFECT_MODE_NRL,
	FACE_EFFECT_MODE_BTL,
}
