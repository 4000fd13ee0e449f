/*
 * Queues draw-primitive objects and replays them through Unity's immediate-mode GL API, turning
 * each stored command into a GL color, texture coordinate or vertex. Callers add primitives with
 * AddPrim, call Draw to replay the queue in insertion order, and call Clear to empty it. The queue
 * survives any number of Draw calls until Clear runs. A static enable flag gates Draw and Clear
 * but not AddPrim. Each primitive is drawn inside its own matrix push/pop, either in GL's 0..1
 * orthographic space for 2D primitives, where 640x480-based coordinates are rescaled, or under the
 * primitive's own matrix.
 */
using UnityEngine;
using System.Collections.Generic;

public static class gl
{
    private const int PS2WIDTH = 640;
    private const int PS2HEIGHT = 480;

    private enum eGlPrim {
        DRAWPRIM = 0,
    }

    private struct sGlPrim {
        public eGlPrim type;
        public System.Object prim;
    }

    /// <summary>
    /// Entries stay queued across frames and are only removed by Clear.
    /// </summary>
    static private List<sGlPrim> glPrimList;
    static private bool glEnable;
	
	static gl() {
		glPrimList = new List<sGlPrim>();
		glEnable = true;
	}

    /// <summary>
    /// While disabled, this returns false and the queue keeps its entries, so they are still drawn
    /// once drawing is re-enabled.
    /// </summary>
    static public bool Clear() {
        if (glEnable == false) return false;
        glPrimList.Clear();
        glPrimList.TrimExcess();
        return true;
    }

    /// <summary>
    /// Always returns true, even when disabled or when single primitives are skipped. Failures are
    /// not reported to the caller.
    /// </summary>
    static public bool Draw() {
        bool ret = true;
        if (glEnable == false) return ret;

        for (int i = 0; i < glPrimList.Count; i++) {
            sGlPrim prim = glPrimList[i];
            switch (prim.type) {
                case eGlPrim.DRAWPRIM:
                    drawDrawPrim(glPrimList[i].prim);
                    break;
                default:
                    Debug.AssertMsg(true, "gl:不明なプリミティブ");
                    break;
            }
        }
        return ret;
    }

    /// <summary>
    /// Adds even while drawing is disabled. A null primitive is accepted here and silently skipped
    /// at draw time.
    /// </summary>
    static public bool AddPrim(mgCDrawPrim prim) {
        sGlPrim sprim;
        sprim.type = eGlPrim.DRAWPRIM;
        sprim.prim = prim;
        glPrimList.Add(sprim);
        return true;
    }

    /// <summary>
    /// Returns true only when the primitive was actually sent to GL. A missing material, a clear
    /// begin flag or an unsupported primitive type leaves it undrawn and not re-initialised.
    /// </summary>
    private static bool drawDrawPrim(System.Object prim) {
        bool ret = false;
        if (prim != null) {
            mgCDrawPrim mc = (mgCDrawPrim)prim;
            if (mc.material != null) {
                /* SetPass()は、material.SetPass(i)のエイリアス。
                 * このshaderで0固定かどうかは実験中 */
                if (mc.setflg.material) {
                  mc.material.SetPass(0);
                }

                GL.PushMatrix();

                // The d2 flag wins over the matrix flag. A 2D primitive ignores its own matrix and
                // uses the 0..1 ortho space, with (0,0) at the bottom-left.
                if (mc.setflg.d2) {
                    GL.LoadOrtho();
                } else if (mc.setflg.matrix) {
                    GL.MultMatrix(mc.matrix);
                }

                if (mc.setflg.begin) {
                    int type = getGlPrimTypeFromDprim(mc.prim_PRIM);
                    if (type >= 0) {
                        GL.Begin(type);
                        sendDrawPrimCommand(mc);
                        GL.End();
                        // The primitive is reset only after a successful draw. Skipped ones keep
                        // their data while still sitting in the queue.
                        mc.Init();

                        ret = true;
                    }
                }

                GL.PopMatrix();
            }
        }

        return ret;
    }

    /// <summary>
    /// Only lines, triangles, sprites (as quads) and triangle strips have a GL mode. Line strips,
    /// points, invalid and unknown types give -1, and the caller then skips the primitive.
    /// </summary>
    private static int getGlPrimTypeFromDprim(int mg_type) {
        int type = -1;
        switch (mg_type) {
            case mg_dprim.PRIM_LINE: type = GL.LINES; break;
            case mg_dprim.PRIM_TRIANGLE: type = GL.TRIANGLES; break;
            case mg_dprim.PRIM_SPRITE: type = GL.QUADS; break;
            case mg_dprim.PRIM_TRIANGLESTRIP: type = GL.TRIANGLE_STRIP; break;
            case mg_dprim.PRIM_INVALID:
            case mg_dprim.PRIM_LINESTRIP:
            case mg_dprim.PRIM_POINT:
            default: type = -1; break;
        }
        return type;
    }

    private static void sendDrawPrimCommand(mgCDrawPrim dprim) {
        // Commands are replayed in stored order, and unknown command codes are ignored. Color and
        // texture coordinate must come before their vertex, because GL applies the current state
        // to the next vertex.
        for( int i=0; i<dprim.pdata.Count; i++ ) {
            switch( dprim.pdata[i].cmd ) {
            case mg_dprim.DPCMD_COLOR:
                dprimColor(dprim.pdata[i]);
                break;
            case mg_dprim.DPCMD_ITEX:
                dprimITexCoord(dprim.pdata[i], dprim);
                break;
            case mg_dprim.DPCMD_IXYZ2:
                dprimIVertex(dprim.pdata[i], dprim);
                break;
            case mg_dprim.DPCMD_FTEX:
                dprimFTexCoord(dprim.pdata[i]);
                break;
            case mg_dprim.DPCMD_FXYZW:
                dprimFVertex(dprim.pdata[i], dprim);
                break;
            }
        }
    }

    private static void dprimColor(mg_dprim.sPrimList dpl) {
        // The packed word holds R in its lowest byte, then G, B and A. For example, 0x80FF0000
        // gives r=0, g=0, b=255, a=128, which becomes (0, 0, 1, about 0.502).
        int r = (int)(dpl.uidata[0] >> 0) & 0xff;
        int g = (int)(dpl.uidata[0] >> 8) & 0xff;
        int b = (int)(dpl.uidata[0] >> 16) & 0xff;
        int a = (int)(dpl.uidata[0] >> 24) & 0xff;
        Color c = new Color();
        c.r = r / 255.0f;
        c.g = g / 255.0f;
        c.b = b / 255.0f;
        c.a = a / 255.0f;
        GL.Color(c);
    }

    private static void dprimITexCoord(mg_dprim.sPrimList dpl, mgCDrawPrim cdp) {
        // U sits in the low half and V in the high half, each unsigned with four fractional bits.
        // For example, 0x01000200 gives u=32 and v=16 texels. On a 64x64 texture that is (0.5,
        // 0.25), and after the flip (0.5, 0.75).
        float u = (dpl.uidata[0] & 0x0000ffff) / 16.0f;
        float v = ((dpl.uidata[0] >> 16) & 0x0000ffff) / 16.0f;

        Vector2 uv = new Vector2();
        uv.x = u / cdp.material.mainTexture.width;
        uv.y = v / cdp.material.mainTexture.height;
        uvPs2ToUnity(ref uv);

        GL.TexCoord(uv);
    }

    private static void dprimFTexCoord(mg_dprim.sPrimList dpl) {
        float u = dpl.fdata[0];
        float v = dpl.fdata[1];
        float w = dpl.fdata[2];

        Vector2 uv = new Vector2();
        // The stored coordinates are homogeneous, so dividing by w gives the plain UV. A w of zero
        // yields infinities or NaN.
        uv.x = u / w;
        uv.y = v / w;
        uvPs2ToUnity(ref uv);

        GL.TexCoord(uv);
    }

    private static void dprimIVertex(mg_dprim.sPrimList dpl, mgCDrawPrim cdp) {
        // Unlike the texture coordinates, these are signed 16-bit values with four fractional
        // bits. For example, 0xFFF00140 gives x=320/16=20 and y=-16/16=-1. Z comes from the low
        // half of the second word.
        short x = (short)(dpl.uidata[0] & 0x0000ffff);
        short y = (short)((dpl.uidata[0] >> 16) & 0x0000ffff);
        short z = (short)(dpl.uidata[1] & 0x0000ffff);

        Vector3 v = new Vector3();
        v.x = x / 16.0f;
        v.y = y / 16.0f;
        v.z = z / 16.0f;
        // Only 2D primitives are rescaled. 3D ones pass their raw values to GL under the
        // primitive's matrix.
        if (cdp.setflg.d2) {
            vtxPs2ToUnity(ref v, cdp.draw_coord);
        }

        GL.Vertex(v);
    }

    private static void dprimFVertex(mg_dprim.sPrimList dpl, mgCDrawPrim cdp) {
        Vector3 v = new Vector3();
        v.x = dpl.fdata[0];
        v.y = dpl.fdata[1];
        v.z = dpl.fdata[2];
        if (cdp.setflg.d2) {
            vtxPs2ToUnity(ref v, cdp.draw_coord);
        }

        GL.Vertex(v);
    }

    /// <summary>
    /// ABSOLUTE maps 640x480 pixels to 0..1 and flips y: (320,120) becomes (0.5, 0.75).
    /// RIGHT_BOTTOM scales the same way and then offsets by 0.5: (0,0) becomes (0.5, 0.5).
    /// LEFT_BOTTOM treats x and y as already normalised and only flips y. CENTER divides both by
    /// 256 and then flips y. Any other value leaves the vertex unchanged.
    /// </summary>
    private static void vtxPs2ToUnity(ref Vector3 pv, int draw_coord) {
        if (draw_coord == mg_dprim.DRAW_COORD_ABSOLUTE) {
            pv.x = pv.x / PS2WIDTH;
            pv.y = (PS2HEIGHT - pv.y) / PS2HEIGHT;
        } else if (draw_coord == mg_dprim.DRAW_COORD_RIGHT_BOTTOM) {
            pv.x = pv.x / PS2WIDTH + 0.5f;
            pv.y = 1.0f - (pv.y / PS2HEIGHT + 0.5f);
        } else if (draw_coord == mg_dprim.DRAW_COORD_LEFT_BOTTOM) {
            pv.y = 1.0f - pv.y;
        } else if(draw_coord == mg_dprim.DRAW_COORD_CENTER) {
            pv.x /= 256;
            pv.y /= 256;
            pv.y = 1.0f - pv.y;		
        } else {
          // LEFT_TOP &当面set. （setしないべき）
        }
    }

    private static void uvPs2ToUnity(ref Vector2 uv) {
        // Flips v so that a top-origin texture coordinate matches Unity's bottom-origin textures.
        uv.y = 1.0f - uv.y;
    }

    /// <summary>
    /// Returns the previous state, so a caller can restore it afterwards.
    /// </summary>
    static public bool Enable(bool enb) {
        bool ret = glEnable;
        glEnable = enb;
        return ret;
    }
}
