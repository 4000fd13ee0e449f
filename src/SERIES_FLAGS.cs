// Monster race bits (series field of the monster param).
public enum SERIES_FLAGS : uint
{
}
