// How much snow lies on the map.
public enum SnowLevel
{
	SNOW_NOT,
}
