/*
 * Sets the brightness of mesh materials through their "_TintColor" shader property, and remembers
 * each material's tint from before its first change so Revert can put it back. The scene-search
 * and array methods choose renderers and pass each one to the single-renderer ChangeBrightness,
 * which walks that renderer's materials. Revert follows the same path and drops each entry it
 * restores. Unlike ColorChanger, the HSV value is always replaced by the rate and never
 * multiplied.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ColorChanger3d
{
	// GameObject  Color属性などの置換えたか
	protected Dictionary<Material, Color> _originalColorDic;

	public const string COLOR_PROPATY_NAME = "_TintColor";

	public ColorChanger3d()
	{
		this._originalColorDic = new Dictionary<Material, Color>();
	}
	
	public void ChangeBrightness(MeshRenderer renderer, float rate)
	{
		for (int i = 0; i < renderer.materials.Length; i++) {
			// The current tint is read before it is recorded, so the stored color is the one seen
			// at the first change. Later changes keep that entry.
			Color baseColor = renderer.materials[i].GetColor(ColorChanger3d.COLOR_PROPATY_NAME);
			Color changeColor = this.GetChangeBrightnessColor(baseColor, rate);
			if (!this._originalColorDic.ContainsKey(renderer.materials[i])) {
				this._originalColorDic.Add(renderer.materials[i], baseColor);
			}

			renderer.materials[i].SetColor(ColorChanger3d.COLOR_PROPATY_NAME, changeColor);
		}
	}

	public void ChangeBrightness(MeshRenderer[] renderers, float rate)
	{
		foreach (MeshRenderer changeRenderer in renderers) {
			if (changeRenderer != null) {
				this.ChangeBrightness(changeRenderer, rate);
			}
		}
	}

	public void ChangeBrightnessAutoSearch(float rate)
	{
		MeshRenderer[] renderers = GameObject.FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
		this.ChangeBrightness(renderers, rate);
	}

	public void ChangeBrightnessAutoSearchExclude(MeshRenderer[] ignoreRenderers, float rate)
	{
		MeshRenderer[] renderers = GameObject.FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
		foreach (MeshRenderer renderer in renderers) {
			if (!Array.Exists<MeshRenderer>(ignoreRenderers, delegate (MeshRenderer item) { return item == renderer; } )) {
				this.ChangeBrightness(renderer, rate);
			}
		}
	}

	public void Revert(MeshRenderer renderer)
	{
		for (int i = 0; i < renderer.materials.Length; i++) {
			if (this._originalColorDic.ContainsKey(renderer.materials[i])) {
				Color baseColor = this._originalColorDic[renderer.materials[i]];
				renderer.materials[i].SetColor(ColorChanger3d.COLOR_PROPATY_NAME, baseColor);
			
				this._originalColorDic.Remove(renderer.materials[i]);	// 解除したので消去
			}
		}
	}

	public void Revert(MeshRenderer[] renderers)
	{
		foreach (MeshRenderer changeRenderer in renderers) {
			if (changeRenderer != null) {
				this.Revert(changeRenderer);
			}
		}
	}
	
	public void Revert()	// 全て元に戻す
	{
		MeshRenderer[] renderers = GameObject.FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
		this.Revert(renderers);
	}

	private Color GetChangeBrightnessColor(Color color, float rate)
	{
		float h, s, v;
		ColorConvert.RgbToHsv(out h, out s, out v, color);
		
		// The rate becomes the value outright: a tint with value 0.3 and rate 0.7 comes out with
		// value 0.7. Hue, saturation and alpha are kept.
		v = rate;	// 値上書き

		Color res;
		ColorConvert.HsvToRgb(out res, h, s, v);
		
		// いったん透明度を再算出してませんよ
		res.a = color.a;	// 透明度は返還しない
		
		return res;
	}

	public Color CalChangeBrightnessColor(Color color, float rate)
	{
		return this.GetChangeBrightnessColor(color, rate);
	}
}
