/*
 * Holds a revision string read from SVNRevision.txt through the SVN_REVISION tag. ToString returns
 * null until Load has stored it.
 */
using UnityEngine;

public static class SVNRevision
{
	static string version;

	public static string
	ToString()	{ return version; }

	public static void Load()
	{
		SPI_TAG_PARAM[] param = {
			new SPI_TAG_PARAM( "SVN_REVISION"				, new SPI_FUNC( SVN_REVISION				) )
		};
		
		DebugSetting.Load( "SVNRevision.txt", param );
	}

	/// SVNリビジョン
	static int 
	SVN_REVISION( SPI_STACK st, int n )
	{
		version = strinput.spiGetStackString( st++ );
		return 0;
	}

}
