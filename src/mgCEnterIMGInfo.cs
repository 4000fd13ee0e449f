/// <summary>
/// Fixed table of 32 block slots, each with a number and a count, read through bounds-checked
/// getters.
/// </summary>
public class mgCEnterIMGInfo : CppClass
{
    private const int IMGINFO_BLOCK = 32;

    public int[] block_no = new int[IMGINFO_BLOCK];
    public int[] block_num = new int[IMGINFO_BLOCK];

    /// <summary>
    /// An out-of-range no returns -1, the same value Init stores for an empty slot; for example, no
    /// 32 gives -1.
    /// </summary>
    public int GetBlockNo(int no)
    {
        if (Check(no))
        {
            return block_no[no];
        }
        return -1;
    }

    public int GetBlockNum(int no)
    {
        if (Check(no))
        {
            return block_num[no];
        }
        return 0;
    }

    public bool Check(int no)
    {
        return no >= 0 && no < IMGINFO_BLOCK;
    }

    public void Init()
    {
        for (int i = 0; i < IMGINFO_BLOCK; i++)
        {
            block_no[i] = -1;
            block_num[i] = 0;
        }
    }
}
