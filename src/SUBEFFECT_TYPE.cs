// Sub effect kind of an action.
public enum SUBEFFECT_TYPE
{
}
