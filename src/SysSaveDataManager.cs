// System save data manager: the system save (sound options, present codes) as one data set that is loaded and saved whole.
public class SysSaveDataManager
{
	private CSystemSaveData data = new CSystemSaveData();

	public SvSoundOption SoundOption
	{
		get { return data.SoundOption; }
	}

	public CPresentCode PresentCode
	{
		get { return data.PresentCode; }
	}

	public bool Save()
	{
		return data.Save();
	}

	public bool Load()
	{
		return data.Load();
	}
}
