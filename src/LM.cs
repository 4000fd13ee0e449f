// Main loop modes of the game loop.
public enum LM
{
	LM_MENU,
	LM_WALK,		// walking on the map (the main loop outside the field menu)
}
