// Arguments handed to a battle playback sequence when it starts.
public class ST_ARG
{
}
