/*
 * Defines -1 as the value that marks an invalid menu index.
 */
using UnityEngine;

public class MenuCommandBase
{
	public const int INVALID_INDEX = -1;
}
