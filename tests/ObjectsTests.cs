using UnityEngine;
using Xunit;
using static Scene;

public class ObjectsTests
{
	public ObjectsTests() => New();

	/// <summary>A door whose forward points up, as imported models stand, so turning about it changes the local y angle.</summary>
	static GameObject Door(string name, float x, float y, float z, GameObject parent)
	{
		GameObject d = Obj(name, x, y, z, parent: parent);
		d.transform.localEulerAngles = new Vector3(270, 0, 0);
		return d;
	}

	[Fact]
	public void Wardrobe0OpensOnDoubleClickAndClosesUntagged()
	{
		Rig(0, 0, 0);
		GameObject w = Obj("wardrobe", 0, 0, 1.5f, Consts.wardrobe0Tag, box: true);
		var s = w.AddComponent<Wardrobe0Script>();
		s.wardrobeDoorR = Door("doorR", 0.5f, 0, 1, w);
		s.wardrobeRotPointR = Obj("hingeR", 0.9f, 0, 1, parent: w);
		s.wardrobeDoorL = Door("doorL", -0.5f, 0, 1, w);
		s.wardrobeRotPointL = Obj("hingeL", -0.9f, 0, 1, parent: w);
		Look(w);
		Frames();
		DoubleClick();
		Until(() => Angle(s.wardrobeDoorR, 1) < 250 && Angle(s.wardrobeDoorR, 1) > 230, 5);
		Run(1);
		Assert.InRange(Angle(s.wardrobeDoorR, 1), 230, 250);
		Assert.False(Consts.torchActive);
		DoubleClick();
		Until(() => w.tag == Consts.untagged, 5);
		Assert.InRange(Angle(s.wardrobeDoorR, 1), 0, 5);
	}
}
