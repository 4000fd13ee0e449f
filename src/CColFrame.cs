/*
 * Frame whose class ID is COLFRAME; the constructor runs InitFrame, which sets col_flag to 1
 * before the base frame setup.
 */
using UnityEngine;

public class CColFrame : mgCFrame
{
	public int col_flag;

	public CColFrame()
	{
		InitFrame();
	}

    public override MG_CLASS_ID Iam()
    {
        return MG_CLASS_ID.COLFRAME;
    }

    public override bool Interface(MG_CLASS_ID id)
    {
        if (id == MG_CLASS_ID.COLFRAME)
            return true;
        return base.Interface(id);
    }

	public bool GetMaxY(sceVu0FVECTOR v)
	{
		// Always returns false and leaves v unchanged.
		return false;
    }

    public override void InitFrame()
    {
        col_flag = 1;
        base.InitFrame();
    }
};
