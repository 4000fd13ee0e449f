// Added effects of an action (the kind of surprise, charm, laughter... it causes).
public enum ACTION_SUBEFFECT_E
{
	NONE,
	ODOROKI,
	ODOROKI2,
	ODOROKI3,
	AI_NO_MONOGATARI,
	WARAI,
	UTTORI2,
	NOROI,
	MITORERU,
}
