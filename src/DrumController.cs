// One drum (reel) of the slot machine: spins, slows down from the time it is asked to, stops on a whole tile and tells SlotController.
using UnityEngine;

public class DrumController : MonoBehaviour
{
	const float MAX_SPEED		= 0.5f;		// 1フレームで回るタイル数
	/// <summary>
	/// Once the drum is stopping, speed is multiplied by this every frame: from MAX_SPEED 0.5 it
	/// falls to STOP_SPEED 0.02 after about 79 frames, since 0.96^79 is about 0.04.
	/// </summary>
	const float SLOWDOWN_RATE	= 0.96f;
	const float STOP_SPEED		= 0.02f;
	const float SPIN_TIME		= 1.0f;		// 最初のドラムが止まり始めるまで
	const float STOP_INTERVAL	= 0.6f;		// ドラムごとのずれ

	// ドラムの絵柄（SlotController の配当表の番号）
	static readonly int[] tile_table = {
		0, 3, 1, 4, 0, 2, 5, 1, 0, 6, 2, 3, 1, 7, 0, 4,
	};

	public float	speed;
	public bool		stop_request_flg;

	private int		drum_id;
	private int[]	tiles;
	private float	position;			// 中段のタイル位置
	private bool	spinning;
	private float	slowdown_time;

	public void CreateDrum(int drumId, int machineType)
	{
		drum_id = drumId;
		// 台ごと、ドラムごとに帯をずらす
		int shift = (drumId * 5 + machineType * 3) % tile_table.Length;
		tiles = new int[tile_table.Length];
		for (int i = 0; i < tiles.Length; i++)
		{
			tiles[i] = tile_table[(i + shift) % tile_table.Length];
		}
		position = 0.0f;
		speed = 0.0f;
		stop_request_flg = false;
		spinning = false;
		SetRotation();
	}

	// 中段から offset 段ずれた絵柄
	public int GetTile(int offset)
	{
		int n = tiles.Length;
		// The second modulo keeps a negative sum in range: position 0, offset -1 and 16 tiles give
		// (-1 % 16 + 16) % 16 = 15.
		int index = ((Mathf.RoundToInt(position) + offset) % n + n) % n;
		return tiles[index];
	}

	public void StartSpinning()
	{
		speed = MAX_SPEED;
		spinning = true;
		stop_request_flg = false;
		// slowdown_time stays at MaxValue, so the drum spins at full speed until
		// SetStartSlowdownTime gives a time; Update compares that time with realtimeSinceStartup.
		slowdown_time = float.MaxValue;
		// The delay handed over grows by STOP_INTERVAL per drum: drum 0 gets 1.0 to 1.5 s and drum
		// 2 gets 2.2 to 2.7 s.
		SlotController.Instance.DrumStopRequest(drum_id, SPIN_TIME + drum_id * STOP_INTERVAL + Random.Range(0.0f, 0.5f));
	}

	public void SetStartSlowdownTime(float time)
	{
		slowdown_time = time;
	}

	void Update()
	{
		if (!spinning)
		{
			return;
		}
		if (!stop_request_flg && Time.realtimeSinceStartup >= slowdown_time)
		{
			stop_request_flg = true;
		}
		if (stop_request_flg)
		{
			speed *= SLOWDOWN_RATE;
		}
		position = Mathf.Repeat(position + speed, tiles.Length);
		if (stop_request_flg && speed <= STOP_SPEED)
		{
			// タイルの切れ目にそろえて止める
			position = Mathf.Round(position) % tiles.Length;
			speed = 0.0f;
			spinning = false;
			SlotController.Instance.DrumFinishedMoving(drum_id);
		}
		SetRotation();
	}

	private void SetRotation()
	{
		transform.localRotation = Quaternion.Euler(position * 360.0f / tiles.Length, 0.0f, 0.0f);
	}
}
