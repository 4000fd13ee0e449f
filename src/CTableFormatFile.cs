// Table files in a fixed row format: the row types of the item, treasure, weapon, armour and monster dictionary tables.
public class CTableFormatFile
{
	public class SItemData
	{
	}

	public class STrsData
	{
	}

	public class SWeaponData
	{
	}

	public class SArmorData
	{
	}

	public class SCharaDictionaryEnemy
	{
	}
}
