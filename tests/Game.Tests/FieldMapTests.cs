// Tests of the field and maps part: the collision attributes and ground rules that walking the field rests on.
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

/// <summary>
/// Several tests here reset EngineHost or restore the shared save data, items and treasure list
/// before and after they run, because those are static and would otherwise carry over into later
/// tests.
/// </summary>
public class FieldMapTests
{
	/// <summary>
	/// SetZero puts every other field in its zeroed state first, so a block built here differs only
	/// in its name, its polygon bound and its encounter number.
	/// </summary>
	static CollisionAttrData Attr(string name, int maxPoly, int encount)
	{
		var d = new CollisionAttrData();
		d.SetZero();
		d.name = name;
		d.maxPolyIndex = maxPoly;
		d.encountNo = encount;
		return d;
	}

	[Fact]
	public void CollisionAttr_HitPolygonPicksItsBlockAndBareCollidersGetTheNullAttr()
	{
		// Clears objects left by earlier tests, so the collider built here is the only one in the
		// host.
		EngineHost.Reset();
		var ground = new GameObject("ground");
		var col = ground.AddComponent<MeshCollider>();
		var attr = ground.AddComponent<CollisionAttr>();
		// The bounds 10, 25 and 40 split the mesh into three ranges: triangles 0–9 are grass,
		// 10–24 are forest and 25–39 are sand.
		attr.data = new[] { Attr("grass", 10, 1), Attr("forest", 25, 2), Attr("sand", 40, 3) };

		// the first block whose polygon count lies above the hit triangle
		Assert.Equal(1, CollisionAttr.FindData(new RaycastHit { collider = col, triangleIndex = 0 }).encountNo);
		// Triangle 10 equals grass's bound, so the bound is exclusive and the hit falls into
		// forest.
		Assert.Equal(2, CollisionAttr.FindData(new RaycastHit { collider = col, triangleIndex = 10 }).encountNo);
		Assert.Equal("sand", CollisionAttr.FindData(new RaycastHit { collider = col, triangleIndex = 39 }).name);
		// past the last block: no attribute
		Assert.Null(attr.FindData(40));

		// a collider without attributes answers the shared null attribute
		var wall = new GameObject("wall").AddComponent<BoxCollider>();
		// The static FindData is given a hit whose collider has no CollisionAttr component, and it
		// returns collision.NullAttr instead of null.
		CollisionAttrData none = CollisionAttr.FindData(new RaycastHit { collider = wall });
		// Assert.Same checks that it is the same shared instance each time, not a new object.
		Assert.Same(collision.NullAttr, none);
		Assert.Equal("NullAttr", none.name);
		Assert.Equal(0, none.encountNo);
		Assert.Equal(COL_SELECT.NONE, none.mask);
		EngineHost.Reset();
	}

	[Fact]
	public void CollisionAttrData_CopyTakesEveryAttribute()
	{
		// Beyond the three fields that Attr sets, these four are set so that CopyFrom is shown to
		// carry all of them.
		var src = Attr("water", 5, 7);
		src.btlmap = 3;
		src.atari = COLATR_CHARA_ATARI.WATER;
		src.pass = COLATR_CHARA_PASS.THROWOBJ;
		src.foot = COLATR_CHARA_FOOT.HeavyWood;
		var dst = new CollisionAttrData();
		dst.CopyFrom(src);
		Assert.Equal("water", dst.name);
		Assert.Equal(7, dst.encountNo);
		Assert.Equal(3, dst.btlmap);
		Assert.Equal(COLATR_CHARA_PASS.THROWOBJ, dst.pass);
		Assert.Equal(COLATR_CHARA_FOOT.HeavyWood, dst.foot);
		// src never sets camAtari, yet dst reads the WATER value cast to the camera enum.
		Assert.Equal((COLATR_CAMERA_ATARI)COLATR_CHARA_ATARI.WATER, dst.camAtari);
		// SetZero resets the enum fields too, putting atari back to NONE and foot back to Default.
		dst.SetZero();
		Assert.Equal(COLATR_CHARA_ATARI.NONE, dst.atari);
		Assert.Equal(COLATR_CHARA_FOOT.Default, dst.foot);
	}

	[Fact]
	public void TranceNormal_MovesTheTriangleByThePresetMatrixAndCrossesItsEdges()
	{
		Matrix4x4 m = Matrix4x4.TRS(new Vector3(5f, 0f, 0f), Quaternion.identity, Vector3.one);
		// The matrix is stored by pre_trance_normal before the call that uses it, so it must be
		// set first.
		collision.pre_trance_normal(ref m);
		sceVu0FVECTOR p0 = new Vector3(0f, 0f, 0f);
		sceVu0FVECTOR p1 = new Vector3(0f, 0f, 1f);
		sceVu0FVECTOR p2 = new Vector3(1f, 0f, 0f);
		sceVu0FVECTOR n;
		// The points are moved in place through ref: p0 (0,0,0) becomes (5,0,0) and p2 (1,0,0)
		// becomes (6,0,0). The normal is edge p0→p1 (0,0,1) crossed with edge p0→p2 (1,0,0), which
		// gives (0,1,0).
		collision.trance_normal(ref p0, ref p1, ref p2, out n);
		Assert.Equal(new Vector3(5f, 0f, 0f), (Vector3)p0);
		Assert.Equal(new Vector3(6f, 0f, 0f), (Vector3)p2);
		// a floor triangle wound this way faces up
		Assert.Equal(new Vector3(0f, 1f, 0f), (Vector3)n);
	}

	[Fact]
	public void FieldUtility_GroundWithoutHitIsBottomlessAndXZRulesIgnoreHeight()
	{
		EngineHost.Reset();
		Vector3 p = new Vector3(3f, 7f, -2f);
		// With no ground hit, the height is negative infinity. GetGroundPosition keeps x and z and
		// puts that height in y.
		Assert.Equal(float.NegativeInfinity, FieldUtility.GetGroundHeight(p));
		Vector3 g = FieldUtility.GetGroundPosition(p);
		Assert.Equal(3f, g.x);
		Assert.Equal(-2f, g.z);
		Assert.Equal(float.NegativeInfinity, g.y);

		// Each XZ helper drops y. (4,9,0) seen from the origin normalizes to (1,0,0), (3,-5,4)
		// against (0,100,0) gives 3²+4² = 25, and (3,50,4) has an XZ length of 5.
		Assert.Equal(new Vector3(1f, 0f, 0f), FieldUtility.XZDirection(new Vector3(0f, 0f, 0f), new Vector3(4f, 9f, 0f)));
		Assert.Equal(25f, FieldUtility.XZSqrDistance(new Vector3(0f, 100f, 0f), new Vector3(3f, -5f, 4f)));
		Assert.Equal(5f, FieldUtility.XZLength(new Vector3(3f, 50f, 4f)));
	}

	[Fact]
	public void FpPlace_AnswersItsOwnAndTheBaseClassIdAndCopiesBaseAndPlaceFields()
	{
		var src = new CFpPlace();
		src.Initialize();
		Assert.Equal((int)MG_CLASS_ID.FP_PLACE, src.Iam());
		Assert.True(src.Interface((int)MG_CLASS_ID.FP_PLACE));
		// Interface answers true for its own id and for the id a plain CFuncPointBase reports, and
		// false for -1.
		Assert.True(src.Interface(new CFuncPointBase().Iam()));
		Assert.False(src.Interface(-1));
		Assert.Equal(FP_TYPE.NOT, src.type);
		Assert.True(src.on_flg);
		Assert.Equal(Vector3.one, src.GetScale());

		src.name = "tree01";
		src.type = FP_TYPE.POS;
		src.on_flg = false;
		src.lod = 2;
		src.SetPosition(new Vector3(1f, 2f, 3f));
		src.SetRotation(0f, 90f, 0f);
		var dst = new CFpPlace();
		// CopyFrom carries the base fields (name, type, on_flg, lod, position and rotation) as
		// well as the place field.
		dst.CopyFrom(src);
		Assert.Equal("tree01", dst.name);
		Assert.Equal(FP_TYPE.POS, dst.type);
		Assert.False(dst.on_flg);
		Assert.Equal(2, dst.lod);
		Assert.Equal(DQ_FP_PLACE_DATAID.DQMAP_FP_PLACE_TREE, dst.place);
		Assert.Equal(new Vector3(1f, 2f, 3f), dst.GetPosition());
		Assert.Equal(new Vector3(0f, 90f, 0f), dst.GetRotation());
	}

	[Fact]
	public void GetLoadMapInfo_PointsAtTheMapsFolderFromTheMapTable()
	{
		int no = dq_mapinfo.SearchMapNo("f01");
		Assert.True(no >= 0);
		SCN_LOADMAP_INFO2 info;
		// The table entry fills path "map/<name>/", with the file name and the map name equal to
		// the entry's name.
		Assert.True(dq_mapjump.GetLoadMapInfo(out info, no));
		Assert.Equal("map/f01/", info.file_info.path);
		Assert.Equal("f01", info.file_info.fname);
		Assert.Equal("f01", info.map_name);
		Assert.True(info.file_info.load_flag);
		Assert.False(info.file_info.load_pak);
		Assert.Equal(320, info.place_parts_num);
		Assert.True(dq_mapinfo.IsCheckField(no));
		Assert.Equal(1, dq_mapinfo.CheckRulaMap(dq_mapinfo.SearchMapNo("d01")));
		// a number past the table: no map to load
		Assert.False(dq_mapjump.GetLoadMapInfo(out info, 999));
		// A number past the table returns false and leaves info null, so the bool must be checked
		// before info is read.
		Assert.Null(info);
	}

	[Fact]
	public void WalkDistance_EachBlockOfStepsCountsDownRepelAndHolyWaterAndFlagsTheirEnd()
	{
		CPersistItem items = dq_main.SaveData.UserData.PersistItem;
		// These are the global save data's counters, so they and the walk distance are reset at
		// both ends.
		items.Initialize();
		MAIN_CTRL_INFO ctrl = dq_ctrl.main_ctrl_info;
		ctrl.resetWalkDistance();
		items.Toherosu = 2;
		items.Seisui = 1;
		int chng;
		// under one block (56) nothing counts down
		Assert.Equal(50f, ctrl.addWalkDistance(50f, out chng, true));
		// chng is a bit set of the counters that ran out. 50 stays under the block of 56, so it
		// stays 0.
		Assert.Equal(0, chng);
		Assert.Equal(2, items.Toherosu);
		// crossing the block: holy water runs out (bit 3), repel goes on
		ctrl.addWalkDistance(10f, out chng, true);
		// 50 + 10 = 60 crosses 56 once: Toherosu goes from 2 to 1 and Seisui from 1 to 0.
		Assert.Equal(1 << 3, chng);
		Assert.Equal(1, items.Toherosu);
		Assert.Equal(0, items.Seisui);
		// two blocks at once: repel runs out (bit 0)
		Assert.Equal(172f, ctrl.addWalkDistance(112f, out chng, true));
		// 60 + 112 = 172 crosses the boundaries at 112 and 168, and Toherosu reaches 0. The return
		// value is the running total.
		Assert.Equal(1 << 0, chng);
		Assert.Equal(0, items.Toherosu);
		// without encounters the counters stay
		items.Shinobi = 3;
		// With the last argument false, 200 units cross blocks but no counter changes.
		ctrl.addWalkDistance(200f, out chng, false);
		Assert.Equal(0, chng);
		Assert.Equal(3, items.Shinobi);
		// walking back never goes below zero
		Assert.Equal(0f, ctrl.addWalkDistance(-1000f, out chng, true));
		// A step of -1000 clamps the total at 0 and does not go negative.
		ctrl.resetWalkDistance();
		items.Initialize();
	}

	[Fact]
	public void BridgePlank_CountsAPointOnItWithATenthOfSlackAtTheEdges()
	{
		var bridge = new CBridge();
		Vector3[] plank = { new Vector3(0f, 0f, 0f), new Vector3(10f, 0f, 0f), new Vector3(10f, 0f, 4f), new Vector3(0f, 0f, 4f) };
		Assert.True(bridge.InSquare(plank, new Vector3(5f, 3f, 2f)));		// height does not count
		Assert.True(bridge.InSquare(plank, new Vector3(1f, 0f, 3.5f)));		// in the second half
		// At 12, x is 2 past the edge, which stays outside even after the widening. z = -2 is
		// outside on the near side.
		Assert.True(bridge.InSquare(plank, new Vector3(10.3f, 0f, 2f)));	// just past the edge: the triangles are scaled by 1.2
		Assert.False(bridge.InSquare(plank, new Vector3(12f, 0f, 2f)));
		Assert.False(bridge.InSquare(plank, new Vector3(5f, 0f, -2f)));
		// A new bridge reports BRG_NULL, and the InSquare queries leave that unchanged.
		Assert.Equal(CBridge.BRG_NULL, bridge.GetStatus());
	}

	// the treasure list holds one barrel, taru01, with 50 gold under treasure flag 3 (not yet found): its record
	internal static CTreasure PutGoldBarrel()
	{
		// pGetData supplies the node's CTreasure. Since the node replaces the manager's
		// treasure_list, the calling test sets it back to null at its end.
		var node = new CList<CTreasure>();
		CTreasure gold = node.pGetData();
		gold.admin_id = "taru01";
		gold.item_type[0] = 1;		// お金
		gold.item_no[0] = 50;
		gold.save_flag = 3;
		ScriptFunc.GetTreasureManager().treasure_list = node;
		// Clearing flag 3 makes the barrel count as not yet found.
		dq_main.SaveData.Scenario.SetTreasureFlag(3, false);
		return gold;
	}

	[Fact]
	public void ThrownBarrel_GivesItsLootOnceSetsTheTreasureFlagAndFreesItsSlot()
	{
		EngineHost.Reset();
		SceneEventTests.NewApp();
		App.mainEvent = new EventScript();
		dq_mes.InitSystemMessInfo();
		CTreasureManager treasures = ScriptFunc.GetTreasureManager();
		CTreasure gold = PutGoldBarrel();
		// Money starts at 100, so the 50 gold shows as 150.
		dq_main.SaveData.UserData.Money = 100;

		var mgr = new CThrowObjManager();
		// Entry(null) returns 0. A valid argument returns 1, and Check then reads 1.
		Assert.Equal(0, mgr.Entry(null));
		var taru = new CTaru();
		var parts = new CMapParts { name = "taru01" };
		Assert.Equal(1, mgr.Entry(new THROW_OBJARG { parts = parts, taru = taru }));
		Assert.Equal(1, mgr.Check());
		// After Broken, four Steps pay nothing, and the payment comes on the fifth.
		taru.Broken(null, 0);			// it hit the ground
		for (int i = 0; i < 4; i++) mgr.Step(null);
		Assert.Equal(100, dq_main.SaveData.UserData.Money);		// the pieces fly a few frames first
		mgr.Step(null);
		// The parts name taru01 is the same as the treasure's admin_id. The fifth step pays 50,
		// sets flag 3, marks the treasure destroyed and makes Check read 0.
		Assert.Equal(150, dq_main.SaveData.UserData.Money);
		Assert.True(dq_main.SaveData.Scenario.GetTreasureFlag(3));
		Assert.Equal(CTreasure.STATUS.STATUS_DESTROY, gold.status);
		Assert.Equal(0, mgr.Check());

		// the same barrel again: its flag is set, nothing more
		var again = new CTaru();
		// With flag 3 already set, breaking the same barrel pays nothing, though Check still reads
		// 0 after five steps.
		mgr.Entry(new THROW_OBJARG { parts = parts, taru = again });
		again.Broken(null, 0);
		for (int i = 0; i < 5; i++) mgr.Step(null);
		Assert.Equal(150, dq_main.SaveData.UserData.Money);
		Assert.Equal(0, mgr.Check());
		// Puts back the shared treasure list and main event.
		treasures.treasure_list = null;
		App.mainEvent = null;
		EngineHost.Reset();
	}

	[Fact]
	public void ZoomSlider_DragsInverselyWithinTheBarAndResetsToItsFirstPlace()
	{
		EngineHost.Reset();
		var barObj = new GameObject("bar");
		// A bar width of 400 and a button width of 40 give a travel of (400 − 40) / 2 = 180 each
		// way.
		barObj.transform.localScale = new Vector3(400f, 10f, 1f);
		var bar = barObj.AddComponent<GUIScaleMapSlideBar>();
		var buttonObj = new GameObject("button");
		buttonObj.transform.localScale = new Vector3(40f, 40f, 1f);
		// The start at x = 10 is the place InitSlidePos brings back.
		buttonObj.transform.localPosition = new Vector3(10f, 0f, 0f);
		var button = buttonObj.AddComponent<GUIScaleMapSlideButton>();
		button.slideBar = bar;
		var slider = new GameObject("slider").AddComponent<GUIScaleMapSlider>();
		slider.slideButton = button;
		EngineHost.RunFrame(0.02f);

		// The drag is inverse: −50 on x moves the slide position from 10 to 60.
		button.OnDrag(new Vector2(-50f, 0f));
		Assert.Equal(60f, slider.GetSlidePos());
		button.OnDrag(new Vector2(-500f, 0f));		// past the right end: (400 - 40) / 2
		Assert.Equal(180f, slider.GetSlidePos());
		// A drag of +1000 stops at the left end, −180.
		button.OnDrag(new Vector2(1000f, 0f));
		Assert.Equal(-180f, slider.GetSlidePos());
		slider.InitSlidePos();
		Assert.Equal(10f, slider.GetSlidePos());
		EngineHost.Reset();
	}
}
