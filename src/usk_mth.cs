// Token: 0x02000513 RID: 1299
public static class usk_mth
{
	// Token: 0x0600365E RID: 13918 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float power2f(float _f)
	{
		return 0f;
	}

	// Token: 0x0600365F RID: 13919 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float power3f(float _f)
	{
		return 0f;
	}

	// Token: 0x06003660 RID: 13920 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float power4f(float _f)
	{
		return 0f;
	}

	// Token: 0x06003661 RID: 13921 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float sqrt3f(float _f)
	{
		return 0f;
	}

	// Token: 0x06003662 RID: 13922 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float sqrt4f(float _f)
	{
		return 0f;
	}

	// Token: 0x06003663 RID: 13923 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float sqrt5f(float _f)
	{
		return 0f;
	}

	// Token: 0x06003664 RID: 13924 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float sqrt6f(float _f)
	{
		return 0f;
	}

	// Token: 0x06003665 RID: 13925 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float sqrt7f(float _f)
	{
		return 0f;
	}

	// Token: 0x06003666 RID: 13926 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float sqrt8f(float _f)
	{
		return 0f;
	}

	// Token: 0x06003667 RID: 13927 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float sqrt9f(float _f)
	{
		return 0f;
	}

	// Token: 0x06003668 RID: 13928 RVA: 0x0016059A File Offset: 0x0015E79A
	public static int Equation1(float[] _ans, float _i0, int _num = 0)
	{
		return 0;
	}

	// Token: 0x06003669 RID: 13929 RVA: 0x0016059A File Offset: 0x0015E79A
	public static int Equation1(float[] _ans, float _i0, float _i1, int _num = 0)
	{
		return 0;
	}

	// Token: 0x0600366A RID: 13930 RVA: 0x0016059A File Offset: 0x0015E79A
	public static int Equation2(float[] _ans, float _i0, float _i1, int _num = 0)
	{
		return 0;
	}

	// Token: 0x0600366B RID: 13931 RVA: 0x0016059A File Offset: 0x0015E79A
	public static int Equation2(float[] _ans, float _i0, float _i1, float _i2, int _num = 0)
	{
		return 0;
	}

	// Token: 0x0600366C RID: 13932 RVA: 0x0016059A File Offset: 0x0015E79A
	public static int Equation3(float[] _ans, float _i0, float _i1, float _i2, int _num = 0)
	{
		return 0;
	}

	// Token: 0x0600366D RID: 13933 RVA: 0x0016059A File Offset: 0x0015E79A
	public static int Equation3(float[] _ans, float _i0, float _i1, float _i2, float _i3, int _num = 0)
	{
		return 0;
	}

	// Token: 0x0600366E RID: 13934 RVA: 0x0016059A File Offset: 0x0015E79A
	public static int Equation4(float[] _ans, float _i0, float _i1, float _i2, float _i3, int _num = 0)
	{
		return 0;
	}

	// Token: 0x0600366F RID: 13935 RVA: 0x0016059A File Offset: 0x0015E79A
	public static int Equation4(float[] _ans, float _i0, float _i1, float _i2, float _i3, float _i4, int _num = 0)
	{
		return 0;
	}

	// Token: 0x06003670 RID: 13936 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float Equation1(float _i0)
	{
		return 0f;
	}

	// Token: 0x06003671 RID: 13937 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float Equation1(float _i0, float _i1)
	{
		return 0f;
	}

	// Token: 0x06003672 RID: 13938 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float Equation2(float _i0, float _i1)
	{
		return 0f;
	}

	// Token: 0x06003673 RID: 13939 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float Equation2(float _i0, float _i1, float _i2)
	{
		return 0f;
	}

	// Token: 0x06003674 RID: 13940 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float Equation3(float _i0, float _i1, float _i2)
	{
		return 0f;
	}

	// Token: 0x06003675 RID: 13941 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float Equation3(float _i0, float _i1, float _i2, float _i3)
	{
		return 0f;
	}

	// Token: 0x06003676 RID: 13942 RVA: 0x0016059A File Offset: 0x0015E79A
	public static void CopyVector(float[] _v0, float[] _v1, int _dim)
	{
	}

	// Token: 0x06003677 RID: 13943 RVA: 0x0016059A File Offset: 0x0015E79A
	public static void AddVector(float[] _v0, float[] _v1, float[] _v2, int _dim)
	{
	}

	// Token: 0x06003678 RID: 13944 RVA: 0x0016059A File Offset: 0x0015E79A
	public static void SubVector(float[] _v0, float[] _v1, float[] _v2, int _dim)
	{
	}

	// Token: 0x06003679 RID: 13945 RVA: 0x0016059A File Offset: 0x0015E79A
	public static void MulVector(float[] _v0, float[] _v1, float[] _v2, int _dim)
	{
	}

	// Token: 0x0600367A RID: 13946 RVA: 0x0016059A File Offset: 0x0015E79A
	public static void ScaleVector(float[] _v0, float[] _v1, float _t, int _dim)
	{
	}

	// Token: 0x0600367B RID: 13947 RVA: 0x0016059A File Offset: 0x0015E79A
	public static void DivVector(float[] _v0, float[] _v1, float _t, int _dim)
	{
	}

	// Token: 0x0600367C RID: 13948 RVA: 0x0016059A File Offset: 0x0015E79A
	public static void InterVector(float[] _v0, float[] _v1, float[] _v2, float _t, int _dim)
	{
	}

	// Token: 0x0600367D RID: 13949 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float InnerProduct(float[] _v0, float[] _v1, int _dim)
	{
		return 0f;
	}

	// Token: 0x0600367E RID: 13950 RVA: 0x0016059A File Offset: 0x0015E79A
	public static void ApplyMatrix(float[] _v0, float[] _m0, float[] _v1, int _dim, int _len)
	{
	}

	// Token: 0x0600367F RID: 13951 RVA: 0x0016059A File Offset: 0x0015E79A
	public static void MulMatrix(float[] _m0, float[] _m1, float[] _m2, int _dim, int _len0, int _len1, int _len2)
	{
	}

	// Token: 0x06003680 RID: 13952 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float __DetMatrix0(float[] _val, int _dim, int _len, int[] _str)
	{
		return 0f;
	}

	// Token: 0x06003681 RID: 13953 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float __DetMatrix1(float[] _val, int _dim, int _len, int[] _str)
	{
		return 0f;
	}

	// Token: 0x06003682 RID: 13954 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float __DetMatrix2(float[] _val, int _dim, int _len, int[] _str)
	{
		return 0f;
	}

	// Token: 0x06003683 RID: 13955 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float __DetMatrix3(float[] _val, int _dim, int _len, int[] _str)
	{
		return 0f;
	}

	// Token: 0x06003684 RID: 13956 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float __DetMatrix4(float[] _val, int _dim, int _len, int[] _str)
	{
		return 0f;
	}

	// Token: 0x06003685 RID: 13957 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float __DetMatrix(float[] _val, int _dim, int _len, int[] _str)
	{
		return 0f;
	}

	// Token: 0x06003686 RID: 13958 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float __DetMatrix0(float[] _val, int _dim, int _len, int[] strW, int[] strH)
	{
		return 0f;
	}

	// Token: 0x06003687 RID: 13959 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float __DetMatrix1(float[] _val, int _dim, int _len, int[] strW, int[] strH)
	{
		return 0f;
	}

	// Token: 0x06003688 RID: 13960 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float __DetMatrix2(float[] _val, int _dim, int _len, int[] strW, int[] strH)
	{
		return 0f;
	}

	// Token: 0x06003689 RID: 13961 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float __DetMatrix3(float[] _val, int _dim, int _len, int[] strW, int[] strH)
	{
		return 0f;
	}

	// Token: 0x0600368A RID: 13962 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float __DetMatrix4(float[] _val, int _dim, int _len, int[] strW, int[] strH)
	{
		return 0f;
	}

	// Token: 0x0600368B RID: 13963 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float __DetMatrix(float[] _val, int _dim, int _len, int[] strW, int[] strH)
	{
		return 0f;
	}

	// Token: 0x0600368C RID: 13964 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float DetMatrix(float[] _val, int _dim, int _len)
	{
		return 0f;
	}

	// Token: 0x0600368D RID: 13965 RVA: 0x0016059A File Offset: 0x0015E79A
	public static float InversMatrix(float[] _inv, float[] _val, int _dim, int _lenI, int _lenV)
	{
		return 0f;
	}

	// Token: 0x0600368E RID: 13966 RVA: 0x00160CFD File Offset: 0x0015EEFD
	public static bool IS_PROJECT_E(float _p, float _p0, float _p1)
	{
		return _p0 != _p1 && (_p0 - _p) * (_p1 - _p) <= 0f;
	}

	// Token: 0x0600368F RID: 13967 RVA: 0x00160D1A File Offset: 0x0015EF1A
	public static float PROJECT(float _p, float _p0, float _p1)
	{
		return (_p0 - _p) / (_p0 - _p1);
	}

	// Token: 0x06003690 RID: 13968 RVA: 0x00160D26 File Offset: 0x0015EF26
	public static float INTER(float _p0, float _p1, float _t)
	{
		return _t * (_p0 - _p1) + _p1;
	}

	// Token: 0x06003691 RID: 13969 RVA: 0x00160D31 File Offset: 0x0015EF31
	public static float SQUARE(float _x)
	{
		return _x * _x;
	}

	// Token: 0x06003692 RID: 13970 RVA: 0x00160D37 File Offset: 0x0015EF37
	public static bool IS_PROJECT_ZERO_E(float _p0, float _p1)
	{
		return _p0 != _p1 && _p0 * _p1 <= 0f;
	}

	// Token: 0x06003693 RID: 13971 RVA: 0x00160D4F File Offset: 0x0015EF4F
	public static float PROJECT_ZERO(float _p0, float _p1)
	{
		return _p0 / (_p0 - _p1);
	}

	// Token: 0x06003694 RID: 13972 RVA: 0x00160D5B File Offset: 0x0015EF5B
	public static bool IS_PROJECT_ZERO(float _p0, float _p1)
	{
		return _p0 * _p1 < 0f;
	}

	// Token: 0x04003C03 RID: 15363
	public const int CIRCLE_DIV = 6;

	// Token: 0x04003C04 RID: 15364
	public const int POLYGON_CORNER_MAX = 32;

	// Token: 0x04003C05 RID: 15365
	public const int POLYGON_CUT_MAX = 64;

	// Token: 0x04003C06 RID: 15366
	public const int FLT_EXP = 2139095040;

	// Token: 0x04003C07 RID: 15367
	public const int FLT_MANT = 8388607;

	// Token: 0x04003C08 RID: 15368
	public const int FLT_0 = 0;

	// Token: 0x04003C09 RID: 15369
	public const int FLT_1 = 1065353216;

	// Token: 0x04003C0A RID: 15370
	public const float DEG_TO_RAD = 0.017453292f;

	// Token: 0x04003C0B RID: 15371
	public const float RAD_TO_DEG = 57.29578f;

	// Token: 0x04003C0C RID: 15372
	public const float PI_DIV_02 = 1.5707964f;

	// Token: 0x04003C0D RID: 15373
	public const float PI_DIV_03 = 1.0471976f;

	// Token: 0x04003C0E RID: 15374
	public const float PI_DIV_04 = 0.7853982f;

	// Token: 0x04003C0F RID: 15375
	public const float PI_DIV_05 = 0.62831855f;

	// Token: 0x04003C10 RID: 15376
	public const float PI_DIV_06 = 0.5235988f;

	// Token: 0x04003C11 RID: 15377
	public const float PI_DIV_08 = 0.3926991f;

	// Token: 0x04003C12 RID: 15378
	public const float PI_DIV_16 = 0.19634955f;

	// Token: 0x04003C13 RID: 15379
	public const float FLOAT_BIAS = 1.7632415E-38f;

	// Token: 0x04003C14 RID: 15380
	public const float SIN_00 = 0f;

	// Token: 0x04003C15 RID: 15381
	public const float SIN_05 = 0.087155744f;

	// Token: 0x04003C16 RID: 15382
	public const float SIN_10 = 0.17364818f;

	// Token: 0x04003C17 RID: 15383
	public const float SIN_15 = 0.25881904f;

	// Token: 0x04003C18 RID: 15384
	public const float SIN_20 = 0.34202015f;

	// Token: 0x04003C19 RID: 15385
	public const float SIN_25 = 0.42261827f;

	// Token: 0x04003C1A RID: 15386
	public const float SIN_30 = 0.5f;

	// Token: 0x04003C1B RID: 15387
	public const float SIN_35 = 0.57357645f;

	// Token: 0x04003C1C RID: 15388
	public const float SIN_40 = 0.64278764f;

	// Token: 0x04003C1D RID: 15389
	public const float SIN_45 = 0.70710677f;

	// Token: 0x04003C1E RID: 15390
	public const float SIN_50 = 0.76604444f;

	// Token: 0x04003C1F RID: 15391
	public const float SIN_55 = 0.81915206f;

	// Token: 0x04003C20 RID: 15392
	public const float SIN_60 = 0.8660254f;

	// Token: 0x04003C21 RID: 15393
	public const float SIN_65 = 0.9063078f;

	// Token: 0x04003C22 RID: 15394
	public const float SIN_70 = 0.9396926f;

	// Token: 0x04003C23 RID: 15395
	public const float SIN_75 = 0.9659258f;

	// Token: 0x04003C24 RID: 15396
	public const float SIN_80 = 0.9848077f;

	// Token: 0x04003C25 RID: 15397
	public const float SIN_85 = 0.9961947f;

	// Token: 0x04003C26 RID: 15398
	public const float SIN_90 = 1f;

	// Token: 0x04003C27 RID: 15399
	public const float COS_00 = 1f;

	// Token: 0x04003C28 RID: 15400
	public const float COS_05 = 0.9961947f;

	// Token: 0x04003C29 RID: 15401
	public const float COS_10 = 0.9848077f;

	// Token: 0x04003C2A RID: 15402
	public const float COS_15 = 0.9659258f;

	// Token: 0x04003C2B RID: 15403
	public const float COS_20 = 0.9396926f;

	// Token: 0x04003C2C RID: 15404
	public const float COS_25 = 0.9063078f;

	// Token: 0x04003C2D RID: 15405
	public const float COS_30 = 0.8660254f;

	// Token: 0x04003C2E RID: 15406
	public const float COS_35 = 0.81915206f;

	// Token: 0x04003C2F RID: 15407
	public const float COS_40 = 0.76604444f;

	// Token: 0x04003C30 RID: 15408
	public const float COS_45 = 0.70710677f;

	// Token: 0x04003C31 RID: 15409
	public const float COS_50 = 0.64278764f;

	// Token: 0x04003C32 RID: 15410
	public const float COS_55 = 0.57357645f;

	// Token: 0x04003C33 RID: 15411
	public const float COS_60 = 0.5f;

	// Token: 0x04003C34 RID: 15412
	public const float COS_65 = 0.42261827f;

	// Token: 0x04003C35 RID: 15413
	public const float COS_70 = 0.34202015f;

	// Token: 0x04003C36 RID: 15414
	public const float COS_75 = 0.25881904f;

	// Token: 0x04003C37 RID: 15415
	public const float COS_80 = 0.17364818f;

	// Token: 0x04003C38 RID: 15416
	public const float COS_85 = 0.087155744f;

	// Token: 0x04003C39 RID: 15417
	public const float COS_90 = 0f;

	// Token: 0x04003C3A RID: 15418
	public const float SQRT_2 = 1.4142135f;

	// Token: 0x04003C3B RID: 15419
	public const float SQRT_3 = 1.7320508f;
}
