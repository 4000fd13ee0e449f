/// <summary>
/// MobileMovieを利用するために必要なコンポーネント
/// 詳細はマニュアルを参照
/// </summary>
using UnityEngine;
using System.Collections;

namespace MMT
{
	public class MobileMovieManager : MonoBehaviour
	{
		public static MobileMovieManager Instance;
		
		private void Awake()
		{
			// The last instance to wake is the one stored, and OnDestroy clears it.
			Instance = this;
		}

		private void OnDestroy()
		{
			Instance = null;
		}
		
		private void OnEnable()
		{
			// Started by name so that the string-based StopCoroutine in OnDisable can end it.
			StartCoroutine("DecodeCoroutine");
		}
		
		private void OnDisable()
		{
			StopCoroutine("DecodeCoroutine");
		}

		private IEnumerator DecodeCoroutine()
		{
			while(true)
			{
				// Once per frame, after rendering finishes, sends plugin event 7 to the native
				// side.
				yield return new WaitForEndOfFrame();
				GL.IssuePluginEvent(7);
			}
		}
	}
}
