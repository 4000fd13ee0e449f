// SEの鳴らし方（sndSePlayのplay_id）
// How a sound effect is played: the play_id that sndSePlay takes (0 by default).
public enum SND_PLAY
{
	SNDPLAY_DEFAULT = 0,
}
