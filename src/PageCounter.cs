// Page number display of a list: how the page count is shown.
using UnityEngine;

public class PageCounter : MonoBehaviour
{
	public enum PageNumberDisp
	{
		Auto,
		Text,
	}
}
