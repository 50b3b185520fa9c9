/*
 * Checks four level tools by building each scene in code with the Scene helpers and stepping the
 * frame loop, then asserting on timings, scene loads, screenshots, mesh data and ray hits. The
 * constructor restores the world and every static script field to its first recorded value, so
 * counters such as the effect count can't leak between tests.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scene;

/// <summary>Jobs 54-57: the credits, the cube map, the mesh combine and the mouse ray.</summary>
public class ToolsTests
{
	public ToolsTests() => New();

	[Fact]
	public void CreditsSweepFadeTextsResetAndLoadMenu()
	{
		// An effect counted in level 2 carries over until the credits reset it.
		Rig();
		// One effect is counted before the credits exist, so the final zero shows the credits
		// script reset it.
		CountEffects(1);
		var c = Add<MainLV3Credits>("credits");
		// The light starts at x 5 and is expected near -3 after one second, compared to one
		// decimal place.
		c.THADLight = Add<Light>("THADLight", 5);
		Fill(c);
		Run(1);
		Assert.True(c.THADPlane.activeSelf && c.finalAudio.isPlaying);
		Assert.Equal(-3, c.THADLight.transform.localPosition.x, 1);
		Until(() => c.developedByText.activeSelf, 1);
		Assert.False(c.THADPlane.activeSelf || c.THADLight.gameObject.activeSelf);
		Run(3.5f);
		Assert.Equal(1, c.developedByText.GetComponent<Renderer>().material.color.a, 1);
		Until(() => c.thankYouText.activeSelf, 4);
		Assert.False(c.developedByText.activeSelf);
		Run(6.9f);
		Assert.True(c.backgroundAudio.isPlaying && c.backgroundAudio.volume < 1);
		Assert.Empty(SceneManager.requested);
		Until(() => SceneManager.loadedScene == "THADLevel0Menu", 0.2f);
		Assert.Equal(0, Consts.numActivatedEffectsForFinal);
	}

	[Fact]
	public void CubeMapTakesSixTurnedShotsWhilePausedThenRestores()
	{
		Rig();
		GameObject rig = Obj("cubeRig");
		var gen = rig.AddComponent<CubeMapGenerator>();
		gen.cubeMapMakerCamera = Obj("cubeCam", parent: rig).AddComponent<Camera>();
		Frames();
		DoubleClick();
		// The first shot comes about three seconds after pressing c: none by 2.9 s, one by 3.1 s.
		Press("c");
		Run(2.9f);
		Assert.Empty(Application.screenshots);
		Run(0.2f);
		Assert.Equal(new[] { "Photos/CubeMap/Screen1.png" }, Application.screenshots);
		Assert.True(Consts.gamePaused && gen.cubeMapMakerCamera.gameObject.activeSelf);
		Assert.False(cam.activeSelf || Consts.torchActive);
		Run(2);
		// Two seconds later the capture camera has turned 90 degrees about y for the next face.
		Assert.Equal(90, gen.cubeMapMakerCamera.transform.eulerAngles.y, 1);
		Until(() => Application.screenshots.Count == 6, 8.5f);
		Assert.Equal("Photos/CubeMap/Screen6.png", Application.screenshots[5]);
		Assert.Equal(4, Application.lastSuperSize);
		Until(() => !Consts.gamePaused, 2.2f);
		Assert.False(gen.cubeMapMakerCamera.gameObject.activeSelf);
		Assert.True(cam.activeSelf);
		Assert.Equal(Quaternion.identity.eulerAngles, gen.cubeMapMakerCamera.transform.eulerAngles);
		Input.Set("up", true);
		Run(1);
		Input.Set("up", false);
		Input.Set("a", true);
		Run(1);
		// Once restored, the held keys move the rig, ending at (0, 1, 1).
		Assert.Equal(new Vector3(0, 1, 1), rig.transform.position);
	}

	[Fact]
	public void MeshCombineMergesChildMeshesInWorldSpace()
	{
		GameObject parent = Obj("combined", 1, 0, 0);
		parent.AddComponent<MeshFilter>();
		GameObject child = Obj("part", 1, 2, 0, parent: parent);
		child.transform.localScale = new Vector3(2, 2, 2);
		child.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.up }, triangles = new[] { 0, 1, 2 } };
		parent.AddComponent<MeshCombineScript>();
		Frames();
		Mesh m = parent.GetComponent<MeshFilter>().mesh;
		// Vertices land in world space: the child sits at (1,2,0) with scale 2, so Vector3.right
		// becomes (1,2,0)+(2,0,0) = (3,2,0), and the parent's own offset isn't subtracted.
		Assert.Equal(new[] { new Vector3(1, 2, 0), new Vector3(3, 2, 0), new Vector3(1, 4, 0) }, m.vertices);
		Assert.Equal(new[] { 0, 1, 2 }, m.triangles);
		Assert.False(child.activeSelf);
		Assert.True(parent.activeSelf);
	}

	[Fact]
	public void MouseRayFindsObjectUnderCursorOrNull()
	{
		GameObject c = Obj("Main Camera", tag: "MainCamera");
		c.AddComponent<Camera>();
		GameObject box = Obj("box", 0, 0, 5, box: true);
		// The centre pixel's ray from the camera at the origin meets the box at z 5; the
		// bottom-left corner's ray misses it.
		Input.mousePosition = new Vector3(Camera.pixelWidth / 2, Camera.pixelHeight / 2, 0);
		Assert.Same(box, RayCastingtToMouse.GetClickedGameObject());
		Input.mousePosition = Vector3.zero;
		Assert.Null(RayCastingtToMouse.GetClickedGameObject());
	}
}
