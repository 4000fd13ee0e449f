using UnityEngine;
#if UNITY_EDITOR
using System.Diagnostics;
#endif
using Debug = UnityEngine.Debug;

public class StressProvide : MonoBehaviour
{

	public int provideTimer = 10;

	// Use this for initialization
	private void Start()
	{

	}

	// Update is called once per frame
	private void Update()
	{
		System.Threading.Thread.Sleep(this.provideTimer);
	}
}

/**
 * 文字連続処理用パラメータ(tag->func2)
 * __spi_call_tbl2に使われる
 */
public struct SPI_TAG_PARAM2
{
	public string tag;
	public SPI_FUNC2 func2;

	public SPI_TAG_PARAM2(string t, SPI_FUNC2 f2)
	{
		tag = t;
		func2 = f2;
	}
};

/**
 * スレッドから得られる出力値と文字列の取得等が必要

 */
public class spiFuncParam
{
	public object param;
	public bool m_ResumeFlag;

	public spiFuncParam(object o)
	{
		m_ResumeFlag = false;
		param = o;
	}
};
