/*
 * Records a primitive as a list of tagged commands in pdata, and setflg notes which setup calls
 * have been made. Begin stores the primitive type and resets Q to 1. Each Color, TextureCrd and
 * Vertex call then appends one entry, and its cmd code tells the kind: 1 is a packed colour, 3 a
 * packed integer texture coordinate, 128 a float texture coordinate, 5 a packed integer vertex and
 * 129 a float vertex. Vertex calls shift positions by an offset that comes from the coordinate
 * mode set with Coord.
 */
using System.Collections.Generic;
using UnityEngine;

public class mgCDrawPrim
{
	public mgCDrawPrim()
	{
		pdata = new List<mg_dprim.sPrimList>();
		Init();
	}

	/// <summary>
	/// Empties the command list and releases its capacity, then clears all six flags. The stored
	/// material and matrix values stay as they are.
	/// </summary>
	public void Init()
	{
		pdata.Clear();
		pdata.TrimExcess();
		setflg.alpha_blend = false;
		setflg.alpha_test = false;
		setflg.begin = false;
		setflg.material = false;
		setflg.matrix = false;
		setflg.d2 = false;
	}

	public void AlphaBlendEnable(bool OnOff = false)
	{
		setflg.alpha_blend = true;
	}

	public void AlphaBlend(int alpha = 1)
	{
		setflg.alpha_blend = true;
	}

	public void AlphaTestEnable(bool flag = true)
	{
		setflg.alpha_test = true;
	}

	public void AlphaTest(int alpha = 5, int aref = 0)
	{
		setflg.alpha_test = true;
	}

	public void Coord(int coord = 0)
	{
		// Modes 0 to 4 all set the 2D flag; any other mode leaves that flag unchanged, but every
		// mode is stored for getCoordCenterPos.
		switch (coord)
		{
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
			setflg.d2 = true;
			break;
		}
		draw_coord = coord;
	}

	public void Begin(int prim)
	{
		Q = 1f;
		// Keeps only the low three bits of the type, so a value of 9 is stored as 1.
		prim_PRIM = (byte)(prim & 7);
		setflg.begin = true;
	}

	public void Texture(mgCTexture tex)
	{
	}

	public void Material(Material mate)
	{
		material = mate;
		setflg.material = true;
	}

	public void Picture(mgCPicture pic)
	{
		Material(pic.m_Material);
	}

	public void Matrix(Matrix4x4 mtx)
	{
		matrix = mtx;
		setflg.matrix = true;
	}

	public void Color(int r, int g, int b, int a = 128)
	{
		mg_dprim.sPrimList sPrimList = new mg_dprim.sPrimList(1, 1);
		// Each channel is doubled and clamped, mapping the 0 to 128 range onto 0 to 255; 64
		// becomes 128, and 128 becomes 256, which is clamped to 255.
		r = ((r * 2 <= 255) ? (r * 2) : 255);
		g = ((g * 2 <= 255) ? (g * 2) : 255);
		b = ((b * 2 <= 255) ? (b * 2) : 255);
		a = ((a * 2 <= 255) ? (a * 2) : 255);
		sPrimList.cmd = 1;
		// Packs red into the lowest byte and alpha into the highest; the current Q is stored with
		// the colour.
		sPrimList.uidata[0] = (uint)(r | (g << 8) | (b << 16) | (a << 24));
		sPrimList.fdata[0] = Q;
		pdata.Add(sPrimList);
	}

	public void Color(Color col)
	{
		// Scales 0 to 1 floats onto the 0 to 128 range that the integer overload expects, so a
		// channel of 1.0 ends up as 255.
		int r = (int)(col.r * 128f);
		int g = (int)(col.g * 128f);
		int b = (int)(col.b * 128f);
		int a = (int)(col.a * 128f);
		Color(r, g, b, a);
	}

	public void TextureCrd(int u, int v)
	{
		mg_dprim.sPrimList sPrimList = new mg_dprim.sPrimList(1, 0);
		sPrimList.cmd = 3;
		// Each coordinate is shifted left by 4 bits, giving four fraction bits, with u in the low
		// 16 bits and v in the high 16.
		sPrimList.uidata[0] = (uint)((u << 4) | (v << 4 << 16));
		pdata.Add(sPrimList);
	}

	public void TextureCrd(float u, float v, float q)
	{
		mg_dprim.sPrimList sPrimList = new mg_dprim.sPrimList(0, 3);
		sPrimList.cmd = 128;
		sPrimList.fdata[0] = u;
		sPrimList.fdata[1] = v;
		sPrimList.fdata[2] = q;
		pdata.Add(sPrimList);
	}

	public void TextureCrd(Vector2 uv)
	{
		TextureCrd(uv.x, uv.y, 1f);
	}

	public void Vertex4(int x, int y, int z = 0)
	{
		mg_dprim.sPrimList sPrimList = new mg_dprim.sPrimList(2, 0);
		int tx;
		int ty;
		getCoordCenterPos(out tx, out ty);
		// x is masked to its low 16 bits and y sits in the high 16, both after the coordinate
		// offset is added; z goes in a second word.
		sPrimList.uidata[0] = (uint)((x + tx & 0xFFFF) | ((y + ty) << 16));
		sPrimList.uidata[1] = (uint)z;
		sPrimList.cmd = 5;
		pdata.Add(sPrimList);
	}

	public void Vertex4(sceVu0IVECTOR iv)
	{
		Vertex4(iv.x, iv.y, iv.z);
	}

	public void Vertex4(float x, float y, float z)
	{
		mg_dprim.sPrimList sPrimList = new mg_dprim.sPrimList(0, 3);
		int tx;
		int ty;
		getCoordCenterPos(out tx, out ty);
		sPrimList.fdata[0] = x + tx;
		sPrimList.fdata[1] = y + ty;
		sPrimList.fdata[2] = z;
		sPrimList.cmd = 129;
		pdata.Add(sPrimList);
	}

	public void Vertex(float x, float y)
	{
		Vertex4(x, y, 0f);
	}

	public void Vertex4(Vector3 v)
	{
		Vertex4(v.x, v.y, v.z);
	}

	public void Vertex4(sceVu0FVECTOR fv)
	{
		Vertex4(fv.x, fv.y, fv.z);
	}

	/// <summary>
	/// Mode 1 and any unknown mode give no offset. Mode 2 gives the screen offset. Mode 0 gives the
	/// screen offset minus half the screen size, so with an x offset of 100 and a width of 40, tx
	/// is 80.
	/// </summary>
	public void getCoordCenterPos(out int tx, out int ty)
	{
		if (draw_coord == 1)
		{
			tx = 0;
			ty = 0;
		}
		else if (draw_coord == 2)
		{
			tx = scr_ofx;
			ty = scr_ofy;
		}
		else if (draw_coord == 0)
		{
			tx = ((scr_w >= 0) ? (scr_w / 2) : ((scr_w + 1) / 2));
			tx = scr_ofx - tx;
			ty = ((scr_h >= 0) ? (scr_h / 2) : ((scr_h + 1) / 2));
			ty = scr_ofy - ty;
		}
		else
		{
			tx = 0;
			ty = 0;
		}
	}

	public void DefaultParam()
	{
	}

	public void DepthTestEnable(bool OnOff = true)
	{
	}

	public void DepthTest(int ztest = 2)
	{
	}

	public void ZMask(int flag = 1)
	{
	}

	public void TextureMapEnable(bool OnOff = false)
	{
	}

	public void Shading(int mode = 0)
	{
	}

	public void Bilinear(int mode = 1)
	{
	}

	public void End()
	{
	}

	public byte prim_PRIM;

	protected float Q;

	public int draw_coord;

	protected int scr_ofx;

	protected int scr_ofy;

	protected int scr_w;

	protected int scr_h;

	public Material material;

	public Matrix4x4 matrix;

	public sSetFlg setflg;

	public List<mg_dprim.sPrimList> pdata;

	public struct sSetFlg
	{
		public bool alpha_blend;

		public bool alpha_test;

		public bool begin;

		public bool material;

		public bool matrix;

		public bool d2;
	}
}
