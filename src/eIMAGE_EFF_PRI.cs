// Order in which the image effects are added to the camera.
public enum eIMAGE_EFF_PRI
{
	PRI_DEFAULT,
	PRI_MOTION_BLUR,
	PRI_CROSS_FADE,
	PRI_SCRNEFF_FADE_STREATCH,
	PRI_SCRNEFF_FADE_SPIN,
}
