// Look of a talk balloon: A normal, B active.
public enum BalloonPtn
{
	A,
	B,
}
