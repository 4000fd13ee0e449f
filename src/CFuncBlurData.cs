// Blur data of a function point.
public class CFuncBlurData : CFuncData
{
}
