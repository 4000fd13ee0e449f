// Tests of the field part's jobs as the main loop runs them: the walk loop and the menu, the walk by the camera.
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class FieldJobsTests
{
	static readonly System.Reflection.FieldInfo Tilt = typeof(VirtualPadDir8).GetField("directionValue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

	// a frame with the stick tilted, as the drag sets it
	static float Step(CCharacter2 chara, VirtualPadDir8 pad, Vector2 tilt, out Vector3 moved)
	{
		Tilt.SetValue(pad, tilt);
		Vector3 p = chara.GetPosition();
		EngineHost.RunFrame(1f / 30f);
		moved = chara.GetPosition() - p;
		return moved.magnitude;
	}

	[Fact]
	public void WalkLoop_TheMainLoopWalksOutsideTheFieldMenuAndNotWhileItIsOpen()
	{
		VirtualPadDir8 pad = InputJobsTests.BootFieldWithPad(out Vector2 origin);
		CCharacter2 chara = mloop.GetMainScene().GetControlChara();
		Assert.True(dq_main.IsWalkLoop());
		Assert.True(Step(chara, pad, new Vector2(1f, 0f), out _) > 0f);

		TouchGameUtility.fieldMenuOpened = true;		// FieldGUIMenu.Open
		Assert.Equal(0f, Step(chara, pad, new Vector2(1f, 0f), out _));
		Assert.True(dq_main.IsMenuMode(0));
		Assert.False(dq_main.IsWalkLoop());

		TouchGameUtility.fieldMenuOpened = false;		// closed again
		Assert.True(Step(chara, pad, new Vector2(1f, 0f), out _) > 0f);
		Assert.True(dq_main.IsWalkLoop());
		EngineHost.Reset();
	}

	[Fact]
	public void Walk_UpOnThePadGoesWhereTheMainCameraLooks()
	{
		VirtualPadDir8 pad = InputJobsTests.BootFieldWithPad(out Vector2 origin);
		dqCScene scene = mloop.GetMainScene();
		CCharacter2 chara = scene.GetControlChara();
		CCameraControl cam = scene.GetCamera(CameraID.MAIN);
		Vector3 at = chara.GetPosition();
		cam.SetPos(at + new Vector3(-10f, 5f, 0f));		// behind the player, looking along +x
		cam.SetRef(at);
		Step(chara, pad, new Vector2(0f, 1f), out Vector3 moved);
		Assert.True(moved.x > 0f);
		Assert.Equal(0f, moved.z, 3);
		Assert.Equal(Mathf.PI / 2f, chara.GetRotation().y, 3);	// and faces that way
		EngineHost.Reset();
	}
}
