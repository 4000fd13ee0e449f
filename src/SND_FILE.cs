// The sounds of a sound set: base, battle and ambient SE sets, the positional sets, the ambient
// sequence and volume, and the two event numbers. A negative number clears a set, 9999 keeps it.
public class SND_FILE : CppClass
{
	public int		bs;					// base SE set
	public int		fg;					// battle SE set
	public int		env;				// ambient SE set
	public int[]	ob = new int[4];	// positional SE sets
	public int		env_sq;				// ambient sequence (< 0 : by the time band)
	public int		env_vol;			// ambient volume, 0 to 127
	public int[]	event_ = new int[2];	// event sound numbers
}
