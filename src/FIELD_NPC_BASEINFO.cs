/// <summary>
/// Plain record of one placed field NPC, read by the place_animal helpers.
/// </summary>
public class FIELD_NPC_BASEINFO : CppClass
{
	public int unique_id;

	public sbyte place_type;

	public sbyte move_type;

	public short item_no;

	public short model_type;

	public short move_speed;

	public float[] pos = new float[2];
}
