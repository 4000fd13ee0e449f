// Unique character ids: the party's own characters run from PLYS to DELR.
public enum CHARA
{
	PLYS,
	DELR,
}
