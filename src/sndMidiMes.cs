// One event of a sound sequence (the MIDI message being played).
public class sndMidiMes
{
}
