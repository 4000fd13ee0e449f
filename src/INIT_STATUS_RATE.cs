// Chance that a monster starts with its initial status.
public enum INIT_STATUS_RATE
{
	P0,
	P50,
	P75,
	P100,
}
