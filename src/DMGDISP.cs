// How an HP pop is shown; NONE is the plain number.
public enum DMGDISP
{
	NONE,
}
