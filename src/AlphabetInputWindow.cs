// The alphabet keyboard window of the code input on the communication page: what is typed in its
// input field goes into the AlphabetInputData that the code input reads, and its submit key
// calls the data's submit.
using UnityEngine;

public class AlphabetInputWindow : ShopDelayWindow
{
	private enum eListIndex
	{
		Other_Input = 0,
	}

	private AlphabetInputData mInputData = new AlphabetInputData();
	private string mLastText = string.Empty;		// 前回入力欄と合わせた文字

	public AlphabetInputData InputData {
		get { return mInputData; }
	}

	protected override void PostCreate()
	{
		base.PostCreate();
		GetInput().onSubmit = OnSubmit;
	}

	protected override void UpdateInner()
	{
		base.UpdateInner();
		if (!IsCreateWindow) {
			return;
		}
		UIInput input = GetInput();
		if (mInputData.text == mLastText) {
			mInputData.text = input.text.ToUpperInvariant();	// 文字数制限はデータ側
		}
		input.text = mInputData.text;		// データ側で消されたときは入力欄も消す
		mLastText = mInputData.text;
	}

	private UIInput GetInput()
	{
		return windowPrefabTag.otherGameObjectList[(int)eListIndex.Other_Input].GetComponent<UIInput>();
	}

	private void OnSubmit(string inputString)
	{
		if (mInputData.onSubmit != null) {
			mInputData.onSubmit();
		}
	}
}
