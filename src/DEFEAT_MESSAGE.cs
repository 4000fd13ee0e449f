// Kind of defeat message at battle end.
public enum DEFEAT_MESSAGE
{
}
