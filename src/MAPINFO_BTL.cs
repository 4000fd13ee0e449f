// Battle bits of a map's info: when neither low bit is set, no battle is fought on the map.
[System.Flags]
public enum MAPINFO_BTL
{
}
