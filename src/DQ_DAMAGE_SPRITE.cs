/// <summary>
/// Damage-number sprite state on top of the shared position base, with value, animation and scene
/// fields and five-entry arrays.
/// </summary>
public class DQ_DAMAGE_SPRITE : DQ_SPRITE_BASE
{
	public const float SCREEN_Y_OFFSET = 48f;

	public bool flag;

	public HITSCORE vis_type;

	public sbyte use_keta;

	public sbyte flush;

	public sbyte anim;

	public sbyte scene_cnt;

	public int val;

	public short scene_id;

	public float rate;

	public float scale;

	public float[] amp_y = new float[5];

	public sbyte[] disp_flag = new sbyte[5];
}
