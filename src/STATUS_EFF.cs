// Status effect forced on monsters by the battle debug menu.
public enum STATUS_EFF
{
	NONE,
	UTTORI,
}
