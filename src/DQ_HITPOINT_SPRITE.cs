/// <summary>
/// Hit-point sprite state on the shared position base, holding value, damage, end value and timing
/// fields.
/// </summary>
public class DQ_HITPOINT_SPRITE : DQ_SPRITE_BASE
{
	public const float SCREEN_Y_OFFSET = 0f;

	public bool flag;

	public sbyte add;

	public int scene_id;

	public sbyte m_type;

	public int val;

	public short dmg_val;

	public short end_val;

	public short wait;

	public short delay;
}
