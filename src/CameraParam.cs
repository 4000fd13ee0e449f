// The follow camera's settings: its height over the target grows with the distance between
// min_dist and max_dist, from min_def_height to max_def_height, and height_offset is added.
public class CameraParam
{
	public float	min_dist;
	public float	max_dist;
	public float	min_def_height;
	public float	max_def_height;
	public float	height_offset;

	// the camera's height for a distance to the target
	public float CalcDistHeight(float dist)
	{
		if (max_dist <= min_dist) {
			return min_def_height;
		}
		float t = (dist - min_dist) / (max_dist - min_dist);
		if (t < 0f) t = 0f;
		if (t > 1f) t = 1f;
		return min_def_height + (max_def_height - min_def_height) * t;
	}
}
