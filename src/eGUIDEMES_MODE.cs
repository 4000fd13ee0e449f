// Kinds of guide message.
public enum eGUIDEMES_MODE
{
}
