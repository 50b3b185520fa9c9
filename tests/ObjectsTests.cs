/*
 * Drives each interactive object in the levels from its trigger to its end state. Triggers are a
 * click, a double click, an entered plane or a look. The tests check door angles, positions,
 * velocities, audio and shared Consts flags. Helper methods hold shared setups: Container picks
 * the script, door and rotation axis for each timed container. EnterShower meets the box's
 * precondition, and BatsDoorFalls triggers the door that the bats test builds on.
 */
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>Jobs 27-53: the objects, each from its trigger to its end state.</summary>
public class ObjectsTests
{
	public ObjectsTests() => New();

	[Fact]
	public void Wardrobe0OpensOnDoubleClickAndClosesUntagged()
	{
		// The player stands at the origin with the wardrobe 1.5 ahead, within reach, so the click
		// lands on it.
		Rig(0, 0, 0);
		GameObject w = Obj("wardrobe", 0, 0, 1.5f, Consts.wardrobe0Tag, box: true);
		var s = w.AddComponent<Wardrobe0Script>();
		s.wardrobeDoorR = Lid("doorR", 0.5f, 0, 1, w);
		s.wardrobeRotPointR = Obj("hingeR", 0.9f, 0, 1, parent: w);
		s.wardrobeDoorL = Lid("doorL", -0.5f, 0, 1, w);
		s.wardrobeRotPointL = Obj("hingeL", -0.9f, 0, 1, parent: w);
		Click(w);
		// The right door swings about y until it rests between 230 and 250 degrees; the extra
		// second of run confirms it stays in that range.
		Until(() => Angle(s.wardrobeDoorR, 1) < 250 && Angle(s.wardrobeDoorR, 1) > 230, 5);
		Run(1);
		Assert.InRange(Angle(s.wardrobeDoorR, 1), 230, 250);
		Assert.False(Consts.torchActive);
		// A double click while still facing the open wardrobe swings the door back to within 5
		// degrees of zero. It also leaves the wardrobe untagged, so it cannot be opened again; the
		// torch stays off throughout.
		DoubleClick();
		Until(() => w.tag == Consts.untagged, 5);
		Assert.InRange(Angle(s.wardrobeDoorR, 1), 0, 5);
	}

	[Fact]
	public void ElevatorOpensGroundDoorsClosesUnlessPhotocellThenCarriesPlayerUp()
	{
		Rig(0, 0, -3);
		var e = Fill(Add<ElevatorScript>("lift"));
		// All three right doors start at x 0.5, the closed position that later checks compare
		// exactly. The top-floor door is then lifted 10.6, the height the car travels to.
		e.liftDoorR.transform.position = e.liftDoor_1R.transform.position = e.liftDoor3R.transform.position = new Vector3(0.5f, 0, -0.2f);
		e.liftDoor3R.transform.position += new Vector3(0, 10.6f, 0);
		GameObject panel = Obj("panel", 1, 0, -2, Consts.elevPanel_1Tag, box: true);
		Click(panel);
		Assert.True(e.elevetatorLight.gameObject.activeSelf && e.liftDoorsAudio.isPlaying);
		// The ground doors slide out to x 1.3 or more within 3 and stay open for at least 3.9
		// more. They then close back to exactly 0.5, and the cab light goes off.
		Until(() => e.liftDoor_1R.transform.position.x >= 1.3f, 3);
		Run(3.9f);
		Assert.True(e.liftDoor_1R.transform.position.x >= 1.3f);
		Until(() => e.liftDoor_1R.transform.position.x == 0.5f, 3);
		Frames();
		Assert.False(e.elevetatorLight.gameObject.activeSelf);
		Click(panel);
		Run(3);
		// Standing in the doorway acts as the photocell: after 9 in total the doors are still
		// open, and moving inside the car lets them close.
		player.transform.position = Vector3.zero; // in the doorway
		Run(6);
		Assert.True(e.liftDoor_1R.transform.position.x >= 1.3f);
		player.transform.position = new Vector3(0, 0, 1.5f);
		Until(() => e.liftDoor_1R.transform.position.x == 0.5f, 8);
		GameObject button = Obj("button", 0, 0, 2.5f, Consts.elevInternTag, box: true);
		// Parenting the button to the car makes it ride up with the car.
		button.transform.SetParent(e.transform);
		Click(button);
		Run(1);
		Assert.True(e.liftGoingUpAudio.isPlaying);
		// Clicks are locked during the ride. The car reaches 10.6 within 11 and carries the player
		// to the same height. Only the upper doors open there; the ground door stays at 0.5.
		Assert.False(Consts.allowClickAction);
		Until(() => e.transform.position.y >= 10.6f, 11);
		Assert.Equal(10.6f, player.transform.position.y, 1);
		Until(() => e.liftDoor3R.transform.position.x >= 1.3f, 3);
		Assert.Equal(0.5f, e.liftDoor_1R.transform.position.x);
		Until(() => e.liftDoor3R.transform.position.x == 0.5f, 8);
	}

	[Fact]
	public void Wardrobe1OpensAndDropsItsRightDoor()
	{
		Rig();
		var w = Fill(Clickable("wardrobe1", Consts.wardrobe0Tag).AddComponent<Wardrobe1Script>());
		w.wardrobeDoorR = Lid("doorR", 0.5f, 0, 1);
		Frames();
		Assert.False(w.diary.activeSelf);
		Click(w.gameObject);
		Assert.True(w.openDoorAudio.isPlaying);
		Run(1.2f);
		Rigidbody rb = w.wardrobeDoorR.GetComponent<Rigidbody>();
		// After turning to 245–255 degrees, the dropped door has a rigidbody moving at (-0.2, 0,
		// -0.2) and a box collider.
		Assert.Equal(new Vector3(-0.2f, 0, -0.2f), rb.velocity);
		Assert.NotNull(w.wardrobeDoorR.GetComponent<BoxCollider>());
		Assert.InRange(Angle(w.wardrobeDoorR, 1), 245, 255);
		Assert.True(w.doorFallingAudio.isPlaying && w.tag == Consts.untagged);
	}

	[Fact]
	public void Wardrobe2ShowsCadaverRingsPhoneThenCloses()
	{
		Rig();
		var w = Fill(Clickable("wardrobe2", Consts.wardrobe0Tag).AddComponent<Wardrobe2Script>());
		w.wardrobeDoorR = Lid("doorR", 0.5f, 0, 1);
		Frames();
		Click(w.gameObject);
		Run(1);
		Assert.True(w.cadaver.activeSelf && Consts.wardrobeSomebodyKnockingOpened);
		// For the first second the cadaver shows, the knocking flag is set and the wardrobe is
		// untagged, while the phone's audio object stays inactive.
		Assert.False(w.cellphoneAudio.gameObject.activeSelf);
		Assert.Equal(Consts.untagged, w.tag);
		// 3.6 later the phone's third material takes the given dark colour and the tag returns.
		// That lets a second click close the door to zero and untag the wardrobe for good.
		Run(3.6f);
		Assert.Equal(new Color(0, 5f / 255, 10f / 255), w.cellPhone.GetComponent<Renderer>().materials[2].color);
		Assert.Equal(Consts.wardrobe0Tag, w.tag);
		Click(w.gameObject);
		Run(1);
		Assert.False(w.cadaver.activeSelf);
		Assert.Equal(0, Angle(w.wardrobeDoorR, 1));
		Assert.Equal(Consts.untagged, w.tag);
	}

	/// <summary>Jobs 31-33, 35, 37: a container swings open for its time on a click, and closes back to its start on the next.</summary>
	[Theory]
	[InlineData("wardrobe3")]
	[InlineData("cabinet0")]
	[InlineData("cabinet1")]
	[InlineData("cabinetDouble1")]
	[InlineData("box1")]
	public void TimedContainerOpensAndClosesBackUntagged(string kind)
	{
		// Each kind must turn its door more than 60 degrees within 1.2. On the next click it must
		// return to its starting angle and exact position. Only wardrobe3 sets
		// bigRoomWardrobeOpened.
		Rig();
		(GameObject c, GameObject door, int axis) = Container(kind);
		float closed = Angle(door, axis);
		Vector3 at = door.transform.position;
		if (kind == "box1") EnterShower();
		Frames();
		Click(c);
		Run(1.2f);
		Assert.True(System.Math.Abs(Angle(door, axis) - closed) > 60);
		Assert.Equal(kind == "wardrobe3", Consts.bigRoomWardrobeOpened);
		Click(c);
		Run(1.2f);
		Assert.Equal(closed, Angle(door, axis), 1);
		Assert.Equal(at, door.transform.position);
		Assert.Equal(Consts.untagged, c.tag);
	}

	/// <summary>Box1 opens only once the shower plane has been entered.</summary>
	static void EnterShower()
	{
		// Entering this plane is the box's precondition; the player is then put back at the
		// origin, where the box is in reach.
		GameObject shower = Plane(Consts.effectPlaneAllisonInShowerTag, 0, 0, -3);
		Frames();
		Enter(shower);
		player.transform.position = Vector3.zero;
	}

	/// <summary>
	/// Returns the container, the door whose angle the tests read, and the axis to read it on: 1
	/// for hinged doors, 0 for the box lid. Kinds starting with box get box0Tag and all others
	/// cabinet0Tag, wardrobe3 included. The assignment inside each tuple stores the door on the
	/// script and returns it in one expression.
	/// </summary>
	static (GameObject, GameObject, int) Container(string kind)
	{
		GameObject c = Clickable(kind, kind.StartsWith("box") ? Consts.box0Tag : Consts.cabinet0Tag);
		switch (kind)
		{
			case "wardrobe3":
				return (c, Fill(c.AddComponent<Wardrobe3Script>()).wardrobeDoorR = Lid("doorR", 0.5f, 0, 1), 1);
			case "cabinet0":
				return (c, Fill(c.AddComponent<Cabinet0Script>()).cabinetDoorUp = Lid("door", 0.5f, 0, 1), 1);
			case "cabinet1":
				return (c, Fill(c.AddComponent<Cabinet1Script>()).cabinetDoorUp = Lid("door", 0.5f, 0, 1), 1);
			case "cabinetDouble1":
				var d = c.AddComponent<CabinetDouble1Script>();
				d.cabinetDoorUpL = Lid("doorL", -0.5f, 0, 1);
				return (c, Fill(d).cabinetDoorUpR = Lid("doorR", 0.5f, 0, 1), 1);
			default:
				var b = c.AddComponent<Box1Script>();
				b.boxDoorR = Obj("lidR", 0.2f, 0.5f, 1.5f);
				// The right lid starts tipped to 281 on x, the closed angle the timed test expects
				// it to return to.
				b.boxDoorR.transform.localEulerAngles = new Vector3(281, 180, 180);
				b.boxDoorL = Obj("lidL", -0.2f, 0.5f, 1.5f);
				Fill(b);
				return (c, b.boxDoorR, 0);
		}
	}

	[Fact]
	public void Bedside1DrawerSlidesOutWithDiaryAndBack()
	{
		Rig();
		var b = Fill(Clickable("bedside1", Consts.bedside0Tag).AddComponent<Bedside1Script>());
		Vector3 drawer = b.drawer.transform.position, diary = b.diary.transform.position;
		Frames();
		Click(b.gameObject);
		Assert.True(b.openingAudio.isPlaying);
		Run(0.6f);
		// Over 0.6 the drawer slides 0.3 toward -x and the diary 0.3 toward -z. The diary stays
		// hidden and the opening sound has finished.
		Assert.Equal(-0.3f, b.drawer.transform.position.x - drawer.x, 1);
		Assert.Equal(-0.3f, b.diary.transform.position.z - diary.z, 1);
		Assert.False(b.diary.activeSelf || b.openingAudio.isPlaying);
		Click(b.gameObject);
		Run(0.6f);
		Assert.Equal(drawer, b.drawer.transform.position);
		Assert.Equal(Consts.untagged, b.tag);
	}

	/// <summary>Jobs 29, 33, 35, 37, 38: with enough effects counted, the first container opened takes the diary.</summary>
	[Theory]
	[InlineData("wardrobe1")]
	[InlineData("cabinet1")]
	[InlineData("cabinetDouble1")]
	[InlineData("box1")]
	[InlineData("bedside1")]
	public void FirstContainerOpenedWithEnoughEffectsTakesTheDiary(string kind)
	{
		Rig();
		GameObject c;
		if (kind == "wardrobe1") c = Fill(Clickable(kind, Consts.wardrobe0Tag).AddComponent<Wardrobe1Script>()).gameObject;
		else if (kind == "bedside1") c = Fill(Clickable(kind, Consts.bedside0Tag).AddComponent<Bedside1Script>()).gameObject;
		else c = Container(kind).Item1;
		// The diary is found by name, so each setup must create exactly one object called diary
		// that starts hidden.
		GameObject diary = GameObject.Find("diary");
		if (kind == "box1") EnterShower();
		Frames();
		Assert.False(diary.activeSelf);
		// Counting up to the maximum number of effects makes this first click the one that places
		// the diary. The diary turns active, Consts records both the container and the diary, and
		// the container's collider is switched off.
		CountEffects(Consts.numActivatedEffectsForFinalMax);
		Click(c);
		Assert.True(diary.activeSelf);
		Assert.Same(c, Consts.setDiaryHereObject);
		Assert.Same(diary, Consts.diaryChildOfObject);
		Assert.False(c.GetComponent<Collider>().enabled);
	}

	/// <summary>Jobs 34 and 36: a container opens to its angle on a click and closes back to its limit on the next.</summary>
	[Theory]
	[InlineData("cabinetDouble0", 1, 245, 250, 0, 5)]
	[InlineData("box0", 0, 40, 45, 276, 281)]
	public void AngleContainerOpensToItsLimitAndClosesUntagged(string kind, int axis, float openMin, float openMax, float closedMin, float closedMax)
	{
		Rig();
		// Both kinds use cabinetDouble0Tag. The box0 lid starts at 285 on x, opens to 40–45 and
		// closes to 276–281, so it returns near its start but not exactly to it.
		GameObject c = Clickable(kind, Consts.cabinetDouble0Tag), door;
		if (kind == "box0")
		{
			var b = c.AddComponent<Box0Script>();
			door = b.boxDoorR = Obj("lidR", 0.2f, 0.5f, 1.5f);
			door.transform.localEulerAngles = new Vector3(285, 180, 180);
			Fill(b);
		}
		else
		{
			var d = c.AddComponent<CabinetDouble0Script>();
			door = d.cabinetDoorUpR = Lid("doorR", 0.5f, 0, 1);
			d.cabinetDoorUpL = Lid("doorL", -0.5f, 0, 1);
			Fill(d);
		}
		Frames();
		Click(c);
		// Opened in coarser frames than it is closed in.
		Run(3, 1f / 30);
		Assert.InRange(Angle(door, axis), openMin, openMax);
		Click(c);
		Run(3);
		Assert.InRange(Angle(door, axis), closedMin, closedMax);
		Assert.Equal(Consts.untagged, c.tag);
	}

	[Fact]
	public void Door2OpensOnClickAndSlamsShutForGoodWhenWindowBreaks()
	{
		Rig();
		var d = Fill(Clickable("door2", Consts.door0Tag).AddComponent<Door2Script>());
		d.door2door = Lid("door2door", 0.5f, 0, 1);
		GameObject window = Plane(Consts.effectPlaneWindowBrokenTag, 5);
		Frames();
		Click(d.gameObject);
		// Door2 turns to 205–215 degrees within 5.1 and its door is then untagged. Entering the
		// broken-window plane slams it back to 0 with the closing sound.
		Run(5.1f);
		Assert.InRange(Angle(d.door2door, 1), 205, 215);
		Assert.Equal(Consts.untagged, d.door2door.tag);
		Enter(window);
		Run(1);
		Assert.True(d.closingAudio.isPlaying);
		Assert.Equal(0, Angle(d.door2door, 1), 1);
		// Back at the origin and in reach, the click must no longer move the door.
		player.transform.position = Vector3.zero;
		Click(d.gameObject);
		Run(1);
		Assert.Equal(0, Angle(d.door2door, 1), 1);
	}

	/// <summary>The player steps into the bats door's trigger and looks at its collider: the door falls.</summary>
	static Door3Script BatsDoorFalls()
	{
		var d = Fill(Obj("door3", 3, 0, 0, box: true).AddComponent<Door3Script>());
		// The door's own collider is a trigger for the player to stand in. The observable
		// collider, 3 further along -z, is what must be looked at.
		d.GetComponent<Collider>().isTrigger = true;
		d.observableCollider = Obj("batsCollider", 3, 0, -3, box: true).GetComponent<Collider>();
		Frames();
		Enter(d.gameObject);
		// Entering alone leaves the door tagged; only the look that follows makes it fall.
		Assert.Equal(Consts.door0Tag, d.tag);
		Look(d.observableCollider.gameObject);
		Frames();
		return d;
	}

	[Fact]
	public void Door3FallsWhenItsColliderIsSeenFromInside()
	{
		Rig();
		Door3Script d = BatsDoorFalls();
		// Once seen, the collider hides, the door moves at -0.4 on x and the bats sound plays. One
		// effect is also counted toward the final.
		Assert.False(d.observableCollider.gameObject.activeSelf);
		Assert.Equal(new Vector3(-0.4f, 0, 0), d.GetComponent<Rigidbody>().velocity);
		Assert.True(Consts.doorBatsFallen && d.blastingBatsAudio.isPlaying);
		Assert.Equal(1, Consts.numActivatedEffectsForFinal);
		Assert.Equal(Consts.untagged, d.tag);
	}

	[Fact]
	public void BatsFlyWithTorchForcedOnThenAreDestroyed()
	{
		Rig();
		GameObject bats = Obj("bats");
		for (int i = 0; i < 3; i++)
		{
			Animation a = Obj("bat" + i, parent: bats).AddComponent<Animation>();
			a.AddClip("batFlying1", 2);
			a.AddClip("bat" + i + "Movement", 2);
		}
		bats.AddComponent<BatsEffectScript>();
		Frames();
		// The bats stay hidden until the door falls. Then they show, the torch is forced on and
		// switching is locked.
		Assert.False(bats.transform.Find("bat0").gameObject.activeSelf);
		BatsDoorFalls();
		Frames();
		Assert.True(Consts.torchActive && bats.transform.Find("bat2").gameObject.activeSelf);
		Assert.False(Consts.canSwitchTorch);
		// After 0.85 every bat plays batFlying1. A frame later each bat plays its own movement
		// clip, bat1 playing bat1Movement. 1.1 later all three are destroyed and switching is
		// allowed again.
		Run(0.85f);
		foreach (Transform bat in bats.transform)
			Assert.True(bat.GetComponent<Animation>().IsPlaying("batFlying1"));
		Frames();
		Assert.True(bats.transform.Find("bat1").GetComponent<Animation>().IsPlaying("bat1Movement"));
		Run(1.1f);
		Assert.Equal(0, bats.transform.childCount);
		Assert.True(Consts.canSwitchTorch);
	}

	[Fact]
	public void MorgueDoorSwingsOpenWhenPlaneEntered()
	{
		Rig();
		var m = Fill(Add<MorgueScript>("morgue"));
		m.morgueDoor = Lid("morgueDoor", 3, 0, 0);
		GameObject plane = Plane(Consts.effectPlaneMorgueOpensTag, -5);
		Run(1);
		// With the plane not yet entered the door stays at 0. Entering plays the sound, and after
		// 5 the door rests at 318–320.
		Assert.Equal(0, Angle(m.morgueDoor, 1));
		Enter(plane);
		Assert.True(m.openingAudio.isPlaying);
		Run(5);
		Assert.InRange(Angle(m.morgueDoor, 1), 318, 320);
	}

	[Fact]
	public void OvenBlastsWhenSeenAfterPlaneThenFireSinksAndTorchReturns()
	{
		Rig();
		var o = Fill(Clickable("oven", Consts.oven0Tag).AddComponent<OvenFireScript>());
		GameObject plane = Plane(Consts.effectPlaneOvenFireTag, -5);
		Frames();
		// The double click turns the torch on, so the test can show that the blast turns it off
		// and locks switching.
		DoubleClick();
		Assert.True(Consts.torchActive);
		Assert.False(o.fire.gameObject.activeSelf);
		Enter(plane);
		// The oven blasts only when seen after the plane is entered, so the player is moved back
		// to look at it from the origin.
		player.transform.position = Vector3.zero;
		Look(o.gameObject);
		Frames();
		Assert.Equal(new Vector3(4, 0.5f, 0), o.ovenDoor.GetComponent<Rigidbody>().velocity);
		Assert.True(o.fire.gameObject.activeSelf && o.doorBlastingAudio.isPlaying);
		Assert.False(Consts.torchActive || Consts.canSwitchTorch);
		// The fire survives 9 but is destroyed by 10.1. The torch stays off for a further 1.1,
		// then returns with switching allowed.
		Run(9);
		Assert.True(o.fire != null);
		Run(1.1f);
		Assert.True(o.fire == null);
		Assert.False(Consts.torchActive);
		Run(1.1f);
		Assert.True(Consts.torchActive && Consts.canSwitchTorch);
	}

	[Fact]
	public void TelevisionFlickersForItsTimeThenGoesOff()
	{
		Rig();
		var tv = Fill(Obj("tv").AddComponent<TelevisionScript>());
		tv.gameObject.AddComponent<MeshRenderer>();
		tv.blackScreenTex = new Texture();
		tv.noiseScreenTex = new Texture();
		GameObject plane = Plane(Consts.effectPlaneTVSwitchesTag, -5);
		Frames();
		Enter(plane);
		Assert.True(tv.tvAudio.isPlaying);
		// For two frames the screen texture follows the light, noise when lit and black when dark.
		// On the next frame the light must change state, and after 2 the TV deactivates.
		for (int i = 0; i < 2; i++, Frames())
			Assert.Same(tv.tvLight.gameObject.activeSelf ? tv.noiseScreenTex : tv.blackScreenTex, tv.GetComponent<Renderer>().material.mainTexture);
		bool light = tv.tvLight.gameObject.activeSelf;
		Frames();
		Assert.NotEqual(light, tv.tvLight.gameObject.activeSelf);
		Run(2);
		Assert.False(tv.gameObject.activeSelf);
	}

	[Fact]
	public void WindowPiecesFlyOutWithinTheirBounds()
	{
		Rig();
		var w = Fill(Obj("window").AddComponent<WindowBrokenScript>());
		for (int i = 0; i < 5; i++) Obj("piece" + i, parent: w.gameObject);
		GameObject plane = Plane(Consts.effectPlaneWindowBrokenTag, -5);
		Frames();
		Enter(plane);
		Frames();
		Assert.True(w.glassBreakAudio.isPlaying);
		for (int i = 0; i < 5; i++)
		{
			Rigidbody rb = w.transform.Find("piece" + i).GetComponent<Rigidbody>();
			Assert.NotNull(rb);
			// Each of the five children gets a rigidbody moving 0.5–3 on x and -2 to 2 on z, plus
			// a box collider.
			Assert.InRange(rb.velocity.x, 0.5f, 3);
			Assert.InRange(rb.velocity.z, -2, 2);
			Assert.NotNull(rb.GetComponent<BoxCollider>());
		}
	}

	[Fact]
	public void TarantulaCrawlsForFiveSecondsOnceSeen()
	{
		Rig();
		GameObject t = Obj("tarantula", 2, 0, 2, Consts.tarantulaMovingTag, box: true);
		t.AddComponent<Animation>().AddClip("walk", 1, loop: true);
		t.AddComponent<TarantulaMovingScript>();
		Run(1);
		// Unseen for a second, the spider stays put. One look starts the crawl, and looking away
		// does not stop it. By 5.1 it has stopped after moving 0.45–0.52 and turning to 49–52 on
		// z, and it stays there.
		Assert.Equal(new Vector3(2, 0, 2), t.transform.position);
		Look(t);
		Frames();
		Assert.True(t.GetComponent<Animation>().isPlaying);
		Look(Vector3.right);
		Run(5.1f);
		Assert.False(t.GetComponent<Animation>().isPlaying);
		Assert.InRange((t.transform.position - new Vector3(2, 0, 2)).magnitude, 0.45f, 0.52f);
		Assert.InRange(Angle(t, 2), 49, 52);
		Vector3 end = t.transform.position;
		Run(1);
		Assert.Equal(end, t.transform.position);
	}

	[Fact]
	public void MovingChairSoundsWhileMovedAndPausesWhenStill()
	{
		Rig();
		var c = Fill(Add<MovingChairScript>("chair", 2));
		Frames();
		// Ten frames of 0.01 steps start the sound. It keeps playing 0.15 after the last move and
		// has stopped by 0.25.
		for (int i = 0; i < 10; i++, Frames()) c.transform.position += new Vector3(0.01f, 0, 0);
		Assert.True(c.movingChairAudio.isPlaying);
		Run(0.15f);
		Assert.True(c.movingChairAudio.isPlaying);
		Run(0.1f);
		Assert.False(c.movingChairAudio.isPlaying);
	}

	[Fact]
	public void MorgueLampBlinksOnlyWithPlayerBelowAndFanTurns()
	{
		// The player starts at (-3, -2, 0), below the lamp, so the spotlight and its sound are
		// active from the first frame.
		Rig(-3, -2, 0);
		var l = Fill(Add<MorgueHospLamp2Script>("lamp"));
		Frames();
		Assert.True(l.spotLight.gameObject.activeSelf && l.lampAudio.isPlaying);
		float a = l.spotLight.intensity;
		Frames();
		// Two consecutive frames' intensities add up to 1.5, so the light alternates. After 2 it
		// settles at 1, while the fan's z angle tracks 50 times game time. Moving the player to
		// the origin turns the spotlight off.
		Assert.Equal(1.5f * 1, a + l.spotLight.intensity);
		Run(2);
		Assert.Equal(1, l.spotLight.intensity);
		Assert.Equal(50 * Time.time, Angle(l.fan, 2), 0);
		player.transform.position = Vector3.zero;
		Frames();
		Assert.False(l.spotLight.gameObject.activeSelf);
	}

	[Fact]
	public void FireLightFlickersWithinItsBounds()
	{
		var f = Fill(Add<FireLightSimulatorScript>("fire"));
		bool changed = false;
		for (int i = 0; i < 600; i++, Frames())
		{
			// Intensity stays within 0.93–1.05 and range within 9.8–10.2, each widened by 0.061,
			// over 600 frames. The changed flag shows that intensity leaves 1 at least once.
			Assert.InRange(f.fireLight.intensity, 0.93f - 0.061f, 1.05f + 0.061f);
			Assert.InRange(f.fireLight.range, 9.8f - 0.061f, 10.2f + 0.061f);
			changed |= f.fireLight.intensity != 1;
		}
		Assert.True(changed);
	}

	[Fact]
	public void AllisonHidingSlipsAwayOnceSeenFromTheDoorway()
	{
		Rig();
		GameObject a = Obj("allisonHiding", 2, 0, 2, box: true);
		a.AddComponent<AllisonHidingScript>();
		Look(a);
		// Once seen, Allison stays in place for 0.3, has moved by 0.7 and is hidden by 1.3.
		Run(0.3f);
		Assert.Equal(new Vector3(2, 0, 2), a.transform.position);
		Run(0.4f);
		Assert.NotEqual(new Vector3(2, 0, 2), a.transform.position);
		Run(0.6f);
		Assert.False(a.activeSelf);
	}

	[Fact]
	public void AllisonInTheBigRoomAppearsAfterWardrobeAndFlickersTorchWhenSeen()
	{
		Rig();
		(GameObject wardrobe, _, _) = Container("wardrobe3");
		var a = Fill(Obj("allisonBigRoom", -1.5f, 0, 0, box: true).AddComponent<AllisonInTheBigRoomScript>());
		Frames();
		Assert.False(a.allisonBody.activeSelf);
		// Clicking the wardrobe reveals the body. Looking at it then makes the torch change from
		// one frame to the next, and 0.7 later both Allison and the torch are off.
		Click(wardrobe);
		Assert.True(a.allisonBody.activeSelf);
		Look(a.gameObject);
		Frames();
		bool torch = Consts.torchActive;
		Frames();
		Assert.NotEqual(torch, Consts.torchActive);
		Run(0.7f);
		Assert.False(a.gameObject.activeSelf || Consts.torchActive);
	}
}
