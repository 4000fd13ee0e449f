/// <summary>
/// Singly linked draw list node with indices, counts and untyped packet objects; next links to the
/// following node.
/// </summary>
public class mgCDrawList : CppClass
{
    public int texb_idx;
    public int vu_prog;
    public int head_num;
    public object head_pkt;
    public int mpg_num;
    public object mpg_pkt;
    public object mat_pkt;
    public object data_pkt;
    public mgCDrawList next;

    /// <summary>
    /// Writes this node's fields into l, not the reverse. Packet objects and next are shared by
    /// reference, so l links to the same successor.
    /// </summary>
    public void copy(mgCDrawList l)
    {
        l.texb_idx = texb_idx;
        l.vu_prog = vu_prog;
        l.head_num = head_num;
        l.head_pkt = head_pkt;
        l.mpg_num = mpg_num;
        l.mpg_pkt = mpg_pkt;
        l.mat_pkt = mat_pkt;
        l.data_pkt = data_pkt;
        l.next = next;
    }

    public void InitDrawList()
    {
        texb_idx = 0;
        vu_prog = 0;
        head_num = 0;
        head_pkt = null;
        mpg_num = 0;
        mpg_pkt = null;
        mat_pkt = null;
        data_pkt = null;
        next = null;
    }
}
