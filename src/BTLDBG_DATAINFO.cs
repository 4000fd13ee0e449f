// Debug data attached to a visual command and its targets in debug mode.
public class BTLDBG_DATAINFO : CppClass
{
}
