// Stay the night (wake in the morning) or rest until evening at the inn.
public enum eInnMode
{
	Stay,
	Rest,
}
