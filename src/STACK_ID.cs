// Ids of the scene memory stacks: ROOT holds the others.
public enum STACK_ID
{
	ROOT,
}
