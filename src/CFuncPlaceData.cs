// Placing data of a function point.
public class CFuncPlaceData : CFuncData
{
}
