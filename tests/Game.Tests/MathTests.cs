// Tests of the first-commit calculations: geometry, physics, bit packing and colour helpers.
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class MathTests
{
	/// <summary>
	/// Compares vectors by the length of their difference, so rounding below 1e-4 passes; a failure
	/// message shows both vectors.
	/// </summary>
	static void Near(Vector3 e, Vector3 a) { Assert.True((e - a).magnitude < 1e-4f, $"expected {e} got {a}"); }

	[Fact]
	public void EventETC_ParabolicJumpLandsOnTheTargetAtTheLastFrame()
	{
		Assert.Equal(2f, EventETC.ParabolicInitialVectorY(0f, 0f, -1f, 4f));
		Vector3 p0 = Vector3.zero, p1 = new Vector3(3f, 0f, 6f);
		EventETC.CalcPosParabolicJump(out Vector3 rp, p0, p1, -1f, 3f, 1f);
		// At time 1 of 3 the horizontal part is a third of the way to p1: x 3 / 3 = 1, z 6 / 3 =
		// 2.
		Near(new Vector3(1f, 1f, 2f), rp);
		EventETC.CalcPosParabolicJump(out rp, p0, p1, -1f, 3f, 3f);
		// At the last time the jump lands exactly on the target.
		Near(p1, rp);
	}

	[Fact]
	public void WindForUnity_PerpendicularFootLengthAndTriangleTest()
	{
		Vector3 a = Vector3.zero, b = new Vector3(10f, 0f, 0f), p = new Vector3(3f, 4f, 0f);
		// The foot drops p straight onto the x axis through a and b, giving (3, 0, 0), and the
		// length is p's distance of 4 from that line.
		dq_wind_forUnity.tkPerpendicularFoot(out Vector3 foot, a, b, p);
		Near(new Vector3(3f, 0f, 0f), foot);
		Assert.Equal(4f, dq_wind_forUnity.tkPerpendicularLength(a, b, p), 4);
		var tri = new[] { Vector3.zero, new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 1f) };
		// The triangle test ignores height: y = 5 still counts as inside because x and z (0.2,
		// 0.2) fall within the triangle, while (2, 2) falls outside it.
		Assert.True(dq_wind_forUnity.tkInTriangleY(new Vector3(0.2f, 5f, 0.2f), tri));
		Assert.False(dq_wind_forUnity.tkInTriangleY(new Vector3(2f, 0f, 2f), tri));
	}

	[Fact]
	public void UskMth_ProjectAndInterpolate()
	{
		// PROJECT(5, 0, 10) expects 5's place in 0..10 as a fraction; INTER(10, 0, 0.25) expects a
		// quarter of the way between 0 and 10.
		Assert.Equal(0.5f, usk_mth.PROJECT(5f, 0f, 10f));
		Assert.Equal(2.5f, usk_mth.INTER(10f, 0f, 0.25f));
		Assert.True(usk_mth.IS_PROJECT_E(5f, 0f, 10f));
		// 15 lies outside the span 0..10, so it does not project.
		Assert.False(usk_mth.IS_PROJECT_E(15f, 0f, 10f));
		// a zero-length span never projects
		Assert.False(usk_mth.IS_PROJECT_E(3f, 3f, 3f));
	}

	[Fact]
	public void Typography_AlignsAndPlacesEvenly()
	{
		float[] pos = new float[3];
		// A width of 100 is centred on 50 (0..100), then right-aligned to end at 200 (100..200),
		// with the three places spread evenly across it.
		Typography.CalcTypographicAlignment(ref pos, 100f, Typography.Alignment.Center, 50f);
		Assert.Equal(new[] { 0f, 50f, 100f }, pos);
		Typography.CalcTypographicAlignment(ref pos, 100f, Typography.Alignment.Right, 200f);
		Assert.Equal(new[] { 100f, 150f, 200f }, pos);
		// Three items of 40 with gaps of 10 give steps of 50 and a total of 3 * 40 + 2 * 10 = 140.
		Assert.Equal(140f, Typography.CalcPlacementCoordinate(ref pos, 3, 40f, 10f));
		Assert.Equal(new[] { 0f, 50f, 100f }, pos);
		// With no items the call returns -1.
		Assert.Equal(-1f, Typography.CalcPlacementCoordinate(ref pos, 0, 40f, 10f));
	}

	[Fact]
	public void Calc_SpherePolyTellsFaceVertexOrMiss()
	{
		var tri = new[] { Vector3.zero, new Vector3(4f, 0f, 0f), new Vector3(0f, 0f, 4f) };
		Vector3 n = Vector3.up;
		Vector4 h = Vector4.zero;
		// The sphere's centre sits 0.5 above the face and its radius is 1, so it is pushed up by 1
		// - 0.5 = 0.5.
		Assert.Equal(1, calc.IntersectionSpherePoly3(new Vector4(1f, 0.5f, 1f, 1f), tri, n, ref h));
		Assert.Equal(new Vector4(0f, 0.5f, 0f, 0.5f), h);	// the push out of the face and its depth
		// A centre beyond the corner at the origin touches only that vertex, giving 2; at height 5
		// nothing is touched, giving 0.
		Assert.Equal(2, calc.IntersectionSpherePoly3(new Vector4(-0.5f, 0.5f, -0.5f, 1f), tri, n, ref h));
		Assert.Equal(0, calc.IntersectionSpherePoly3(new Vector4(1f, 5f, 1f, 1f), tri, n, ref h));
	}

	[Fact]
	public void HairNodeAndRope_GravityDampingAndSpringPull()
	{
		var n0 = new HBNODE();
		n0.InitForce();
		n0.Update();
		// gravity (5 * -12.4) / mass 5, scaled by 1/19.6, damped by 0.84
		Assert.Equal(-12.4f * 0.051020406f * 0.84f, n0.GetPosition().y, 4);

		var a = new HBNODE(); var b = new HBNODE();
		b.SetPosition(3f, 0f, 0f);
		b.SetFix(true);
		var rope = new HBROPE();
		rope.Connect(a, b);
		a.InitForce(); b.InitForce();
		rope.Update();
		a.Update(); b.Update();
		// stretch 2 * k 0.98 all on the free node, toward the fixed one
		Assert.Equal(1.96f / 5f * 0.051020406f * 0.84f, a.GetVelocity().x, 5);
		// The fixed node stays at its set place after the update.
		Assert.Equal(new Vector3(3f, 0f, 0f), b.GetPosition());
		// with both nodes free each takes half
		var c = new HBNODE(); var d = new HBNODE();
		d.SetPosition(3f, 0f, 0f);
		rope.Connect(c, d);
		c.InitForce(); d.InitForce();
		rope.Update();
		c.Update();
		Assert.Equal(0.98f / 5f * 0.051020406f * 0.84f, c.GetVelocity().x, 5);
	}

	[Fact]
	public void PinchProcess_DistanceMiddleAndRotation()
	{
		var pp = new PinchProcess();
		pp.touchPoint = new[] { new PinchPointData(), new PinchPointData { pos = new Vector2(3f, 4f) } };
		pp.currentData = new PinchProcessData();
		pp.oldData = new PinchProcessData();
		pp.Update();
		Assert.Equal(5f, pp.currentData.distance);
		Assert.Equal(new Vector2(1.5f, 2f), pp.currentData.middlePoint);
		// The distance stays 5, but the vector turns from (3, 4) to (0, 5); the angle between them
		// has cos = 20 / 25 = 0.8, about 36.87 degrees.
		pp.touchPoint[1].pos = new Vector2(0f, 5f);
		pp.Update();
		Assert.Equal(new Vector2(3f, 4f), pp.oldData.pinchVector);
		Assert.Equal(36.87f, pp.currentData.rotation, 1);
	}

	[Fact]
	public void MgVdata_ScalesEachAxis()
	{
		var v = new sceVu0FVECTOR[1];
		var scale = new sceVu0FVECTOR { x = 2f, y = 3f, z = 4f };
		// Each axis is multiplied by its scale: 1 * 2, 1 * 3, 0.5 * 4 = 2.
		mg_vdata.ConvTableV3ToFv4(v, new[] { new Vector3(1f, 1f, 0.5f) }, 1, 0, scale);
		Assert.Equal(2f, v[0].x);
		Assert.Equal(3f, v[0].y);
		Assert.Equal(2f, v[0].z);
	}

	[Fact]
	public void MgPs2_PacksVifCodes()
	{
		Assert.Equal(0x6C040010u, mg_ps2.VIF1_SET_UNPACK(0x10, 4, 0x0C));
		Assert.Equal(0x6C048010u, mg_ps2.VIF1_SET_UNPACKR(0x10, 4, 0x0C));
		Assert.Equal(0x01000104u, mg_ps2.VIF1_STCYCL_1_CL(4));
		// CHCHE_ADR_MASK is expected to undo UNCACHE_ACL_ADR, so the address comes back unchanged.
		Assert.Equal(0x01234567u, mg_ps2.CHCHE_ADR_MASK(mg_ps2.UNCACHE_ACL_ADR(0x01234567)));
	}

	[Fact]
	public void Cpp2ilOut_VectorIndexPrimCoordAndTex0Fields()
	{
		var iv = new sceVu0IVECTOR(1, 2, 3, 4);
		iv[2] = 9;
		Assert.Equal(9, iv.z);
		// The indexer accepts only 0 to 3.
		Assert.Throws<System.IndexOutOfRangeException>(() => iv[4]);
		// y is flipped and all axes go to 12-bit fixed point
		mg_dprim.CoordUnityToPrim(out sceVu0IVECTOR dst, new sceVu0FVECTOR { x = 0.5f, y = 0.25f, z = 1f });
		// 0.5 * 4096 = 2048, (1 - 0.25) * 4096 = 3072, 1 * 4096 = 4096.
		Assert.Equal(new sceVu0IVECTOR(2048, 3072, 4096, 0), dst);
		var tex = new sceGsTex0();
		tex.TBW = 5;
		tex.PSM = 0x13;
		// PSM is expected at bit 20 and TBW at bit 14, and TBW reads back as it was written.
		Assert.Equal((0x13ul << 20) | (5ul << 14), tex.tex0);
		Assert.Equal(5, tex.TBW);
	}

	[Fact]
	public void ColorConvert_HsvToRgbPicksTheSextant()
	{
		ColorConvert.HsvToRgb(out float r, out float g, out float b, 120f, 1f, 1f);
		Assert.Equal((0f, 1f, 0f), (r, g, b));
		// Hue 90 lies halfway between 60 and 120, so red is halfway down to 0.5.
		ColorConvert.HsvToRgb(out r, out g, out b, 90f, 1f, 1f);
		Assert.Equal((0.5f, 1f, 0f), (r, g, b));
	}

	[Fact]
	public void DirLight_LerpScaleAndNaNMark()
	{
		var a = new DirLight(Vector3.zero, new Color(0f, 0f, 0f, 1f));
		var b = new DirLight(new Vector3(2f, 0f, 0f), new Color(1f, 1f, 1f, 1f));
		var l = new DirLight();
		// Halfway between directions of length 0 and 2 along x gives 1.
		l.Lerp(ref a, ref b, 0.5f);
		Assert.Equal(new Vector3(1f, 0f, 0f), l.dir);
		l.ColorScale(2f);
		// scales colour but not alpha
		Assert.Equal(new Color(1f, 1f, 1f, 1f), l.color);
		Assert.False(l.isNaN);
		l.NaN();
		Assert.True(l.isNaN);
	}

	[Fact]
	public void NGUIGlobalSetting_ConvertsPs2ColourAndPicksHpColour()
	{
		// PS2 128 = full: each channel doubles, saturating at 255
		Color c = NGUIGlobalSetting.ConvertUnityColor(0x80333366);
		// The asserts read the word as alpha 0x80, then blue, green, red: red 0x66 = 102 doubles
		// to 204, blue 0x33 = 51 to 102, alpha 128 to 256, which saturates at 255.
		Assert.Equal(204f / 255f, c.r, 4);
		Assert.Equal(102f / 255f, c.b, 4);
		Assert.Equal(1f, c.a, 4);
		// Falling HP rates go from default through warning and danger to dead at 0.
		Assert.Equal(NGUIGlobalSetting.COLOR_DEAD, NGUIGlobalSetting.GetFontColorByHpRate(0f));
		Assert.Equal(NGUIGlobalSetting.COLOR_DANGER, NGUIGlobalSetting.GetFontColorByHpRate(0.05f));
		Assert.Equal(NGUIGlobalSetting.COLOR_WARNING, NGUIGlobalSetting.GetFontColorByHpRate(0.25f));
		Assert.Equal(NGUIGlobalSetting.COLOR_DEFAULT, NGUIGlobalSetting.GetFontColorByHpRate(0.5f));
	}

	/// <summary>
	/// Wraps BitField's static helpers so the tests can call them from outside the type.
	/// </summary>
	class Bits : BitField
	{
		public static int Get(ulong v, int s, int n) { return GetBitValue(v, s, n); }
		public static ulong Set(ulong v, int s, int n, int x) { return SetBitValue(v, s, n, x); }
	}

	[Fact]
	public void BitField_ReadsAndWritesMaskedFields()
	{
		// 0xABCD shifted right by 4 is 0xABC, which is masked to 8 bits as 0xBC.
		Assert.Equal(0xBC, Bits.Get(0xABCD, 4, 8));
		// 0x1F is cut to 4 bits, giving 0xF, and then placed at bit 4, giving 0xF0.
		Assert.Equal(0xF0ul, Bits.Set(0, 4, 4, 0x1F));
	}

	[Fact]
	public void RenkinRecipeInfo_FlagBitsAndMaterialBits()
	{
		var r = new RENKIN_RECIPE_INFO();
		r.complete_bit = true;
		r.get_bit = true;
		// The two flags take the two lowest bits of data.
		Assert.Equal(3, r.data);
		r.complete_bit = false;
		Assert.False(r.complete_bit);
		Assert.True(r.get_bit);
		r.data = 0x16;
		// This matches material starting at bit 2: 0x16 >> 2 = 5.
		Assert.Equal(5, r.material);
	}
}
