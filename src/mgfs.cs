/*
 * Provides a small handle-based file API over System.IO, backed by a fixed table of 16 slots.
 * InitFileSystem must run first, because it creates the slot objects the other calls use. Open
 * claims the lowest free slot and only checks that the file exists. Each Read reopens the file,
 * seeks to the slot's saved position, reads and advances that position, so repeated Reads walk
 * through the file in order. Close releases the slot for reuse.
 */
using UnityEngine;
using System.IO;

public static class mgfs
{
    public const int MGFS_MAX_SECTOR_SIZE   =  2048;

	public enum SEEK {
		SET = 0,
	}

    private const int MAX_OPEN_FILE_NUM = 16;
    private const int MAX_FNAME_LEN = 96;

    private static bool InitFileFlag = false;
    /// <summary>
    /// The array index is the handle value, and a slot counts as open only while its used flag is
    /// true.
    /// </summary>
    private static MG_FS[] mg_fs = new MG_FS[ MAX_OPEN_FILE_NUM ];


    /* --- class ------------------ */

    private class MG_FS : CppClass {
        public bool used;
		public FileInfo fileinfo;
        public int pointer;

        public MG_FS() { InitData(); }
        public void InitData() {
            used = false;
			fileinfo = null;
			pointer = 0;
        }
    }


    /// <summary>
    /// Backslashes become forward slashes before lookup. The result is a handle from 0 to 15, or -1
    /// when every slot is taken or the file is missing. A failed open returns its slot to the free
    /// pool.
    /// </summary>
    public static int Open(string fname, int status = 0) {
        fname = fname.Replace( '\\', '/' );
        int hdl = ssGetNewHandle();
        if( hdl < 0 ) {
            return -1;
        }
        else {
            MG_FS fs = GetHandle(hdl);
            int n = subOpen(fs, fname, status);
            if( n < 0 ) {
                ssReleaseHandle(hdl);
                return -1;
            }
        }
        return hdl;
    }

    /// <summary>
    /// The file length is both returned and written to read_size. An invalid handle returns -1 and
    /// sets read_size to 0.
    /// </summary>
    public static int GetSize(int fd, out int read_size) {
        return subGetSize(fd, out read_size);
    }

    public static int Read(int fd, ref BytePtr adr, int size) {
        MG_FS fs = GetHandle(fd);
        if( fs == null ) {
            return -1;
        }

        int read_size = subRead(fd, ref adr, size);

        return read_size;
    }

    /// <summary>
    /// The slot is released even when subClose fails, so the handle must not be used again.
    /// </summary>
    public static int Close(int fd) {
        int n = subClose(fd);
        ssReleaseHandle(fd);
        return n;
    }

    /// <summary>
    /// A second call returns false and leaves the open handles as they are.
    /// </summary>
    public static bool InitFileSystem() {
        if( InitFileFlag )
            return false;
        
        for( int i=0; i<mg_fs.Length; i++ )
            mg_fs[i] = new MG_FS();

        InitFileFlag = true;
        return true;
    }

    /// <summary>
    /// Only clears the flag, so existing slots stay as they are. A later InitFileSystem then
    /// replaces every slot with a fresh one, dropping any handles still open.
    /// </summary>
    public static bool ExitFileSystem() {
        InitFileFlag = false;
        return true;
    }

    // - system function -
    private static MG_FS GetHandle( int fd ) {
        if( fd < 0 || fd >= MAX_OPEN_FILE_NUM ) {
            return null;
        }
        if( mg_fs[fd].used == false ) {
            return null;
        }

        return mg_fs[fd];
    }

    /// <summary>
    /// Marks the slot used before the file is checked, and Open undoes this on failure.
    /// </summary>
    private static int ssGetNewHandle() {
        for( int i=0; i<MAX_OPEN_FILE_NUM; i++ ) {
            MG_FS fs = mg_fs[i];
            if( fs.used == false ) {
                fs.InitData();
                fs.used = true;
                return i;
            }
        }
        return -1;
    }

    private static void ssReleaseHandle(int hdl) {
        MG_FS fs = GetHandle(hdl);
        if( null != fs ) {
            fs.InitData();
        }
    }


    private static int subOpen(MG_FS fs, string fname, int status) {
        fs.pointer = 0;

        try {
            // Only existence is checked here, so no file stays open between calls. Path errors are
            // logged and turned into -1.
            fs.fileinfo = new FileInfo( fname );
            if( !fs.fileinfo.Exists ) {
                return -1;
            }
        }
        catch( System.Exception e ) {
            Debug.LogWarning( "subOpen() error!\n" + fname+"\n"+e.ToString() );
            return -1;
        }

        fs.used = true;

        return 0;
    }

    private static int subClose(int fd) {
        MG_FS fs = GetHandle(fd);
        if( null == fs ) {
            return -1;
        }
		int ret = 0;
        try {
			ret = 0;
        }
        catch {
            ret = -1;
        }
		fs.fileinfo = null;

		return ret;
	}

	private static int subGetSize(  int fd, out int read_size ) {
		read_size = 0;
		MG_FS fs = GetHandle(fd);
		if( null == fs ) {
			return -1;
		}

		read_size = (int)fs.fileinfo.Length;

		return read_size;
	}

	/// <summary>
	/// Returns the byte count read, which is 0 at end of file, or -1. For example, on a 3000-byte
	/// file, two Reads of 2048 return 2048 and then 952, and a third Read returns 0.
	/// </summary>
	private static int subRead(int fd, ref BytePtr data, int size) {
        MG_FS fs = GetHandle(fd);

        if( null == fs ) {
			return -1;
        }
		
		int read_size = 0;
		try {
			// A null target gets a fresh buffer of exactly size bytes, and the caller receives it
			// through the ref parameter.
			if( data.isNull ) {
                data = new BytePtr( new byte[ size ] );
			}

			Debug.AssertMsg( data.CanAlloc(size), "cant alloc({0:D}) !", size );

			using( FileStream stream = fs.fileinfo.OpenRead() ) {
				if( fs.pointer > 0 ) {
					stream.Seek( fs.pointer, SeekOrigin.Begin );
				}
				read_size = stream.Read( data.bytes, data.pos, size );
			}

            // The position only advances by the bytes actually read, so the next call resumes from
            // that point.
            fs.pointer += read_size;
		}
		catch( System.Exception e ) {
			read_size = -1;
			Debug.LogError( "subRead() error!\n" + fs.fileinfo.Name +"\n" + e.ToString() );
		}
        return read_size;
    }

}
