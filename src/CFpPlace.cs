/*
 * Function point whose class ID is FP_PLACE and that carries a place data ID and a lod value.
 * Initialize resets them to the tree place and 0 after the base reset, and CopyFrom copies both
 * after the base fields.
 */
using System;

public class CFpPlace : CFuncPointBase
{
    public DQ_FP_PLACE_DATAID place;
    public int lod;

    public CFpPlace()
    {
    }

    public override Int32 Iam()
    {
        return (int)MG_CLASS_ID.FP_PLACE;
    }
    public override bool Interface(Int32 cid)
    {
        if (cid == (int)MG_CLASS_ID.FP_PLACE)
            return true;
        return base.Interface(cid);
    }

    public override void Initialize()
    {
        base.Initialize();
        place = DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_TREE;
        lod = 0;
    }

    public override void CopyFrom(Object _src)
    {
		base.CopyFrom(_src);
		// The cast throws if _src is not a CFpPlace.
		CFpPlace src = (CFpPlace)_src;

		place = src.place;
		lod = src.lod;
    }
}
