using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scene;

/// <summary>Jobs 12-26 (level 2's scares), and the objects that rest on them (39, 50).</summary>
public class Level2Tests
{
	public Level2Tests() => New();

	/// <summary>Level 2 with the player rig at the given place; Allison stands at x -3, facing -x.</summary>
	static MainLV2 Level(float x = 0, float y = 0, float z = 0)
	{
		Rig(x, y, z);
		player.AddComponent<Rigidbody>();
		player.AddComponent<Animation>().AddClip("diaryFlying", 3);
		var m = Add<MainLV2>("level2");
		m.torchLight = torch.GetComponent<Light>();
		m.allison = Obj("allison", -3, -1, -1, Consts.allisonTag, box: true);
		m.allison.transform.localEulerAngles = new Vector3(0, 270, 0);
		m.allisonNormal = Obj("allisonNormal", parent: m.allison);
		m.allisonNormal.AddComponent<Animation>().AddClip("fast", 1, loop: true);
		m.allisonNormal.GetComponent<Animation>().AddClip("slow", 1, loop: true);
		m.allisonScream = Obj("allisonScream", parent: m.allison);
		m.allisonScream.AddComponent<Animation>().AddClip("ruota_collo", 2);
		m.smallAllison = Obj("smallAllison");
		m.smallAllison.AddComponent<Animation>().AddClip("slow", 1, loop: true);
		m.smallAllison.GetComponent<Animation>().AddClip("fast", 1, loop: true);
		Obj("corpo", parent: m.smallAllison).AddComponent<MeshRenderer>().materials = new[] { new Material { color = new Color(0.5f, 0.4f, 0.3f) } };
		m.wheelchair = Obj("wheelchair", 0, 0, -12, box: true);
		m.floor0Door = Obj("floor0Door", box: true);
		return Fill(m);
	}

	[Fact]
	public void LevelStartsWithItsFloorsAndTorchAfterThreeSeconds()
	{
		MainLV2 m = Level(10, 0, 10);
		Frames();
		Assert.False(m.floor3.activeSelf || m.floor2Objs.activeSelf || m.spidersRoomObjs.activeSelf || m.diary.activeSelf || m.seatedMan.activeSelf);
		Assert.True(m.floor0.activeSelf && m.floor_1Objs.activeSelf && m.hangedMan.activeSelf && m.spidersRoomLight.gameObject.activeSelf);
		Assert.True(m.firstDoorClosingAudio.isPlaying);
		Assert.Equal(Consts.playerSpeedInternal, PlayerController.baseVelocity);
		Run(2.9f);
		Assert.False(Consts.torchActive || Consts.canMovePlayer);
		Run(0.2f);
		Assert.True(Consts.torchActive && m.rec3Audio.isPlaying);
		Run(4.8f);
		Assert.False(Consts.canMovePlayer || Consts.canSwitchTorch || Consts.allowClickAction);
		Run(0.3f);
		Assert.True(Consts.canMovePlayer && Consts.canSwitchTorch && Consts.allowClickAction);
	}

	[Fact]
	public void Floor0DoorFallsWhenPlaneEntered()
	{
		MainLV2 m = Level(10, 0, 10);
		GameObject plane = Plane(Consts.effectPlaneFloor0DoorFallsTag, 15, 0, 10);
		Frames();
		Enter(plane);
		Frames();
		Assert.Equal(new Vector3(0.2f, 0, 0), m.floor0Door.GetComponent<Rigidbody>().velocity);
		Assert.Equal(40, m.floor0Door.GetComponent<Rigidbody>().mass);
		Assert.True(m.firstDoorFallsAudio.isPlaying);
	}

	[Fact]
	public void AllisonFirstHoldsPlayerUntilSeenThenRunsAndVanishes()
	{
		MainLV2 m = Level(0, -1, 0);
		Look(Vector3.right);
		Run(0.5f);
		Assert.True(m.allison.activeSelf);
		Assert.False(Consts.canMovePlayer || m.allisonNormal.activeSelf);
		float torchLight = m.torchLight.intensity;
		Look(m.allison);
		Frames();
		Assert.True(Consts.canMovePlayer && m.allisonNormal.GetComponent<Animation>().IsPlaying("fast"));
		bool torch = Consts.torchActive;
		Frames();
		Assert.NotEqual(torch, Consts.torchActive);
		Until(() => !m.allison.activeSelf, 2);
		Assert.True(Consts.torchActive && Consts.canSwitchTorch);
		Assert.Equal(torchLight, m.torchLight.intensity);
		Assert.False(m.stairsLight.gameObject.activeSelf);
		Assert.Same(m.lightBulbNoLight, m.stairsLamp.GetComponent<Renderer>().materials[2]);
	}

	[Fact]
	public void MorgueTowelSwapsWhenPlaneEntered()
	{
		MainLV2 m = Level(10, 0, 10);
		GameObject plane = Plane(Consts.effectPlaneMorgueTowelTag, 15, 0, 10);
		Frames();
		Enter(plane);
		Frames();
		Assert.False(m.morgueTowelHuman.activeSelf);
		Assert.True(m.morgueTowelNoHuman.activeSelf);
	}

	[Fact]
	public void AllisonInShowerStrobesThenHides()
	{
		MainLV2 m = Level(10, 0, 10);
		GameObject plane = Plane(Consts.effectPlaneAllisonInShowerTag, 15, 0, 10);
		Run(9);
		DoubleClick();
		Enter(plane);
		Frames();
		Assert.True(m.allison.activeSelf && m.allisonSmile.activeSelf && m.allisonInShowerAudio.isPlaying);
		Assert.Equal(new Vector3(-2.128f, 6.213f, -3.467f), m.allison.transform.position);
		Assert.False(Consts.torchActive || Consts.canSwitchTorch);
		bool light = m.allisonLight.gameObject.activeSelf;
		Frames();
		Assert.NotEqual(light, m.allisonLight.gameObject.activeSelf);
		Run(1.5f);
		Assert.False(m.allison.activeSelf || m.allisonLight.gameObject.activeSelf);
		Assert.True(Consts.canSwitchTorch);
	}

	[Fact]
	public void KitchenFallsAndIsFixedAfterTheWait()
	{
		MainLV2 m = Level(10, 0, 10);
		GameObject room = Obj("kitchenPlanes", 15, 0, 10);
		GameObject coll2 = Plane(Consts.effectPlaneKitchenFallsTag, 15, 0, 10, name: "coll2");
		coll2.transform.SetParent(room.transform);
		Run(9);
		Enter(coll2);
		Frames();
		Assert.Equal(Consts.playerSpeedInternal / 2, PlayerController.baseVelocity);
		Assert.Equal(new Vector3(8, 11.12f, -0.9f), m.kitchen.transform.position);
		Assert.Equal(35, m.kitchen.transform.eulerAngles.y, 2);
		Assert.True(m.kitchen.GetComponent<Rigidbody>() != null && Consts.torchActive && m.kitchenFallingAudio.isPlaying);
		Assert.False(Consts.canSwitchTorch);
		Run(2.1f);
		Assert.True(m.kitchen.GetComponent<Rigidbody>() == null && Consts.canSwitchTorch);
		Assert.Equal(Consts.playerSpeedInternal, PlayerController.baseVelocity);
	}
}
