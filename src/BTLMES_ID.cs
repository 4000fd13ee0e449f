// Battle message ids (values come from the message tables).
public enum BTLMES_ID
{
}
