using UnityEngine;

/// <summary>
/// Control of the lighting in the slot machine.
/// </summary>
public class LightController : MonoBehaviour
{
	// --------------------------------------------------------
	// Private members.
	// --------------------------------------------------------
	
	// Until the game has started can be determined if you have finished creating the object. Models and other objects.
	private bool _isStartEnd;

	// The number of Rina in the seven objects. 
	private const int SEVEN_NUM = 3;
	// Number of lines. 
	private const int LINE_NUM = 5;
	// The total number of fruit (what? 7). 
	private const int FRUIT_NUM = 7;
	
	// The lights on the object of each line. 
	private UnityEngine.GameObject[] seven_small_lights = new UnityEngine.GameObject[SEVEN_NUM];
	private UnityEngine.GameObject[] seven_big_lights = new UnityEngine.GameObject[SEVEN_NUM];
	private UnityEngine.GameObject[] fruit_lights = new UnityEngine.GameObject[FRUIT_NUM];
	private UnityEngine.GameObject[] line_lights = new UnityEngine.GameObject[LINE_NUM];
	
	// Flashing ON / OFF-specific frame count. 
	private int frame;

	private bool[] flash_fruit_lights = new bool[FRUIT_NUM];
	private bool[] flash_line_lights = new bool[LINE_NUM];

	private enum SEVENLIGHTSTATE { OFF, CYCLING, FLASHING };
	private int seven_light_state = (int)SEVENLIGHTSTATE.CYCLING;

	// --------------------------------------------------------
	// Public Methods
	// --------------------------------------------------------
	// --------------------------------------------------------
	// Private Methods
	// --------------------------------------------------------
	// --------------------------------------------------------
	// MonoBehaviour Methods
	// --------------------------------------------------------

	void Start()
	{
		//seven light
		seven_small_lights[0] = GameObject.Find("slot01:_7_L_2");
		seven_small_lights[1] = GameObject.Find("slot01:_7_c_1");
		seven_small_lights[2] = GameObject.Find("slot01:_7_R_2");
		seven_big_lights[0] = GameObject.Find("slot01:grid56");
		seven_big_lights[1] = GameObject.Find("slot01:grid54");
		seven_big_lights[2] = GameObject.Find("slot01:grid55");
		fruit_lights[0] = GameObject.Find("slot01:cube13");
		fruit_lights[1] = GameObject.Find("slot01:cube12");
		fruit_lights[2] = GameObject.Find("slot01:cube11");
		fruit_lights[3] = GameObject.Find("slot01:cube10");
		fruit_lights[4] = GameObject.Find("slot01:cube9");
		fruit_lights[5] = GameObject.Find("slot01:cube8");
		fruit_lights[6] = GameObject.Find("slot01:cube7");
		line_lights[0] = GameObject.Find("slot01:lamp01__v0_1");
		line_lights[1] = GameObject.Find("slot01:lamp02__v0_1");
		line_lights[2] = GameObject.Find("slot01:lamp03__v0_1");
		line_lights[3] = GameObject.Find("slot01:lamp04__v0_1");
		line_lights[4] = GameObject.Find("slot01:lamp05__v0_1");
		this.TurnOffLights();
		//! TEMP: Apply immediately completed.
		this._isStartEnd = true;
	}
	
	/// <summary>
	/// Whether you have finished creating an object to check.
	/// </summary>
	public bool IsStartEnd()
	{
		return _isStartEnd;
	}

	/// <summary>
	/// Lights set for each fruit.
	/// </summary>
	public void SetFruitLight(int _Index, bool _Value)
	{
		if (_Index >= 0 && _Index < FRUIT_NUM) {
			this.fruit_lights[_Index].renderer.enabled = _Value;
		}
	}
	public void SetFruitLightFlash(int _Index, bool _Value)
	{
		if (_Index >= 0 && _Index < FRUIT_NUM ) {
			this.flash_fruit_lights[_Index] = _Value;
			if ( _Value && this.seven_light_state == (int)SEVENLIGHTSTATE.CYCLING ) {
				this.seven_light_state = (int)SEVENLIGHTSTATE.OFF;
			}
		}
		else if (_Index == FRUIT_NUM ) {
			if ( _Value ) {
				this.seven_light_state = (int)SEVENLIGHTSTATE.FLASHING;
			}
		}
	}

	/// <summary>
	/// Set the lights of each line.
	/// </summary>
	public void SetNumberLight(int _Index, bool _Value)
	{
		if (0 <= _Index && _Index < LINE_NUM) {
			this.line_lights[_Index].renderer.enabled = _Value;
		}
	}
	public void SetNumberLightFlash(int _Index, bool _Value)
	{
		if (0 <= _Index && _Index < LINE_NUM) {
			this.flash_line_lights[_Index] = _Value;
		}
	}

	// Lights out.
	public void TurnOffLights()
	{
		this.seven_light_state = (int)SEVENLIGHTSTATE.CYCLING;
		for (int i = 0; i < FRUIT_NUM; i++) {
			this.SetFruitLight(i, false);
			this.SetFruitLightFlash(i, false);
		}
		for (int i = 0; i < LINE_NUM; i++) {
			this.SetNumberLight(i, false);
			this.SetNumberLightFlash(i, false);
		}
	}

	// Update is called once per frame
	void Update()
	{
		bool visible = ((frame / 15) % 2) == 0;
		switch (this.seven_light_state) {
		case (int)SEVENLIGHTSTATE.OFF:
			for (int i = 0; i < SEVEN_NUM; i++) {
				this.seven_small_lights[i].renderer.enabled = false;
				this.seven_big_lights[i].renderer.enabled = false;
			}
			break;
		case (int)SEVENLIGHTSTATE.CYCLING:
			int show_seven_index = (frame / 8) % 3;
			for (int i = 0; i < SEVEN_NUM; i++) {
				bool show = (i == show_seven_index);
				this.seven_small_lights[i].renderer.enabled = show;
				this.seven_big_lights[i].renderer.enabled = show;
			}
			break;
		case (int)SEVENLIGHTSTATE.FLASHING:
			for (int i = 0; i < SEVEN_NUM; i++) {
				this.seven_small_lights[i].renderer.enabled = visible;
				this.seven_big_lights[i].renderer.enabled = visible;
			}
			break;
		}

		for (int i = 0; i < FRUIT_NUM; i++) {
			if (this.flash_fruit_lights[i]) {
				this.fruit_lights[i].renderer.enabled = visible;
			}
		}

		for (int i = 0; i < LINE_NUM; i++) {
			if (this.flash_line_lights[i]) {
				this.line_lights[i].renderer.enabled = visible;
			}
		}
		++frame;
	}
}
