// Base parameter index of a player (cast from the param loop index).
public enum _BASE_USERPARAM
{
}
