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
		Rig(0, 0, 0);
		GameObject w = Obj("wardrobe", 0, 0, 1.5f, Consts.wardrobe0Tag, box: true);
		var s = w.AddComponent<Wardrobe0Script>();
		s.wardrobeDoorR = Lid("doorR", 0.5f, 0, 1, w);
		s.wardrobeRotPointR = Obj("hingeR", 0.9f, 0, 1, parent: w);
		s.wardrobeDoorL = Lid("doorL", -0.5f, 0, 1, w);
		s.wardrobeRotPointL = Obj("hingeL", -0.9f, 0, 1, parent: w);
		Click(w);
		Until(() => Angle(s.wardrobeDoorR, 1) < 250 && Angle(s.wardrobeDoorR, 1) > 230, 5);
		Run(1);
		Assert.InRange(Angle(s.wardrobeDoorR, 1), 230, 250);
		Assert.False(Consts.torchActive);
		DoubleClick();
		Until(() => w.tag == Consts.untagged, 5);
		Assert.InRange(Angle(s.wardrobeDoorR, 1), 0, 5);
	}

	[Fact]
	public void ElevatorOpensGroundDoorsClosesUnlessPhotocellThenCarriesPlayerUp()
	{
		Rig(0, 0, -3);
		var e = Fill(Add<ElevatorScript>("lift"));
		e.liftDoorR.transform.position = e.liftDoor_1R.transform.position = e.liftDoor3R.transform.position = new Vector3(0.5f, 0, -0.2f);
		e.liftDoor3R.transform.position += new Vector3(0, 10.6f, 0);
		GameObject panel = Obj("panel", 1, 0, -2, Consts.elevPanel_1Tag, box: true);
		Click(panel);
		Assert.True(e.elevetatorLight.gameObject.activeSelf && e.liftDoorsAudio.isPlaying);
		Until(() => e.liftDoor_1R.transform.position.x >= 1.3f, 3);
		Run(3.9f);
		Assert.True(e.liftDoor_1R.transform.position.x >= 1.3f);
		Until(() => e.liftDoor_1R.transform.position.x == 0.5f, 3);
		Frames();
		Assert.False(e.elevetatorLight.gameObject.activeSelf);
		Click(panel);
		Run(3);
		player.transform.position = Vector3.zero; // in the doorway
		Run(6);
		Assert.True(e.liftDoor_1R.transform.position.x >= 1.3f);
		player.transform.position = new Vector3(0, 0, 1.5f);
		Until(() => e.liftDoor_1R.transform.position.x == 0.5f, 8);
		GameObject button = Obj("button", 0, 0, 2.5f, Consts.elevInternTag, box: true);
		button.transform.SetParent(e.transform);
		Click(button);
		Run(1);
		Assert.True(e.liftGoingUpAudio.isPlaying);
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
		Assert.False(w.cellphoneAudio.gameObject.activeSelf);
		Assert.Equal(Consts.untagged, w.tag);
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
		GameObject shower = Plane(Consts.effectPlaneAllisonInShowerTag, 0, 0, -3);
		Frames();
		Enter(shower);
		player.transform.position = Vector3.zero;
	}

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
				b.boxDoorR.transform.localEulerAngles = new Vector3(281, 180, 180);
				b.boxDoorL = Obj("lidL", -0.2f, 0.5f, 1.5f);
				Fill(b);
				return (c, b.boxDoorR, 0);
		}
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
		GameObject diary = GameObject.Find("diary");
		if (kind == "box1") EnterShower();
		Frames();
		Assert.False(diary.activeSelf);
		CountEffects(Consts.numActivatedEffectsForFinalMax);
		Click(c);
		Assert.True(diary.activeSelf);
		Assert.Same(c, Consts.setDiaryHereObject);
		Assert.Same(diary, Consts.diaryChildOfObject);
		Assert.False(c.GetComponent<Collider>().enabled);
	}
}
