/// <summary>
/// Adds two effect counters to the character load info; Init resets both parts.
/// </summary>
public class LoadChrSndInfo : LoadChrInfo
{
	public int load_effect;
	public int auto_load_effect;
	
	public LoadChrSndInfo()
	{
	}
	
	public void Clear()
	{
		load_effect = 0;
		auto_load_effect = 0;
	}
	public void Init()
	{
		InitLoadChrInfo();
		Clear();
	}
}
