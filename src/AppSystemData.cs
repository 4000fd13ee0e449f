/*
 * Holds references set in the Inspector: a test texture, plus arrays of system and debug prefabs.
 */
using UnityEngine;

public class AppSystemData : MonoBehaviour {
	public Texture testTexture;
	public GameObject[] systemPrefabs;
	public GameObject[] debugPrefabs;
}
