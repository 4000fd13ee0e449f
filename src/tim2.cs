/// <summary>
/// Header records and a pixel format enum for an image container read from byte data.
/// </summary>
public static class tim2
{
    public class TM2_head
    {
        public int eye_cache;
        public byte version;
        public byte format_id;
        public short num_of_tm2;
        public ulong pad;

        /// <summary>
        /// Fields are taken in declaration order by successive reads. The two 32-bit reads form pad
        /// with the first as its low half, so 0x1 then 0x2 gives 0x200000001.
        /// </summary>
        public TM2_head(BytePtr p)
        {
            eye_cache = p.GetInt32();
            version = p.GetByte();
            format_id = p.GetByte();
            num_of_tm2 = p.GetInt16();
            pad = p.GetUInt32() | ((ulong)p.GetUInt32() << 32);
        }
    }

    public class TM2_pic_head
    {
        public int byte_of_picture;
        public int byte_of_clut;
        public int byte_of_image;
        public short byte_of_subhead;
        public short size_of_clut;
        public byte pic_format_id;
        public byte size_of_mipmap;
        public byte gmode_c;
        public byte gmode_i;
        public short image_sx;
        public short image_sy;
        public ulong gs_tex0;
        public ulong gs_tex1;
        public int gs_combination_attr;
        public int gs_texcl;
        public ulong gs_miptbp1;
        public ulong gs_miptbp2;
        public int[] byte_of_mipmap = new int[4];
    }

    public enum TM2_gattr_type
    {
        TM2_NONE = 0,
        TM2_RGB16 = 1,
        TM2_RGB24 = 2,
        TM2_RGB32 = 3,
        TM2_IDTEX4 = 4,
        TM2_IDTEX8 = 5,
        /// <summary>
        /// TM2_MAX_NUM counts the formats 0 to 5 rather than naming one.
        /// </summary>
        TM2_MAX_NUM = 6,
    }
}
