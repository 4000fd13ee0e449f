/*
 * Exposes static memory statistics as unsigned counts; every getter here returns 0, and the
 * log-and-screenshot method does no work.
 */
using UnityEngine;

public class MemoryReporter : MonoBehaviour {
	public void SaveLogAndScreenShot(){
	}
	
	public static uint GetProcessMemory()
	{
		return 0;
	}
	
	public static uint GetWireMemory()
	{
	    return 0;
	}

	public static uint GetFreeMemory()
	{
	    return 0;	
		
	}

	public static uint GetActiveMemory()
	{
		return 0;	
			
	}

	public static uint GetInactiveMemory()
	{
		return 0;	
			
	}
	
	public static uint GetPurgeableMemory()
	{
		return 0;	
		
	}
	
}
