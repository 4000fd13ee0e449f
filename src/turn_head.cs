/*
 * Keeps override local rotations, and optionally positions, for transforms, writes them over the
 * current pose, and restores the pose later. Regist keeps one entry per transform and overwrites
 * it on a repeat call. Apply saves each node's current local values before writing the overrides.
 * Reset writes those saved values back and empties the list, so it has to follow Apply, and nodes
 * must be registered again for each cycle. Null or destroyed nodes are skipped in both passes.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * C3 ID ... 頬    ? X
 * C2 ID ... 額    左右向き ?Z
 * 
 * */

public static class turn_head {

	public const string TURN_HEAD_1 = "C3";
	public const string TURN_HEAD_2 = "C2";

	public class NODE_ROTATION
	{
		public Transform node;
		public Quaternion rot;
		public Vector3 pos;
		
		/// <summary>
		/// When set, the position is overridden and restored along with the rotation.
		/// </summary>
		public bool p_flg;
		
		public bool c_flg;
		public Quaternion pre_rot;
		public Vector3 pre_pos;
	}
	
	static List<NODE_ROTATION> nodeRotList;

	
	static turn_head()
	{
		nodeRotList = new List<turn_head.NODE_ROTATION>();
	}

	public static void Regist( Transform n, Quaternion r, Vector3 p, bool pf=false )
	{
		NODE_ROTATION tr = null;
		
		for( int i=0; i<nodeRotList.Count; ++i ) {
			if( nodeRotList[i].node == n ) {
				tr = nodeRotList[i];
				break;
			}
		}
		
		if( tr == null ) {
			tr = new NODE_ROTATION();
			nodeRotList.Add( tr );
		}
		
		tr.node = n;
		tr.rot = r;
		tr.pos = p;
		tr.p_flg = pf;
	}

	public static void Apply()
	{
		if( nodeRotList.Count > 0 ) {
            for( int i=0; i<nodeRotList.Count; ++i ) {
				if( nodeRotList[i].node == null ) {
					continue;
				}
				
				// This is saved on every Apply. A second Apply without a Reset in between would
				// save the overridden values, and Reset would then restore those instead of the
				// original pose.
				nodeRotList[i].pre_rot = nodeRotList[i].node.localRotation;
				nodeRotList[i].node.localRotation = nodeRotList[i].rot;
				
				if( nodeRotList[i].p_flg ) {
					nodeRotList[i].pre_pos = nodeRotList[i].node.localPosition;
					nodeRotList[i].node.localPosition = nodeRotList[i].pos;
				}
			}
		}
	}
	
	public static void Reset()
	{
		if( nodeRotList.Count > 0 ) {
			for( int i=0; i<nodeRotList.Count; ++i ) {
				if( nodeRotList[i].node == null ) {
					continue;
				}
				
				nodeRotList[i].node.localRotation = nodeRotList[i].pre_rot;
				
				if( nodeRotList[i].p_flg ) {

					nodeRotList[i].node.localPosition = nodeRotList[i].pre_pos;
				}
			}
			
			nodeRotList.Clear();
			nodeRotList.TrimExcess();
		}
	}
}
