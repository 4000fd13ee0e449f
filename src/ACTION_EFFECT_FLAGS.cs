// Bit flags of an action's effect_flags field.
public enum ACTION_EFFECT_FLAGS : uint
{
	PTN_MIGAWARI = 1 << 0,
	PHY_EXTEND = 1 << 1,
}
