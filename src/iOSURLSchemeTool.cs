/*
 * Declares iOSURLSchemeTool, a plain class that declares no members.
 */
using UnityEngine;

public class iOSURLSchemeTool
{
}
