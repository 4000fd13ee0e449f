// What a main loop yields when it ends a step: CONTINUE keeps the loop running, NEXT moves on to the next loop.
public enum LoopExitCode
{
	CONTINUE	= 0,
	NEXT		= 1,
}
