/*
 * Holds a sprite's drawing state and per-frame change values as plain fields. It also reads a
 * versioned list header, then a counted array of entries, from one byte cursor in file order.
 */
using System;
using UnityEngine;


public class ES_SPRITE {
	/*
	 *配置されているなら描く
	 */
	public bool draw_flg;

	/*
	 *主に小さいキャラクタ作成用	
	 */
	public float[] scale = new float[2];	public int alphab;	public int zmask; 


	public Vector3 pos;		
	public float[] put_size = new float[2];
			
	public Vector4 get_size;


	/*
	 *色合い	
	 */
	public Vector4 color;



	/*
	 *回転	
	 */
	public float rotz;

	/*
	 *各パラメータの変数	
	 */
	public Vector3 vp; //速度	
	public Vector3 ap; //加速度



	public Vector4 vc;
	public Vector4 ac;
	public float vr;
	public float ar;

	public float[] vs = new float[2];
	public float[] as_ = new float[2];

	public float[] sconv = new float[2];

	public float sconv_spd;

	public Vector4 cconv;

	public float cconv_spd;

	public Vector4 wblink; 
	public float blink_step;
	public float blink_cnt;
}

public class MONC_DIC_LISTINFO_HEADER
{
	public CVersionInfo VersionInfo;
	public int num;
	public string Version;
	public MONC_DIC_LISTINFO[] data;

	/// <summary>
	/// p is passed by ref, so the caller's cursor ends after the last entry once every nested Load
	/// has run.
	/// </summary>
	public void Load(ref BytePtr p)
	{
		VersionInfo = new CVersionInfo();
		VersionInfo.Load(ref p);

		// After the count, the cursor moves 12 bytes before the 32-byte version string is read.
		num = p.GetInt32();		p+= 12;
		Version = p.GetString(32,false);
		// A count of zero gives an empty array, and a negative count throws when the array is
		// created.
		data = new MONC_DIC_LISTINFO[num];
		for(int i=0;i<num;i++)
		{
			data[i] = new MONC_DIC_LISTINFO();
			data[i].Load(ref p);
		}
	}
}
