/*
 * Holds the value types of a fixed-point drawing layer. There is a four-int vector with index
 * access and value equality, a draw-command record with optional uint and float arrays, and a fog
 * parameter set. Three 64-bit words are read and written as fixed bit ranges through bitf.
 * CoordUnityToPrim turns a float vector into the int vector by flipping y within 0..1 and scaling
 * by 4096. None of these types shares state with another.
 */
using System.Runtime.CompilerServices;
using System;
using UnityEngine;

[Serializable]
public struct sceVu0IVECTOR
{
	public int x;

	public int y;

	public int z;

	public int w;

	public sceVu0IVECTOR(int x, int y, int z, int w)
	{
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}

	/// <summary>
	/// Indexes 0 to 3 map to x, y, z and w; any other index throws IndexOutOfRangeException on both
	/// get and set.
	/// </summary>
	public int this[int index]
	{
		get
		{
			switch (index)
			{
			case 0:
				return x;
			case 1:
				return y;
			case 2:
				return z;
			case 3:
				return w;
			default:
				throw new IndexOutOfRangeException("Invalid sceVu0IVECTOR index!");
			}
		}
		set
		{
			switch (index)
			{
			case 0:
				x = value;
				break;
			case 1:
				y = value;
				break;
			case 2:
				z = value;
				break;
			case 3:
				w = value;
				break;
			default:
				throw new IndexOutOfRangeException("Invalid sceVu0IVECTOR index!");
			}
		}
	}

	public override int GetHashCode()
	{
		// The shifts keep equal values in different places apart: (1,2,0,0) hashes to 9 and
		// (2,1,0,0) to 6. Equal vectors always hash alike.
		return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
	}

	public override bool Equals(object other)
	{
		// Only a boxed sceVu0IVECTOR can be equal; null or any other type gives false.
		if (!(other is sceVu0IVECTOR))
		{
			return false;
		}
		sceVu0IVECTOR sceVu0IVECTOR = (sceVu0IVECTOR)other;
		return x.Equals(sceVu0IVECTOR.x) && y.Equals(sceVu0IVECTOR.y) && z.Equals(sceVu0IVECTOR.z) && w.Equals(sceVu0IVECTOR.w);
	}

	public override string ToString()
	{
		return $"({x}, {y}, {z}, {w})";
	}

	public string ToString(string format)
	{
		return $"({x.ToString(format)}, {y.ToString(format)}, {z.ToString(format)}, {w.ToString(format)})";
	}
}
public static class mg_dprim
{
	public struct sPrimList
	{
		public int cmd;

		public uint[] uidata;

		public float[] fdata;

		/// <summary>
		/// A count of 0 leaves that array null rather than empty, so readers see null for an unused
		/// array.
		/// </summary>
		public sPrimList(int un, int fn)
		{
			cmd = 0;
			uidata = ((un == 0) ? null : new uint[un]);
			fdata = ((fn == 0) ? null : new float[fn]);
		}
	}

	public const int CMD_COLOR = 1;

	public const int CMD_ITEXCOORD = 3;

	public const int CMD_IVERTEX = 5;

	public const int CMD_FTEXCOORD = 128;

	public const int CMD_FVERTEX = 129;

	// mgCDrawPrim のコマンド
	public const int DPCMD_COLOR = CMD_COLOR;
	public const int DPCMD_ITEX = CMD_ITEXCOORD;
	public const int DPCMD_IXYZ2 = CMD_IVERTEX;
	public const int DPCMD_FTEX = CMD_FTEXCOORD;
	public const int DPCMD_FXYZW = CMD_FVERTEX;

	// プリミティブの種類 (Begin の prim & 7)
	public const int PRIM_POINT = 0;
	public const int PRIM_LINE = 1;
	public const int PRIM_LINESTRIP = 2;
	public const int PRIM_TRIANGLE = 3;
	public const int PRIM_TRIANGLESTRIP = 4;
	public const int PRIM_SPRITE = 6;
	public const int PRIM_INVALID = 7;

	// 2D 座標系 (Coord)
	public const int DRAW_COORD_CENTER = 1;
	public const int DRAW_COORD_ABSOLUTE = 2;
	public const int DRAW_COORD_RIGHT_BOTTOM = 3;
	public const int DRAW_COORD_LEFT_BOTTOM = 4;

	/// <summary>
	/// y is flipped inside 0..1 (y' = 1 - y), then each axis is scaled to 4096 steps per unit and
	/// truncated toward zero, and w becomes 0. For example, (0.5, 0.25, 1) gives (2048, 3072, 4096,
	/// 0).
	/// </summary>
	public static void CoordUnityToPrim(out sceVu0IVECTOR dst, sceVu0FVECTOR src)
	{
		src.y = 1f - src.y;
		dst.x = (int)(src.x * 4096f);
		dst.y = (int)(src.y * 4096f);
		dst.z = (int)(src.z * 4096f);
		dst.w = 0;
	}
}
public class mgFogParam : CppClass
{
	public float fog_near;

	public float fog_far;

	public Color fogcolor;

	public float fog_min;

	public float fog_max;

	public mgFogParam()
	{
		fog_min = (fog_max = 0f);
	}

	public mgFogParam ShallowCopy()
	{
		// Every field is a float or a Color struct, so the member-wise clone shares nothing with
		// the source.
		return (mgFogParam)MemberwiseClone();
	}
}
public struct sceGsTex0
{
	/// <summary>
	/// The properties below lay tex0 out back to back: each offset is the previous offset plus its
	/// width (0+14, 14+6, up to 61+3), so bits 0 to 63 are covered with no gap.
	/// </summary>
	public ulong tex0;

	public ushort TBP0
	{
		get
		{
			// Each getter narrows the bits it reads to the property's type; in tex0 every width
			// fits, such as 14 bits in a ushort.
			return (ushort)bitf.get(tex0, 0, 14);
		}
		set
		{
			tex0 = bitf.set(tex0, 0, 14, value);
		}
	}

	public byte TBW
	{
		get
		{
			return (byte)bitf.get(tex0, 14, 6);
		}
		set
		{
			tex0 = bitf.set(tex0, 14, 6, value);
		}
	}

	public byte PSM
	{
		get
		{
			return (byte)bitf.get(tex0, 20, 6);
		}
		set
		{
			tex0 = bitf.set(tex0, 20, 6, value);
		}
	}

	public byte TW
	{
		get
		{
			return (byte)bitf.get(tex0, 26, 4);
		}
		set
		{
			tex0 = bitf.set(tex0, 26, 4, value);
		}
	}

	public byte TH
	{
		get
		{
			return (byte)bitf.get(tex0, 30, 4);
		}
		set
		{
			tex0 = bitf.set(tex0, 30, 4, value);
		}
	}

	public byte TCC
	{
		get
		{
			return (byte)bitf.get(tex0, 34, 1);
		}
		set
		{
			tex0 = bitf.set(tex0, 34, 1, value);
		}
	}

	public byte TFX
	{
		get
		{
			return (byte)bitf.get(tex0, 35, 2);
		}
		set
		{
			tex0 = bitf.set(tex0, 35, 2, value);
		}
	}

	public ushort CBP
	{
		get
		{
			return (ushort)bitf.get(tex0, 37, 14);
		}
		set
		{
			tex0 = bitf.set(tex0, 37, 14, value);
		}
	}

	public byte CPSM
	{
		get
		{
			return (byte)bitf.get(tex0, 51, 4);
		}
		set
		{
			tex0 = bitf.set(tex0, 51, 4, value);
		}
	}

	public byte CSM
	{
		get
		{
			return (byte)bitf.get(tex0, 55, 1);
		}
		set
		{
			tex0 = bitf.set(tex0, 55, 1, value);
		}
	}

	public byte CSA
	{
		get
		{
			return (byte)bitf.get(tex0, 56, 5);
		}
		set
		{
			tex0 = bitf.set(tex0, 56, 5, value);
		}
	}

	public byte CLD
	{
		get
		{
			return (byte)bitf.get(tex0, 61, 3);
		}
		set
		{
			tex0 = bitf.set(tex0, 61, 3, value);
		}
	}
}
public struct sceGsTex1
{
	/// <summary>
	/// Not every bit of tex1 is reached: bit 1, bits 10 to 18 and bits 21 to 31 have no property,
	/// and K starts at bit 32 with a width of 12.
	/// </summary>
	public ulong tex1;

	public byte LCM
	{
		get
		{
			return (byte)bitf.get(tex1, 0, 1);
		}
		set
		{
			tex1 = bitf.set(tex1, 0, 1, value);
		}
	}

	public byte MXL
	{
		get
		{
			return (byte)bitf.get(tex1, 2, 3);
		}
		set
		{
			tex1 = bitf.set(tex1, 2, 3, value);
		}
	}

	public byte MMAG
	{
		get
		{
			return (byte)bitf.get(tex1, 5, 1);
		}
		set
		{
			tex1 = bitf.set(tex1, 5, 1, value);
		}
	}

	public byte MMIN
	{
		get
		{
			return (byte)bitf.get(tex1, 6, 3);
		}
		set
		{
			tex1 = bitf.set(tex1, 6, 3, value);
		}
	}

	public byte MTBA
	{
		get
		{
			return (byte)bitf.get(tex1, 9, 1);
		}
		set
		{
			tex1 = bitf.set(tex1, 9, 1, value);
		}
	}

	public byte L
	{
		get
		{
			return (byte)bitf.get(tex1, 19, 2);
		}
		set
		{
			tex1 = bitf.set(tex1, 19, 2, value);
		}
	}

	public byte K
	{
		get
		{
			return (byte)bitf.get(tex1, 32, 12);
		}
		set
		{
			tex1 = bitf.set(tex1, 32, 12, value);
		}
	}
}
public struct sceGsClamp
{
	/// <summary>
	/// The properties cover bits 0 to 43 of clamp back to back, two 2-bit ranges followed by four
	/// 10-bit ones; bits 44 and up are not reached.
	/// </summary>
	public ulong clamp;

	public byte WMS
	{
		get
		{
			return (byte)bitf.get(clamp, 0, 2);
		}
		set
		{
			clamp = bitf.set(clamp, 0, 2, value);
		}
	}

	public byte WMTl
	{
		get
		{
			return (byte)bitf.get(clamp, 2, 2);
		}
		set
		{
			clamp = bitf.set(clamp, 2, 2, value);
		}
	}

	public ushort MINU
	{
		get
		{
			return (ushort)bitf.get(clamp, 4, 10);
		}
		set
		{
			clamp = bitf.set(clamp, 4, 10, value);
		}
	}

	public ushort MAXU
	{
		get
		{
			return (ushort)bitf.get(clamp, 14, 10);
		}
		set
		{
			clamp = bitf.set(clamp, 14, 10, value);
		}
	}

	public ushort MINV
	{
		get
		{
			return (ushort)bitf.get(clamp, 24, 10);
		}
		set
		{
			clamp = bitf.set(clamp, 24, 10, value);
		}
	}

	public ushort MAXV
	{
		get
		{
			return (ushort)bitf.get(clamp, 34, 10);
		}
		set
		{
			clamp = bitf.set(clamp, 34, 10, value);
		}
	}
}
