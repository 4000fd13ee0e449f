/*
 * Darkens or brightens NGUI widgets by rewriting the HSV value of their colors, and keeps each
 * widget's color from before the change in a dictionary so Revert can restore it. Every change
 * path ends in the single-widget ChangeBrightness. That method records the original color once and
 * then applies GetChangeBrightnessColor. The array and scene-search overloads only choose which
 * widgets to pass. Revert reads each entry and removes it, so a widget can be changed and reverted
 * any number of times.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ColorChanger
{
	// GameObject  Color属性などの置換えたか
	protected Dictionary<UIWidget, Color> _originalColorDic;

	#region Constructors

	public ColorChanger()
		: base()
	{
		this._originalColorDic = new Dictionary<UIWidget, Color>();
	}

	#endregion

	public void ChangeBrightness(UIWidget widget, float rate, bool multiply = false)
	{
		// Only the first change is recorded. After two multiply calls at rate 0.5, a value of 0.8
		// ends at 0.2, but Revert still restores the 0.8 color.
		if (!this._originalColorDic.ContainsKey(widget)) {
			this._originalColorDic.Add(widget, widget.color);
		}
		
		widget.color = this.GetChangeBrightnessColor(widget.color, rate, multiply);
	}

	public void ChangeBrightness(UIWidget[] widgets, float rate, bool multiply = false)
	{
		foreach (UIWidget widget in widgets) {
			if (widget != null) {
				this.ChangeBrightness(widget, rate, multiply);
			}
		}
	}

	public void ChangeBrightnessAutoSearch(float rate, bool multiply = false)
	{
		UIWidget[] widgets = GameObject.FindObjectsOfType(typeof(UIWidget)) as UIWidget[];
		this.ChangeBrightness(widgets, rate, multiply);
	}

	public void ChangeBrightnessAutoSearchExclude(UIWidget[] ignoreWidgets, float rate, bool multiply = false)
	{
		UIWidget[] widgets = GameObject.FindObjectsOfType(typeof(UIWidget)) as UIWidget[];
		foreach (UIWidget widget in widgets) {
			// Widgets are excluded by matching them against the given array.
			if (!Array.Exists<UIWidget>(ignoreWidgets, delegate (UIWidget item) { return item == widget; } )) {
				this.ChangeBrightness(widget, rate, multiply);
			}
		}
	}

	public void Revert(UIWidget widget)
	{
		// 復旧
		if (this._originalColorDic.ContainsKey(widget)) {	// 生成時に代入を忘れたものは修正ミス
			widget.color = this._originalColorDic[widget];

			this._originalColorDic.Remove(widget);	// 解除したので消去
		}
	}

	public void Revert(UIWidget[] widgets)
	{
		foreach (UIWidget widget in widgets) {
			if (widget != null) {
				this.Revert(widget);
			}
		}
	}

	public void Revert()	// 全て元に戻す
	{
		UIWidget[] widgets = GameObject.FindObjectsOfType(typeof(UIWidget)) as UIWidget[];
		this.Revert(widgets);
	}

	private Color GetChangeBrightnessColor(Color color, float rate, bool multiply)
	{
		float h, s, v;
		ColorConvert.RgbToHsv(out h, out s, out v, color);
		
		if (multiply) {
			v *= rate;
		}else {
			// Without multiply, the rate becomes the new value: a value of 0.8 with rate 0.5
			// becomes 0.5. With multiply it becomes 0.4. Hue and saturation are carried over.
			v = rate;
		}
		
		Color res;
		ColorConvert.HsvToRgb(out res, h, s, v);
		
		res.a = color.a;	// 透明度は返還しない
		
		return res;
	}

	public Color CalChangeBrightnessColor(Color color, float rate, bool multiply = false)
	{
		return this.GetChangeBrightnessColor(color, rate, multiply);
	}

	/// <summary>
	/// Replaces the stored original so that the next Revert restores this color. Widgets that are
	/// not registered are skipped.
	/// </summary>
	public void RewriteRegisteredWidgetColor(UIWidget widget, Color color)
	{
		if (this._originalColorDic.ContainsKey(widget)) {	// 生成時に代入を忘れたものは修正ミス
			this._originalColorDic[widget] = color;
		}
	}
}
