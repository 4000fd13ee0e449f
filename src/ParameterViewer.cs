/*
 * Declares ParameterViewer, an empty component that parameter_viewer_utility adds.
 */
using UnityEngine;
using Text = System.Text;
using IO = System.IO;
using System.Diagnostics;
using Diagnostics = System.Diagnostics;
using Debug = UnityEngine.Debug;

public class ParameterViewer : UnityEngine.MonoBehaviour {
}
