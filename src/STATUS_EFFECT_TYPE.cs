// How a status comes on: by an action, reflected back, or on oneself.
public enum STATUS_EFFECT_TYPE
{
	NORMAL,
	REFLECT,
	SELF,
}
