/*
 * Shows a ring around a transform that opens, closes or fades under a small state machine. Create
 * builds the ring from a prefab parked inactive under main.instance. Attach parents it to a target
 * and turns on LateUpdate, and Detach parks it again. SetState chooses the behaviour, and
 * LateUpdate advances radius and alpha each frame and writes them to the ring's scale and tint.
 */
using UnityEngine;


public class AreaCircle : MonoBehaviour
{
	public enum State
	{
		Idle,
		Erase,
		Open,
		Close
	}

	const float RingEraseSpeed = 4f;
	const float RingOffsetY = 0.01f;
	public  float circleRadius;

	public  GameObject ringObject {get; private set;}
	/// <summary>
	/// Tint alpha of the prefab, read once in Create. SetObjectAlpha scales it by nowAlpha, so 0.5
	/// here and a nowAlpha of 0.4 give 0.2.
	/// </summary>
	public  float ringAlpha {get; private set;}

	public  float nowRadius {get; private set;}
	public  float nowAlpha {get; private set;}

	public  float defHeight {get; private set;}
	public  State state {get; private set;}

	public static AreaCircle Create()
	{
		GameObject ac = Instantiate(main.instance.ringPrefab,
									new Vector3(0f, 0.05f, 0f),
									Quaternion.identity) as GameObject;

		ac.transform.parent = main.instance.transform;
		ac.SetActive(false);

		AreaCircle script = ac.AddComponent<AreaCircle>();
		script.ringObject = ac;
		Color c = ac.renderer.material.GetColor("_TintColor");
		script.ringAlpha = c.a;

		return script;
	}

	public static void Delete(AreaCircle ac)
	{
		if (ac != null) {
			Destroy(ac.gameObject);
		}
	}

	public void Attach(CCharacter chara, float c_height = 0f)
	{
		if (chara && chara.unityRoot) {
			Attach(chara.unityRoot, c_height);
		}
	}

	public void Attach(Transform target, float c_height = 0f)
	{
		defHeight = RingOffsetY;

		// c_height counts only when it is above the offset: 0.5 gives a height of 0.51, while
		// 0.005 leaves it at 0.01.
		if (c_height > RingOffsetY) {
			defHeight += c_height;
		}

	 	ringObject.SetActive(true);
		ringObject.transform.parent = target;
		ringObject.transform.localPosition = new Vector3(0, defHeight, 0);

		ResetState();
		enabled = true;
	}

	public void Detach()
	{
		ringObject.transform.parent = main.instance.transform;
		ringObject.SetActive(false);
		enabled = false;		// LateUpdateの処理を止めるため
	}

	public void ResetState()
	{
		state = State.Idle;

		ringObject.animation.Stop();

		nowRadius = 0;
		nowAlpha = 0;
		SetObjectRadius(nowRadius);
		SetObjectAlpha(nowAlpha);
	}

	public void SetState(State st)
	{
		if (state != st) {
			state = st;

			switch (st) {
			case State.Erase:
				ringObject.animation.Stop();
				break;

			case State.Open:
				ringObject.animation.Play();
				nowAlpha = 1;
				break;

			case State.Close:
				break;

			default:
				break;
			}
		}
	}

	void LateUpdate()
	{
		Material mat = renderer.material;
		mat.renderQueue = mat.shader.renderQueue + Utility.ForRenderQueue.RenderQueueOffsetOf( Utility.ForRenderQueue.RenderQueueOffset.Effect );

		float delTime = Time.deltaTime;

		switch(state) {
		case State.Idle:
			return;

		case State.Erase:
			ringObject.animation.Stop();
			// Alpha falls by 4 per second, so from 1 it reaches 0 in 0.25 s. The radius then drops
			// to 0 and the ring goes idle.
			nowAlpha = Mathf.Clamp01(nowAlpha - RingEraseSpeed*delTime);
			if (nowAlpha == 0) {
				nowRadius = 0;
				state = State.Idle;
			}
			break;

		case State.Open:
			// Each frame covers delTime*6 of the remaining gap, which is 0.1 at 60 fps, so the
			// radius eases toward circleRadius. Lerp clamps that share at 1 on long frames.
			nowRadius = Mathf.Lerp(nowRadius, circleRadius, delTime*6);
			nowAlpha = 1;
			ringObject.animation.Play();
			break;

		case State.Close:
			// Shrinks by circleRadius per second, so a full ring closes in about one second and
			// its alpha stays unchanged.
			nowRadius -= delTime * circleRadius;
			if (nowRadius < 0) {
				nowRadius = 0;
				state = State.Idle;
			}
			break;

		default:
			break;
		}

		if (ScriptFunc.IsPartyTalkMode()) return;		// 会話シーン中は不可視

		SetObjectRadius(nowRadius);
		SetObjectAlpha(nowAlpha);
	}

	void SetObjectRadius(float radius)
	{
		float r = radius * 2;
		ringObject.transform.localScale = new Vector3(r, r, r);
	}

	void SetObjectAlpha(float alpha)
	{
		Color c = ringObject.renderer.material.GetColor("_TintColor");
		c.a = ringAlpha * alpha;
		ringObject.renderer.material.SetColor("_TintColor", c);
	}
}
