// BGM numbers: BGM_NO_NULL stands for no BGM.
public enum BGM_NO
{
	BGM_NO_NULL = -1,
}
