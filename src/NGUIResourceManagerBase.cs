/*
 * Declares the path-based loading contract for UI prefabs. An asset-bundle manager and a
 * Resources-folder manager implement it.
 */
using UnityEngine;

public abstract class NGUIResourceManagerBase : MonoBehaviour
{
	public abstract void RequestLoad(string path);
	public abstract void Load(string path);
	public abstract void Unload(string path);
	public abstract bool IsLoaded(string path);
	public abstract GameObject GetPrefabResource(string path);
}
