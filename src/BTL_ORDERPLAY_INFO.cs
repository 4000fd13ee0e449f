// Order of play of an action, handed to InitVISCOMMAND.
public class BTL_ORDERPLAY_INFO : CppClass
{
}
