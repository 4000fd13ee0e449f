/*
 * Drives one Unity model for a game-side CCharacter. It builds a child GameObject carrying this
 * component, loads body and extra-motion asset bundles through AssetAccessor, and keeps the
 * instantiated body's animation clips, shadows, collision box, shaders and render queues in step
 * with game state. Loading is staged in a shared BuildData: LoadBody and LoadAddMotion queue
 * SubData entries whose assets are not loaded yet, and repeated BuildUpdate calls consume them in
 * order. Each frame, DrawStep copies the transform and replays a stocked motion, and Draw marks
 * the model visible and adjusts alpha shaders and rim colour. PostUpdate then applies that
 * visibility, and LateUpdate runs queued procs and tints materials by light colour.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using static Utility;

public class UnityCharacter : MonoBehaviour
{
	public const string DEFAULT_MOTION_TEMPLATE = "EMPTY__";

	/// <summary>
	/// Load state shared between a controller and whoever holds the returned data. LoadBody sets
	/// state to Loading, and the next BuildUpdate moves it to Update. From then on subdata works as
	/// a queue, consumed from subdataIndex forward.
	/// </summary>
	public class BuildData {

		public enum State {
			None,
			Loading,
			Update,
		};

		public State state;

		public List<SubData> subdata = new List<SubData>();
		/// <summary>
		/// Index of the first entry not yet consumed; BuildUpdate and Clone only ever advance it,
		/// and Clone resets it to zero before replaying.
		/// </summary>
		public int subdataIndex;

		public UnityCharacter controller;

		/// <summary>
		/// Disposes each queued accessor before emptying the list, so the queue gives up its
		/// references; state is left as it was and the dropped controller is not destroyed.
		/// </summary>
		public void Reset()
		{
			controller = null;

			foreach (SubData sub in subdata) {
				AssetAccessor.Dispose (ref sub.accessor);
			}
			subdata.Clear ();
			subdata.TrimExcess ();
			subdataIndex = 0;

		}

		/// <summary>
		/// Deep-copies the queue so the copy holds its own accessors through CopyAccessor;
		/// controller is cleared because BuildController assigns the new one, and entries with a
		/// null accessor stay null.
		/// </summary>
		public void CopyFrom( BuildData src )
		{
			state = src.state;
			controller = null;
			subdataIndex = src.subdataIndex;
			subdata.Clear ();
			subdata.TrimExcess ();

			foreach( SubData src_subdata in src.subdata ) {
				SubData new_subdata      = new SubData();
				new_subdata.type         = src_subdata.type;
				new_subdata.used         = src_subdata.used;
				if( src_subdata.accessor != null ) {
					new_subdata.accessor = src_subdata.accessor.CopyAccessor();
				}
				subdata.Add( new_subdata );
			}
		}

	}

	/// <summary>
	/// One queued load item; used marks it consumed, and animdata_id is the data id used to prefix
	/// clip names for AddMotion entries.
	/// </summary>
	public class SubData {

		public enum Type {
			None,
			Body,
			AddMotion,
		};
	
		public Type type;
		public bool used;
		public AssetAccessor accessor;
		public int animdata_id;
	
	}

	private BuildData buildData;
	/// <summary>
	/// Accessor whose main object is currently instantiated as modelObject; it is disposed when a
	/// new body replaces it and in RemoveModel.
	/// </summary>
	private AssetAccessor modelAccessor;
	private Animation modelAnime;
	/// <summary>
	/// Tracks whether SetActive last showed the model; IsReady and IsActive both report it, and
	/// shadows are only shown while it is true.
	/// </summary>
	private bool modelActive;
	private AnimationState playMotion;
	public int MainCharaID{ get; set;}
	public GameObject modelObject { get; set;}
	public Renderer[] modelRenderers{ get; private set;}
	private GameObject UserCollider
	{
		get;
		set;
	}

	/// <summary>
	/// Counts the clips registered under each data id; SearchAnimationState only tries ids listed
	/// here, so an id stays listed while its count is above zero.
	/// </summary>
	private class AnimeIdTable {
		public int data_id{ get; private set;}
		public int ref_cnt{ get; set;}
		public AnimeIdTable(int id) {
			data_id = id;
			ref_cnt = 0;
		}
	};

	public MTN playMotionType{ get; private set;}
	public CCharacter characterObject{ get; private set;}
	public Color rimColor{ get; set;}
	public float nowMotionTime{ get; private set;}
	public string filepath{ get; private set;}

	/// <summary>
	/// Set by Draw and consumed by PostUpdate, so the model is hidden on any frame in which Draw
	/// was not called.
	/// </summary>
	private bool isDraw;
	private Transform cached_transform;
	private List<GameObject> shadowObjects;
	private bool shadowFlg;
	private Transform[] shadowNode;
	private float[] shadowSize;
	public mgLightInfo.UnityLightColor unityLightColor;
	
	/// <summary>
	/// Alpha seen by the previous Draw; shader and render queue switching only runs when alpha
	/// differs. Starting at 0 means the first Draw at alpha 1 still runs it.
	/// </summary>
	private float backAlpha;

	private List<AnimeIdTable> animeIdList;
	private string skinFilePath;

	private SCN_TYPE scn_type = SCN_TYPE.NONE;
	/// <summary>
	/// Offset last applied to every material, compared by ChangeRenderQueue so unchanged offsets
	/// skip re-enumerating materials.
	/// </summary>
	private int render_queue_offset = 0;
	private FCS nowFlagComShader = FCS.DEFAULT;

	/// <summary>
	/// Re-applies render queues only when the scene type actually changes, using the translucent
	/// character offset.
	/// </summary>
	public void SetScnType( SCN_TYPE type ) {
		if (scn_type != type) {
			scn_type = type;
			ChangeRenderQueue (scn_type);
		}
	}
	public SCN_TYPE GetScnType() {
		return scn_type;
	}

	/// <summary>
	/// RemoveModel runs first so a reused component drops its previous model and accessor; it nulls
	/// characterObject and both paths, which is why they are assigned only afterwards.
	/// </summary>
	public void Init(
		BuildData data,
		CCharacter chr,
		string _filePath,
		string _skinFilePath
	){
		RemoveModel();

		buildData = data;
		characterObject = chr;
		filepath        = _filePath;
		skinFilePath    = _skinFilePath;
		
		StockMotionClear();
		isDraw = false;
		shadowObjects = new List<GameObject>();
		shadowFlg = false;
		shadowNode = null;
		shadowSize = null;
		MainCharaID = -1;
		rimColor = new Color(1f, 1f, 1f);
		
		backAlpha = 0f;
	
		animeIdList = new List<AnimeIdTable> ();
		scn_type = SCN_TYPE.NONE;
		render_queue_offset = 0;

		nowMotionTime = 0f;
	}

	/// <summary>
	/// Passes the model bundle path as both model and skin path; LoadBody later overwrites
	/// skinFilePath. The caller keeps the returned data and reaches the component through
	/// data.controller.
	/// </summary>
	static public BuildData Build(LoadChrInfo info, Transform parent, CCharacter chr) {
		string _filePath = MakeAssetPath( info.pack.filepath, info.unity.GetModelName() );
		string objname = Path.GetFileNameWithoutExtension(_filePath);

		BuildData data = new BuildData();
		BuildController(objname, parent, data, chr, _filePath, _filePath);

		return data;
	}

	/// <summary>
	/// AddComponent runs Awake, caching the transform, before Init is called.
	/// </summary>
	static private void BuildController( string objname, Transform parent, BuildData data, CCharacter chr, string _filePath, string _skinFilePath ) {
		GameObject obj = new GameObject(objname);
		obj.transform.parent = parent;
		data.controller = obj.AddComponent<UnityCharacter>();
		data.controller.Init(data, chr, _filePath, _skinFilePath);
	}

	void Awake() {
		cached_transform = this.gameObject.transform;
	}

	/// <summary>
	/// The Loading state only flips to Update, so queued items start being consumed on the
	/// following call.
	/// </summary>
	public void BuildUpdate()
	{
		BuildData data = buildData;
		switch( data.state ) {
		case BuildData.State.Loading:
			data.state = BuildData.State.Update;
			break;

		case BuildData.State.Update:
			// Walks from subdataIndex and stops at the first unused entry whose asset is not
			// loaded, or that UseSubData refuses, leaving the index on it to retry next call. Used
			// entries and entries without an accessor are stepped past. For example, a queue of a
			// loaded Body and an unloaded AddMotion consumes the Body, stops at index 1, and
			// retries the AddMotion later.
			for( int idx=data.subdataIndex; idx<data.subdata.Count; idx++ ) {
				SubData sub = data.subdata[idx];
				if( !sub.used && sub.accessor != null ) {
					if( !sub.accessor.isLoaded ) {
						break;
					}
					if( !UseSubData( sub ) ) {
						break;
					}
				}

				data.subdataIndex++;
			}
			break;
		}
	}

	/// <summary>
	/// Applies the visibility requested by this frame's Draw, then resets the flag for the next
	/// frame.
	/// </summary>
	public void PostUpdate()
	{
		SetActive(isDraw);
		isDraw = false;
	}

	/// <summary>
	/// Splits on the separator string and returns the second piece, or null when the separator does
	/// not occur; for "a" + sep + "b" + sep + "c" the result is "b".
	/// </summary>
	public static string GetRelativePath(string absolutePath) {
		string[] arr = absolutePath.Split(PathManager.GetRelativePathSeparator(), System.StringSplitOptions.None);
		if(arr.Length < 2) return null;
		return arr[1];
	}

	/// <summary>
	/// Checks every queued entry, used or not and of any type, against the bundle path.
	/// </summary>
	public bool IsExistExMotion(string unity3d_fullpath)
	{
		foreach (SubData sub in buildData.subdata) {
			if( sub.accessor != null && sub.accessor.IsCorrectFilePath( unity3d_fullpath ) ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only ids 0 to 3 count as main characters; the -1 set by Init never does.
	/// </summary>
	bool IsMainCharaID() {
		if (0 <= MainCharaID && MainCharaID < 4) {
			return true;
		} else {
			return false;
		}
	}
	bool canAccessObject() {
		if (!modelObject) {
			return (false);
		}
		return (true);
	}
	bool canAccessAnime() {
		if (!modelAnime) {
			return (false);
		}
		return (true);
	}
	bool canShadowObject() {
		if (shadowObjects.Count <= 0) {
			return (false);
		}
		return (true);
	}
	/// <summary>
	/// Tries the package-level bundle first (the package path with a .unity3d extension), then the
	/// bundle named after the model. skinFilePath keeps the package-level path even when that
	/// bundle does not exist, and ShadowInstantiate derives its attribute key from it. A loaded
	/// asset is instantiated at once; otherwise it is queued. Either way state goes to Loading so
	/// BuildUpdate resumes the queue.
	/// </summary>
	public void LoadBody( LoadChrInfo info ) {
		string filepath_control = MakeAssetPath (info.pack.filepath, null);
		skinFilePath = filepath_control;
		if( !App.assetManager.IsAssetExist( filepath_control ) ) {
			filepath_control = MakeAssetPath( info.pack.filepath, info.unity.GetModelName() );
		}
		if( !App.assetManager.IsAssetExist( filepath_control ) ) {
			// 装備が無い場合
			return;
		}
		
		AssetAccessor accessor = App.assetManager.GetAssetAccessor( filepath_control );
		if( accessor == null ) {
			return;
		}

		if( accessor.isLoaded ) {
			BodyInstantiate( accessor );
		} else {
			SubDataLoadStart( accessor, SubData.Type.Body );
		}

		buildData.state = BuildData.State.Loading;
	}
	/// <summary>
	/// Remembers the requested flag so SetActive and ShadowInstantiate can reapply it; shadows only
	/// show while the model is also active.
	/// </summary>
	public void SetShadowObjActive(bool active) {
		shadowFlg = active;

		foreach( GameObject shadow in this.shadowObjects ) {
			shadow.SetActive( shadowFlg && this.modelActive );
		}
	}
	public bool GetObjActive()
	{
		// activeInHierarchy is also false when a parent is inactive.
		return modelObject.activeInHierarchy;
	}
	
	/// <summary>
	/// Swaps in a new body. The same asset returns early; otherwise the new main object is
	/// instantiated under this transform and animation, renderers and shader mode are reconnected.
	/// Clips from the old Animation are copied onto the new one through AddMotion(Animation) before
	/// the old object is destroyed, so added motions survive body changes. The new body ends up
	/// hidden with shadows off.
	/// </summary>
	private void BodyInstantiate( AssetAccessor accessor ) {

		Debug.Assert( accessor.isLoaded );

		// 広場で着装したときなんか 
		if( modelAccessor != null && modelAccessor.EqualAsset( accessor ) ) {
			return;
		}

		AssetAccessor oldAccessor = modelAccessor;
		GameObject oldModelObject = modelObject;
		Animation oldModelAnime = modelAnime;		// 旧モーションはAddMotionで加算するので、ここではDestroyしない
		// Any current state belongs to the old Animation, which is about to be destroyed.
		playMotion = null;
		
		GameObject newObj = (GameObject)Instantiate( accessor.getMainObject );
		
		newObj.transform.parent = transform;
		newObj.transform.localPosition = Vector3.zero;
		newObj.transform.localRotation = Quaternion.identity;
		
		modelAccessor = accessor;
		modelObject = newObj;

		// Forcing true makes the SetActive(false) further down see a change and actually
		// deactivate the object and its Animation.
		modelActive = true;

		modelAnime = modelObject.GetComponentInChildren<Animation>();
		// Counts are rebuilt from scratch by AddMotion(oldModelAnime), one per copied state.
		animeIdList.Clear();
		animeIdList.TrimExcess();

		modelRenderers = modelObject.GetComponentsInChildren<Renderer> ();

		// Newly instantiated materials use the asset's shaders, so a non-default mode is applied
		// again.
		if (this.nowFlagComShader != UnityCharacter.FCS.DEFAULT) {
			this.ChangeFlagCombShader( this.nowFlagComShader );
		}
		
		characterObject.CreateModel(newObj, null, null);
		
		if (modelAnime) {
			modelAnime.cullingType = AnimationCullingType.AlwaysAnimate; // カリングは使わない。
			modelAnime.playAutomatically = false;
		}

		if( oldAccessor != null ) {
			AddMotion(oldModelAnime);		// 旧モーションを新モーションに加算

			if(IsMainCharaID()){
				dqCScene     main_scene = mloop.GetMainScene();
				dq_mainchara.DeAttachCharaParts(main_scene, MainCharaID);
			}
			// Destroy only takes effect at the end of the frame, so unparenting first keeps the
			// old object out of the render queue enumeration over this transform below.
			oldModelObject.transform.parent = null;
			Object.Destroy(oldModelObject);		// 旧オブジェクトを削除

			AssetAccessor.Dispose( ref oldAccessor );
		}

		SetActive (false);
		SetShadowObjActive(false);

		// Forced because the new materials carry their shaders' base queues even when the stored
		// offset has not changed.
		ForceChangeRenderQueue( ScnTypeToRenderQueueOffset( scn_type, false ));
		
		if(IsMainCharaID()){
			dqCScene     main_scene = mloop.GetMainScene();
			dq_mainchara.UnityRemodel(main_scene, MainCharaID);
		}
	}

	/// <summary>
	/// opaque only matters for the character group: CHARA with opaque true gives the Character
	/// offset, and otherwise TranslucentCharacter. MAP_PLACE_SHIP gets 0, leaving each shader's own
	/// queue, and unknown types log a warning and fall back to Character.
	/// </summary>
	private int ScnTypeToRenderQueueOffset( SCN_TYPE type, bool opaque=false ) {
		switch( type ) {
		case SCN_TYPE.NONE:
		case SCN_TYPE.CHARA:
		case SCN_TYPE.NPC:
		case SCN_TYPE.MONSTER:
		case SCN_TYPE.CAMERA_PASS:
			return opaque ? 
				ForRenderQueue.RenderQueueOffsetOf( ForRenderQueue.RenderQueueOffset.Character ) :
			ForRenderQueue.RenderQueueOffsetOf( ForRenderQueue.RenderQueueOffset.TranslucentCharacter );

		case SCN_TYPE.EFFECT:
		case SCN_TYPE.EFFECT_REFRECT:
		case SCN_TYPE.EFFECT_SHADOW:
		case SCN_TYPE.AFTER_SCRN_EFECT:
			return ForRenderQueue.RenderQueueOffsetOf( ForRenderQueue.RenderQueueOffset.Effect );

		case SCN_TYPE.BEFORE_CHARASHADOW:
			return ForRenderQueue.RenderQueueOffsetOf( ForRenderQueue.RenderQueueOffset.BeforeShadow );

		case SCN_TYPE.MAP_PLACE_SHIP:
			return 0;

		case SCN_TYPE.TAKA_F_CURSOR:
			return ForRenderQueue.RenderQueueOffsetOf( ForRenderQueue.RenderQueueOffset.Shadow );

		default:
			Debug.LogWarning( "type ("+ (int)type +") is unknown SCN_TYPE." );
			return ForRenderQueue.RenderQueueOffsetOf( ForRenderQueue.RenderQueueOffset.Character );
		}
	}

	private void ChangeRenderQueue( SCN_TYPE type ) {
		int render_queue_offset = ScnTypeToRenderQueueOffset( type, false );
		ChangeRenderQueue( render_queue_offset );
	}
	
	/// <summary>
	/// Skips the material walk when the offset is already applied.
	/// </summary>
	private void ChangeRenderQueue( int render_queue_offset ) {
		if (this.render_queue_offset != render_queue_offset) {	// オフセットが変更されている
			ForceChangeRenderQueue( render_queue_offset );
		}
	}

	/// <summary>
	/// Each queue is recomputed from the shader's base queue, so repeated calls do not accumulate.
	/// Shadow objects are children of this transform and receive this offset too, which is why the
	/// shadow pass runs afterwards and overrides them with the Shadow offset.
	/// </summary>
	private void ForceChangeRenderQueue( int render_queue_offset ) {

		this.render_queue_offset = render_queue_offset;

		ForRenderQueue.EnumerateRenderQueue( this.transform, delegate( ForRenderQueue.Param param ) {
			param.material.renderQueue = param.material.shader.renderQueue + render_queue_offset;
		} );
		ChangeRenderQueueForShadow();
	}
	/// <summary>
	/// Destroyed shadow objects test false and are skipped.
	/// </summary>
	private void ChangeRenderQueueForShadow() {
		foreach( GameObject shadowObj in shadowObjects ) {
			if( shadowObj ) {
				ForRenderQueue.EnumerateRenderQueue( 
				                                    shadowObj,
				                                    delegate( ForRenderQueue.Param param ) {
					int render_queue = param.material.shader.renderQueue + 
						ForRenderQueue.RenderQueueOffsetOf( ForRenderQueue.RenderQueueOffset.Shadow );
					param.material.renderQueue = render_queue;
					} );
			}
		}
	}

	/// <summary>
	/// Reads two slash-separated lists from the ".chr" attribute table keyed by the skin path: node
	/// names (CHR_MAX) and shadow diameters (SHADOW_SIZE). For "Head/Hip" and "1.0/2.0", two
	/// shadows get radius 0.5 and 1.0, and heights 0.05 and 0.1 (a tenth of the radius, capped at
	/// 0.1). The size list needs at least as many entries as the node list, because shadowSize is
	/// indexed by node position.
	/// </summary>
	public void ShadowInstantiate() {
		int childCount = 0;
		string skindata_name = Path.ChangeExtension( skinFilePath, ".chr" );
		if( !string.IsNullOrEmpty( skindata_name ) ) {
			string childList = App.charaAttr.GetTable( skindata_name, CharacterAttribute.TYPE.CHR_MAX );
			string shadowSizeList = App.charaAttr.GetTable( skindata_name, CharacterAttribute.TYPE.SHADOW_SIZE );
			char[]   charSeps = { '/' };
			if( !string.IsNullOrEmpty( childList ) ) {
				string[] child = childList.Split( charSeps, System.StringSplitOptions.RemoveEmptyEntries );
				childCount = child.Length;
				shadowNode = new Transform[childCount];
				for( int i=0; i<child.Length; i++ ) {
					GameObject obj = FindTargetObject(child[i]);
					if(obj != null){
						shadowNode[i] = obj.transform;
					}
					else{
						shadowNode[i] = null;
					}
				}
			}
			if( !string.IsNullOrEmpty( shadowSizeList ) ) {
				string[] ssiz = shadowSizeList.Split( charSeps, System.StringSplitOptions.RemoveEmptyEntries );
				if( ssiz != null ) {
					shadowSize = new float[ssiz.Length];
					for( int i=0; i<ssiz.Length; i++ ) {
						shadowSize[i] = (float.Parse(ssiz[i]));
					}
				}
			}
		}

		// Existing shadows are unparented and destroyed first, so calling this again replaces them
		// instead of adding more.
		foreach( GameObject shadowObj in shadowObjects ) {
			shadowObj.transform.parent = null;
			Destroy( shadowObj );
		}
		shadowObjects.Clear();
		shadowObjects.TrimExcess();

		for( int i=0; i<childCount; i++ ) {
			GameObject shadowObj = (GameObject)Instantiate( main.instance.shadowPrefab );
			if (shadowObj != null) {
				CharacterShadow shadow = shadowObj.GetComponent<CharacterShadow> ();
				shadowObjects.Add(shadowObj);
				
				shadowObj.transform.parent = this.transform;
				shadowObj.transform.localPosition = Vector3.zero;
				shadowObj.transform.localRotation = Quaternion.identity;
				shadow.targetObj = shadowNode [i];
				shadow.radius = shadowSize [i] * 0.5f;
				shadow.height = shadow.radius * 0.1f;
				if ( shadow.height > 0.1f ) {
					shadow.height = 0.1f;
				}
			}
		}

		// With no nodes the shadows stay off; otherwise the remembered flag is restored and the
		// Shadow render queue is applied to the new objects.
		if( childCount == 0 ) {
			SetShadowObjActive( false );
		} else {
			SetShadowObjActive( shadowFlg );
			ChangeRenderQueueForShadow();
		}
	}

	/// <summary>
	/// Falls back to this object, so a node name that matches nothing still gives the shadow a
	/// target.
	/// </summary>
	GameObject FindTargetObject(string name)
	{
		GameObject obj = FindTargetObject (name, this.gameObject);

		if (obj == null) {
			obj = this.gameObject;	// 検索に失敗したらトップノード
		}
		return obj;
	}

	/// <summary>
	/// Depth-first search in pre-order, starting with obj itself. An object matches when its name
	/// starts with the given name, so "Hip" matches "Hip_L", and the first match found wins.
	/// </summary>
	GameObject FindTargetObject(string name, GameObject obj)
	{
		if (obj.name.IndexOf (name) == 0) {
			return obj;
		}
		foreach (Transform child in obj.transform) {
			GameObject childObj = FindTargetObject (name, child.gameObject);
			if (childObj != null) {
				return childObj;
			}
		}
		return null;
	}

	/// <summary>
	/// Only appends to the queue; consumption happens through UseSubData, called from BuildUpdate,
	/// LoadAddMotion or Clone.
	/// </summary>
	private SubData SubDataLoadStart( AssetAccessor accessor, SubData.Type type, int animdata_id = 0 ) {
		SubData sub = new SubData();
		sub.type   = type;
		sub.accessor = accessor;
		sub.animdata_id = animdata_id;

		buildData.subdata.Add( sub );

		return sub;
	}

	/// <summary>
	/// Returns false only for an AddMotion entry while no model or Animation exists yet, leaving
	/// the entry unused so it is retried. A Body entry hands its accessor to BodyInstantiate, then
	/// becomes None with a null accessor, so the queue no longer refers to what modelAccessor now
	/// holds and later replays pass over it.
	/// </summary>
	private bool UseSubData( SubData sub ) {
			switch( sub.type ) {
			case SubData.Type.None:
				// 無視
				break;
			
			case SubData.Type.Body:
			{
				Debug.Assert( sub.accessor.isLoaded );
				BodyInstantiate( sub.accessor );
				sub.type = SubData.Type.None;
				sub.accessor = null;
			}
				break;
			
			case SubData.Type.AddMotion:
				{
					Debug.Assert( sub.accessor.isLoaded );

					if( !canAccessObject() ) {
						return false;
					}
					if( !canAccessAnime() ) {
						return false;
					}

					AddMotion( sub.accessor, sub.animdata_id );
				}
				break;
			
			default:
				Debug.LogError( string.Empty );
				break;
			}
		
		sub.used = true;

		return true;
	}
	/// <summary>
	/// On the first call, creates a child "UserCollision" on layer 22 with a MeshCollider and a
	/// CollisionAttr masked to CHARA; later calls reuse it and only move and resize the box.
	/// </summary>
	public void SetCollision(Vector3 dq_offset, Vector3 dq_size)  {

		MeshCollider col = null;
		Transform t;

		if (!UserCollider) {
			UserCollider = new GameObject("UserCollision");
			UserCollider.layer = 22;

			t = UserCollider.transform;
			t.parent = cached_transform;
			t.localRotation = Quaternion.identity;

			col = UserCollider.AddComponent<MeshCollider>();

			CollisionAttrData collAttr = new CollisionAttrData ();
			collAttr.SetZero ();
			collAttr.mask = COL_SELECT.CHARA;
			collAttr.maxPolyIndex = 12;
			
			CollisionAttr attr = UserCollider.AddComponent<CollisionAttr>();
			attr.data = new CollisionAttrData[1];
			attr.data[0] = collAttr;

		} else {
			col = (UserCollider.collider as MeshCollider);
			t = UserCollider.transform;
		}

		t.localPosition = Conversion.DQ8ToUnityPos(dq_offset);

		// Half extents are dq_size times 0.025; dq_size (20, 40, 20) gives (0.5, 1, 0.5), a 1 by 2
		// by 1 box.
		Vector3 size = (dq_size) * 0.05f * 0.5f;
		Vector3[] verts = new Vector3[8] {
			new Vector3(-size.x, +size.y, +size.z),
			new Vector3(+size.x, +size.y, +size.z),
			new Vector3(-size.x, +size.y, -size.z),
			new Vector3(+size.x, +size.y, -size.z),
			new Vector3(-size.x, -size.y, +size.z),
			new Vector3(+size.x, -size.y, +size.z),
			new Vector3(-size.x, -size.y, -size.z),
			new Vector3(+size.x, -size.y, -size.z),
		};
		

		Mesh mesh = new Mesh();
		mesh.vertices = verts;
		mesh.triangles = col_triangles;
		mesh.RecalculateBounds();

		// The previous mesh was created here, so it is destroyed before being replaced, and
		// repeated calls do not pile up meshes.
		if (col.sharedMesh != null) {
			Object.Destroy(col.sharedMesh);
		}
		col.sharedMesh = mesh;
	
		UserCollider.collider.enabled = true;
	}

	public void RemoveCollision() {
		if (UserCollider) {
			Object.Destroy (UserCollider);
			UserCollider = null;
		}
	}
	public void EnableCollision(bool enable) {
		if (UserCollider) {
			UserCollider.SetActive (enable);
		}
	}
	/// <summary>
	/// Index layout: vertices 0 to 3 have +y and 4 to 7 have -y, even indices have -x, and 0, 1, 4
	/// and 5 have +z. The eight triangles cover the -z, +z, -x and +x faces.
	/// </summary>
	private static readonly int[] col_triangles = new int[] {
		2, 3, 6,
		3, 7, 6,
			
		1, 0, 5,
		0, 4, 5,
			
		0, 2, 4,
		2, 6, 4,
			
		3, 1, 7,
		1, 5, 7,
	};
	
	public bool IsReady() {
		return modelActive;
	}
	public bool IsReadyMotion() {
		if (IsReady() && playMotion != null) {
			return true;
		} else {
			return false;
		}
	}
	public bool IsActive() {
		return modelActive;
	}
	/// <summary>
	/// A motion requested before an Animation exists is remembered here (only the latest), and
	/// DrawStep replays it once the model is active.
	/// </summary>
	private bool isStockMotion {
		get { return stockMotionName != null; }
	}
	private string stockMotionName {
		get;
		set;
	}
	private MTN stockMotionType {
		get;
		set;
	}
	private void StockMotion(string name, MTN type) {
		stockMotionName = name;
		stockMotionType = type;
	}
	private void StockMotionClear() {
		stockMotionName = null;
	}
	
	/// <summary>
	/// Runs only when info lists motions. The bundle takes its name from the package file itself,
	/// placed in that file's directory with a .unity3d extension. The entry is always queued, and
	/// is consumed at once if its asset is already loaded and the model has an Animation.
	/// </summary>
	public void LoadAddMotion( LoadChrInfo info, int data_id ) {
		if( info.unity.GetMotionCount() > 0 ) {

			string tempfilename = Path.GetFileName( info.pack.filepath );
			string filepath_unity = MakeAssetPath( info.pack.filepath, tempfilename );

			// include動作ファイルが無いなら処理しない
			if( !App.assetManager.IsAssetExist( filepath_unity ) ) {
				return;
			}
			
			AssetAccessor accessor = App.assetManager.GetAssetAccessor( filepath_unity );
			if( accessor == null ) {
				string message = string.Format( "ロードされていないAssetBundleでモーション追加を行おうとしています。\n  >{0}", filepath_unity );
				Debug.LogWarning( message );
				return;
			}
			
			SubData sub = SubDataLoadStart( accessor, SubData.Type.AddMotion, data_id );
			if( accessor.isLoaded ) {
				UseSubData( sub );
			}
		}
	}
	
	/// <summary>
	/// Each clip is registered under its id-prefixed name, and the id's count grows by the number
	/// of clips; an empty array changes nothing.
	/// </summary>
	private void AddMotion( AssetAccessor accessor, int data_id ) {
		AnimationClip[] clips = accessor.getAnimationClips();

		if (clips != null) {
			foreach (AnimationClip clip in clips) {
				AddAnimationClip(clip, clip.name, data_id);
			}
			if (0 < clips.Length) {
				AddAnimeIdTblRefCount(data_id, clips.Length);
			}
		}
	}

	/// <summary>
	/// Reads back the names written by MakeAnimationClipName: "3:walk" gives id 3 and clip "walk",
	/// and plain "walk" gives id 0. A name with further colons keeps only its first two pieces, and
	/// each state adds 1 to its id's count.
	/// </summary>
	private void AddMotion( Animation anime ) {
		foreach (AnimationState state in anime) {
			string[] chunk = state.name.Split (':');
			int data_id = 0;
			string clipname;
			if( 2 <= chunk.Length ) {
				data_id = int.Parse (chunk [0]);
				clipname = chunk [1];
			} else {
				data_id = 0;
				clipname = chunk [0];
			}
			AddAnimationClip( state.clip, clipname, data_id );
			AddAnimeIdTblRefCount( data_id, 1 );
		}
	}

	/// <summary>
	/// Id 0 leaves the name bare, so clips registered under id 0 keep their plain names.
	/// </summary>
	private string MakeAnimationClipName(int data_id, string clipname) {
		return data_id == 0 ? clipname : data_id.ToString() +":"+ clipname;
	}
	private AnimeIdTable GetAnimeIdTable(int find_id) {
		Debug.Assert( animeIdList != null );
		foreach (AnimeIdTable t in animeIdList) {
			if( t.data_id == find_id ) {
				return t;
			}
		}
		return null;
	}
	/// <summary>
	/// A table is created with count 0 the first time an id is seen.
	/// </summary>
	private void AddAnimeIdTblRefCount(int data_id, int add_cnt) {
		AnimeIdTable idtbl = GetAnimeIdTable (data_id);
		if (idtbl == null) {
			idtbl = new AnimeIdTable (data_id);
			animeIdList.Add (idtbl);
		}
		idtbl.ref_cnt += add_cnt;
	}

	private void AddAnimationClip( AnimationClip clip, string clipname, int data_id ) {
		Debug.Assert( modelAnime );
		string animname = MakeAnimationClipName (data_id, clipname);
		modelAnime.AddClip( clip, animname );
	}

	/// <summary>
	/// Removes one clip if present. The id's count is decremented even when the clip was missing,
	/// and at zero the id is dropped, so SearchAnimationState stops trying that prefix.
	/// </summary>
	public void RemoveMotion( int data_id, string clipname ) {
		Debug.Assert( modelAnime );
		string animname = MakeAnimationClipName (data_id, clipname);
		if (modelAnime[animname] != null) {
			modelAnime.RemoveClip (animname);
		}

		AnimeIdTable idtbl = GetAnimeIdTable (data_id);
		if( idtbl != null ) {
			idtbl.ref_cnt--;
			if( idtbl.ref_cnt <= 0 ) {
				animeIdList.Remove (idtbl);
			}
		}
	}

	/// <summary>
	/// Distinct clips are collected first, then removed, so the Animation is not modified while it
	/// is being enumerated; animeIdList is left as it is.
	/// </summary>
	public void RemoveMotionAll() {
		List<AnimationClip> clips = new List<AnimationClip>();
		foreach (AnimationState state in modelAnime) {
			if (state != null && state.clip != null && !clips.Contains (state.clip)) {
				clips.Add (state.clip);
			}
		}
		foreach (AnimationClip clip in clips) {
			modelAnime.RemoveClip (clip);
		}
	}

	/// <summary>
	/// Ids are tried in list order and the first prefixed name that exists wins. With ids [0, 3]
	/// both holding "walk", id 0's plain "walk" is returned.
	/// </summary>
	private AnimationState SearchAnimationState( string clipname ) {
		Debug.Assert( animeIdList != null);
		foreach (AnimeIdTable idtbl in animeIdList) {
			string name = MakeAnimationClipName( idtbl.data_id, clipname );
			AnimationState state = modelAnime[name];
			if( state != null ) {
				return state;
			}
		}
		return null;
	}

	/// <summary>
	/// Releases the accessors of that id's AddMotion entries; clips already added stay on the
	/// Animation until RemoveMotion.
	/// </summary>
	public void DeleteExtMotionData( int data_id ) {
		foreach (SubData sub in buildData.subdata) {
			if( sub.type == SubData.Type.AddMotion && sub.animdata_id == data_id ) {
				AssetAccessor.Dispose( ref sub.accessor );
			}
		}
	}
	
	/// <summary>
	/// Without an Animation the request is stocked; otherwise any stock is cleared, and an unknown
	/// motion name is ignored.
	/// </summary>
	public void SetMotion(string motion_name, MTN type) {
		if( !modelAnime ) {
			StockMotion(motion_name, type);
			return;
		}
		StockMotionClear();
		
		AnimationState state = SearchAnimationState(motion_name);
		if( state == null ) {
			return;
		}

		PlayMotion(state, type);
	}

	/// <summary>
	/// Acts only when the state, the flags, or the playing status has changed.
	/// </summary>
	private void PlayMotion(AnimationState state, MTN type) {
		bool refresh = false;
		refresh = refresh || (playMotion != state);
		refresh = refresh || (this.playMotionType != type);
		refresh = refresh || !modelAnime.IsPlaying(state.name);
		if (refresh) {
			// no_int ends up true when MTN.NO_INT is absent, and a true no_int selects CrossFade,
			// so NO_INT in type means an immediate Play.
			bool no_int = ((type & MTN.NO_INT) == 0) ? true : false;
			bool cont = ((type & MTN.CONT) == 0) ? false : true;
			// The first motion plays at once from its own time. Re-requesting the state that is
			// still playing, with blending asked for, becomes an unblended continue instead.
			if (playMotion == null) {
				no_int = cont = false;
			} else if ((playMotion == state) && modelAnime.IsPlaying(playMotion.name) && (no_int == true)) {
				no_int = false;
				cont = true;
			}
			// Stopping the same state first makes the following Play start it afresh; with cont
			// set, the time is restored from nowMotionTime.
			if (playMotion == state) {
				modelAnime.Stop(playMotion.name);
			}
			
				if (cont == true) {
					// Time carries over proportionally: 0.5 s into a 2 s clip becomes 1 s into a 4
					// s clip.
					float nowtm = this.nowMotionTime / playMotion.length;
					state.time = state.length * nowtm;
				}
				this.nowMotionTime = state.time;
			// NO_LOOP holds the last frame instead of looping, and STOP freezes the state at speed
			// 0; RESTART is never kept in the stored type.
			state.wrapMode = ((type & MTN.NO_LOOP) != 0) ? WrapMode.ClampForever : WrapMode.Loop;
			state.speed = 1f;
			if ((type & MTN.STOP) != 0) {
				state.speed = 0f;
			}
			if( !no_int ) {
				modelAnime.Play (state.name);
			} else {
				modelAnime.CrossFade (state.name);
			}
			playMotion = state;
			playMotionType = type;
			playMotionType &= ~MTN.RESTART;
		}
	}
	
	/// <summary>
	/// Adding CONT resumes from nowMotionTime. It takes effect when the stored type lacked CONT or
	/// the clip is no longer playing, as after the Animation was disabled.
	/// </summary>
	public void RestartMotion() {
		if (playMotion == null) {
			return;
		}

		PlayMotion (playMotion, playMotionType | MTN.CONT);
	}
	
	public void RewindMotion() {
		if (playMotion == null) {
			return;
		}
		this.modelAnime.Rewind (playMotion.name);
	}
	
	public void StopMotion() {
		if (playMotion == null) {
			return;
		}
		this.modelAnime.Stop (playMotion.name);
	}

	/// <summary>
	/// frm is a fraction of the clip length: 0.25 of a 2 s clip sets 0.5 s.
	/// </summary>
	public void SetNowMotionFrame( float frm ) {
		if( playMotion == null ) { return; }

		float time = frm / 1f;
		playMotion.time = playMotion.length * time;
		nowMotionTime = playMotion.time;
	}
	public void SetNowMotionTime( float time ) {
		if( playMotion == null ) { return; }

		playMotion.time = time;
		nowMotionTime = playMotion.time;
	}
	
	public void SetMotionSpeed (float spd) {
		if (playMotion != null) {
			playMotion.speed = spd;
		}
	}

	/// <summary>
	/// Does nothing without a model or when the state is unchanged. Activating restarts the current
	/// motion from nowMotionTime; shadows follow the model, and the Animation component is enabled
	/// or disabled with it.
	/// </summary>
	public void SetActive(bool active) {

		if (this.canAccessObject() == false) {
			return;
		}

		if (modelActive != active) {
			modelActive = active;
			modelObject.SetActive(active);
			if (active) {
				if (modelAnime) {
					RestartMotion();
				}
			}
			if( shadowObjects != null ) {
				foreach (GameObject obj in shadowObjects) {
					obj.SetActive (shadowFlg && modelActive);
				}
			}
			if (modelAnime) {
				modelAnime.enabled = active;
			}
		}
	}
	
	private void SetPos(Vector3 pos, Quaternion quat) {
		cached_transform.localPosition = pos;
		cached_transform.localRotation = quat;
	}

	/// <summary>
	/// Copies the game-side position, rotation and scale. Shadows are told to update only when the
	/// model moved more than 0.1 units, which is measured before SetPos overwrites the old
	/// position. A stocked motion is replayed once an Animation exists and the model is active.
	/// </summary>
	public void DrawStep(CCharacter chara){
		Debug.Assert((bool)chara);

		if( !this.canAccessObject() ) {
			return;
		}

		Vector3    dq_pos = chara.GetPosition();
		Vector3      pos = Conversion.DQ8ToUnityPos( dq_pos );
		Quaternion quat  = Conversion.DQ8ToUnityRot(chara.GetRotation());
		
		if( canShadowObject() && Vector3.Distance(this.cached_transform.localPosition, pos) > 0.1f ) {
			foreach( GameObject shadow in shadowObjects ) {
				shadow.GetComponent<CharacterShadow> ().CanUpdate ();
			}
		}

		SetPos(pos, quat);
		cached_transform.localScale = chara.GetScale();

		if(this.isStockMotion && modelAnime && modelActive) {
			if( stockMotionName != null ) {
				SetMotion(stockMotionName, stockMotionType);
			}
		}
	}

	// 描画
	public void Draw(CCharacter chara) {
		// Keeps the model visible at PostUpdate, and fetches this frame's light colours for the
		// tinting in LateUpdate.
		this.isDraw = true;

		
		mgCDrawManager mgdraw = mglib.mgGetDrawManager();
		mgLightInfo linfo = mgdraw.GetLightInfo();
		unityLightColor = linfo.GetUnityLightColor();
		
		if (this.canAccessObject()) {
			// The product of both alphas, for example 0.5 times 1 gives 0.5, which counts as
			// translucent.
			float alpha = chara.GetCharaAlpha() * chara.GetFadeAlpha();

			UnityCharacter.FCS fcs = this.GetNowFlagComShader ();
			bool trans = (alpha < 0.99f); // 現状ほとんど意味ないけど、完璧に1.0だった場合だけ不透明とみなす
			// RIM mode is left in place; otherwise TRANS is used below 0.99 and DEFAULT above it.
			// The render queue switches to the opaque character offset only when the model is not
			// translucent.
			if( alpha != this.backAlpha ) {	// 変更時だけシェーダー変更。大抵ALPHAは変更されてないので。
				if (fcs != UnityCharacter.FCS.RIM) {

					if (trans) {
						if (fcs != UnityCharacter.FCS.TRANS) {
							this.ChangeFlagCombShader( UnityCharacter.FCS.TRANS );
						}
					} else if (fcs != UnityCharacter.FCS.DEFAULT) {
						this.ChangeFlagCombShader( UnityCharacter.FCS.DEFAULT );
					}
				}

				ChangeRenderQueue( ScnTypeToRenderQueueOffset( scn_type, trans==false ) );
			}

			// Rim colour is copied into each material every Draw. _TintColor is reset to white
			// because LateUpdate multiplies it by a light colour; without the reset, the tint
			// would compound frame after frame.
			foreach( Renderer rend in modelRenderers ) {

				foreach( Material mt in rend.materials ) {
					if( mt.HasProperty("_RimColor") ) {
						Color col = mt.GetColor("_RimColor");
						col.a = rimColor.a;
						col.b = rimColor.b;
						col.g = rimColor.g;
						col.r = rimColor.r;
						mt.SetColor("_RimColor", col);
					}
					if( mt.HasProperty("_TintColor") ) {
						mt.SetColor("_TintColor", Color.white);
					}
				}
			}

			unityLightColor.SetAlpha( alpha );
			this.backAlpha = alpha;
		}
}

	// 削除
	public void Remove(bool removelist = true) {
		
		// With removelist set, buildData is first unregistered from UnityMain's list; the model is
		// then released and this object destroyed.
		if (removelist) {
			UnityMain.instance.RemoveList(ref buildData);
		}
		RemoveModel ();
		Object.Destroy (this.gameObject);
	}
	
	/// <summary>
	/// Builds a second controller for dest_chr from src_chr's paths, with copies of this queue and
	/// of the body accessor. Copied entries are replayed synchronously until the first one whose
	/// asset is not loaded or that cannot be applied. Shadows are rebuilt only when this controller
	/// has any.
	/// </summary>
	public BuildData Clone( CCharacter dest_chr, CCharacter src_chr, Transform parent ) {

		Debug.Assert( src_chr.unityCharacter != null );

		BuildData data = new BuildData();
		data.CopyFrom (this.buildData);

		string objectname = src_chr.unityCharacter.name + "@clone";
		BuildController(objectname, parent, data, dest_chr, src_chr.unityCharacter.filepath, src_chr.unityCharacter.skinFilePath );
		UnityCharacter ctrl = data.controller;
		// Set directly before BodyInstantiate, which then forces the matching render queue onto
		// the new materials.
		ctrl.scn_type = scn_type;

		if (this.modelAccessor != null) {
			ctrl.BodyInstantiate ( this.modelAccessor.CopyAccessor() );
		}

		// Starts from zero so every copied entry, including ones already used here, is applied
		// again to the clone's new Animation.
		data.subdataIndex = 0;
		for( int idx=0; idx<data.subdata.Count; idx++ ) {
			SubData sub = data.subdata[idx];
			if( sub.accessor != null && !sub.accessor.isLoaded ) {
				break;
			}
			if( !ctrl.UseSubData( sub ) ) {
				break;
			}
			
			data.subdataIndex++;
		}

		ctrl.shadowFlg = this.shadowFlg;
		if (shadowObjects.Count > 0) {
			ctrl.ShadowInstantiate();
		}

		return data;
	}

	/// <summary>
	/// Clears clips from the Animation before dropping the reference, and destroys the model
	/// object. The shadow list is only dropped when it is non-empty; the shadow objects themselves
	/// are children of this object and are not destroyed here.
	/// </summary>
	private void RemoveModel() {

		if (modelAnime) {
			RemoveMotionAll();
			modelAnime = null;
			animeIdList.Clear();
			animeIdList.TrimExcess();
		}
		if (modelRenderers != null) {
			modelRenderers = null;
		}
		if (playMotion) {
			playMotion = null;
		}
		if (shadowObjects != null && shadowObjects.Count > 0) {
			shadowObjects = null;
		}
			if( modelObject ) {
				Object.Destroy (modelObject);
				modelObject = null;
			}
		characterObject = null;
		filepath = null;
		skinFilePath = null;


		// loadは、BodyInstantiateの着装した瞬間によばれているが、
		// 着装リクエストの何回後かしかないので、リファレンスがInstantiateに渡されてしまう。
		// なのでAssetAccessor.CopyAccessor時の参照数整合のために、
		// ここでReleaseわけではなく仕方なくResetしている。
		AssetAccessor.Dispose (ref modelAccessor);
	}
	
	/// <summary>
	/// Maps a path to its .unity3d bundle. With connect_filename, the file name is replaced by that
	/// name joined directly to the directory part; the extension is then changed, so "p01.bin"
	/// becomes "p01.unity3d", and a name without an extension gains one.
	/// </summary>
	static private string MakeAssetPath( string fullpath, string connect_filename = null )
	{
		if( string.IsNullOrEmpty(fullpath) ) {
			return "*null*/"+ connect_filename;
		}
		
		string filepath = @file.FullpathToDatapath(fullpath);
		if( filepath == null ) {
			filepath = fullpath;
		}
		
		// package_name/filename.ext みたいな形式に変換
		if( !string.IsNullOrEmpty(connect_filename) ) {
			string filename,dir;
			@file.DivPathName( filepath, out dir, out filename );
			filepath = dir + connect_filename;
		}
		
		string changename = Path.ChangeExtension( filepath, ".unity3d" );
		return changename;
	}

	static private bool is_fcs_shader( string shader_name ) {
		return (shader_name.IndexOf (FCS_PREFIX) == 0);
	}
	/// <summary>
	/// Returns the base name only when the postfix ends the name: "FlagCombA_rim" gives
	/// "FlagCombA", while "FlagCombA" gives an empty string.
	/// </summary>
	static private string trim_fcs_postfix( string fcs_name, string postfix ) {
		int found_idx = fcs_name.IndexOf (postfix);
		if ((found_idx != -1) && (found_idx == (fcs_name.Length - postfix.Length))) {
			return fcs_name.Substring (0, found_idx);
		} else {
			return string.Empty;
		}
	}
	static private readonly string FCS_PREFIX       = "FlagComb";
	static private readonly string FCS_RIM_POSTFIX   = "_rim";	// リムライン
	static private readonly string FCS_TRANS_POSTFIX = "_trans";	// トランスルーセント(要はα透明。半透明表現ではない)
	public enum FCS
	{
		DEFAULT,				// 通常
		RIM,					// RIMあり
		TRANS,					// α透明
		ALL						// すべてに反応
	}
	public FCS GetNowFlagComShader() {
		return this.nowFlagComShader;
	}
	public delegate void PutLogWarning( string message );
	/// <summary>
	/// For each FlagComb material, strips a trailing _trans or _rim to find the base and appends
	/// the suffix for the requested mode. "FlagCombX" with TRANS becomes "FlagCombX_trans", and
	/// "FlagCombX_trans" with RIM becomes "FlagCombX_rim". Materials are left alone when DEFAULT is
	/// requested for a name with no suffix, RIM for a _rim name, or TRANS for any suffixed name.
	/// The result is true if any material switched shader.
	/// </summary>
	static public bool ChangeFlagCombShader( 
	                                        UnityEngine.Object own,
	                                        Renderer[] renderers,
	                                        UnityCharacter.FCS fcs,
	                                        PutLogWarning putLogWarning
	                                        ) {
		bool result = false;
		if (renderers != null) {
			foreach (Renderer rend in renderers) {
				foreach (Material mt in rend.materials) {
					if (mt.shader == null)
						continue;
					
					string shader_name = mt.shader.name;
					if( is_fcs_shader( shader_name ) ) {
						
						string fcs_name = trim_fcs_postfix( shader_name, FCS_RIM_POSTFIX );
						if( string.IsNullOrEmpty( fcs_name ) ) {
							fcs_name = trim_fcs_postfix( shader_name, FCS_TRANS_POSTFIX );
						} else if( fcs == UnityCharacter.FCS.RIM ) {
							// 既にRim入り
							continue;
						}
						
						if( string.IsNullOrEmpty( fcs_name ) ) {
							if( fcs == UnityCharacter.FCS.DEFAULT ) {
								continue;
							}
							fcs_name = shader_name;
						} else if( fcs == UnityCharacter.FCS.TRANS ) {
							// 既にTRANS入り
							continue;
						}
						
						string put_name =
							fcs_name + 
								( fcs == UnityCharacter.FCS.RIM ? FCS_RIM_POSTFIX : 
							 fcs == UnityCharacter.FCS.TRANS ? FCS_TRANS_POSTFIX : string.Empty );
						
						Shader shader = Shader.Find(put_name);
						if (shader) {
							// Keeps the material's offset from its shader's base: a queue of 2460
							// on a 2450 shader carries its +10 over to the new shader.
							int render_queue_offset = mt.renderQueue - mt.shader.renderQueue;
							mt.shader = shader;
							mt.renderQueue = mt.shader.renderQueue + render_queue_offset;
							result = true;
						} else {
							putLogWarning( own.name +" シェーダー見つからず ["+ put_name +"]" );
						}
					}
				}
			}
		}
			
		return result;	
	}
	/// <summary>
	/// Warnings are discarded by the empty delegate. The mode is recorded only if some material
	/// changed, so a model without FlagComb materials stays DEFAULT.
	/// </summary>
	public bool ChangeFlagCombShader ( UnityCharacter.FCS fcs ) {

		bool result = UnityCharacter.ChangeFlagCombShader( this, this.modelRenderers, fcs,
			delegate(string message) {
		} );
		if (result) {
			this.nowFlagComShader = fcs;
		}

		return result;
	}

	/// <summary>
	/// One-shot procs, run by the next LateUpdate and then cleared, so they must be added again
	/// each frame.
	/// </summary>
	private List<ProcInterface> listLateUpdateProc = new List<ProcInterface>();
	public void AddLateUpdateProc( ProcInterface proc ) {
		if (proc != null) {
			listLateUpdateProc.Add( proc );
		}
	}

	public interface ProcInterface {
		void Update();
	}
	/// <summary>
	/// Runs in LateUpdate, after animation has posed the node, so the extra rotation is multiplied
	/// onto the animated pose each frame.
	/// </summary>
	public class NodeRotationProc : ProcInterface
	{
		public mgCFrame frame;
		public Vector3 rot;
		
		public NodeRotationProc( mgCFrame f, Vector3 r ) {
			frame = f;
			rot = r;
		}
		
		public void Update()
		{
			if( frame != null && frame.unityNode != null ) {
				Quaternion nrot = Conversion.DQ8ToUnityRot( rot );
				frame.unityNode.localRotation *= (nrot);
			}
		}
	}
	
	/// <summary>
	/// Places the event camera on an orbit around a reference point. The reference is a named
	/// frame's world position, or the object's position, plus an offset; the camera sits mSyncDist
	/// away along the angle and mSyncHeight above. With distance 10 and angle 0, it sits at the
	/// reference plus (0, height, 10). The result is written to both the Unity camera and the
	/// script camera.
	/// </summary>
	public class CameraFollowFrameProc : ProcInterface
	{
		CSceneCmrSeq sequence;
		
		public CameraFollowFrameProc( CSceneCmrSeq seq ) {
			sequence = seq;
		}
		
		public void Update()
		{
			if( sequence.mSyncFname != null )
			{
				mgCFrame fptr = sequence.mEohMother.SearchFrame( sequence.mSyncEohId, sequence.mSyncFname );
				if( fptr != null )
				{
					fptr.GetWorldPosition0( out sequence.mNowRef );
				}
				else
				{
					sequence.mEohMother.GetPos( sequence.mSyncEohId, ref sequence.mNowRef );
					// A failed frame lookup switches the sequence to mode 1, so from then on the
					// object's yaw is added.
					sequence.mSyncMode = 1;
				}
			}
			else
			{
				sequence.mEohMother.GetPos( sequence.mSyncEohId, ref sequence.mNowRef );
			}
			
			sequence.mNowRef += sequence.mSyncOfsRef;
			
			float ang = sequence.mSyncAngle;
			switch( sequence.mSyncMode )
			{
			case 0:
			case 1:
			default:
			{
				if( sequence.mSyncMode == 1 ) {
					Vector3 wrot;
					wrot = new Vector3();
					sequence.mEohMother.GetRot( sequence.mSyncEohId, ref wrot );
					
					ang = ( ang + wrot[1] );
					// Wraps the angle into (-π, π]: 3 + 1 = 4 becomes 4 - 2π, about -2.28.
					if( ang > Mathf.PI ) { ang -= 2.0f*Mathf.PI; } else if( ang <= -Mathf.PI ) { ang += 2.0f*Mathf.PI; }
				}
				sequence.mNowPos[0] = sequence.mSyncDist * Mathf.Sin( ang ) + sequence.mNowRef[0];
				sequence.mNowPos[1] = sequence.mSyncHeight + sequence.mNowRef[1];
				sequence.mNowPos[2] = sequence.mSyncDist * Mathf.Cos( ang ) + sequence.mNowRef[2];
			}
				break;
				
			case 2: // by test04.dat
			{
				Vector3 wrot;
				wrot = new Vector3();
				sequence.mEohMother.GetRot( sequence.mSyncEohId, ref wrot );
				ang = ( ang + wrot[1] );
				if( ang > Mathf.PI ) { ang -= 2.0f*Mathf.PI; } else if( ang <= -Mathf.PI ) { ang += 2.0f*Mathf.PI; }
				sequence.mNowPos[0] = sequence.mSyncDist * Mathf.Sin( ang ) + sequence.mNowRef[0];
				sequence.mNowPos[1] = sequence.mSyncHeight + sequence.mNowRef[1];
				sequence.mNowPos[2] = sequence.mSyncDist * Mathf.Cos( ang ) + sequence.mNowRef[2];
				
				// Mode 2 turns the position into an offset from the reference, then rotates both
				// it and mSyncOfsRef by the frame's matrix (MultiplyVector ignores translation)
				// and adds the frame's world position. Without a frame, the identity matrix and
				// zero position are used.
				sequence.mNowPos -= sequence.mNowRef;
				
				wrot = new  Vector3(0, 0, 0);
				mgCFrame fptr = sequence.mEohMother.SearchFrame( sequence.mSyncEohId, sequence.mSyncFname );
				Matrix4x4 lw_mtx = Matrix4x4.identity;
				Vector3 pos0 = Vector3.zero;
				if( fptr != null ) { fptr.GetLWMatrix( out lw_mtx ); fptr.GetWorldPosition0( out pos0 ); }
				sequence.mNowRef = lw_mtx.MultiplyVector( sequence.mSyncOfsRef );
				sequence.mNowRef += pos0;
				
				sequence.mNowPos = lw_mtx.MultiplyVector( sequence.mNowPos );
				sequence.mNowPos += sequence.mNowRef;
			}
				break;
				
			case 3: // マスターシーン条件用
				break;
			}
			
			Camera cam = App.cameraManager.GetUnityCamera( CameraID.EVENT );
			cam.transform.position = Conversion.DQ8ToUnityPos(sequence.mNowPos);
			cam.transform.LookAt( Conversion.DQ8ToUnityPos(sequence.mNowRef) );
			
			CCameraControl orgcam = (CCameraControl)App.mainEvent.mScriptData.GetCamera( sequence.mNowCameraID );
			orgcam.SetPos( sequence.mNowPos );
			orgcam.SetRef( sequence.mNowRef );
		}
	}

	public void LateUpdate()
	{
		// 立ち止まり中にAnimationStateが最後まで到達しないバグ暫定対処
		if (playMotion != null) {
			// Time is tracked only while the clip plays, so a stopped motion keeps its last time
			// for later CONT resumes.
			if (modelAnime != null) {
				if (modelAnime.IsPlaying (playMotion.name)) {
					nowMotionTime = playMotion.time;
				}
			}
		}

		// Each queued proc runs once, then the list is emptied.
		if (listLateUpdateProc.Count > 0) {
			foreach (ProcInterface p in listLateUpdateProc) {
				p.Update ();
			}
			listLateUpdateProc.Clear ();
			listLateUpdateProc.TrimExcess ();
		}
		
		// Renderers whose object is inactive are skipped. The other materials with _TintColor are
		// multiplied by a light colour picked from the material name: "__c0" gives loff_col,
		// otherwise "__t" gives env_col, otherwise ambient is used.
		if (modelRenderers != null) {
			foreach (Renderer r in modelRenderers) {
				if (r.gameObject.activeInHierarchy == false) {
					continue;
				}
				foreach( Material m in r.materials ) {
					if( m.HasProperty("_TintColor") ) {
						string nm = m.name;
						Color col;
						if( nm.IndexOf("__c0") >= 0 ) {
							col = unityLightColor.loff_col;
						} else if( nm.IndexOf("__t") >= 0 ) {
							col = unityLightColor.env_col;
						} else {
							col = unityLightColor.ambient;
						}
						Color org_col = m.GetColor("_TintColor");
						org_col = org_col * col;
						m.SetColor("_TintColor", org_col);
					}
				}
			}
		}
	}
}
