/*
 * Pairs a game object with its transform, read once at construction.
 */
using UnityEngine;

public class MapSprite{
	public GameObject game_object;
	public Transform cached_transform;

	public MapSprite(GameObject go){
		game_object = go;
		cached_transform = go.transform;
	}
}
