// Ports of the sound volume configuration.
public enum DQSND_MCRPORT
{
	BGM,
}
