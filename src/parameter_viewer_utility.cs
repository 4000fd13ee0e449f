/*
 * Calls GetComponentAddIfNotHave<ParameterViewer> on each transform that EnumerateTransform
 * yields, skipping null or destroyed objects.
 */
using UnityEngine;

public static class parameter_viewer_utility
{
public static void SetParameterViewer ( GameObject game_object )
{
	if ( ! game_object ) return;
	
	foreach ( var t in game_object.transform.EnumerateTransform() )
	{
		t.gameObject.GetComponentAddIfNotHave <ParameterViewer> ();
	}
}
}
