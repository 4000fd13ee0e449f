// Whether a BGM number is turned into its intro version.
public enum INTRO_CHK
{
	INTRO_CHK_ON,
}
