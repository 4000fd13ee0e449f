/*
 * Each frame, hands every object in setList to parameter_viewer_utility.SetParameterViewer; a null
 * list is skipped.
 */
using UnityEngine;

public class ParameterViewerSetter : MonoBehaviour {
    public GameObject[] setList = null;
	
	// Update is called once per frame
	void Update () {
        if (setList != null)
        {
            foreach (var gameObject in setList)
            {
                parameter_viewer_utility.SetParameterViewer(gameObject);
            }
        }
	}
}
