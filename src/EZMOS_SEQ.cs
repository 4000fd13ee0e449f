// Step number in a monster action's data.
public enum EZMOS_SEQ
{
}
