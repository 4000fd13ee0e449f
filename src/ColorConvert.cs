/*
 * Converts colours between RGB and HSV in both directions, either on separate float channels or on
 * a Unity Color. RgbToHsv finds the largest and smallest channel with two private helpers, takes
 * value from the largest, saturation from their spread, and hue in degrees from 0 up to 360.
 * HsvToRgb splits the hue into six 60-degree sectors and assigns the top, bottom and blended
 * values to the channels per sector. The Color overloads only unpack or pack channels around the
 * float versions.
 */
using UnityEngine;

public static class ColorConvert
{
//	RGBとHSVの相互変換
	public	static	void	RgbToHsv( out float h, out float s, out float v, float r, float g, float b )
	{
		float	max = GetMaxColorValue( r, g, b );
		float	min = GetMinColorValue( r, g, b );

		v = max;
		
		// Black (max 0) gets saturation 0, which avoids dividing by zero.
		if ( max != 0 )
		{
			s = ( max - min ) / max;
		}
		else
		{
			s = 0;
		}

		float	cr;
		float	cg;
		float	cb;
		// For greys max equals min, so all three terms stay 0 and the hue ends up 0.
		if ( max - min != 0 )
		{
			cr = ( max - r ) / ( max - min );
			cg = ( max - g ) / ( max - min );
			cb = ( max - b ) / ( max - min );
		}
		else
		{
			cr = 0;
			cg = 0;
			cb = 0;
		}

		// Example: r=1, g=0.5, b=0 gives cr=0, cg=0.5, cb=1; red is the largest, so h = 60*(1-0.5)
		// = 30.
		if ( max == r ) 
		{
			h = 60 * ( cb - cg );
		}
		else if ( max == g ) 
		{
			h = 60 * ( 2 + cr - cb );
		}
		else 
		{
			h = 60 * ( 4 + cg - cr );
		}
		// Only the red branch can go negative: r=1, g=0, b=0.5 gives h = 60*(0.5-1) = -30, stored
		// as 330.
		if ( h < 0 ) 
		{
			h += 360;
		}
	}

	public	static	void	RgbToHsv( out float h, out float s, out float v, Color rgb )
	{
		RgbToHsv( out h, out s, out v, rgb.r, rgb.g, rgb.b );
	}

	public	static	void	HsvToRgb( out Color rgb, float h, float s, float v )
	{
		float	r, g, b;
		HsvToRgb( out r, out g, out b, h, s, v );
		rgb = new Color( r, g, b );
	}

	public	static	void	HsvToRgb( out float r, out float g, out float b, float h, float s, float v )
	{
		// A hue below 0 or at 360 or above puts hi outside 0 to 5 and lands in the default case,
		// giving black.
		int		hi		= ( int )Mathf.Floor( h / 60.0f );
		float	f		= h / 60 - hi;

		// In even sectors the blended channel rises with the hue, so f is flipped; for h=30, s=1,
		// v=1: hi=0, f=0.5, med=0.5, giving r=1, g=0.5, b=0.
		if( ( hi & 1 ) == 0 ) f = 1.0f - f;

		float	min		= v * ( 1 - s );
		float	med		= v * ( 1 - s * f );

		switch( hi )
		{
		case 0:
			r = v;
			g = med;
			b = min;
			break;
		case 1:
			r = med;
			g = v;
			b = min;
			break;
		case 2:
			r = min;
			g = v;
			b = med;
			break;
		case 3:
			r = min;
			g = med;
			b = v;
			break;
		case 4:
			r = med;
			g = min;
			b = v;
			break;
		case 5:
			r = v;
			g = min;
			b = med;
			break;
		default:
			r = 0.0f;
			g = 0.0f;
			b = 0.0f;
			break;
		}
	}
	//	RGBとHSVの相互変換

	//	r,g,bの中の最大値を返す
	private static float GetMaxColorValue( float r, float g, float b )
	{
		if( r > g )
		{
			if( r > b )
			{
				return r;
			}
			else
			{
				return b;
			}
		}
		else
		{
			if( g > b )
			{
				return g;
			}
			else
			{
				return b;
			}
		}
	}

	//	r,g,bの中の最小値を返す
	private static float GetMinColorValue( float r, float g, float b )
	{
		if( r < g )
		{
			if( r < b )
			{
				return r;
			}
			else
			{
				return b;
			}
		}
		else
		{
			if( g < b )
			{
				return g;
			}
			else
			{
				return b;
			}
		}
	}
}
