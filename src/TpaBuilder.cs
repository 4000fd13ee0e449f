// Shared parts of the texture pattern animations: the render textures they draw into (dst_obj_mgr), the material they draw with, and the CRC of names.
using UnityEngine;

public class TpaBuilder
{
	public DstObjManager dst_obj_mgr = new DstObjManager();
	public Material renderMat = new Material("Shader \"Hidden/TexPatternAnime\" {" +
								"Properties { _MainTex (\"Base\", 2D) = \"white\" {} }" +
								"SubShader { Pass { " +
								" ZTest Always ZWrite Off Cull Off Lighting Off Fog { Mode Off } " +
								" SetTexture [_MainTex] { combine texture } } } }");

	// 名前の CRC32
	public static uint GetCRC(string name)
	{
		uint crc = 0xFFFFFFFFu;
		foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name)) {
			crc ^= b;
			for (int i = 0; i < 8; i++) {
				crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
		}
		return ~crc;
	}

	public void Release()
	{
		dst_obj_mgr.ReleaseAll();
		Object.Destroy(renderMat);
		renderMat = null;
	}
}
