// Battle mode of the battle info.
public enum BTL_MODE
{
}
