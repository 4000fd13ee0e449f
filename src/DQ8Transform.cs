// A frame transform of a battle model (position and rotation matrix).
public class DQ8Transform
{
}
