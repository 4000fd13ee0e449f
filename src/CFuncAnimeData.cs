// Animation data of a function point.
public class CFuncAnimeData : CFuncData
{
}
