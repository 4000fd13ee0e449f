// How a battle round was won.
public enum BTL_ROUND_WIN_TYPE
{
}
