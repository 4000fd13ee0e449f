// Kind of object the hero holds, in the order of the piece names dq_taru.CheckHoldObj looks for.
public enum HoldObjType
{
	Taru,
	Kibako,
	Tsubo,
	Joro,
}
