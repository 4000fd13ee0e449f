// Sub-status ids of a battle status (the kind of surprise, charm, curse... a status shows).
public enum ACTION_SUBSTATUS_E
{
	NULL,
	ODOROKI,
	UTTORI,
	MIBURUI,
	WARAI,
	ODOROKI2,
	RYUJIN_FUIN,
	NOROI,
	KOROBI,
	KUBIWA,
	IBARA,
	UTTORI2,
	TOMADOU,
	ODORI,
	KOROBI2,
	ODOROKI3,
	KOORITSUKI,
	MITORERU,
	NONE,
}
