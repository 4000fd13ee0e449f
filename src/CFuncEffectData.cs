// Effect data of a function point.
public class CFuncEffectData : CFuncData
{
}
