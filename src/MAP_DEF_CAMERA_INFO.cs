using UnityEngine;

// Default camera of a map: the map number, the camera position and the point it looks at.
public class MAP_DEF_CAMERA_INFO : CppClass
{
	public int		map_no;
	public Vector3	pos;
	public Vector3	refpos;

	public void Load(ref BytePtr p)
	{
		map_no = p.GetInt32();
		pos = p.GetVector3();
		refpos = p.GetVector3();
	}
}
