/*
 * Holds one snow particle's two vectors, its alpha and a two-element xz array.
 */
using UnityEngine;

public class SNOW_CUBE : CppClass {
	public sceVu0FVECTOR pos;
	public sceVu0FVECTOR vec;
	public float alpha;
	public float[] xz = new float[2];
}
