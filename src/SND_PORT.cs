// Sound ports (master volume slots of the sound control; ALL : every port).
public enum SND_PORT
{
	ALL		= -1,
	BGM		= 0,
	ENEMY	= 1,
	BASE	= 3,
	EVENT	= 4,
	ENV		= 5,
	OB		= 7,
	SP		= 8,
	FG		= 9,
	BGM2	= 11,
}
