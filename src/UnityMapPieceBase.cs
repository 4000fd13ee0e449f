using System.Collections.Generic;
using UnityEngine;

// Base of a piece of the Unity map (grass, tree, world map): its object, whether it draws this
// frame, the colour it is tinted with and the materials of its renderers.
public class UnityMapPieceBase
{
	protected Transform transform;
	protected bool draw;
	protected Color globalColor = Color.white;
	protected bool hasMaterialList;
	protected List<Material> materialList = new List<Material>();

	protected void InitObject(Transform t)
	{
		transform = t;
		draw = false;
		hasMaterialList = false;
		materialList.Clear();
	}

	// 描画するマテリアルを集める
	protected void CreateMaterialList()
	{
		foreach (Renderer r in transform.GetComponentsInChildren<Renderer>(true))
		{
			materialList.AddRange(r.sharedMaterials);
		}
		hasMaterialList = true;
	}
}
