using UnityEngine;

// The Unity object of a map: the map manager builds it (in the background when asked) and the
// scene waits until it is built before taking it into the map.
public class iUnityMap : MonoBehaviour
{
	public bool	IsBuilt { get; set; }
	public int	map_id = -1;

	public void Init(int id)
	{
		map_id = id;
	}
}
