/*
 * Replaces the main texture on materials of this object and of the three drum objects with one
 * texture chosen by pattern index, so the cabinet and the drums show the same artwork.
 */
using UnityEngine;

public class SlotMesh : MonoBehaviour {

	public Texture2D[]	textures = new Texture2D[5];

	private void ChangeTexturesInMeshes(GameObject _Object, int _Pattern)
	{
		Debug.Assert(_Object != null);
		Transform[] trans = _Object.transform.GetComponentsInChildren<Transform>();
		if (trans.Length > 0) {
			foreach(Transform tran in trans) {
				GameObject go = tran.gameObject;
				Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
				foreach (Renderer renderer in renderers) {
					foreach (Material mat in renderer.materials) {
						Texture mainTexture = mat.GetTexture("_MainTex");
						if (mainTexture) {
							string name = mainTexture.name;
							// A material is matched by the name of the texture it holds now, so
							// after a swap it only matches again if the new texture is also named
							// "slot01".
							if (name == "slot01") {
								mat.SetTexture("_MainTex", textures[_Pattern]);
							}
						}
					}
				}
			}
		}
	}

	public void SetPattern(int _Pattern)
	{
		ChangeTexturesInMeshes(gameObject, _Pattern);
		ChangeTexturesInMeshes(GameObject.Find("Drum1"), _Pattern);
		ChangeTexturesInMeshes(GameObject.Find("Drum2"), _Pattern);
		ChangeTexturesInMeshes(GameObject.Find("Drum3"), _Pattern);
	}
}
