// Kinds of field controller pad (walking, riding, sailing, flying...).
public enum FieldControllerType
{
	None,
	Default,
	KillerPanther,
	Ship,
	GodBird,
	Topo,
}
