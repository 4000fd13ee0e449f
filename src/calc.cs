/*
 * Tests vertical and oriented cylinders, and spheres, against single triangles; Sphere and Pipe
 * are both Vector4 aliases with a center in xyz and a radius in w. IntersectionPipePoly3 rotates
 * the triangle and pipe into a frame where the pipe axis is Y. IntersectionPipeYPoly3 then finds
 * contact points in the XZ projection and lifts them onto the triangle plane, and the points are
 * rotated back. IntersectionSpherePoly3 classifies a sphere contact as face, vertex or edge. The
 * geometry primitives come from mg_calc.
 */
using UnityEngine;
using Sphere = UnityEngine.Vector4;
using Pipe = UnityEngine.Vector4;


public static class calc
{
	// 建築用.  メッシュポリゴンとパイプの交差判定.
	// 高さはpipe.y. 法線はnで与えられた物とする.
	// ポリはＸＺ軸に投影された物とする.
	public static int IntersectionPipeYPoly3(Pipe pipe, Vector3[] p, Vector3 n, Vector3[] cp)
	{
	    // cp receives every point found and needs room for all of them; n_cp is both the count and
	    // the next write index, so each stage appends after the one before.
	    float r = pipe.w;
	    float r2 = r * r;
	    Vector3[] pp;
	    int n_cp = 0; // 交差点の数
	    Vector4 st;
		
		// crossv is n × (n × (0, n.y, 0)), a direction perpendicular to n and so lying in the
		// triangle plane. It is scaled to length r, and pipe center ± crossv gives two points that
		// are tested for lying inside the triangle in XZ.
		Vector3 pvec=new Vector3( 0.0f, n.y, 0.0f);
		pvec=Vector3.Cross(n,pvec);
		Vector3 crossv=Vector3.Cross(n,pvec);
		mg_calc.mgVu0Normalize(out crossv,crossv);
		mg_calc.mgVu0ScaleVector(out crossv,crossv,pipe.w);
		n_cp=0;
		pp=new Vector3[2];
		mg_calc.mgVu0AddVector(out pp[0],(Vector3)pipe,crossv);
		mg_calc.mgVu0SubVector(out pp[1],(Vector3)pipe,crossv);
		if( mg_calc.mgCheckPointPoly3_XZ(pp[0],p[0],p[1],p[2])!=0) {
			cp[n_cp++]=pp[0];	
		}
		if( mg_calc.mgCheckPointPoly3_XZ(pp[1],p[0],p[1],p[2])!=0) {
			cp[n_cp++]=pp[1];	
		}
		
		// 半径ｒの球体と線分abのあたり判定
		// pipe.w; 球の半径
		
		st=pipe;
		st.y=0;
		Vector3[] _p=new Vector3[3];
		for (int i = 0; i < 3; i++) {
			// A vertex within r of the pipe axis in XZ is a contact. _p copies each vertex with y
			// cleared, so the edge tests below run in the XZ plane against st, whose y is also 0.
			if( mg_calc.mgDistVectorXZ2((Vector3)pipe,p[i])<=r2 ) {				
				cp[n_cp++]=p[i];
			}
			_p[i]=p[i];
			_p[i].y=0.0f;
		}
		// Each edge call is passed n_cp as its write offset into cp, and its return value is added
		// to the count.
		n_cp+=mg_calc.mgIntersectionSphereLine(st, _p[0], _p[1], cp, n_cp);
		n_cp+=mg_calc.mgIntersectionSphereLine(st, _p[1], _p[2], cp, n_cp);
		n_cp+=mg_calc.mgIntersectionSphereLine(st, _p[2], _p[0], cp, n_cp);
		
		// With no contacts, the function returns before the division by n.y.
		if (n_cp <= 0) return 0;
			
	    // 交点のＹ軸を算出, 面法線の元で計算
	    float d = mg_calc.mgVu0InnerProduct(n, p[0]);
		// The plane is n·x = d, with d taken from vertex 0, so y = (d - n.x·x - n.z·z) / n.y. n.y
		// must be nonzero, since a vertical triangle makes n1outy infinite. Example: with n =
		// (0,1,0) and p[0].y = 2, every point gets y = 2.
		float n1outy=1.0f/n.y;
	    for (int i = 0; i < n_cp; i++) {
			cp[i].y = (d - n[0] * cp[i].x - n[2] * cp[i].z) * n1outy;		// 交点のＹ成分を求める	
	    }

	    return n_cp;
}	

	/// <summary>
	/// Builds m, whose columns are an orthonormal basis with dir as column 1, the local Y axis. Its
	/// transpose r is its inverse and maps world points into that frame.
	/// </summary>
	public static int IntersectionPipePoly3(Pipe pipe, Vector3 dir, Vector3[] p,  Vector3 n, Vector3[] ip) {
		Matrix4x4 m=Matrix4x4.identity;
		Matrix4x4 r;
		Vector3 v0;
		Vector3 v1;
		int num;
		
		mg_calc.mgVu0Normalize( out v0, dir );
		m.SetColumn( 1, v0);
		m[3,1]=0.0f;
		
		float r1=mg_calc.mgAbs( m[1,1] );
		
		v1=Vector3.zero;
		
		// m[1,1] is dir.y. The cross-product helper is Y unless dir is within about 26° of Y
		// (|dir.y| ≥ 0.9), in which case it is Z, so the cross product never nears zero. Example:
		// dir (0,1,0) uses Z, column 0 becomes (1,0,0), column 2 becomes (0,0,1), and m is the
		// identity.
		if(r1< 0.900000f) {
    	    v1.y=1.0f;
		} else {
     	   v1.z = 1.0f;
		}
		v0=Vector3.Cross( m.GetColumn(1),v1);
		mg_calc.mgVu0Normalize( out v0, v0 );
		m.SetColumn(0,v0);
		m[3,0]=0.0f;
		v0=Vector3.Cross( m.GetColumn(0),m.GetColumn(1));
		m.SetColumn(2,v0);
		m[3,2]=0.0f;
		
		// m has no translation, so the rotation is about the origin and the pipe center is rotated
		// along with the triangle.
		m.SetColumn(3,new Vector4(0,0,0,1)); // 列優先だから多分ここは不要だな
		
		r=m.transpose;
		
		Vector3[] p1=new Vector3[3];
		mg_calc.mgApplyMatrixN_W1( ref p1, r, p, 3 );
		
		Vector3 n1;
		// The plane normal used in the local frame is rebuilt from the rotated vertices.
		mg_calc.mgPlaneNormal( out n1, p1[0], p1[1], p1[2]);
		mg_calc.mgVu0Normalize( out n1, n1 );
		Vector4 pipe1;
		mg_calc.mgApplyMatrixW1( out pipe1, r, pipe);
		// w is set from pipe.w so that the radius carries into the local frame unchanged.
		pipe1.w=pipe.w;
		
		// 11 covers the most IntersectionPipeYPoly3 can append if each edge test adds at most two
		// points: 2 offset points, 3 vertices, and 2 points for each of 3 edges.
		Vector3[] ret_p=new Vector3[11];// 交点がないので一応１１でで確保しておく
		
		num=IntersectionPipeYPoly3( pipe1, p1, n1, ret_p);
		if( num==0) return 0;
		
		// Only the num points found are rotated back to world space into ip, which the caller must
		// size for them.
		mg_calc.mgApplyMatrixN_W1( ref ip, m, ret_p, num);
		
		return ( num );
	}

	/// <summary>
	/// Returns 0 for no contact, 1 when the center's projection falls inside the triangle, 2 when a
	/// vertex lies within the radius, and 3 when an edge crosses the sphere. The checks run in that
	/// order, so the first match decides.
	/// </summary>
	public static int IntersectionSpherePoly3(Sphere sp, Vector3[] p, Vector3 n, ref Vector4 h) {
		
		Vector3 cv;
	    float r = sp.w;
	    float r2 = r * r;

		mg_calc.mgVu0SubVector(out cv, (Vector3)sp, p[0]);
		
		// With unit n, i is the signed distance from the center to the triangle plane; beyond r on
		// either side there is no contact.
		float i=mg_calc.mgVu0InnerProduct( n, cv);
		
		if( mg_calc.mgAbs(i)>r ) {
			return 0;
		}
		cv=n;
		mg_calc.mgVu0ScaleVector(out cv, cv, -i);
		
		// h is n scaled by i, the offset from the plane to the center, and its w holds |i|. It is
		// written whenever the plane test passes, even if the result is 0 later.
		mg_calc.mgVu0ScaleVector(out h, (Vector4)cv, -1.0f);
		h.w=mg_calc.mgAbs( i );
		
		// cv becomes the center minus n·i, its foot on the plane, which is then tested for lying
		// inside the triangle.
		mg_calc.mgAddVector(ref cv, (Vector3)sp);
		if( mg_calc.mgCheckPointPoly3_XYZ( cv, p[0],p[1],p[2],n)!=0) {
			return 1;
		}
		
		if(mg_calc.mgDistVector2((Vector3)sp,p[0])<=r2 ) {
			return 2;
		}
    	if(mg_calc.mgDistVector2((Vector3)sp,p[1])<=r2 ) {
			return 2;
		}        
    	if(mg_calc.mgDistVector2((Vector3)sp,p[2])<=r2 ) {
			return 2;
		}
		
		// ip is only scratch space for the edge tests; the points are discarded, and only whether
		// any were found matters.
		Vector3[] ip=new Vector3[2];
		if (mg_calc.mgIntersectionSphereLine(sp, p[0], p[1],ip,0) > 0) return 3;
        if (mg_calc.mgIntersectionSphereLine(sp, p[1], p[2],ip,0) > 0) return 3;
        if (mg_calc.mgIntersectionSphereLine(sp, p[2], p[0],ip,0) > 0) return 3;

        return (0);
	}
}
