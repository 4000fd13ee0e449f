/// <summary>
/// Groups a uint packet buffer, its size and a data stack.
/// </summary>
public class mgPacketData : CppClass
{
    public uint[] PacketBuff;
    public int PacketBuffSize;
    public mgCStack DataStack;
}
