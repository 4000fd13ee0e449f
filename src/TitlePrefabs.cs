/*
 * Keeps one globally reachable instance, registered in Awake and cleared in OnDestroy; the setter
 * asserts when a second instance registers while one still exists.
 */
using UnityEngine;

public class TitlePrefabs : MonoBehaviour
{
	static TitlePrefabs titlePrefabs;
	public string titleUIPath;
	public GameObject titleRoot;

	public static TitlePrefabs instance
	{
		get
		{
			return titlePrefabs;
		}
		private set
		{
			Debug.AssertMsg(!titlePrefabs || value == null, "Instance already exist!");
			titlePrefabs = value;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			titleUIPath = null;
			titleRoot = null;
		}
		instance = null;
	}
}
