// Second parameter of the German noun mini macro.
public enum eGER_MINIMACRO_NOUE_P2
{
}
