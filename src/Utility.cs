/*
 * Static helpers used across the game: full-width digit strings, transform reparenting,
 * depth-first name searches and seeded random numbers. Also world-to-screen conversion scaled for
 * a smaller render target, triangle-to-submesh and material lookup, and a raycast that gathers
 * extra surfaces within each hit collider. It adds GameObject and Transform extensions,
 * wrap-around modulo, letterbox viewports and render-queue enumeration. CalcUseScreenRect must run
 * before useScreenRect, aspectAdjust or the black-belt viewports are read, because those
 * properties only hold what it last computed. Render-queue enumeration hands every callback one
 * shared Param object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class Utility
{
	//--------------------------------------------
	/// <summary>
	/// decimal::ToString()で返された文字列をDecimal Basic Multilingual Planesの全角数字に変換する
	/// Number寄せ指定ができなかった文字を表示させる暫定対応
	/// フォント作成ツールで逆引き済み
	/// </summary>
	/// <param name="val"></param>
	//--------------------------------------------
	public static string ToZenkaku(int val)
	{
		//num.ToString()で返される文字のみで構成されている前提
		char[] charList = val.ToString().ToCharArray();
		// 65248 is 0xFEE0, the gap between ASCII and the full-width forms block. So '1' (U+0031)
		// becomes U+FF11, and a leading '-' on a negative number becomes U+FF0D.
		for (int i = 0; i < charList.Length; ++i)
		{
			charList[i] += (char)65248;
		}
		return new String(charList);
	}

	//--------------------------------------------
	/// <summary>
	/// 位置、回転をリセットして親を設定する。
	/// </summary>
	/// <param name="child">Child.</param>
	/// <param name="parent">Parent.</param>
	//--------------------------------------------
	public static void SetParent( Transform child, Transform parent )
	{
		// Only position and rotation are reset; local scale is whatever the world-preserving
		// reparent leaves.
		child.transform.parent = parent;

		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
	}
	
	//--------------------------------------------
	/// <summary>
	/// ローカルとしての位置、回転、スケールを維持したまま親を設定する。
	/// </summary>
	//--------------------------------------------
	public static void SetParentKeepLocal(Transform child, Transform parent)
	{
		Vector3 lp	= child.localPosition;
		Quaternion lr	= child.localRotation;
		Vector3 ls	= child.localScale;

		// Assigning parent keeps the world pose and rewrites the local values, which is why they
		// are saved beforehand and restored afterwards.
		child.parent = parent;

		child.localPosition	= lp;
		child.localRotation	= lr;
		child.localScale	= ls;
	}

	//--------------------------------------------
	/// <summary>
	/// 自身を含めた子階層を探索して名前の一致するTransformを返す。
	/// </summary>
	//--------------------------------------------
	public static Transform FindTransform(Transform parent, String findname)
	{
		// parent == false uses Unity's object-to-bool conversion, so a destroyed Transform is
		// rejected just like null.
		if( findname == null || parent == false )
		{
			return null;
		}

		return _FindTransform(parent, findname);
	}
	
	//--------------------------------------------
	/// <summary>
	/// 自身を含めた子階層を探索して名前の一致するTransformを返す。指定文字列の先頭に一致するかどうか
	/// </summary>
	//--------------------------------------------
	public static Transform FindTransformStartsWith(Transform parent, String findname)
	{
		if( findname == null || parent == false )
		{
			return null;
		}

		return _FindTransformStartsWith(parent, findname);
	}
	
	//--------------------------------------------
	/// <summary>
	/// 自身を含めた子階層を探索して名前の一致するTransformを返す。指定文字列の末尾に一致するかどうか
	/// </summary>
	//--------------------------------------------
	public static Transform FindTransformEndsWith(Transform parent, String findname)
	{
		if( findname == null || parent == false )
		{
			return null;
		}

		return _FindTransformEndsWith(parent, findname);
	}
	
	//--------------------------------------------
	/// <summary>
	/// 子tranfrom再起処理
	/// </summary>
	//--------------------------------------------
	public static int CreateTransformList(Transform parent, out List<Transform> list)
	{
		// The list includes parent itself, and the return value equals list.Count. For example, a
		// parent with two children and one grandchild gives 4.
		list = new List<Transform>();
		
		int cnt = 0;
		_getlTransformNameList(parent, ref list, ref cnt);
		
		return cnt;
	}

	//--------------------------------------------
	/// <summary>
	/// Transform末端再帰関数
	/// </summary>
	//--------------------------------------------
	private static Transform _FindTransform(Transform t, String findname)
	{
		// Pre-order depth-first search: a node is tested before its children, earlier children are
		// searched before later ones, and the first match wins.
		if( t.name == findname )
		{
			return t;
		}

		foreach( Transform child in t )
		{
			Transform trans = _FindTransform(child, findname);
			if( trans != null )
			{
				return trans;
			}
		}

		return null;
	}
	
	//--------------------------------------------
	/// <summary>
	/// Transform末端再帰関数
	/// </summary>
	//--------------------------------------------
	private static Transform _FindTransformStartsWith(Transform t, String findname)
	{
		// An empty findname matches every name, so the starting Transform is returned.
		if( t.name.StartsWith(findname) == true )
		{
			return t;
		}

		foreach( Transform child in t )
		{
			Transform trans = _FindTransformStartsWith(child, findname);
			if( trans != null )
			{
				return trans;
			}
		}

		return null;
	}
	
	//--------------------------------------------
	/// <summary>
	/// Transform末端再帰関数
	/// </summary>
	//--------------------------------------------
	private static Transform _FindTransformEndsWith(Transform t, String findname)
	{
		// As with the prefix search, an empty findname matches the starting Transform itself.
		if( t.name.EndsWith(findname) == true )
		{
			return t;
		}

		foreach( Transform child in t )
		{
			Transform trans = _FindTransformEndsWith(child, findname);
			if( trans != null )
			{
				return trans;
			}
		}

		return null;
	}

	//--------------------------------------------
	/// <summary>
	/// transform末端再帰（パフォーマンス失敗例）
	/// </summary>
	//--------------------------------------------
	private static Transform _getlTransformNameList(Transform t, ref List<Transform> list, ref int num)
	{
		// No branch ever produces a non-null Transform, so the early return never fires and every
		// node in the subtree is added.
		list.Add(t);
		num++;
		
		foreach( Transform child in t )
		{
			Transform trans = _getlTransformNameList(child, ref list, ref num);
			if( trans != null )
			{
				return trans;
			}
		}

		return null;
	}

	public static void Swap<T>(ref T lhs, ref T rhs)
	{
		T temp = lhs;
		lhs = rhs;
		rhs = temp;
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// 安定した乱数
	/// </summary>
	/// <param name="seed">生成に使うSeed値</param>
	//------------------------------------------------------------------------
	public static void SetRandomSeed( int seed )
	{
		// A positive DebugDefs.FIX_RANDOM_SEED replaces the caller's seed, so runs repeat exactly.
		if ( DebugDefs.FIX_RANDOM_SEED > 0 )
		{
			UnityEngine.Random.seed = DebugDefs.FIX_RANDOM_SEED;
			Debug.Log( String.Format( "デバッグ処理で乱数値は {0} で固定しています。\n", DebugDefs.FIX_RANDOM_SEED ) );
		}
		else
		{
			UnityEngine.Random.seed = seed;
		}
	}

	public static int GetRandom(int min, int max)
	{
		// The integer Range excludes max, so GetRandom(0, 3) returns 0, 1 or 2.
		return UnityEngine.Random.Range( min, max );
	}
#region【2013/05/28】追加（移植Mark）
	//-------------------------------------------
	/// <summary>
	/// Getterは、WorldToScreenPoint場所に使用してちょ
	/// 解像度が固定値ではないモデルを使用する場合などは
	/// こっちを呼ぶようにしてほしい
	/// </summary>
	/// <param name="camera">ワールド座標からスクリーン座標へのカメラ</param>
	/// <param name="worldPos">ワールド座標</param>
	//-------------------------------------------
	public static Vector3 WorldToScreenPointForDownResolution(Camera camera, Vector3 worldPos)
	{
		Vector3 pos = camera.WorldToScreenPoint(worldPos);
		
		ImageEffectManager imageEffect = ImageEffectManager.GetInstance();
		// Without an ImageEffectManager the plain camera result is returned. With one, x and y are
		// scaled by screen size over render-target size, so a 320x480 target on a 640x960 screen
		// doubles them; z is left untouched.
		if (imageEffect != null)
		{
			// 解像度対応の場合、呼び出し先で端末依存の数値を求められるようにしてほしい・・・
			pos.x *= ConstDef.GetScreenWidth() / imageEffect.renderTarget.width;
			pos.y *= ConstDef.GetScreenHeight() / imageEffect.renderTarget.height;		
		}
		return pos;
	}

	public static Vector3 WorldToScreenPointForDownResolution(Vector3 worldPos)
	{
		// Uses whichever camera App.cameraManager reports as active.
		return WorldToScreenPointForDownResolution( App.cameraManager.GetActiveUnityCamera(), worldPos );
	}
	
	public static Vector3 WorldToTouchGUI( Camera camera, Vector3 worldPos )
	{
		//-------------------------------------------------
		// ロゴCriticalPointより前で、MenuUtilityや
		// ModelUtilityで使われている
		// App.cameraManager.GetActiveUnityCamera()
		// が無いことが発覚したので、そっちが呼ばれている場所の
		// 使用している可能性がある。

		Vector3 pos = camera.WorldToScreenPoint( worldPos );
		
		// Moves the origin to the screen centre, so on a 640x960 screen the point (320, 480)
		// becomes (0, 0).
		pos.x -= Screen.width * 0.5f;
		pos.y -= Screen.height * 0.5f;
		return pos;
	}
	
	// フレームワークが持っているカメラが使われないことが判明したので
	public static Vector3 WorldToTouchGUIForDownResolution( Camera camera, Vector3 worldPos )
	{
		Vector3 pos = WorldToScreenPointForDownResolution(camera,worldPos);
		
		pos.x -= Screen.width * 0.5f;
		pos.y -= Screen.height * 0.5f;
		return pos;
	}
	
#endregion//移植完
#region【2013/05/28】移植Mark 
	////------------------------------------------------------------------
	///**
	//	@brief		三角メッシュから該当サブメッシュを出力
	//	@param[mesh]		MeshFilterコンポーネントでサブメッシュを取得するメッシュ
	//	@param[trianglneIndex]	三角メッシュのインデックス
	//	@return		サブメッシュのインデックス
	//	@note		ちゃんとやるときはMeshと頂点インデックスの対応表に記録しておこう
	//*/
	////------------------------------------------------------------------
	public static int TriangleToSubMesh(Mesh mesh, int triangleIndex)
	{
		if(mesh && 0 <= triangleIndex)
		{
			// Each triangle takes three entries in the index lists, so triangleIndex*3 is its
			// position when the submeshes' lists are laid end to end. With submeshes of 6 and 9
			// indices, triangle 2 gives 6, which is not below 6 but is below 15, so the result is
			// submesh 1. A null mesh, a negative index or an index past the end gives -1.
			int vertexIndex = triangleIndex*3;
			int vertexCount = 0;
			for(int i=0; i<mesh.subMeshCount; ++i)
			{
				vertexCount += mesh.GetTriangles(i).Length;
				if(vertexIndex < vertexCount)
				{
					return i;
				}
			}
		}
		return -1;
	}
	////------------------------------------------------------------------
	///**
	//	@brief		三角メッシュから該当マテリアルを出力
	//	@param[mesh]		MeshFilterコンポーネントでサブメッシュを取得するメッシュ
	//	@param[renderer]	メッシュが持ってるレンダーコンポーネント
	//	@param[trianglneIndex]	三角メッシュのインデックス
	//	@return		サブメッシュのインデックス
	//	@note		ちゃんとやるときはMeshと頂点インデックスの対応表に記録しておこう
	//*/
	////------------------------------------------------------------------
	public static Material TriangleToMaterial(Mesh mesh, Renderer renderer, int triangleIndex)
	{
		int subMesh = TriangleToSubMesh(mesh, triangleIndex);
		// Materials are matched to submeshes by index; a missing renderer or an out-of-range
		// submesh yields null.
		if(0 <= subMesh && renderer && subMesh < renderer.sharedMaterials.Length)
		{
			return renderer.sharedMaterials[subMesh];
		}
		
		return null;
	}
#endregion//移植完
#region【2013/05/28】 移植mark 
	////------------------------------------------------------------------
	///**
	//	@brief		ポリゴンを貫通する光線
	//	Utility.Raycastだとコライダーが接触すると打ち切りになっちゃうのを
	//	強制的に当たり判定取れるようにしただけ。
	//	MonoBehaviour持ってるものからの光線はこっち使わないでいいよ
	//*/
	////------------------------------------------------------------------
	public static RaycastHit[] RaycastAllPoly(Vector3 origin, Vector3 direction, float distance, int layerMask, bool bSort)
	{
		return RaycastAllPoly(new Ray(origin, direction), distance, layerMask, bSort);
	}
	////------------------------------------------------------------------
	///**
	//	@brief		ポリゴンを貫通する光線
	//*/
	////------------------------------------------------------------------
	public static RaycastHit[] RaycastAllPoly(Ray ray, float distance, int layerMask, bool bSort)
	{
		List<RaycastHit> hitList = new List<RaycastHit>();
		// RaycastAll reports one hit per collider, so each hit collider is cast against again from
		// just past the hit to collect its further surfaces.
		RaycastHit[] hits = Physics.RaycastAll(ray, distance, layerMask);
		if(0 < hits.Length)
		{
			Vector3 initOrigin = ray.origin;
			foreach(RaycastHit hit in hits)
			{
				// Caps the extra hits gathered from each collider at 10.
				int				maxLoop	= 10;
				
				hitList.Add(hit);
				// Steps 0.001 along the ray so the next cast starts beyond the surface just hit
				// instead of hitting it again. Ray is a struct parameter, so the caller's ray is
				// not changed.
				ray.origin = hit.point + ray.direction*0.001f;
				float restDist = distance - Vector3.Distance(initOrigin, ray.origin);
				RaycastHit	hitPoly;
				while(0 < restDist && hit.collider.Raycast(ray, out hitPoly, restDist))
				{
					ray.origin = hitPoly.point + ray.direction*0.001f;
					// Extra hits are measured from the original origin, the same reference
					// RaycastAll uses, so sorting compares like with like.
					hitPoly.distance = Vector3.Distance(initOrigin, ray.origin);
					restDist = distance - hitPoly.distance;
					hitList.Add(hitPoly);
					if(--maxLoop <= 0)
					{
						break;
					}
				}
			}
		}
		if(bSort)
		{
			hitList.Sort(CompareRaycastHit);
		}
		return hitList.ToArray();
	}
	
	public static int CompareRaycastHit(RaycastHit a, RaycastHit b)
	{
		// Sorts ascending by distance; equal distances compare as 0.
		float d = a.distance - b.distance;
		if(d < 0.0f)
		{
			return -1;
		}
		else if(0.0f < d)
		{
			return 1;
		}
		return 0;
	}
	
#endregion
#region 【2013/05/28】ユーティリティの便利化処理（移転MarK）
	public static T GetComponentAddIfNotHave<T>(this GameObject game_object) where T : UnityEngine.Component
	{
		T t = game_object.GetComponent<T>();
		// The bool test is Unity's, so a destroyed component counts as missing and a new one is
		// added.
		if(!t)
		{
			t = game_object.AddComponent<T>();
		}
		return t;
	}

	//listの再帰列挙子 ver.無理矢理GameObject.Find()を向こうに回して再帰列挙子（これこそGetComponents<T>()が既にあるからツッコミきた場合）
	public static IEnumerable<Transform> EnumerateTransform(this Transform transform)
	{
		// Yields nothing for a null or destroyed root. Otherwise it yields the root first, then
		// each child's subtree in order, with each level nesting another iterator.
		if(!transform)
		{
			yield break;
		}

		yield return transform;

		for(int i=0; i<transform.childCount; ++i)
		{
			foreach(Transform child in EnumerateTransform(transform.GetChild(i)))
			{
				yield return child;
			}
		}
	}

	public static IEnumerable<T> EnumerateComponent<T>(Transform transform) where T : UnityEngine.Component
	{
		// for each in が何かやってるのかと思ったけど、Transformが見つからなくても、EnumerateTransformを実行しない
		// C++のリテラル使ってて`GetComponent()`て使ったつもりだったんだ。
		foreach(Transform t in EnumerateTransform(transform))
		{
			T[]	collections = t.GetComponents<T>();
			if(collections == null)
			{
				continue;
			}
			foreach(T c in collections)
			{
				yield return c;
			}
		}
	}
	
	//
	//	valueをbaseでラップアラウンド
	//	負数が入ってきたときに考えてないので注意
	//	a % base と違って正の値になる
	public static float Round(float a, float b)
	{
		// A negative base is handled by mirroring, so Round(1, -3) = -Round(-1, 3) = -2.
		if(b < 0.0f)
		{
			return -Round(-a, -b);
		}
		if(a < 0.0f)
		{
			// Negative values are lifted into [0, b): Round(-1, 3) = (3 - 1) % 3 = 2. The outer %
			// turns Round(-3, 3) into 0 rather than 3.
			return (b - -a%b)%b; //	-a % b は正の値になるので、(b - -a % b) % b
		}
		// A base of 0 gives NaN, since float % 0 is NaN.
		return a%b; //	a % b そのまま
	}
	
	//
	//	Vector3をbaseでラップアラウンド (Roundを使用する機能がevent_map.csに存在していたので使用していたので。。。コメント外し。 2013_3_21 コメント外し。）
	public static Vector3 Round(Vector3 a, float b)
	{
		return new Vector3(Round(a.x, b), Round(a.y, b), Round(a.z, b));
	}

	/// <summary>
	/// Always returns false.
	/// </summary>
	public static bool IsLowMemoryDevice()
	{
		return false;
	}

	/// <summary>
	/// These hold the values last set by CalcUseScreenRect, and read as zero-sized rects and 0
	/// until it has run.
	/// </summary>
	public static Rect useScreenRect{get;private set;}
	public static float aspectAdjust{get;private set;}
	//黒帯対応Viewport
	public static Rect viewportForBlackBelt{get;private set;}
	// UI用
	public static Rect viewportUIForBlackBelt{get;private set;}
	
	//描画位置を解像度に合わせて変える！
	public static void CalcUseScreenRect()
	{
		float w = ConstDef.GetFixedScreenWidth();
		float h = ConstDef.GetFixedScreenHeight();
		Rect screenRect = new Rect();

		// h/3 > w/2 means the screen is taller than 2:3. Within that, h/16 > w/9 means taller than
		// 16:9, and the height is then cut to floor(w*16/9) and centred: 1080x2400 gives 1920,
		// with 240 above and below. Otherwise the width is narrowed to floor(h*2/3): 1536x2048
		// gives 1365, with margins of 85.5.
		if ( (h / 3f) > (w / 2f) )
		{
			//離陸協定の場合
			if ( (h / 16f) > (w / 9f) )
			{
				//16:9に収まらない場合
				float screenHeight = Mathf.Floor ( w * 16f / 9f );
				float margin = ( h - screenHeight ) / 2f;
				screenRect.yMin = margin;
				screenRect.yMax = h - margin;
			}
			else
			{
				//16:9に収まる場合
				screenRect.yMin = 0f;
				screenRect.yMax = h;
			}
			screenRect.xMin = 0f;
			screenRect.xMax = w;
		}
		else
		{
			//本来iPadの解像度
			screenRect.yMin = 0f;
			screenRect.yMax = h;
			
			float screenWidth = Mathf.Floor ( h * 2f / 3f );
			float margin = ( w - screenWidth ) / 2f;
			screenRect.xMin = margin;
			screenRect.xMax = w - margin;
		}
		useScreenRect = screenRect;
		
		//アスペクト比を求める
		aspectAdjust = 2f/3f * useScreenRect.height / useScreenRect.width;

		//view port rectの生成
		viewportForBlackBelt = CalcViewportForBlackBelt();
		viewportUIForBlackBelt = CalcViewportUIForBlackBelt();
	}

	/// <summary>
	/// Normalizes the used area to the 0..1 range that Camera.rect expects.
	/// </summary>
	private static Rect CalcViewportForBlackBelt()
	{
		float w = ConstDef.GetFixedScreenWidth();
		float h = ConstDef.GetFixedScreenHeight();
		return new Rect(
			useScreenRect.xMin/w,
			useScreenRect.yMin/h,
			useScreenRect.width/w,
			useScreenRect.height/h
			);
	}

	private static Rect CalcViewportUIForBlackBelt()
	{
		float w = ConstDef.GetFixedScreenWidth();
		float h = ConstDef.GetFixedScreenHeight();

		Rect viewport = new Rect();

		viewport.x = useScreenRect.xMin/w;
		viewport.width = useScreenRect.width/w;

		// On screens taller than 2:3, the UI height is fixed at 1.5 times the width, measured from
		// the bottom of the used area, leaving space above it. 1080x1920 is exactly 16:9, so it
		// fails the strict test and gets y 0 with height 1620/1920 = 0.84375. Screens wider than
		// 2:3 use the full height.
		if ( (h / 3f) > (w / 2f) )
		{
			//離陸協定の場合
			if ( (h / 16f) > (w / 9f) )
			{
				//16:9に収まらない場合
				float uiHeight = w * 3f / 2f;

				viewport.y = useScreenRect.yMin/h;
				viewport.height = uiHeight/h;
			}
			else
			{
				//16:9に収まる場合
				viewport.y = 0f;
				viewport.height = w*3f/2f/h;
			}
		}
		else
		{
			//本来iPadの解像度
			viewport.y = 0f;
			viewport.height = 1f;
		}

		return viewport;
	}

	public static void SetViewportForBlackBelt( Camera c )
	{
		c.rect = viewportForBlackBelt;
	}
	
	public static void SetViewportUIForBlackBelt( Camera c )
	{
		c.rect = viewportUIForBlackBelt;
		// Half of 960 is 480, so one unit equals one base-layout pixel vertically.
		c.orthographicSize = ConstDef.BaseScreenHeight/2;
	}
#endregion

	public static class ForRenderQueue
	{
		public enum BasicRenderQueue
		{
			Background	= 1000,
			Geometry	= 2000,
			AlphaTest	= 2450,
			Transparent	= 3000,
			Overlay		= 4000,
		}

		public enum RenderQueueOffset
		{
			BeforeShadow		= 4000,
			Shadow				= 8000,
			Character			= 12000,
			AfterCharacter		= 16000,
			TranslucentCharacter= 20000,
			Effect				= 24000,
		}

		static public int				RenderQueueOf(BasicRenderQueue queue){		return (int)queue;	}
		static public int				RenderQueueOffsetOf(RenderQueueOffset queue){	return (int)queue;	}
		/// <summary>
		/// Buckets by thresholds: 2449 gives Geometry and 2450 gives AlphaTest. Anything at or
		/// above 4000 gives Overlay, and anything below 2000 gives Background.
		/// </summary>
		static public BasicRenderQueue	BasicRenderQueueOf(int queue)
		{
			if(queue < RenderQueueOf(BasicRenderQueue.Geometry))
			{
				return BasicRenderQueue.Background;
			}
			else if(queue < RenderQueueOf(BasicRenderQueue.AlphaTest))
			{
				return BasicRenderQueue.Geometry;
			}
			else if(queue < RenderQueueOf(BasicRenderQueue.Transparent))
			{
				return BasicRenderQueue.AlphaTest;
			}
			else if(queue < RenderQueueOf(BasicRenderQueue.Overlay))
			{
				return BasicRenderQueue.Transparent;
			}
			return BasicRenderQueue.Overlay;
		}

		// 1フレームにつき1回しか使用できない
		public class Param
		{
			public Renderer	renderer;
			public Material	material;
			public int		render_queue;

			public Param(){}

			public void Initialize()
			{
				renderer		= null;
				material		= null;
				render_queue	= 0;
			}
		}

		/// <summary>
		/// One instance is reused for every callback and cleared after the walk, so callbacks must
		/// copy its fields rather than keep the object.
		/// </summary>
		private static Param sWorkParam = new Param();

		public delegate void OnFoundRenderQueue(Param param);

		public static void EnumerateRenderQueue(GameObject game_object, OnFoundRenderQueue on_found_render_queue)
		{
			if(!game_object)
			{
				return;
			}
	
			EnumerateRenderQueue(game_object.transform, on_found_render_queue);
		}

		public static void EnumerateRenderQueue(Transform transform, OnFoundRenderQueue on_found_render_queue)
		{
			if(!transform)
			{
				return;
			}
			EnumerateRenderQueue(transform.GetComponents<Renderer>(), on_found_render_queue);
			for(int i=0; i<transform.childCount; ++i)
			{
				if(transform.GetChild(i))
				{
					EnumerateRenderQueue(transform.GetChild(i), on_found_render_queue);
				}
			}
		}

		public static void EnumerateRenderQueue(Renderer[] renderers, OnFoundRenderQueue on_found_render_queue)
		{
			if(renderers == null)
			{
				return;
			}
			
			sWorkParam.Initialize();
			{
				foreach(Renderer r in renderers)
				{
					// Renderer.materials returns the renderer's own material instances, creating
					// them if needed, so each Material reported belongs to that renderer.
					if(r.materials != null)
					{
	
						foreach(Material m in r.materials)
						{
							sWorkParam.renderer		= r;
							sWorkParam.material		= m;
							sWorkParam.render_queue	= m.renderQueue;

						    on_found_render_queue.Invoke(sWorkParam);
						}
					}
				}
			}
			sWorkParam.Initialize();
		}
		
	}

}
