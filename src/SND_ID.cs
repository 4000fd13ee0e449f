// Sound handle: the id of a sound loaded into a port (negative on error).
public enum SND_ID
{
}
