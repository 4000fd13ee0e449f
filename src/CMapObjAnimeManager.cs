// The animations of the map's objects that events start, held by the script data.
public class CMapObjAnimeManager
{
}
