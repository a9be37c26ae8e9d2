// Tests of the training scenarios (issue 8): each task kind with its add-ons, run by the ScenarioRunner of the scene
// ScenarioScene builds, the breakdown save and load, and the rules of completion and of the trigger behaviours.
using System.IO;
using System.Linq;
using BELVONO.Scenarios;
using BELVONO.Scenarios.Events;
using BELVONO.Teleporting;
using UnityEngine;
using Xunit;

using static Steps;

/// <summary>
/// Each test builds the training scene, keeps only the tasks it needs, and drives it with input
/// lines such as "node Head x y z", "wait n", "key K" and "axis A v". These lines run frames, so
/// task state is read after each one.
/// </summary>
public class ScenarioTests
{
	/// <summary>The training scene with only the named tasks left in its runner; no frame has run yet.</summary>
	static ScenarioRunner Scene(params string[] tasks)
	{
		ScenarioScene.Build();
		// Set after Build but before any frame runs, so the breakdown files read and written on
		// the first frame use this empty folder.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		var runner = Find<ScenarioRunner>("ScenarioRunner");
		// Only the runner's task list is trimmed, so tasks that are not named are never started.
		runner.tasks.RemoveAll(t => !tasks.Contains(t.name));
		return runner;
	}

	static Task Get(string name) => Find<Task>(name);


	[Fact]
	public void RunnerRunsTasksInOrderAndEmptyAndTimerTasksDriveTheirAddOns()
	{
		var runner = Scene("Start", "Wait");
		var wait = Get("Wait");
		EditorScene.Set(wait.GetComponent<CopyTransformAddOn>(), "copyRotation", true);
		// This 90° turn is set so that a forward of world forward at the check below shows the
		// add-on overwrote the rotation.
		wait.transform.rotation = Quaternion.Euler(0, 90, 0);
		// The first frames finish Start, switch on the work light and start Wait, whose progress
		// is partly filled by the time this line returns.
		Lines("node Head 0 1.6 0");
		Assert.True(Get("Start").IsCompleted);
		Assert.True(Driver.FindObject("WorkLight").activeSelf);
		Assert.Same(wait, runner.CurrentTask);
		Assert.InRange(wait.Progress, 0.2f, 0.35f);
		Assert.Equal(new Vector3(0, 1.6f, 0), wait.transform.position);
		Near(Vector3.forward, wait.transform.forward);
		Assert.True(wait.GetComponentInChildren<ParticleSystem>().isPlaying);
		var animation = Find<SimpleAnimation>("Cabinet");
		Assert.True(animation.isPlaying);
		Assert.Equal(1f, animation.GetStates().First().speed);

		Lines("wait 40");
		Assert.True(wait.IsCompleted);
		Assert.Null(runner.CurrentTask);
		Assert.Null(wait.GetComponentInChildren<ParticleSystem>());
		// After completion the cabinet's animation runs at speed −1, backwards, and the task's
		// particle child is destroyed.
		Assert.Equal(-1f, animation.GetStates().First().speed);
		// Raports holds one entry per task, and both tasks here completed correctly.
		Assert.Equal(2, runner.Raports.Count(r => r.CompletedCorrectly));
	}

	[Fact]
	public void CompletionHappensOnceAndForcedCompletionSkipsOnTrigger()
	{
		var runner = Scene("Start", "ScrewPanel");
		var screw = Get("ScrewPanel");
		EditorScene.Set(screw, "removeToolOnComplete", true);
		EditorScene.Set(screw, "requiredTime", 1f);
		// The right hand is at the spot where the screw task counts the tool, so with a required
		// time of 1 s its progress is only partly filled.
		Lines("node Head 0 1.6 0", "node RightHand 0.5 1.0 2.6");
		Assert.InRange(screw.Progress, 0.1f, 0.5f);
		// Start has already completed, so its report stays correct. The first forced call on the
		// screw task reports it as not correct, and the later forced call changes nothing, which
		// leaves exactly the two reports true and false.
		Get("Start").ForceCompleteProcess(false);
		screw.ForceCompleteProcess(false);
		screw.ForceCompleteProcess(true);
		Lines("wait 1");
		// After forced completion the screwdriver is still there despite removeToolOnComplete, yet
		// the cover is already non-kinematic.
		Assert.NotNull(Find<Tool>("Screwdriver"));
		Assert.False(Find<Rigidbody>("PanelCover").isKinematic);
		Assert.Equal(new[] { true, false }, runner.Raports.Select(r => r.CompletedCorrectly));
	}

	[Fact]
	public void LookAtTaskFillsWhileLookedAtDrainsToZeroAndShowsItsIcon()
	{
		Scene("LookAtBoard");
		var task = Get("LookAtBoard");
		Lines("node Head 0 1.6 0");
		// Carriage returns are removed so the task text compares equal on any line ending.
		Assert.Equal("Spójrz na tablicę\n", Driver.Show().Replace("\r", ""));
		var icon = Object.FindObjectsOfType<InterestPointIcon>().Single();
		Assert.Equal(new Vector3(2, 2.1f, 4), icon.transform.position);
		var ring = task.GetComponentInChildren<ParticleSystem>();
		Assert.Equal(0.5f, ring.shape.radius);
		Assert.Equal(Colors.Blue, ring.main.startColor.color);

		// With the head at x 2 the task fills, and the icon's progress image shows the same
		// fraction.
		Lines("node Head 2 1.6 0");
		Assert.InRange(task.Progress, 0.5f, 0.7f);
		Assert.InRange(Find<UnityEngine.UI.Image>("InterestPointIcon_Progress").fillAmount, 0.5f, 0.7f);
		Lines("node Head 0 1.6 0", "wait 60");
		// After looking away for a long wait, progress drains down to exactly 0 and stops there.
		Assert.Equal(0f, task.Progress);

		Lines("node Head 2 1.6 0", "wait 15");
		Assert.True(task.IsCompleted);
		// Completion removes both the icon and the ring.
		Assert.Empty(Object.FindObjectsOfType<InterestPointIcon>());
		Assert.Null(task.GetComponentInChildren<ParticleSystem>());
	}

	[Fact]
	public void PlayerPositionTaskCompletesWhenTheFeetStandInItsAreaAndItsPointerFacesThePlayer()
	{
		Scene("GoToMarker");
		var task = Get("GoToMarker");
		Lines("node Head 0.6 1.6 2");
		var pointer = Object.FindObjectsOfType<Pointer>().Single();
		Assert.Equal(new Vector3(0, 1, 2), pointer.transform.position);
		// The pointer at x 0 faces +x, toward the head at x 0.6.
		Assert.True(Vector3.Angle(pointer.transform.forward, Vector3.right) < 1);
		Assert.Equal(Color.yellow, pointer.GetComponentInChildren<Renderer>().material.color);
		Assert.False(task.IsCompleted);

		// Moving the head to x 0.4 puts the feet inside the area, which completes the task and
		// removes the pointer.
		Lines("node Head 0.4 1.6 2");
		Assert.True(task.IsCompleted);
		Assert.Empty(Object.FindObjectsOfType<Pointer>());
	}

	[Fact]
	public void InteractableTaskNeedsTheHoverAndThePressAndLerpsTheCap()
	{
		Scene("PressButton");
		var task = Get("PressButton");
		var cap = Driver.FindObject("ButtonCap").transform;
		// From 350° to 10° about z the cap turns the short way, through 0°.
		cap.rotation = Quaternion.Euler(0, 0, -10);
		EditorScene.Set(task.GetComponent<LerpTransformAddOn>(), "lerpRotation", true);
		EditorScene.Set(task.GetComponent<LerpTransformAddOn>(), "desiredRotation", new Vector3(0, 0, 10));
		Lines("node Head 0 1.6 0", "node RightHand 0.2 1.2 2.55");
		// A hover alone gives half the progress, and the cap moves part of the way in z (2.62
		// here, 2.64 after the press).
		Assert.Equal(0.5f, task.Progress);
		Assert.Equal(2.62f, cap.position.z, 3);
		// Halfway from −10° to +10° the short way is 0°, so the cap's up is world up. Turning the
		// long way would pass 180° and point it down.
		Near(Vector3.up, cap.up);

		// A full trigger axis counts as the press.
		Lines("axis XR_RightControllerTrigger 1");
		Assert.True(task.IsCompleted);
		Assert.Equal(2.64f, cap.position.z, 3);
		Near(Quaternion.Euler(0, 0, 10) * Vector3.up, cap.up);
	}

	[Fact]
	public void ToolPositionTaskUsesTheToolInItsAreaThenRemovesItAndDropsTheCover()
	{
		Scene("ScrewPanel");
		var task = Get("ScrewPanel");
		EditorScene.Set(task, "removeToolOnComplete", true);
		var tool = Find<Tool>("Screwdriver");
		// At z 2.3 the hand is outside the task's area, so nothing completes and the tool is still
		// registered.
		Lines("node Head 0 1.6 0", "node RightHand 0.5 1.0 2.3");
		Assert.False(task.IsCompleted);
		Assert.Single(ToolsManager.Instance.AllTools);

		Lines("node RightHand 0.5 1.0 2.6");
		Assert.True(task.IsCompleted);
		Assert.True(tool.IsUsed);
		Assert.Null(Find<Tool>("Screwdriver"));
		Assert.Empty(ToolsManager.Instance.AllTools);
		// Completion uses the tool, destroys and unregisters it, and releases the cover to
		// physics.
		Assert.False(Find<Rigidbody>("PanelCover").isKinematic);
	}

	[Fact]
	public void NoToolInAreaTaskCompletesOnceTheToolLeaves()
	{
		Scene("ClearPanel");
		// The hand starts where the screw task's area is, so the task is not done. Moving away to
		// z 2.4 completes it.
		Lines("node RightHand 0.5 1.0 2.6");
		Assert.False(Get("ClearPanel").IsCompleted);
		Lines("node RightHand 0 1.0 2.4");
		Assert.True(Get("ClearPanel").IsCompleted);
	}

	[Fact]
	public void ToolSnapSpotTaskCompletesWhenTheToolEntersTheSpot()
	{
		Scene("StoreScrewdriver");
		Lines("node Head 0 1.6 0");
		Assert.False(Get("StoreScrewdriver").IsCompleted);
		var spot = Find<ToolSnapSpot>("ToolSlot");
		Assert.False(spot.Occupied);

		Lines("node RightHand -0.5 1.0 2.4");
		Assert.True(Get("StoreScrewdriver").IsCompleted);
		Assert.Same(Find<Tool>("Screwdriver"), spot.SnappedTool);
		// When the tool snaps in, the spot's outline object is removed.
		Assert.Null(Driver.FindObject("SlotOutline"));
		Lines("node RightHand 0 1.0 2.4");
		// Taking the hand away frees the spot again.
		Assert.False(spot.Occupied);
	}

	[Theory]
	[InlineData(EventTriggerBehaviourType.AllTriggers)]
	[InlineData(EventTriggerBehaviourType.AnyTrigger)]
	public void SimulationEventTaskCompletesWhenItsTriggersFireAsTheBehaviourAsks(EventTriggerBehaviourType type)
	{
		Scene("RaiseAlarm");
		EditorScene.Set(Find<TriggerSimulationEvent>("RaiseAlarm"), "behaviourType", type);
		// The hand enters the alarm zone and leaves it, which fires one trigger. That completes
		// the task under AnyTrigger only. The Space key then completes it under both types.
		Lines("node Head 0 1.6 0", "node RightHand -0.5 1.4 2.6", "node RightHand 0 1.0 2.4");
		Assert.Equal(type == EventTriggerBehaviourType.AnyTrigger, Get("RaiseAlarm").IsCompleted);
		Lines("key Space");
		Assert.True(Get("RaiseAlarm").IsCompleted);
	}

	[Fact]
	public void ObjectPositionTriggerCylinderStandsUpright()
	{
		Scene("RaiseAlarm");
		EditorScene.Set(Find<TriggerSimulationEvent>("RaiseAlarm"), "behaviourType", EventTriggerBehaviourType.AnyTrigger);
		var zone = Find<ObjectPositionEventTrigger>("AlarmZone");
		// Swaps the zone for a cylinder with a height of 0.1 and a radius of 0.15.
		EditorScene.Set(zone, "triggerArea", Shape.Cylinder);
		EditorScene.Set(zone, "height", 0.1f);
		EditorScene.Set(zone, "cylinderRadius", 0.15f);
		Lines("node Head 0 1.6 0", "node RightHand -0.5 1.5 2.6");
		// This point lies 0.1 higher than the one below, and it is outside the cylinder.
		Assert.False(Get("RaiseAlarm").IsCompleted);
		Lines("node RightHand -0.5 1.4 2.7");
		Assert.True(Get("RaiseAlarm").IsCompleted);
	}

	[Fact]
	public void TeleportTriggerCompletesWhenThePlayerTeleportsToItsPoint()
	{
		Scene("TeleportToExit");
		Lines("node Head 0 1.6 0", "node RightHand 0 1.2 2.3");
		Assert.False(Get("TeleportToExit").IsCompleted);
		// This key teleports the player to the point the hand aims at, which completes the task
		// and marks the point as occupied.
		Lines("key JoystickButton9");
		Assert.True(Get("TeleportToExit").IsCompleted);
		Assert.True(Find<TeleportingPoint>("ExitPoint").IsOccupied);
	}

	[Fact]
	public void BreakdownsWriteTheDefaultsAndApplyTheCustomSave()
	{
		var runner = Scene("Start");
		var lamp = Find<BreakdownPointToggle>("Lamp");
		EditorScene.Set(lamp, "uuid", "");
		// With its stored uuid cleared, the lamp still reports a 36-character Uuid, the length of
		// a hyphenated Guid string. The save file below refers to that value.
		Assert.Equal(36, lamp.Uuid.Length);
		string folder = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Breakdowns")).FullName;
		// The custom save is written before the first frame, and the head line that follows runs
		// that frame, which applies it and breaks the lamp.
		File.WriteAllText(Path.Combine(folder, "custom.json"), "{\"name\":\"Zepsuta lampa\",\"timestamp\":1,\"hideInGame\":false,"
			+ "\"entries\":[{\"uuid\":\"" + lamp.Uuid + "\",\"name\":\"Lampa\",\"isBroken\":true}]}");
		Lines("node Head 0 1.6 0");
		Assert.True(lamp.IsBroken);
		Assert.False(Driver.FindObject("LampOn").activeSelf);
		Assert.True(Driver.FindObject("LampBroken").activeSelf);

		var saves = runner.GetComponent<BreakdownManager>().GetAllSaves().ToList();
		Assert.Equal("Zepsuta lampa", saves.Single(s => s.Filename == "custom.json").Name);
		// The manager also writes default.json, named "Default", in which the lamp's entry is not
		// broken, even though the custom save has broken the lamp.
		var defaults = saves.Single(s => s.Filename == "default.json");
		Assert.Equal("Default", defaults.Name);
		var entry = defaults.entries.Single();
		Assert.Equal((lamp.Uuid, "Lampa", false), (entry.Uuid, entry.Name, entry.IsBroken));
	}
}
