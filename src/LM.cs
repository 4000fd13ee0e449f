// Main loop modes of the game loop.
public enum LM
{
	LM_NORMAL,	// walking on the map: the main loop's mode while no menu is open
	LM_MENU,
}
