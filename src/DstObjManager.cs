/*
 * Keeps entries, matched by a key and a renderer, that let a material draw from a RenderTexture in
 * place of its original texture. Add creates the render texture and sets it as the material's main
 * texture. Get finds an entry by linear search. Release counts references down; at zero it puts
 * the original texture back and frees the render texture. ReleaseAll frees every entry at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 描画テクスチャ管理
/// </summary>
public class DstObjManager
{
	public class DstObj
	{
		public uint				crc			= 0;
		public Renderer			renderer	= null;
		public int 				refCount 	= 0;
		public RenderTexture	renderTex	= null;
		public Material			dstMat		= null;
		public Texture			originTex	= null;
		public bool				durty		= false;
		public bool				drawing		= false;
		public string			name		= string.Empty;

		public bool IsValid()
		{
			// True only when the renderer, render texture, material and original texture are all
			// set. Release clears the last three, so a released entry reports false.
			bool flag = true;
			flag = flag && (renderer != null);
			flag = flag && (renderTex != null);
			flag = flag && (dstMat != null);
			flag = flag && (originTex != null);
			return flag;
		}
	}
	private List<DstObj>	list = new List<DstObj>();

	public DstObjManager()
	{
	}

	/// <summary>
	/// テクスチャ取得
	/// </summary>
	/// <param name="crc">キャラクターNOとマテリアルテクスチャ名でCRC取っただけの値</param>
	/// <param name="renderer">対象レンダラー</param>
	/// <returns>DstObj</returns>
	public DstObj				Get( uint crc, Renderer renderer )
	{
		// A match needs both the key and the renderer. refCount is not raised here, so a caller
		// sharing a found entry must raise it itself.
		foreach( var item in list )
		{
			if( (item.crc == crc) && (item.renderer == renderer) )
			{
				return item;
			}
		}

		return null;
	}

	/// <summary>
	/// リソースを取得するだけ
	/// </summary>
	/// <param name="dst_mat">ダミーマテリアル</param>
	/// <param name="origin_tex">オリジナルテクスチャ</param>
	/// <returns>DstObj</returns>
	public DstObj				Add( uint crc, Renderer renderer, Material dst_mat, Texture origin_tex )
	{
		// No existing entry is checked. A second Add for the same pair creates a duplicate that
		// Get never returns, because Get stops at the first match.
		var item = new DstObj();

		item.crc		= crc;
		item.renderer	= renderer;
		item.refCount	= 1;
		// Same size as the original, with no depth buffer and no mipmaps.
		item.renderTex	= new RenderTexture( origin_tex.width, origin_tex.height, 0 );
		item.renderTex.useMipMap = false;
		item.dstMat		= dst_mat;
		item.originTex	= origin_tex;
		item.dstMat.SetTexture( "_MainTex", item.renderTex );
		list.Add( item );
		item.durty		= false;
		item.drawing	= false;
		item.name		= item.originTex.name;
		
		DebugDefs.CharaLog( "[face anime]add dst obj : " + item.name );
		return item;
	}

	/// <summary>
	/// リソースを解放する
	/// </summary>
	/// <param name="obj">解放対象</param>
	public void					Release( DstObj obj )
	{
		if( obj != null )
		{
			--obj.refCount;	
			// A further Release after removal drives refCount below zero but finds nothing left to
			// free.
			if( obj.refCount <= 0 )
			{
				DebugDefs.CharaLog( "[face anime]release dst obj : " + obj.name );

				if( (obj.dstMat != null) && (obj.originTex != null) )
				{
					obj.dstMat.SetTexture( "_MainTex", obj.originTex );
				}
				obj.dstMat = null;
				obj.originTex = null;

				if( obj.renderTex != null )
				{
					if( obj.renderTex.IsCreated() )
					{
						obj.renderTex.DiscardContents();
						obj.renderTex.Release();
					}
					UnityEngine.Object.Destroy( obj.renderTex );
				}
				obj.renderTex = null;

				obj.durty		= false;
				obj.drawing		= false;

				list.Remove( obj );
			}
		}
	}

	/// <summary>
	/// リリースオールだぜ！
	/// </summary>
	public void					ReleaseAll()
	{
		if( list != null )
		{
			// Unlike Release, this ignores refCount and does not put the original textures back
			// into their materials.
			foreach( var item in list )
			{
				DebugDefs.CharaLog( "[face anime]release dst obj : " + item.name );

				if( item.renderTex != null )
				{
					if( item.renderTex.IsCreated() )
					{
						item.renderTex.DiscardContents();
						item.renderTex.Release();
					}
					UnityEngine.Object.Destroy( item.renderTex );
				}
				item.renderTex = null;
				item.dstMat = null;
				item.originTex = null;
			}
			list.Clear();
			list.TrimExcess();
		}
	}
}
