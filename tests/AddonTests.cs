/*
 * Tests the scene add-on scripts: alignment, animated textures and sequences, range clamping,
 * planar shadows, and keyboard or mouse controllers. Each test resets the engine, builds a small
 * scene from named objects and components, and runs frames of a set length with Engine.Frame. It
 * then checks positions, angles, materials or captured log text. Input is written straight into
 * the static key, axis and mouse tables before a frame. The helpers compare vectors within 1e-4
 * and compare angles modulo 360.
 */
using System;
using UnityEngine;
using Xunit;

public class AddonTests
{
	static GameObject Make(string name, float x = 0, float y = 0, float z = 0)
	{
		var made = new GameObject(name);
		made.transform.position = new Vector3(x, y, z);
		return made;
	}

	/// <summary>
	/// The absolute tolerance of 1e-4 lets computed trigonometry match written values such as
	/// 0.70710677.
	/// </summary>
	static void Near(float expected, float actual) => Assert.Equal(expected, actual, 1e-4);
	static void Near(Vector3 expected, Vector3 actual) { Near(expected.x, actual.x); Near(expected.y, actual.y); Near(expected.z, actual.z); }
	/// <summary>
	/// Reduces the difference to the range -180 to 180 before comparing, so 345 matches an expected
	/// -15: (345 + 15) % 360 = 0, + 540 = 540, % 360 = 180, - 180 = 0.
	/// </summary>
	static void Angle(float expected, float actual) => Near(0, ((actual - expected) % 360 + 540) % 360 - 180);
	/// <summary>
	/// Three separate instances, so Assert.Same can tell which one a script picked.
	/// </summary>
	static T[] Three<T>() where T : new() => new[] { new T(), new T(), new T() };
	/// <summary>
	/// A mesh object named Box at (x, 0, 0), scaled to 2 on every axis, for the range-clamping
	/// tests to hit.
	/// </summary>
	static void Box(float x) => Make("Box", x, 0, 0).AddComponent<MeshFilter>().transform.localScale = new Vector3(2, 2, 2);

	/// <summary>
	/// Clears first, so keys from an earlier Hold count as released.
	/// </summary>
	static void Hold(params KeyCode[] keys) { Input.keysHeld.Clear(); Input.keysHeld.UnionWith(keys); }

	/// <summary>
	/// Each 0.5 s frame equals one interval, so the shown item steps once per frame. Starting from
	/// item 0, the order 1, 2, 0, 1 also checks the wrap from the last item back to the first.
	/// </summary>
	static void CyclesThrough<T>(T[] items, Func<T> current) where T : class
	{
		foreach (var index in new[] { 1, 2, 0, 1 })
		{
			Engine.Frame(0.5f);
			Assert.Same(items[index], current());
		}
	}

	[Fact]
	public void ArrowLooksAtFirstTargetOnceOneExists()
	{
		Engine.Reset();
		var arrow = Make("Arrow", 1, 0, 1);
		arrow.AddComponent<ArrowLookAt>();
		// no target yet: it finds one the frame after it appears, and faces it the next
		Engine.Frame(0.1f);
		Make("target12", -5, 0, 0);
		Make("target7", 4, 0, 5);
		Engine.Frame(0.1f);
		Engine.Frame(0.1f);
		// The expected facing is the unit vector from (1, 0, 1) to target7 at (4, 0, 5), which is
		// (3, 0, 4) / 5. It does not point toward target12, which was made first.
		Near(new Vector3(0.6f, 0, 0.8f), arrow.transform.forward);
	}

	[Fact]
	public void AlignmentFacesAwayOrAlongTheSource()
	{
		Engine.Reset();
		GameObject source = Make("Source"), away = Make("Away", 4, 0, 3), along = Make("Along");
		var byPosition = Make("ByPosition").AddComponent<AlwaysAlignUsingPosition>();
		byPosition._srcObject = source;
		byPosition._dstObject = away;
		var byDirection = Make("ByDirection").AddComponent<AlwaysAlignDirection>();
		byDirection._srcObject = source;
		byDirection._dstObject = along;
		// Yaw 90 turns the source's forward to world +x.
		source.transform.localEulerAngles = new Vector3(0, 90, 0);
		Engine.Frame(0.1f);
		// The away object faces along source-to-away, (4, 0, 3) / 5, while the along object copies
		// the source's forward.
		Near(new Vector3(0.8f, 0, 0.6f), away.transform.forward);
		Near(Vector3.right, along.transform.forward);
		// Along sits at the origin and away at (4, 0, 3), so both turn to face along
		// away-to-along, (-4, 0, -3) / 5.
		Align.AlignBothUsingPosition(along, away);
		Near(new Vector3(-0.8f, 0, -0.6f), along.transform.forward);
		Near(new Vector3(-0.8f, 0, -0.6f), away.transform.forward);
		// Moves along onto away's position.
		Align.AlignPosition(along, away);
		Near(new Vector3(4, 0, 3), along.transform.position);
		away.transform.localEulerAngles = new Vector3(0, 180, 0);
		// same place: the rotation is copied
		Align.AlignUsingPosition(along, away);
		Near(-Vector3.forward, along.transform.forward);
	}

	static AnimationSequence Sequence()
	{
		var sequence = new AnimationSequence();
		// 0.5 s per step over frames 0 to 2.
		sequence.SetAnimationInterval(0.5);
		sequence.SetNumAnimationFrames(3);
		sequence.SetAnimating(true);
		return sequence;
	}

	/// <summary>
	/// In each row the first 0.3 s update stays below the 0.5 s interval and keeps the index. The
	/// second brings the total to 0.6 s and takes one step, which wraps to the other end only when
	/// looping and otherwise holds at the end. A further 0.5 s moves a looping sequence to 1 from
	/// either end.
	/// </summary>
	[Theory]
	[InlineData(true, true, 2, 0)]
	[InlineData(false, true, 0, 2)]
	[InlineData(true, false, 2, 2)]
	[InlineData(false, false, 0, 0)]
	public void AnimationSequenceStepsThenLoopsOrStopsAtEnds(bool forward, bool looping, int from, int to)
	{
		Engine.Reset();
		var sequence = Sequence();
		sequence.SetAnimatingForward(forward);
		sequence.SetLooping(looping);
		sequence.SetCurrAnimationIndex(from);
		sequence.Update(0.3);
		Assert.Equal(from, sequence.GetCurrAnimationIndex());
		sequence.Update(0.3);
		Assert.Equal(to, sequence.GetCurrAnimationIndex());
		sequence.Update(0.5);
		Assert.Equal(looping ? 1 : to, sequence.GetCurrAnimationIndex());
	}

	[Fact]
	public void AnimatedBlobShadowCyclesMaterials()
	{
		Engine.Reset();
		var blob = Make("Blob");
		var projector = blob.AddComponent<Projector>();
		var animated = blob.AddComponent<AnimatedBlobShadow>();
		animated._materials = Three<Material>();
		animated._animationInterval = 0.5;
		animated._numAnimationFrames = 3;
		// The projector is read from the same object as the script.
		CyclesThrough(animated._materials, () => projector.material);
	}

	[Fact]
	public void AnimatedBlobShadowAlignFacesAwayFromLight()
	{
		Engine.Reset();
		var light = Make("Light", 0, 4, -3).AddComponent<Light>();
		var projector = Make("Projector").AddComponent<Projector>();
		var animated = Make("Blob").AddComponent<AnimatedBlobShadowAlign>();
		animated._lightSource = light;
		animated._blobShadowProjector = projector;
		animated._materials = Three<Material>();
		animated._animationInterval = 0.5;
		animated._numAnimationFrames = 3;
		CyclesThrough(animated._materials, () => projector.material);
		// The light at (0, 4, -3) and the projector at the origin give (0, -4, 3) / 5, so the
		// projector points along the light-to-projector direction.
		Near(new Vector3(0, -0.8f, 0.6f), projector.transform.forward);
	}

	[Fact]
	public void AnimatedLightCookieCycles()
	{
		Engine.Reset();
		var lamp = Make("Lamp");
		var light = lamp.AddComponent<Light>();
		var animated = lamp.AddComponent<AnimatedLightCookie>();
		animated._cookieTextures = Three<Texture>();
		animated._animationInterval = 0.5;
		animated._numAnimationFrames = 3;
		CyclesThrough(animated._cookieTextures, () => light.cookie);
	}

	// Start logs the error, then the script's next use of the missing part throws
	static string Broken(Action scene)
	{
		Engine.Reset();
		scene();
		// Capture starts after the scene is built, so only what the frame logs is returned. The
		// frame itself must throw.
		var log = Log.Capture();
		Assert.ThrowsAny<Exception>(() => Engine.Frame(0.1f));
		return log.ToString();
	}

	/// <summary>
	/// An object holding only T, without the Projector, Light or destination object the script
	/// reads.
	/// </summary>
	static string Broken<T>() where T : Component, new() => Broken(() => Make("Broken").AddComponent<T>());

	[Fact]
	public void MissingPartsAreLogged()
	{
		// Each text has to appear verbatim in the log, including the script names the messages
		// carry.
		Assert.Contains("Error: AlignWith: missing Projector component", Broken<AnimatedBlobShadow>());
		Assert.Contains("Error: ClampProjectorRange::Start(): Script must be attached to a Projector", Broken<ClampProjectorRange>());
		Assert.Contains("Error: AlignWith: missing Light component", Broken<AnimatedLightCookie>());
		Assert.Contains("Error: ClampLightRange::Start(): Script must be attached to a Light", Broken<ClampLightRange>());
		Assert.Contains("Error: AlwaysAlignUsingPosition::Start(): invalid destination object", Broken<AlwaysAlignDirection>());
	}

	[Fact]
	public void SequenceControllerPlaysOnQAndE()
	{
		Engine.Reset();
		var plane = Make("Plane");
		var renderer = plane.AddComponent<Renderer>();
		var controller = plane.AddComponent<AnimationSequenceController>();
		controller.textures = Three<Texture>();
		controller.animationInterval = 0.5;
		controller.numAnimationFrames = 3;
		// Adds the key, if any, to the keys pressed this frame and runs a 0.5 s frame. It then
		// checks which texture sits in the material's g_diffuseTex slot.
		void Press(KeyCode? key, int shown)
		{
			if (key is KeyCode pressed)
				Input.keysDown.Add(pressed);
			Engine.Frame(0.5f);
			Assert.Same(controller.textures[shown], renderer.material.GetTexture("g_diffuseTex"));
		}
		// With no key pressed yet, the first texture stays. After Q the index moves to 1, then 2
		// on successive frames, and after E it goes back from 2 to 1.
		Press(null, 0);
		Press(KeyCode.Q, 1);
		Press(null, 2);
		Press(KeyCode.E, 1);
	}

	[Fact]
	public void TransitionForwardStepsToFraction()
	{
		Engine.Reset();
		Engine.Frame(0.5f);
		var transition = new AnimationTransition();
		var walls = transition.g_commonWallAniSeq;
		walls.SetNumAnimationFrames(5);
		walls.SetAnimating(true);
		// interval 4 / 5 s: the second 0.5 s step reaches it
		foreach (var (t, time, index) in new[] { (1.0, 4.0, 0), (1, 4, 1), (0.1, 2, 0), (0.1, 2, 0) })
		{
			transition.TransitionForward(null, t, time);
			Assert.Equal(index, walls.GetCurrAnimationIndex());
		}
	}

	/// <summary>
	/// Yaw 90 aims the light along +x. A box ahead at x 10 gives a range of 9.5 and one at 2.5
	/// gives 4. A box at -10 is behind the light, and the range is then 100.
	/// </summary>
	[Theory]
	[InlineData(10, 9.5)]
	[InlineData(2.5, 4)]
	[InlineData(-10, 100)]
	public void ClampLightRangeFollowsHit(float boxX, float range)
	{
		Engine.Reset();
		var light = Make("Light").AddComponent<Light>();
		light.transform.localEulerAngles = new Vector3(0, 90, 0);
		light.gameObject.AddComponent<ClampLightRange>();
		Box(boxX);
		Engine.Frame(0.1f);
		Near(range, light.range);
	}

	/// <summary>
	/// The same setup for a projector with _maxRange 50: a box at x 10 gives a far plane of 9.5,
	/// and a box behind leaves it at 50. The near plane is 0.001 either way.
	/// </summary>
	[Theory]
	[InlineData(10, 9.5)]
	[InlineData(-10, 50)]
	public void ClampProjectorRangeFollowsHit(float boxX, float far)
	{
		Engine.Reset();
		var projector = Make("Projector").AddComponent<Projector>();
		projector.transform.localEulerAngles = new Vector3(0, 90, 0);
		projector.gameObject.AddComponent<ClampProjectorRange>()._maxRange = 50;
		Box(boxX);
		Engine.Frame(0.1f);
		Near(far, projector.farClipPlane);
		Near(0.001f, projector.nearClipPlane);
	}

	[Fact]
	public void DebugLineDrawsBetweenObjects()
	{
		Engine.Reset();
		var line = Make("Line").AddComponent<DebugLineBetwenObjects>();
		line._objectA = Make("A", 1, 2, 3);
		line._objectB = Make("B", 4, 5, 6);
		var log = Log.Capture();
		Engine.Frame(0.1f);
		// Positions print with one decimal, as Vector3.ToString writes them.
		Assert.Contains("DrawLine (1.0, 2.0, 3.0) (4.0, 5.0, 6.0)", log.ToString());
	}

	[Fact]
	public void LocalRotateSpinsOnOwnAxis()
	{
		Engine.Reset();
		var spinner = Make("Spinner");
		spinner.transform.localEulerAngles = new Vector3(90, 0, 0);
		var rotate = spinner.AddComponent<LocalRotate>();
		rotate._axisOfRotation = Vector3.up;
		rotate._degreesPerSecond = 90;
		// Two 0.5 s frames at 90 degrees per second make a quarter turn. Pitch 90 points forward
		// down at (0, -1, 0) and the local up along world +z, so a quarter turn about that axis
		// brings forward to world +x.
		Engine.Frame(0.5f);
		Engine.Frame(0.5f);
		// about its own y axis; about the world's it would point down
		Near(Vector3.right, spinner.transform.forward);
	}

	/// <summary>
	/// The expected angles fit 15 degrees per unit of mouse input: yaw 10 + 2 × 15 = 40, and pitch
	/// -(1 × 15) = -15. An axis that is not selected keeps its angle: pitch 0 for MouseX, yaw 10
	/// for MouseY.
	/// </summary>
	[Theory]
	[InlineData(MouseLook.RotationAxes.MouseXAndY, -15, 40)]
	[InlineData(MouseLook.RotationAxes.MouseX, 0, 40)]
	[InlineData(MouseLook.RotationAxes.MouseY, -15, 10)]
	public void MouseLookTurnsOnItsAxes(MouseLook.RotationAxes axes, float pitch, float yaw)
	{
		Engine.Reset();
		var camera = Make("Camera");
		camera.transform.localEulerAngles = new Vector3(0, 10, 0);
		var body = camera.AddComponent<Rigidbody>();
		camera.AddComponent<MouseLook>().axes = axes;
		Input.axes["Mouse X"] = 2;
		Input.axes["Mouse Y"] = 1;
		Engine.Frame(0.1f);
		Angle(pitch, camera.transform.localEulerAngles.x);
		Angle(yaw, camera.transform.localEulerAngles.y);
		// The script must switch off physics rotation on the camera's Rigidbody.
		Assert.True(body.freezeRotation);
	}

	[Fact]
	public void MouseLookClampsPitch()
	{
		Engine.Reset();
		var camera = Make("Camera");
		camera.AddComponent<MouseLook>();
		// Pitch builds up and is held within ±60. First, 10 × 15 = 150 down is held at -60. Next,
		// -1 lifts it by 15 to -45, so the held -60 is what was kept, not -150. Last, -20 would
		// reach +255 and is held at 60.
		foreach (var (mouseY, pitch) in new[] { (10f, -60f), (-1, -45), (-20, 60) })
		{
			Input.axes["Mouse Y"] = mouseY;
			Engine.Frame(0.1f);
			Angle(pitch, camera.transform.localEulerAngles.x);
		}
	}

	/// <summary>
	/// The occluder sits at (2, 3, 0) with a three-vertex mesh, and the shadow mesh has
	/// shadowVertices slots, 3 by default to match. The light is at (0, 10, 0), pitched by
	/// lightPitch, and the receiver plane is at the origin.
	/// </summary>
	static PlanarShadow Shadows(LightType type, float lightPitch, int shadowVertices = 3)
	{
		var occluder = Make("Occluder", 2, 3, 0);
		occluder.AddComponent<MeshFilter>().mesh.vertices = new[] { new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1) };
		occluder.AddComponent<Renderer>();
		var shadow = Make("Shadow");
		shadow.AddComponent<MeshFilter>().mesh.vertices = new Vector3[shadowVertices];
		var light = Make("Light", 0, 10, 0).AddComponent<Light>();
		light.type = type;
		light.transform.localEulerAngles = new Vector3(lightPitch, 0, 0);
		var planar = Make("Caster").AddComponent<PlanarShadow>();
		planar._occluderGameObject = occluder;
		planar._shadowGameObject = shadow;
		planar._receiverPlaneGameObject = Make("Plane");
		planar._lightSource = light;
		return planar;
	}

	static Vector3[] ShadowVertices(PlanarShadow planar) => planar._shadowGameObject.GetComponent<MeshFilter>().mesh.vertices;

	[Fact]
	public void PlanarShadowPointLightScalesPastRange()
	{
		Engine.Reset();
		var planar = Shadows(LightType.Point, 0);
		planar._lightSource.range = 6;
		Engine.Frame(0.1f);
		// the occluder is 53^0.5 from the light: scaled by 1 - (53 - 36) / 36
		float scale = 1 - 17 / 36f;
		// Vertex 0 is at world x 3, the local 1 plus the occluder's 2. The test expects 3 × 19/36
		// ≈ 1.58, lifted 0.01 above the plane.
		Near(new Vector3(3 * scale, 0.01f, 0), ShadowVertices(planar)[0]);
	}

	[Fact]
	public void PlanarShadowDirectionalLight()
	{
		Engine.Reset();
		// Pitch 90 points the light straight down, so each vertex drops vertically.
		var planar = Shadows(LightType.Directional, 90);
		planar._occluderGameObject.transform.localEulerAngles = new Vector3(0, 90, 0);
		planar._occluderGameObject.transform.localScale = new Vector3(2, 2, 2);
		Engine.Frame(0.1f);
		var vertices = ShadowVertices(planar);
		// Vertex 0, local (1, 0, 0), becomes (2, 0, 0) at scale 2, then (0, 0, -2) after the yaw
		// 90, then (2, 3, -2) with the occluder's offset. Dropped to the plane and lifted 0.01,
		// that is (2, 0.01, -2). Vertex 2, local (0, 0, 1), ends at (4, 0.01, 0) the same way.
		Near(new Vector3(2, 0.01f, -2), vertices[0]);
		Near(new Vector3(4, 0.01f, 0), vertices[2]);
		// The shadow is still found by name while the light's rays reach the plane.
		Assert.Same(planar._shadowGameObject, GameObject.Find("Shadow"));
	}

	[Fact]
	public void PlanarShadowHidesWhenRayMisses()
	{
		Engine.Reset();
		// Pitch -90 aims the light upward, away from the plane, and the shadow object is then no
		// longer found by name.
		Shadows(LightType.Directional, -90);
		Engine.Frame(0.1f);
		Assert.Null(GameObject.Find("Shadow"));
	}

	[Fact]
	public void PlanarShadowMeshSizesDiffer()
	{
		// Two shadow vertices against the occluder's three.
		var log = Broken(() => Shadows(LightType.Point, 0, 2));
		Assert.Contains("Error: Shadow mesh needs to be the same size as the original mesh!", log);
	}

	[Fact]
	public void LightingMethodKeys()
	{
		Engine.Reset();
		var wall = Make("Wall");
		var material = wall.AddComponent<Renderer>().material;
		wall.AddComponent<EVREREL_LightingMaterialController>();
		// X and Z set the diffuse method to 2 and 0, while C, V and B set the specular method to
		// 3, 4 and 5. The value decides which property is read.
		foreach (var (key, value) in new[] { (KeyCode.X, 2f), (KeyCode.Z, 0f), (KeyCode.C, 3f), (KeyCode.V, 4f), (KeyCode.B, 5f) })
		{
			Input.keysDown.Add(key);
			Engine.Frame(0.1f);
			Assert.Equal(value, material.GetFloat(value < 3 ? "g_diffuseMethod" : "g_specularMethod"));
		}
	}

	[Fact]
	public void ShadowOpacityAndLightKeys()
	{
		Engine.Reset();
		var wall = Make("Wall");
		var material = wall.AddComponent<Renderer>().material;
		var light = Make("Light", 1, 2, 3).AddComponent<Light>();
		wall.AddComponent<EVREREL_ShadowOpacityController>()._movableLight = light;
		// M and B are held for three 1 s frames.
		Hold(KeyCode.M, KeyCode.B);
		for (int i = 0; i < 3; i++)
			Engine.Frame(1);
		// Opacity reaches 1, and the light moves from x 1 to 25, which is 8 units per second along
		// x.
		Near(1, material.GetFloat("_Opacity"));
		Near(new Vector3(25, 2, 3), light.transform.position);
		Hold(KeyCode.N, KeyCode.V);
		Engine.Frame(0.5f);
		// With N and V held for 0.5 s, opacity drops by 0.25 and x by 4, the same 8 per second in
		// reverse.
		Near(0.75f, material.GetFloat("_Opacity"));
		Near(new Vector3(21, 2, 3), light.transform.position);
	}

	[Fact]
	public void LoadSceneFromInputKeys()
	{
		Engine.Reset();
		Engine.levels = new[] { "Zero", "One", "Two", "Three", "Four" };
		Make("Loader").AddComponent<LoadSceneFromInput>();
		// Alpha3 loads level index 2, "Two".
		Input.keysDown.Add(KeyCode.Alpha3);
		Engine.Frame(0.1f);
		Assert.Equal("Two", Application.loadedLevelName);
	}

	[Fact]
	public void MoveAlongSideOnArrowKeys()
	{
		Engine.Reset();
		var mover = Make("Mover");
		mover.transform.localEulerAngles = new Vector3(0, 90, 0);
		mover.AddComponent<MoveAlongSide>()._speed = 2;
		Hold(KeyCode.RightArrow, KeyCode.UpArrow);
		Engine.Frame(0.5f);
		// its own right is world -z
		Near(new Vector3(0, 1, -1), mover.transform.position);
		Hold(KeyCode.LeftArrow, KeyCode.DownArrow);
		Engine.Frame(1);
		// One second the other way moves it 2 units left and 2 down from (0, 1, -1).
		Near(new Vector3(0, -1, 1), mover.transform.position);
	}

	[Fact]
	public void RotatePlaneOnPressKeys()
	{
		Engine.Reset();
		var plane = Make("Plane");
		plane.AddComponent<RotatePlaneOnPress>()._degreesPerSecond = 90;
		Hold(KeyCode.J);
		// J held for 1 s at 90 degrees per second gives a quarter pitch that points forward down.
		Engine.Frame(1);
		Near(-Vector3.up, plane.transform.forward);
		Hold(KeyCode.I);
		Engine.Frame(0.5f);
		Near(new Vector3(-0.70710677f, 0, 0.70710677f), plane.transform.up);
	}
}
