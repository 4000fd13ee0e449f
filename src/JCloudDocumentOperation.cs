/// <summary>
/// Public mutable state of one document operation: progress, success, result, completion and an
/// optional error.
/// </summary>
public class JCloudDocumentOperation {
	public float progress = 0f;
	public bool success = false;
	public object result = null;
	public bool finished = false;
	public JCloudDocumentError? error = null;
}
