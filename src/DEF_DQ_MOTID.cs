// Extra motion data ids of a chara.
public enum DEF_DQ_MOTID
{
	DQ_MOTID_BTLBASE,
}
