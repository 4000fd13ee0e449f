// Invention data of a function point.
public class CFuncInventData : CFuncData
{
}
