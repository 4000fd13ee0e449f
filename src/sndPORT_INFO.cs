// The state of a sound port, filled by snd_mngr.sndGetPortInfo.
public class sndPORT_INFO
{
}
