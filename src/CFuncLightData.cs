// Light data of a function point.
public class CFuncLightData : CFuncData
{
}
