/// <summary>
/// Record that maps an item number to a model name and two battle model names.
/// </summary>
public class ITEM_MODELINFO : CppClass
{
	public short item_no;

	public string model;

	public string[] model_battle = new string[2];
}
