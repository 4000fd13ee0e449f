/*
 * Loads UI prefabs synchronously from Unity's Resources folder and keeps them by path. In this
 * class Load does the work and RequestLoad only asserts. A path counts as loaded as soon as it is
 * registered, even if Resources.Load returned null. In that case GetPrefabResource yields null.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUIResourceManagerForResource : NGUIResourceManagerBase {
    private Dictionary<string, Resource>    resourceDic;

    public NGUIResourceManagerForResource() : base() {
        resourceDic = new Dictionary<string, Resource>();
    }

    /***/
    public override void RequestLoad(string path) {
        Debug.Assert( false );
    }
    
    /***/
    public override void Load(string path) {
        // A repeated Load for the same path does nothing, so a failed load is not retried until
        // Unload removes it.
        if( resourceDic.ContainsKey(path) ) { return; }

        Resource res = new Resource();
        res.resourceFilename = path;
        resourceDic.Add( res.resourceFilename , res);
        
        res.body = Resources.Load( path , typeof(GameObject) ) as GameObject;
        if( res.body == null ) {
			// A failure is only logged. The entry stays registered and IsLoaded returns true for
			// it.
			Debug.LogError(string.Format("Resources.Load Error: {0}",path));
        }

        
        NGUIResourceDebug.Log( string.Format("UILoad: {0}",path) );
    }
    
    /***/
    public override void Unload(string path) {
        if( resourceDic.ContainsKey(path) ) {
            Resource res = resourceDic[path];
            // Only the reference is dropped; no explicit unload call is made here.
            res.body = null;
            resourceDic.Remove(path);
            
            NGUIResourceDebug.Log( string.Format("UIUnload: {0}",path) );
        } else {
            Debug.AssertMsg( false, "Unload Error: {0}",path );
        }
    }

    /***/
    public override bool IsLoaded(string path) {
        return resourceDic.ContainsKey(path);
    }

    /***/
    public override GameObject GetPrefabResource(string path) {
        // Load must have been called for path first, because GetGUIPrefab returns null for unknown
        // paths.
        return GetGUIPrefab( path ).body;
    }
    
    private Resource GetGUIPrefab(string filename){
        if( resourceDic.ContainsKey(filename) ) {
            Resource res = resourceDic[filename];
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
        public string resourceFilename;     ///< リソースファイル名
        public GameObject body;
    }
}
