/*
 * A single MonoBehaviour owns a full-screen render target and a half-size capture texture, and
 * runs a priority-ordered chain of ImageEffectObject passes over the target. Create builds it once
 * under a parent. OnDestroy releases the textures and effects and clears the statics, so Create
 * can build it again. LateUpdate decides from the effects' enable flags whether RenderImage runs
 * the chain, and RenderImage refreshes the capture copy on every call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ImageEffectManager: MonoBehaviour
{
	private static ImageEffectManager instance;

	private bool isEnable = false;
	private RenderTexture captureImage = null;
	private List<ImageEffectObject> effectList;
	
	//----------------------------------------
	// プロパティ
	//----------------------------------------
	public bool enableCaptureImage { get; private set; }
	public RenderTexture renderTarget { get; private set; }
	public float renderTargetInvWidth { get; private set; }
	
	/// <summary>
	/// インスタンスの作成
	/// </summary>
	private static GameObject gameObj = null;
	public static void Create( Transform parent )
	{
		if( gameObj == null ){
			gameObj = new GameObject("ImageEffectManager");
			instance = gameObj.AddComponent<ImageEffectManager>();
			gameObj.transform.parent = parent;
		}
	}
	
	/// <summary>インスタンスの破棄</summary>
	public static void Destroy()
	{
		if(gameObj != null){
			GameObject.Destroy(gameObj);
		}
	}

	public static ImageEffectManager GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		isEnable = false;
		
		// RenderTexture予約
		int width  = (int)ConstDef.GetFixedScreenWidth();
		int height = (int)ConstDef.GetFixedScreenHeight();
		int depth  = ConstDef.GetScreenDepthBits();
		
		// 32x32で整列
		//   DXTは4x4タイルのため。
		width  = (width  + 31) & ~(32-1);
		height = (height + 31) & ~(32-1);
		
		renderTarget = new RenderTexture(width,height,depth);
		renderTargetInvWidth = 1.0f/renderTarget.width;
		// Half-size with no depth buffer; it is refilled at the end of each RenderImage.
		captureImage = new RenderTexture(width/2,height/2,0);
		enableCaptureImage = false;

		effectList = new List<ImageEffectObject>(4);
	}

	void OnDestroy()
	{
		if(captureImage != null)
		{
			if(captureImage.IsCreated())
			{
				captureImage.DiscardContents();
				captureImage.Release();
			}
			captureImage = null;
		}
		if(renderTarget != null)
		{
			if(renderTarget.IsCreated())
			{
				renderTarget.DiscardContents();
				renderTarget.Release();
			}
			renderTarget = null;
		}

		foreach(ImageEffectObject io in effectList){
			io.Release();
		}
		effectList.Clear();
		effectList.TrimExcess();

		gameObj = null;
		instance = null;
	}

	public void CopyCaptureImage(ref RenderTexture dst)
	{
		// Blit changes RenderTexture.active, so the active target is saved and restored.
		RenderTexture bak = RenderTexture.active;
		Graphics.Blit(captureImage,dst);
		RenderTexture.active = bak;
	}

	public RenderTexture GetCaptureImage()
	{
		return captureImage;
	}

	/// <summary>
	/// Keeps the list in ascending priority by inserting before the first entry with a higher one,
	/// so equal priorities keep their add order. For example, [1,3] plus 2 gives [1,2,3]. Adding an
	/// object already present only updates its priority and keeps its position. The break after
	/// Insert stops the foreach from continuing over the changed list.
	/// </summary>
	public void AddEffect(ImageEffectObject add,eIMAGE_EFF_PRI priority)
	{
		add.priority = priority;
		int idx = 0;
		foreach(ImageEffectObject io in effectList){
			if(io == add){
				break;
			}

			if(io.priority > priority){
				effectList.Insert(idx,add);
				break;
			}

			idx++;
		}

		if(idx >= effectList.Count){
			effectList.Add(add);
		}
	}
	public void RemoveEffect(ImageEffectObject eff)
	{
		effectList.Remove(eff);
	}
	/// <summary>
	/// Disables and drops every effect, but unlike OnDestroy it does not call their Release.
	/// </summary>
	public void Release()
	{
		foreach(ImageEffectObject io in effectList){
			io.Enable(false);
		}

		effectList.Clear();
		effectList.TrimExcess();
	}

	void Start()
	{
		if(DebugDefs.RENDER_IMAGE_ON_EVER){
			isEnable = true;
		}
		else{
			isEnable = false;
		}
	}

	void LateUpdate()
	{
		// Processing turns on when any effect is enabled, and the debug flag keeps it on. Turning
		// off marks the capture as stale until the next RenderImage.
		bool enable = false;
		foreach(ImageEffectObject io in effectList){
			if(io.enable){
				enable = true;
				break;
			}
		}
		
		if(isEnable != enable){
			if(DebugDefs.RENDER_IMAGE_ON_EVER){
				isEnable = true;
			}
			else{
				isEnable = enable;
			}
			if( ! isEnable){
				enableCaptureImage = false;
			}
		}
	}

	public void RenderImage()
	{
		RenderTexture bak = RenderTexture.active;
		if(isEnable){
			int width  = renderTarget.width/2;
			int height = renderTarget.height/2;
			RenderTexture buf0 = RenderTexture.GetTemporary(width,height,0);
			RenderTexture buf1 = RenderTexture.GetTemporary(width,height,0);
			
			// ハーフサイズに縮小
			Graphics.Blit(renderTarget,buf0);

			// Ping-pong: each enabled pass reads src and writes dst, then the two swap, so src
			// always holds the latest result.
			RenderTexture src = buf0;
			RenderTexture dst = buf1;

			foreach(ImageEffectObject io in effectList){
				
				if(io.enable){
					io.RenderImage(src,dst);

					// バッファ切り替え
					RenderTexture tmp = src;
					src = dst;
					dst = tmp;
				}
			}
						
			if(src != renderTarget){
				Graphics.Blit(src,renderTarget);
			}

			RenderTexture.ReleaseTemporary(buf0);
			RenderTexture.ReleaseTemporary(buf1);
		}

		// ハーフサイズに縮小
		Graphics.Blit(renderTarget,captureImage);

		enableCaptureImage = true;
		RenderTexture.active = bak;
	}
}
