// Input, interaction and teleporting: the Player rig on a floor, driven by mouse, XR nodes and controller axes.
using System.Collections.Generic;
using System.Linq;
using BELVONO.Input;
using BELVONO.Interaction;
using BELVONO.Teleporting;
using UniRx;
using UnityEngine;
using UnityEngine.XR;
using Xunit;

public class InputTests
{
	/// <summary>
	/// Builds a fresh scene: a 40 x 40 m floor whose top is at y = 0, and XR on or off, which picks
	/// the rig's input provider (off gives DesktopFree). One frame then runs so the rig's
	/// components are live before the test drives them.
	/// </summary>
	static Player Scene(bool xr = true)
	{
		Program.NewScene();
		Cube("Floor", new Vector3(0, -0.05f, 0), new Vector3(40, 0.1f, 40));
		XRSettings.enabled = xr;
		var player = PlayerRig.Build(null);
		Host.Frame();
		return player;
	}

	static GameObject Cube(string name, Vector3 position, Vector3 scale)
	{
		var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = name;
		go.transform.position = position;
		go.transform.localScale = scale;
		return go;
	}

	/// <summary>
	/// The object stays inactive while EditorScene.Set writes the named fields and is activated
	/// only afterwards, so code run on activation already sees those values.
	/// </summary>
	static T Add<T>(string name, Vector3 position, params (string field, object value)[] fields) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = position;
		var c = go.AddComponent<T>();
		foreach (var f in fields)
			EditorScene.Set(c, f.field, f.value);
		go.SetActive(true);
		return c;
	}

	/// <summary>
	/// Within 1 mm; the failure message prints both vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.001f, $"{expected} != {actual}");

	/// <summary>
	/// Invariant culture gives dot decimals whatever the current culture is.
	/// </summary>
	static string N(float v) => v.ToString(System.Globalization.CultureInfo.InvariantCulture);

	/// <summary>A hand's tip (5 cm ahead of the hand) to a point, through its XR node.</summary>
	static void Tip(float x, float y, float z, string hand = "RightHand") => Driver.Line($"node {hand} {N(x)} {N(y)} {N(z - 0.05f)}");

	/// <summary>
	/// Sets one hand's trigger axis through a driver line. The line runs frames before returning,
	/// so the hand has already read the value when this returns.
	/// </summary>
	static void Trigger(float value, string hand = "Right") => Driver.Line($"axis XR_{hand}ControllerTrigger {N(value)}");

	[Fact]
	public void DesktopFreeHandFollowsMouseRayPressesAndFlies()
	{
		var player = Scene(xr: false);
		Assert.Equal(InputProviderType.DesktopFree, player.providerType);
		Driver.Line("point 1 0 3");
		Near(new Vector3(1, -0.02f, 3), player.RightHand.transform.position);

		var hand = player.RightHand;
		// Each call sets mouse button 0, runs one frame and returns the down, held and up flags.
		// Press, hold, release and idle give down+held, held, up and nothing, which is the
		// expected string.
		string Step(bool pressed)
		{
			Input.SetMouseButton(0, pressed);
			Host.Frame();
			return $"{hand.primaryButtonDown}{hand.primaryButton}{hand.primaryButtonUp}";
		}
		Assert.Equal("TrueTrueFalse FalseTrueFalse FalseFalseTrue FalseFalseFalse", string.Join(" ", new[] { true, true, false, false }.Select(Step)));

		Input.SetMouseButton(1, true);
		Input.SetKey(KeyCode.W, true);
		// With the right button and W held, ten frames fly the head 0.8 m forward along z.
		Host.Frames(10);
		Assert.Equal(0.8f, player.Hmd.transform.position.z, 3);
	}

	[Fact]
	public void DesktopFpsLocksCursorAndWalksOrUsesSticks()
	{
		var player = Scene(xr: false);
		player.providerType = InputProviderType.DesktopFPS;
		// A click locks the cursor in FPS mode.
		Driver.Line("press 0");
		Driver.Line("release 0");
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		// Mouse Y of 10 for five frames leaves the head pitched 70 degrees up. The axis is reset
		// so the walk below does not turn it further.
		Input.SetAxis("Mouse Y", 10);
		Host.Frames(5);
		Input.SetAxis("Mouse Y", 0);
		Near(Quaternion.Euler(-70, 0, 0) * Vector3.forward, player.Hmd.transform.forward);
		Input.SetKey(KeyCode.W, true);
		Host.Frames(10);
		// W moves the rig 1 m along the ground with y staying 0, even though the head looks up.
		Near(new Vector3(0, 0, 1), player.transform.position);

		// The cursor is unlocked and W released below, so only the left stick moves the rig once
		// DesktopFPS is back.
		player.providerType = InputProviderType.DesktopFree;
		Host.Frame();
		var sticks = player.gameObject.AddComponent<MobileJoysticks>();
		sticks.left = new GameObject("Left").AddComponent<UIJoystick>();
		sticks.right = new GameObject("Right").AddComponent<UIJoystick>();
		Cursor.lockState = CursorLockMode.None;
		Input.SetKey(KeyCode.W, false);
		player.providerType = InputProviderType.DesktopFPS;
		Host.Frame();
		sticks.left.direction = new Vector3(1, 0, 0);
		Host.Frames(10);
		// Left stick x = 1 for ten frames moves the rig 0.75 m sideways from (0, 0, 1).
		Near(new Vector3(0.75f, 0, 1), player.transform.position);
	}

	[Fact]
	public void VirtualRealityPlacesDevicesAndSendsHaptics()
	{
		var player = Scene();
		// Each node line sets that node's tracked position. Only the head, the right hand and a
		// hardware tracker are reported, so the left hand stays hidden and the tracker becomes
		// Trackers[0].
		Driver.Line("node Head 0 1,7 0");
		Driver.Line("node RightHand 0,3 1,2 0,4");
		Driver.Line("node HardwareTracker 0 1 0,5");
		Near(new Vector3(0, 1.7f, 0), player.Hmd.transform.position);
		Near(new Vector3(0.3f, 1.2f, 0.4f), player.RightHand.transform.position);
		Near(new Vector3(0, 1, 0.5f), player.Trackers[0].transform.position);
		Assert.Equal(InputDeviceState.Tracking, player.RightHand.deviceState);
		Assert.False(player.RightHand.IsHidden);
		Assert.True(player.LeftHand.IsHidden);

		(player.devicesRelativeToHmd, player.trackHeadPosition) = (true, false);
		// Devices are relative to the HMD and the head position is not tracked. The head sits at
		// local y 1.5 instead of the reported 1.7, so every device shifts by 1.5 − 1.7 = −0.2:
		// hands at 1.2 land at 1.0 and the tracker at 1 lands at 0.8.
		player.Hmd.transform.localPosition = new Vector3(0, 1.5f, 0);
		Driver.Line("node LeftHand -0,3 1,2 0,4");
		Near(new Vector3(-0.3f, 1, 0.4f), player.LeftHand.transform.position);
		Near(new Vector3(0.3f, 1, 0.4f), player.RightHand.transform.position);
		Near(new Vector3(0, 0.8f, 0.5f), player.Trackers[0].transform.position);

		// The button time follows the wall clock across Thread.Sleep. JoystickButton0 is pressed
		// on one frame and held about 100 ms to the next, and the range allows for scheduling
		// delay.
		System.Threading.Thread.Sleep(200);
		Input.SetKey(KeyCode.JoystickButton0, true);
		Host.Frame();
		System.Threading.Thread.Sleep(100);
		Host.Frame();
		Assert.InRange(player.RightHand.additionalButtonDownTime, 0.09f, 0.25f);

		// Two impulses of amplitude 0.5 go out over the next frames, each recorded with duration
		// 1.
		player.RightHand.SendHapticImpulses(2, 0.5f);
		Host.Frames(10);
		Assert.Equal(new[] { (XRNode.RightHand, 0.5f, 1f), (XRNode.RightHand, 0.5f, 1f) }, InputDevices.SentImpulses);
	}

	[Fact]
	public void TriggerPressesAbove07AndReleasesBelow065()
	{
		var player = Scene();
		// Select is lazy, so each Trigger runs in order as ToArray walks the values. The trigger
		// presses only above 0.7 and releases only below 0.65: 0.68 stays up, 0.72 presses, 0.68
		// and 0.66 keep it held, and 0.64 lets go.
		var pressed = new[] { 0.68f, 0.72f, 0.68f, 0.66f, 0.64f }.Select(v => { Trigger(v); return player.RightHand.primaryButton; });
		Assert.Equal(new[] { false, true, true, true, false }, pressed.ToArray());
	}

	[Fact]
	public void InteractableRaisesHoverPressAndClickEventsAndStreams()
	{
		var player = Scene();
		// A sphere of radius 0.2 m around (0, 1, 1).
		var area = Add<Interactable>("Area", new Vector3(0, 1, 1), ("areaShape", AreaShape.Sphere), ("areaRadius", 0.2f));
		var log = new List<string>();
		area.HoverStartStream.Subscribe(_ => log.Add("start"));
		// Take(1) logs stay once, although it fires on every hovered frame.
		area.HoverStayStream.Take(1).Subscribe(_ => log.Add("stay"));
		area.HoverPressDownStream.Subscribe(_ => log.Add("down"));
		area.onHoverPress += _ => log.Add("held");
		area.HoverPressUpStream.Subscribe(_ => log.Add("up"));
		area.HoverClickStream.Subscribe(_ => log.Add("click"));
		area.HoverEndStream.Subscribe(_ => log.Add("end"));
		// Tip(0, 1, 1) reports the right-hand node at z = 0.95, which puts its tip at the sphere's
		// centre.
		Tip(0, 1, 1);
		Trigger(1);
		Trigger(0);
		Tip(0, 1, 2);
		// The Where keeps an entry only when it differs from the previous one. This collapses
		// events repeated each frame, so only their order is checked.
		Assert.Equal("start stay down held up click end", string.Join(" ", log.Where((e, i) => i == 0 || log[i - 1] != e)));
		// The whole hover sequence sends exactly one haptic impulse.
		Assert.Single(InputDevices.SentImpulses);

		// ColliderTrigger uses the cube's own collider, set as a trigger, as the area: a 0.2 m box
		// around (0.5, 1, 2).
		var trigger = Cube("Trigger", new Vector3(0.5f, 1, 2), Vector3.one * 0.2f).AddComponent<Interactable>();
		trigger.GetComponent<Collider>().isTrigger = true;
		EditorScene.Set(trigger, "areaShape", AreaShape.ColliderTrigger);
		Tip(0.5f, 1, 2);
		Assert.Contains(player.RightHand, trigger.HoveringNodes);
		Tip(0, 1, 2);
		// Moving the tip away empties HoveringNodes.
		Assert.Empty(trigger.HoveringNodes);
	}

	[Fact]
	public void ClickOnlyWhenReleasedWithin04Seconds()
	{
		Scene();
		// Default shape and size; the tip is then put at the area's position.
		var area = Add<Interactable>("Area", new Vector3(0, 1, 1));
		int clicks = 0;
		area.onHoverClick += _ => clicks++;
		Tip(0, 1, 1);
		Trigger(1);
		Trigger(0);
		// The second press is held across a wait 10 line before release, longer than the 0.4 s the
		// test name allows, so it gives no click.
		Trigger(1);
		Driver.Line("wait 10");
		Trigger(0);
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void AreaShapesEndJustInsideTheirEdges()
	{
		var player = Scene();
		// Builds a fresh 1 m area at (0, 1, 2) for each probe, moves the right tip and reads
		// HoveringNodes. It destroys the area at once, so no two areas overlap.
		bool Inside(AreaShape shape, float x, float y, float z, Vector3 offset = default)
		{
			var area = Add<Interactable>("Area", new Vector3(0, 1, 2), ("areaShape", shape), ("areaSize", new Vector3(1, 1, 1)), ("areaOffset", offset));
			Tip(x, y, z);
			bool inside = area.HoveringNodes.Contains(player.RightHand);
			Object.DestroyImmediate(area.gameObject);
			return inside;
		}
		// Box: the half-size is 0.5, so 0.49 from the centre on every axis is inside and 0.51
		// along z is outside.
		Assert.True(Inside(AreaShape.Box, 0.49f, 1.49f, 2.49f));
		Assert.False(Inside(AreaShape.Box, 0, 1, 2.51f));
		// These points put the cylinder's axis along z. Radial distance √(0.7² + 0.7²) ≈ 0.990 is
		// inside, √(0.99² + 0.2²) ≈ 1.010 is outside, and 0.51 along z is outside.
		Assert.True(Inside(AreaShape.Cylinder, 0.7f, 1.7f, 2.49f));
		Assert.False(Inside(AreaShape.Cylinder, 0.99f, 1.2f, 2));
		Assert.False(Inside(AreaShape.Cylinder, 0, 1, 2.51f));
		// The offset moves the centre to x = 1, so x = 1.5 is inside and x = −0.5, 1.5 away, is
		// outside.
		Assert.True(Inside(AreaShape.Cylinder, 1.5f, 1, 2, new Vector3(1, 0, 0)));
		Assert.False(Inside(AreaShape.Cylinder, -0.5f, 1, 2, new Vector3(1, 0, 0)));
		// Sphere: 0.57 on each axis is √3 · 0.57 ≈ 0.987 from the centre, which is inside; 0.58
		// gives ≈ 1.005, outside.
		Assert.True(Inside(AreaShape.Sphere, 0.57f, 1.57f, 2.57f));
		Assert.False(Inside(AreaShape.Sphere, 0.58f, 1.58f, 2.58f));
	}

	[Fact]
	public void PickableHoldsByAnAnchorPerHandAndIsThrownWithEstimatedVelocity()
	{
		var player = Scene();
		var item = Cube("Item", new Vector3(0, 1, 1), Vector3.one * 0.2f);
		var pickable = item.AddComponent<Pickable>();
		var body = item.GetComponent<Rigidbody>();
		// Both tips rest on the item, but only the right trigger is pulled first.
		Tip(0, 1, 1);
		Tip(0, 1, 1, "LeftHand");
		Trigger(1);
		// Holding turns gravity off and ties the body to a FixedJoint on the hand's own anchor
		// object in HoldingNodes.
		Assert.False(body.useGravity);
		var joint = pickable.HoldingNodes[player.RightHand].GetComponent<FixedJoint>();
		Assert.Equal(body, joint.connectedBody);
		Trigger(1, "Left");
		Assert.Equal(2, pickable.HoldingNodes.Count);
		// When one of two hands lets go, the other keeps holding and gravity stays off.
		Trigger(0, "Left");
		Assert.Single(pickable.HoldingNodes);
		Assert.False(body.useGravity);

		// The item moves 0.02 m per frame. On the sixth frame the axis is set directly, without a
		// driver line's extra frames, so the release comes on a frame that still shows the motion.
		// The estimated throw is 1.1 m/s along x.
		for (int i = 0; i < 6; i++)
		{
			item.transform.position += new Vector3(0.02f, 0, 0);
			if (i == 5)
				Input.SetAxis("XR_RightControllerTrigger", 0);
			Host.Frame();
		}
		Assert.Empty(pickable.HoldingNodes);
		Assert.True(body.useGravity);
		Assert.Equal(1.1f, body.velocity.x, 3);

		int picked = 0;
		pickable.PickedStream.Subscribe(_ => picked++);
		// A disable and enable cycle keeps the PickedStream subscription, since the next pick is
		// still counted.
		pickable.enabled = false;
		pickable.enabled = true;
		Trigger(1);
		Assert.Equal(1, picked);
		// ForceDrop also zeroes the body's velocity.
		pickable.ForceDrop();
		Assert.Equal(Vector3.zero, body.velocity);
	}

	[Fact]
	public void KnobSliderStickGestureAndToggleFollowTheHand()
	{
		var player = Scene();
		// A knob turning about z, limited to ±90 degrees.
		var knob = Add<Rotatable>("Knob", new Vector3(0, 1, 1), ("normalAxis", Axis.Z), ("minAngle", -90f), ("maxAngle", 90f));
		float changed = 0;
		knob.onValueChanged += k => changed = k.NormalizedAngle;
		// Grabbed 0.2 m right of its centre and dragged to 0.2 m above it, the grab direction
		// turns from +x to +y. That is 90 degrees, the upper limit, normalized 1.
		Tip(0.2f, 1, 1);
		Trigger(1);
		Tip(0, 1.2f, 1);
		Trigger(0);
		Assert.Equal(90f, knob.Angle, 2);
		Assert.Equal(1f, changed, 3);
		Tip(0.2f, 1, 1);
		Trigger(1);
		// Locked after the grab, the knob ignores the drag.
		knob.Locked = true;
		Tip(0, 1.2f, 1);
		Trigger(0);
		Assert.Equal(90f, knob.Angle, 2);

		var rail = new GameObject("Rail").transform;
		rail.position = new Vector3(0, 1, 3);
		var slider = Add<Translatable>("Slider", new Vector3(0, 1, 3), ("translationAxis", Vector3.right));
		// Parented to the rail after creation, the slider keeps unit scale.
		slider.transform.SetParent(rail);
		Tip(0, 1, 3);
		Trigger(1);
		// Grabbed at its centre and dragged 0.25 m along x, the slider follows. After release,
		// moving the tip to −0.25 leaves it at x = 0.25.
		Tip(0.25f, 1, 3);
		Trigger(0);
		Tip(-0.25f, 1, 3);
		Assert.Equal(0.75f, slider.value, 3);
		Near(new Vector3(0.25f, 1, 3), slider.transform.position);
		Assert.Equal(Vector3.one, slider.transform.localScale);

		var stickBase = new GameObject("StickBase").transform;
		stickBase.position = new Vector3(2, 1, 1);
		var stick = Add<Joystick>("Stick", new Vector3(2, 1, 1), ("rootBase", stickBase), ("maxTilt", 30f), ("zeroThreshold", 0.2f), ("oneThreshold", 0.8f));
		stick.transform.SetParent(stickBase);
		var axes = new List<string>();
		stick.onPositiveX += () => axes.Add("+x");
		stick.onZeroX += () => axes.Add("0x");
		stick.onNegativeZ += () => axes.Add("-z");
		// Grabbed 0.1 m above the base. Moving the tip 0.2 m along x tilts it atan(0.2 / 0.1) ≈ 63
		// degrees, past maxTilt 30, and the x reading is 1.
		Tip(2, 1.1f, 1);
		Trigger(1);
		Tip(2.2f, 1.1f, 1);
		Assert.Equal(new Vector2(1, 0), stick.RawReadings);
		// Moving to x = 2, z = 0.8 drops x below zeroThreshold and tilts z negative, which gives
		// +x, 0x, −z in that order.
		Tip(2, 1.1f, 0.8f);
		Trigger(0);
		Assert.Equal("+x 0x -z", string.Join(" ", axes));
		stick.onZeroZ += () => axes.Add("0z");
		// With snap-back on, the released stick returns during the 50-frame wait and z crosses
		// back to zero.
		EditorScene.Set(stick, "snapBackToDefault", true);
		EditorScene.Set(stick, "snapBackSpeed", 10f);
		Driver.Line("wait 50");
		Assert.Equal("+x 0x -z 0z", string.Join(" ", axes));
		int readings = 0;
		stick.onReadingsChanged += _ => readings++;
		// A disabled stick ignores the grab and reports no readings.
		stick.enabled = false;
		Trigger(1);
		Trigger(0);
		Assert.Equal(0, readings);

		// The gesture area makes the hand Point while it hovers the spot at (−2, 1, 1), where the
		// switch also sits.
		var gestures = Add<GestureArea>("Gestures", Vector3.zero, ("interactable", Add<Interactable>("GestureSpot", new Vector3(-2, 1, 1))), ("handGesture", global::HandGestures.HandGestureType.Point));
		var lamp = new GameObject("Lamp");
		Add<InteractableToggle>("Switch", new Vector3(-2, 1, 1), ("target", lamp));
		Tip(-2, 1, 1);
		Assert.Equal(global::HandGestures.HandGestureType.Point, player.RightHand.Gestures.CurrentGesture);
		// The trigger toggles the active lamp off.
		Trigger(1);
		Assert.False(lamp.activeSelf);
		Tip(-2, 1, 3);
		// Leaving the spot returns the gesture to Idle.
		Assert.Equal(global::HandGestures.HandGestureType.Idle, player.RightHand.Gestures.CurrentGesture);
	}

	/// <summary>The right hand's secondary button pressed for one frame: the beam is cast, then released.</summary>
	static void Beam() => Driver.Line("key JoystickButton9");

	[Fact]
	public void BeamTeleportsToFloorAndPointsWithTheirEvents()
	{
		var player = Scene();
		// From the hand at (0, 1, 0) the beam lands 3 to 4.5 m ahead along z and puts the rig's
		// feet at y = 0.
		Driver.Line("node RightHand 0 1 0");
		Beam();
		float landed = player.transform.position.z;
		Assert.InRange(landed, 3f, 4.5f);
		Assert.Equal(0f, player.transform.position.y, 3);

		// The rig now stands at landed, so the next beam lands near 2 · landed, on this point. Its
		// offset puts the feet 1 m along x from the point.
		var point = Add<TeleportingPoint>("Point", new Vector3(0, 0, 2 * landed), ("offset", new Vector3(1, 0, 0)), ("parentAvatar", true));
		// A 2 x 0.2 x 2 m collider gives the beam something to hit.
		point.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 0.2f, 2);
		var events = new List<string>();
		point.OnPlayerEnter += _ => events.Add("enter");
		point.OnPlayerExit += _ => events.Add("exit");
		// Holding the button for one frame aims the beam and focuses the point. Releasing and
		// waiting teleports the rig there.
		Input.SetKey(KeyCode.JoystickButton9, true);
		Host.Frame();
		Assert.True(point.IsFocused);
		Input.SetKey(KeyCode.JoystickButton9, false);
		Driver.Line("wait 10");
		Assert.False(point.IsFocused);
		Assert.True(point.IsOccupied);
		Assert.Equal(point.transform, player.transform.parent);
		Near(new Vector3(1, 0, 2 * landed), player.Hmd.FeetPosition);

		// From a parenting point straight onto another: the first is left, the second parents the rig.
		var next = Add<TeleportingPoint>("Next", new Vector3(1, 0, 3 * landed), ("parentAvatar", true));
		next.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 0.2f, 2);
		next.OnPlayerEnter += _ => events.Add("next");
		// From the feet at x = 1 and z = 2 · landed, the beam lands near 3 · landed on Next, which
		// also stands at x = 1.
		Beam();
		Assert.False(point.IsOccupied);
		Assert.Equal(next.transform, player.transform.parent);

		// This beam lands on plain floor, so Next is left and the rig has no parent. The first
		// point's exit fired once, on the move to Next.
		Beam();
		Assert.False(next.IsOccupied);
		Assert.Null(player.transform.parent);
		Assert.Equal("enter exit next", string.Join(" ", events));
	}

	[Fact]
	public void SteepOrDenyingSurfacesRefuseTheTeleport()
	{
		var player = Scene();
		Driver.Line("node RightHand 0 1 0");
		var wall = Cube("Wall", new Vector3(0, 1, 2), new Vector3(4, 4, 0.2f));
		// The wall at z = 2 stops the beam before any floor, so the rig stays at the origin.
		Beam();
		Near(Vector3.zero, player.transform.position);
		Object.DestroyImmediate(wall);
		var ramp = Cube("Ramp", new Vector3(0, 0.3f, 3.5f), new Vector3(4, 0.2f, 4));
		// A ramp tilted 30 degrees is refused and one at 20 degrees accepted, so the slope limit
		// lies between them.
		ramp.transform.rotation = Quaternion.Euler(-30, 0, 0);
		Beam();
		Near(Vector3.zero, player.transform.position);
		ramp.transform.rotation = Quaternion.Euler(-20, 0, 0);
		Beam();
		Assert.NotEqual(0f, player.transform.position.z);

		player.transform.position = Vector3.zero;
		// AlwaysDeny refuses even the 20 degree ramp.
		ramp.AddComponent<TeleportingSurface>().behaviour = TeleportingSurfaceBehaviour.AlwaysDeny;
		Beam();
		Near(Vector3.zero, player.transform.position);
	}

	/// <summary>
	/// Counts focus losses, so the test can see which grabber lost focus.
	/// </summary>
	class Grabber : FocusGrabber
	{
		public int lost;
		public override void OnFocusLost() => lost++;
	}

	[Fact]
	public void MirrorLaserWhiteboardTubeAndFocusWork()
	{
		var player = Scene();
		var head = new GameObject("MirrorHead").transform;
		Add<MirrorPlayer>("Mirror", Vector3.zero, ("hmd", head));
		var laser = Add<LaserPointer>("Laser", Vector3.zero);
		// A 2 m laser from the right hand.
		laser.SetFromTransform(player.RightHand.transform, 2);
		Add<Materials>("Materials", Vector3.zero, ("accent", new Material(Shader.Find("Standard"))));
		var board = Cube("Board", new Vector3(0, 1, 2), new Vector3(1, 1, 0.05f));
		board.GetComponent<Collider>().isTrigger = true;
		var canvas = board.AddComponent<WhiteboardCanvas>();
		(canvas.meshRenderer, canvas.boxCollider, canvas.planeNormalInLocal) = (board.GetComponent<MeshRenderer>(), board.GetComponent<BoxCollider>(), Vector3.forward);
		// The brush touches the 1 m board 0.25 m right of and above its centre. It is expected to
		// paint red at pixel (384, 384) but not at (128, 128).
		var brush = Add<WhiteboardBrush>("Brush", new Vector3(0.25f, 1.25f, 2));
		(brush.color, brush.radius) = (Color.red, 4);
		brush.gameObject.AddComponent<SphereCollider>().radius = 0.01f;
		brush.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		// The tube runs from the mirrored head to the brush.
		var tube = Add<TubeRenderer>("Tube", Vector3.zero, ("anchorA", head), ("anchorB", brush.transform));
		var focus = Add<FocusManager>("Focus", Vector3.zero);
		var (first, second) = (Add<Grabber>("First", Vector3.zero), Add<Grabber>("Second", Vector3.zero));
		focus.SetFocus(first);
		// Focusing the second grabber takes focus from the first, which counts one loss.
		focus.SetFocus(second);
		// This driver line runs the frames that update the mirror, laser, board and tube before
		// the checks.
		Driver.Line("node Head 0 1,7 0");

		Near(player.Hmd.transform.position, head.position);
		var line = laser.GetComponent<LineRenderer>();
		Near(player.RightHand.transform.position + player.RightHand.transform.forward * 2, line.GetPosition(1));
		Assert.True(line.enabled);
		var texture = (Texture2D)canvas.meshRenderer.material.mainTexture;
		Assert.Equal(Color.red, texture.GetPixel(384, 384));
		Assert.NotEqual(Color.red, texture.GetPixel(128, 128));
		Assert.Equal(21 * 10, tube.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
		Assert.Equal((1, 0), (first.lost, second.lost));
		Assert.True(focus.HasFocus(second));
	}
}
