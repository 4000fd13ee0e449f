// Kind of talk balloon: talk or other.
public enum BalloonType
{
	Talk,
	Other,
}
