// Kinds of villager model.
public enum VILLGER_MODEL
{
}
