/*
 * Constants for PCM and ADPCM stream handling, plus plain data classes that mirror the chunks of
 * an MWV audio header. Every chunk class carries a 4-byte chunkID and a chunkSize, and MWVHeader
 * groups the format, prefilter, filter, control, align and data chunks. The constructors allocate
 * only fixed-size arrays: the chunk references in MWVHeader and the 32 inner arrays of
 * PreFilterHeader start null, so a loader must create them before use.
 */
using UnityEngine;

public static class snd_mwv
{
    public const int SPU_DMA_CH = 1;

    public const int LOAD_DATA_SIZE = 2048;

    public const int iopPCM_BUFFER_NUM = 3;

    public const int PS2_PCM_FREQUENCY = 48000;

    public const int PCM_OUT_BUFF_SIZE = 4096;

    public const int PCM_LR_BLOCK = 512;

    public const int PCM_LR_BLOCK_SAMPLE = 256;

    public const int PCM_CHANNEL = 2;

    public const int DECODE_BUFF_SIZE = 2176;

    public const int DECODE_WORK_SIZE = 256;

    public const int PITCH_RATE = 4096;

    public const int FILTER_NUM = 32;

    public const int MWV_FIX_DECI_BIT = 12;

    /// <summary>
    /// Rounds val up to a multiple of x: bound(2049, 2048) is 4096 / 2048 * 2048 = 4096, and
    /// bound(2048, 2048) stays 2048. x must not be zero. Because integer division truncates,
    /// negative inputs behave differently; for example, bound(-5, 4) gives 0.
    /// </summary>
    public static int bound(int val, int x)
    {
        return (val + x - 1) / x * x;
    }

    public enum ADPCM_BLOCK : int
    {
        SAMPLE = 32,
        SIZE = 18,
    }

    public enum FORMAT : int
    {
        WAVE = 0,
        ADPCM = 1,
    }

    public class PreFilterHeader
    {
        public uint chunkSize;

        public uint FilterType;

        public uint UseNum;

        public byte[] chunkID;

        public int[][] idata;

        public PreFilterHeader()
        {
            chunkID = new byte[4];
            // The outer array length equals FILTER_NUM, and each inner array stays null until it
            // is assigned.
            idata = new int[32][];
        }
    }

    public class DATAHeader
    {
        public uint chunkSize;

        public byte[] chunkID;

        public DATAHeader()
        {
            chunkID = new byte[4];
        }
    }

    public class FMTHeader
    {
        public uint chunkSize;

        public ushort waveFmtType;

        public ushort channel;

        public uint samplesPerSec;

        public uint bytesPerSec;

        public ushort blockSize;

        public ushort bitsPerSample;

        public byte[] chunkID;

        public FMTHeader()
        {
            chunkID = new byte[4];
        }
    }

    public class FilterHeader
    {
        public uint chunkSize;

        public uint FilterType;

        public byte[] chunkID;

        public float[] data;

        public FilterHeader()
        {
            chunkID = new byte[4];
            data = new float[9];
        }
    }

    public class ControlHeader
    {
        public uint chunkSize;

        public char[] algnc;

        public byte loop_flag;

        public int loop_pos;

        public float def_vol;

        public int loop_epos;

        public byte[] chunkID;

        public ControlHeader()
        {
            algnc = new char[3];
            chunkID = new byte[4];
        }
    }

    public class AlignHeader
    {
        public uint chunkSize;

        public byte[] chunkID;

        public int[] algn;

        public AlignHeader()
        {
            chunkID = new byte[4];
            algn = new int[3];
        }
    }

    public class MWVHeader
    {
        public uint chunkSize;

        public byte[] chunkID;

        public byte[] formType;

        public FMTHeader fmtHdr;

        public PreFilterHeader pfltHdr;

        public FilterHeader fltrHdr;

        public ControlHeader ctrlHdr;

        public AlignHeader algnHdr;

        public DATAHeader dataHdr;

        /// <summary>
        /// formType is a separate 4-byte array alongside chunkID, and the chunk header fields are
        /// left null here.
        /// </summary>
        public MWVHeader()
        {
            chunkID = new byte[4];
            formType = new byte[4];
        }
    }
}
