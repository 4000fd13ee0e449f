// Team technique info of an action, kept on its visual commands.
public class VIS_TECH_INFO : CppClass
{
}
