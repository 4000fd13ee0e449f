/*
 * Tracks UI prefab asset bundles by path. RequestLoad starts an asynchronous load of path plus
 * ".unity3d" and records it. IsLoaded polls that loader. GetPrefabResource takes the bundle's main
 * object as a GameObject. Unload disposes the loader and forgets the path. A path already known is
 * not requested again. Synchronous Load is not supported here and only asserts.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUIResourceManager : NGUIResourceManagerBase {
	private Dictionary<string, Resource>	resourceDic;

	public NGUIResourceManager() : base() {
		resourceDic = new Dictionary<string, Resource>();
	}

	/***/
	public override void RequestLoad(string path) {
		if( resourceDic.ContainsKey(path) ) { return; }
		
		Resource res = new Resource();
		res.resourceFilename = path;
		resourceDic.Add( res.resourceFilename , res);
		
		// The entry was just added, so this index finds res itself.
		resourceDic[path].asset = App.assetManager.LoadDataAsync(path + ".unity3d", false);
		Debug.AssertMsg( resourceDic[path].asset != null, "LoadError {0}", path );

		NGUIResourceDebug.Log( string.Format("UILoad: {0}",path) );
	}
	
	/***/
	public override void Load(string path) {
		Debug.Assert( false );
	}
	
	/***/
	public override void Unload(string path) {
		if( resourceDic.ContainsKey(path) ) {
			// Timing is measured only when UI load logging is on.
			if( DebugDefs.UI_LOAD_LOG_OUT ){
				UIDebug.StartTimeMeasure(0);
			}
			// Disposal happens before removal, while the entry can still be reached by path.
			AssetAccessor.Dispose(ref resourceDic[path].asset);
			resourceDic.Remove(path);
			if( DebugDefs.UI_LOAD_LOG_OUT ){
				UIDebug.EndTimeMeasure("UIUnload: "+path, 0);
			}
		} else {
			Debug.AssertMsg( false, "Unload Error: {0}",path );
		}
	}
	
	/***/
	public override bool IsLoaded(string path) {
		bool result = false;
		if( resourceDic.ContainsKey(path) ) {
			// Unknown paths report false. Known paths report the async loader's state.
			result = resourceDic[path].asset.isLoaded;
		}
		return result;
	}
	
	/***/
	public override GameObject GetPrefabResource(string path) {
		Resource res = GetGUIPrefab( path );
		// RequestLoad must have been called for path, and its load must have finished.
		Debug.AssertMsg( res != null, "not loaded: {0}",path );
		return res.body;
	}
	
	private Resource GetGUIPrefab(string filename){
		if( resourceDic.ContainsKey(filename) ) {
			Resource res = resourceDic[filename];
			Debug.AssertMsg( res.asset != null, "GetGUIPrefab error {0}",filename );
			Debug.AssertMsg( res.asset.isLoaded, "GetGUIPrefab error {0}",filename );
			Debug.AssertMsg( res.asset.getMainObject != null, "GetGUIPrefab error {0}",filename );
			// body is re-read from the loaded asset on every call and cached on the record.
			res.body = res.asset.getMainObject as GameObject;
			Debug.AssertMsg( res.body != null, "GetGUIPrefab error {0}",filename );
			return res;
		}
		return null;
	}

	public bool IsExist(string filename){
		bool result = false;
		if( resourceDic.ContainsKey(filename) ) {
			result = true;
		}
		return result;
	}

	/// リソース構造体
	class Resource {
		public string resourceFilename;		///< リソースファイル名
		public AssetAccessor asset;			///< アセットデータ
		public GameObject body;
	}
}
