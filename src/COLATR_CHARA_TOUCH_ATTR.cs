// How a character feels the touch of the camera on a collision polygon.
public enum COLATR_CHARA_TOUCH_ATTR
{
	NONE,
}
