using UnityEngine;

// Holds the field's speech balloons: for each slot a set of window objects (talk active, talk normal,
// other, other active). A balloon is on screen while one of its windows is shown.
public class BalloonManager : MonoBehaviour
{
	[System.Serializable]
	public class TargetSet
	{
		public GameObject[] target = new GameObject[4];
	}

	public TargetSet[] targetSet = new TargetSet[0];

	static BalloonManager instance;

	void Awake()
	{
		instance = this;
	}

	public static BalloonManager Get()
	{
		return instance;
	}

	public bool IsBalloonInScreenAnyTouch(int index)
	{
		foreach (GameObject obj in targetSet[index].target)
		{
			if (obj != null && obj.activeInHierarchy)
				return true;
		}
		return false;
	}

	public int GetBalloonInScreenNum()
	{
		int num = 0;
		for (int i = 0; i < targetSet.Length; i++)
		{
			if (IsBalloonInScreenAnyTouch(i))
				num++;
		}
		return num;
	}
}
