// Conditions a function point is checked against: the current time of day.
public class CFuncPointCheck : CppClass
{
	public float	time;
}
