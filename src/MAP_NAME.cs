// A map name entry of the map name hash table.
public class MAP_NAME : CppClass
{
}
