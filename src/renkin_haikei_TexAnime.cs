/*
 * Flipbooks a 2×4 sprite sheet on a background. Start gathers the matching child materials and
 * scales their main texture to one tile. Update then sets one shared tile offset from elapsed
 * time.
 */
using UnityEngine;
using System.Collections.Generic;

public class renkin_haikei_TexAnime : MonoBehaviour {
	Vector2 Mat10_offset;
	float Mat10_anim;
	List<Material> Mat10_material_list = new List<Material>();
	
	string Mat10_name = "renkin_work____n1__app__z0__f2__amsk"; 
	float Mat10_anim_speed = 15.0f;
	int Mat10_TILEX = 2;
	int Mat10_TILEY = 4;

	void Start() {
		Renderer[] rs = base.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in rs) {
			foreach (Material temp in r.materials) {
				string mat10_name = temp.name;
				if (mat10_name == Mat10_name +" (Instance)") {
					temp.SetTextureScale ("_MainTex",new Vector2(1.0f / Mat10_TILEX, 1.0f / Mat10_TILEY));
					Mat10_material_list.Add(temp);
				}
			}
		}
	}

	void Update() {
		Mat10_anim = Mat10_anim_speed * Time.time;
		// The sheet plays at 15 frames per second over 8 tiles; for example, time 0.5 gives anim
		// 7.5, index 7 and offset (1/2,3/4) = (0.5,0.75).
		int index = (int)Mat10_anim % (Mat10_TILEX * Mat10_TILEY);
		Mat10_offset = new Vector2 ((index % Mat10_TILEX) * 1.0f / Mat10_TILEX, (index / Mat10_TILEX) * 1.0f / Mat10_TILEY);

		foreach(Material temp in Mat10_material_list) {
			temp.SetTextureOffset ("_MainTex", Mat10_offset);
		}
	}
}
