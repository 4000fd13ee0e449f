/*
 * Routes AssertCore output to this component's Dump on Awake, then disables itself so Update and
 * its IsStop check stop running.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class Assert : MonoBehaviour
{
	
	
	public bool IsStop { get; private set; }
	
	
	public  Texture _bgTexture;

	
	void Awake()
	{
		AssertCore.DumpMethod = new AssertCore.DumpDelegate( Dump );
		
		enabled = false;
	}
	
	void Update()
	{
		if ( IsStop )
		{
			AssertCore.Stop();
		}
	}
	
	private void Dump( string srcFileName, int line, string methodName, string msg )
	{
		
	}
}
