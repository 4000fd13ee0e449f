// Result of the battle command menu loop.
public enum DQ_CMDLOOP
{
}
