/*
 * Applies start-up settings for debug launches from a tag file. Load runs only when the debug flag
 * is on. It keeps the InitLoopArg and pairs tag names with handler methods for DebugSetting.Load.
 * Most handlers read their arguments from the SPI stack in order and write them into save data or
 * into the kept InitLoopArg.
 */
using UnityEngine;
using System.Text;
using System.IO;

/// <summary>
/// デバッグ起動の初期化情報設定
/// </summary>
public class DebugSetStartInit
{
	private InitLoopArg set_arg;

	public void Load( InitLoopArg arg )
	{
		if (!DebugDefs.SCRIPT_DEBUG_SCRIPT_INITIAL)
		{
			return;
		}

		// Kept so that the handlers, which receive only the stack, can write the start event and
		// map into the caller's argument.
		set_arg = arg;

		SPI_TAG_PARAM[] param = {
			new SPI_TAG_PARAM( "FLAG"		, new SPI_FUNC( DebugInitFlag			) ),
			new SPI_TAG_PARAM( "MAP_FLAG"	, new SPI_FUNC( DebugInitMapFlag		) ),
			new SPI_TAG_PARAM( "CHAPTER"	, new SPI_FUNC( DebugInitChapter		) ),
			new SPI_TAG_PARAM( "PROG_NO"	, new SPI_FUNC( DebugInitProgNo			) ),
			new SPI_TAG_PARAM( "SET_ITEM"	, new SPI_FUNC( DebugInitSetItem		) ),
			new SPI_TAG_PARAM( "MAP_COUNTER", new SPI_FUNC( DebugInitMapCounter		) ),
			new SPI_TAG_PARAM( "DEBUG_EVENTJUMPLINE"	, new SPI_FUNC( DebugInitEventJumpLine		) ),

			new SPI_TAG_PARAM( "TIME_SPEED", new SPI_FUNC( TimeSpeed ) ),
		};
		
		DebugSetting.Load( "DebugSetStartInit.txt", param );
	}

	/// フラグ設定
	int DebugInitFlag( SPI_STACK st, int n )
	{
		var index = strinput.spiGetStackInt	( st++ );
		var on	  =         strinput.spiGetStackBool	( st++ );
		
		dq_main.SaveData.Scenario.SetBitFlag( index, on );

		return 0;
	}

	/// フラグ設定
	int DebugInitMapFlag( SPI_STACK st, int n )
	{
		var index = strinput.spiGetStackInt	( st++ );
		var on	  =         strinput.spiGetStackBool	( st++ );
		
		dq_main.SaveData.SetMapFlagOnOff( index, on );
		
		return 0;
	}
	
	/// チャプター設定
	int DebugInitChapter( SPI_STACK st, int n )
	{
		var chapter = strinput.spiGetStackInt( st++ );
		var group	= strinput.spiGetStackInt( st++ );
		
		dq_main.SaveData.Scenario.SetChapter( chapter, group );
		return 0;
	}

	/// 起動時プログラム番号の指定
	int DebugInitProgNo( SPI_STACK st, int n )
	{
		set_arg.EventNo = strinput.spiGetStackInt( st++ );
		return 0;
	}

	int DebugInitSetItem( SPI_STACK st, int n )
	{
		var charIndex = strinput.spiGetStackInt( st++ );
		// The item id is narrowed to short, so values outside the short range wrap.
		var itemId    = ( short ) strinput.spiGetStackInt( st++ );
		var itemNum   = strinput.spiGetStackInt( st++ );

		dq_main.SaveData.UserData.GetItem( charIndex, itemId, itemNum );
		return 0;
	}

	/// マップカウント初期化
	int DebugInitMapCounter( SPI_STACK st, int n )
	{
		var index = strinput.spiGetStackInt( st++ );
		var value = strinput.spiGetStackInt( st++ );
		
		dq_main.SaveData.Scenario.SetMapCounter( index, value );

		return 0;
	}

	//デバッグ用マップジャンプ用.
	/// デバッグ用MAPジャンプ
	int DebugInitEventJumpLine( SPI_STACK st, int n )
	{
		// Picks one line of the event-view list by a 1-based number, so 1 selects the first line.
		// Each line holds a map name and an event number separated by a tab.
		var line = strinput.spiGetStackInt( st++ );

		var filebuf = new FileBytePtr();
		@file.LoadFile2("dbg/evview2.txt", ref filebuf);
		var reader = new StringReader(Encoding.UTF8.GetString(filebuf.bytes));

		string source;
		string[] strdata;
		int index = 0;
		while (reader.Peek() > -1)
		{
			source = reader.ReadLine();
			// If the number is past the last line, the loop ends without touching set_arg.
			if (line == (index + 1))
			{
				strdata = source.Split('\t');
				set_arg.MapNo = dq_mapinfo.SearchMapNo(strdata[0]);
				set_arg.MapName = strdata[0];
				set_arg.EventNo = int.Parse(strdata[1]);
				// One map name is redirected to a fixed map name and number.
				if (set_arg.MapName == "f01dbg")
				{
					set_arg.MapName = "a_01";
					set_arg.MapNo = 27;
				}
				break;
			}
			++index;
		}
		reader.Close();

		return 0;
	}

	//  速度調整
	int TimeSpeed( SPI_STACK st, int n )
	{
		return 0;
	}
}
