// Main loop modes of the game loop.
public enum LM
{
	LM_MENU,
}
