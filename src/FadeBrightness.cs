/*
 * Runs one brightness fade at a time through static state. Start records the endpoints and rate.
 * Update, called each frame, advances the ratio by deltaTime and applies the brightness either to
 * widgets given through SetUIWidget or to auto-searched ones. End jumps to the final value, and
 * Revert restores the originals.
 */
using UnityEngine;

/// <summary>
/// 明度値を徐々に変改する処理
/// </summary>
public static class FadeBrightness
{
	/// <summary>
	/// フェードの種類
	/// </summary>
	public enum FadeType
	{
		None,	// 無し
		All,	// ウィジェット全体
		Widget,	// 指定ウィジェット
	}
	
	static	float		_startBrightness = 0.0f;
	static	float		_endBrightness   = 0.0f;
	static	float		_speed       = 0.0f;
	static	float		_fadeRatio   = 0.0f;
	static	bool		_isFading    = false;
	static	UIWidget[]	_widget      = null;
	static	bool		_isSpecification = false;
	
	static ColorChanger localColorChanger = new ColorChanger();
	
	/// <summary>
	/// 明度値カラーチェンジャー
	/// </summary>
	public	static	ColorChanger	colorChanger { get { return localColorChanger; } }
	
	/// <summary>
	/// 明度値のフェード開始
	/// </summary>
	public	static	void	Start(float startBrightness, float endBrightness, float time, bool isSpecification = false)
	{
		_startBrightness = startBrightness;
		_endBrightness   = endBrightness;
		// Ratio per second: a time of 0.5 gives 2, so the ratio goes from 0 to 1 in half a second.
		_speed = 1.0f / time;
		_fadeRatio = 0.0f;
		_isFading  = true;
		_isSpecification = isSpecification;
	}
	
	public	static	void	SetUIWidget(UIWidget[] widget)
	{
		// Only valid after Start with isSpecification true.
		Debug.AssertMsg(_isSpecification, "Not widget specification mode!");
		_widget = widget;
	}
	
	/// <summary>
	/// 明度値を、設定された[終了時の明度値]に変更する
	/// </summary>
	public	static	void	End()
	{
		if (_isFading)
		{
			if (_isSpecification)
			{
				colorChanger.ChangeBrightness(_widget, _endBrightness);
			}
			else
			{
				colorChanger.ChangeBrightnessAutoSearch(_endBrightness, false);
			}
			_isFading = false;
		}
	}
	
	/// <summary>
	/// 変改中か
	/// </summary>
	/// <returns>フェード中；true、それ以外；false</returns>
	public	static	bool	IsFading()
	{
		return	_isFading;
	}
	
	/// <summary>
	/// 明度値の更新
	/// </summary>
	public	static	void	Update()
	{
		if (_isFading)
		{
			_fadeRatio += _speed * (Time.deltaTime);
			
			// Mathf.Lerp clamps the ratio to 0–1, so the last frame lands exactly on the end
			// value.
			float	brightness = Mathf.Lerp(_startBrightness, _endBrightness, _fadeRatio);
			if (_isSpecification)
			{
				colorChanger.ChangeBrightness(_widget, brightness);
			}
			else
			{
				colorChanger.ChangeBrightnessAutoSearch(brightness, false);
			}

			
			if (_fadeRatio >= 1.0f)
			{
				_isFading = false;
			}
		}
	}
	
	/// <summary>
	/// 明度を初期値に戻す
	/// </summary>
	public	static	void	Revert()
	{
		if (_isSpecification)
		{
			colorChanger.Revert(_widget);
		}
		else
		{
			colorChanger.Revert();
		}
	}

}
