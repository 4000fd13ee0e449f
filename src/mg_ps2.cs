/// <summary>
/// Builds 32-bit VIF command words by ORing a command code into the top byte with operands in the
/// lower bits, and converts addresses between cached and uncached forms.
/// </summary>
public static class mg_ps2
{
    public const int VIF_CMD_S_32 = 0x60;
    public const int VIF_CMD_S_16 = 0x61;
    public const int VIF_CMD_S_8 = 0x62;
    public const int VIF_CMD_V2_32 = 0x64;
    public const int VIF_CMD_V2_16 = 0x65;
    public const int VIF_CMD_V2_8 = 0x66;
    public const int VIF_CMD_V3_32 = 0x68;
    public const int VIF_CMD_V3_16 = 0x69;
    public const int VIF_CMD_V3_8 = 0x6A;
    public const int VIF_CMD_V4_32 = 0x6C;
    public const int VIF_CMD_V4_16 = 0x6D;
    public const int VIF_CMD_V4_8 = 0x6E;

    public const int VIF1_STCYCL_1_1 = 0x01000101;
    public const int VIF1_CMD_MARK = 0x07000000;
    public const int VIF1_MSCNT = 0x17000000;
    public const int VIF1_FLUSH = 0x11000000;
    public const int VIF1_FLUSHE = 0x10000000;
    public const int VIF1_FLUSHA = 0x13000000;

    public const ulong VIF1_INTC_FLAG = 0x80000000UL;
    public const int VIF1_INTC_CMD_MASK = 0xF000;
    public const int VIF1_INTC_PRM_MASK = 0x0FFF;
    public const int VIF1_INTC_END = 0;
    public const int VIF1_INTC_TEX = 0x1000;

    static mg_ps2()
    {
    }

    /// <summary>
    /// ORs _cl into the low byte, so _cl 1 gives 0x01000101, equal to VIF1_STCYCL_1_1.
    /// </summary>
    public static uint VIF1_STCYCL_1_CL(int _cl)
    {
        return (uint)(0x01000100 | _cl);
    }

    public static uint VIF1_MSCAL(int _adr)
    {
        return (uint)(0x14000000 | _adr);
    }

    /// <summary>
    /// Packs vuaddr in the low 16 bits, num in bits 16 to 23 and the command in the top byte. cmd
    /// is ORed with 0x60, so vuaddr 0x10, num 4, cmd 0x0C yields 0x6C040010. A num above 0xFF
    /// spills into the command byte.
    /// </summary>
    public static uint VIF1_SET_UNPACK(uint vuaddr, uint num, uint cmd)
    {
        return vuaddr | num << 16 | (0x60u | cmd) << 24;
    }

    /// <summary>
    /// Same as VIF1_SET_UNPACK plus bit 15; the RU form below sets bits 14 and 15.
    /// </summary>
    public static uint VIF1_SET_UNPACKR(uint vuaddr, uint num, uint cmd)
    {
        return vuaddr | 0x8000u | num << 16 | (0x60u | cmd) << 24;
    }

    public static uint VIF1_SET_UNPACKRU(uint vuaddr, uint num, uint cmd)
    {
        return vuaddr | 0xC000u | num << 16 | (0x60u | cmd) << 24;
    }

    /// <summary>
    /// ORs in 0x30000000; CHCHE_ADR_MASK below keeps only the low 28 bits, which removes it again.
    /// </summary>
    public static uint UNCACHE_ACL_ADR(uint _adr)
    {
        return _adr | 0x30000000u;
    }

    public static uint CHCHE_ADR_MASK(uint _adr)
    {
        return _adr & 0x0FFFFFFFu;
    }
}
