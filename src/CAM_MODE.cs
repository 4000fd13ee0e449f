// Camera control mode of the scene, set and read back by the event script as an integer.
public enum CAM_MODE
{
}
