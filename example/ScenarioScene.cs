// The training scene as the scene file would hold it, built in code: a floor, the Player rig, the shared references, the
// tools, a breakdown point and the scenario runner with one task of each kind, each with some of the add-ons.
using System.Collections.Generic;
using BELVONO.Interaction;
using BELVONO.Scenarios;
using BELVONO.Scenarios.Events;
using BELVONO.Teleporting;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;
using static EditorScene;

/// <summary>
/// Build starts a new scene and switches XR on. It then builds the floor, the rig, the shared
/// prefabs and tools, the lamp and the runner. The tasks are added to the runner in the order they
/// are created.
/// </summary>
public static class ScenarioScene
{
	/// <summary>
	/// The position is set after parenting and is a world position, whatever the parent. The
	/// collider is kept only when asked for.
	/// </summary>
	static GameObject Cube(string name, Transform parent, Vector3 position, Vector3 scale, bool collider = false)
	{
		var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = name;
		if (!collider)
			Object.DestroyImmediate(go.GetComponent<Collider>());
		go.transform.SetParent(parent, false);
		go.transform.position = position;
		go.transform.localScale = scale;
		return go;
	}

	static GameObject At(string name, Transform parent, Vector3 position)
	{
		// The position given is a world position, as in Cube.
		var go = New(name, parent);
		go.transform.position = position;
		return go;
	}

	static T Task<T>(ScenarioRunner runner, string name, Vector3 position) where T : Task
	{
		// Each task lies under the runner, and its list follows creation order.
		var task = At(name, runner.transform, position).AddComponent<T>();
		runner.tasks.Add(task);
		return task;
	}

	/// <summary>A box area of the given size; the height is ignored unless the size gives one.</summary>
	static ShapeArea Area(Vector3 size, bool ignoreY)
	{
		// ShapeArea is made with new and filled through reflection.
		var area = new ShapeArea();
		Set(area, "size", size);
		Set(area, "ignoreYAxis", ignoreY);
		return area;
	}

	static ParticleSystem Effect(string name, Transform parent)
	{
		return New(name, parent).AddComponent<ParticleSystem>();
	}

	public static void Build()
	{
		Program.NewScene();
		// The training scene runs on the headset.
		XRSettings.enabled = true;
		// The floor is 20 × 20 m with a collider, and its top face lies at y 0.
		Cube("Floor", null, new Vector3(0, -0.05f, 0), new Vector3(20, 0.1f, 20), true);
		PlayerRig.Build(null);
		// RightHand is found by name, so the rig must already exist.
		var rightHand = Driver.FindObject("RightHand").transform;

		// Prefabs lie inside an inactive container, so only their clones take part.
		var prefabs = New("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		var pointer = New("PointerPrefab", prefabs).AddComponent<Pointer>();
		Cube("PointerArrow", pointer.transform, Vector3.zero, new Vector3(0.05f, 0.2f, 0.05f));
		var icon = New("InterestPointIconPrefab", prefabs, true).AddComponent<InterestPointIcon>();
		Set(icon, "icon", New("InterestPointIcon_Icon", icon.transform, true).AddComponent<Image>());
		Set(icon, "progress", New("InterestPointIcon_Progress", icon.transform, true).AddComponent<Image>());
		Set(icon, "text", New("InterestPointIcon_Text", icon.transform, true).AddComponent<Text>());
		var references = New("GlobalReferences").AddComponent<GlobalReferences>();
		Set(references, "pointerPrefab", pointer);
		Set(references, "radialEffectPrefab", Effect("RadialEffectPrefab", prefabs));
		Set(references, "interestPointIconPrefab", icon);
		// The icons list holds a single blue entry.
		Set(references, "icons", new[] { new ColorIcon(null, Colors.Blue) });

		New("ToolsManager").AddComponent<ToolsManager>();
		// The trainee holds the screwdriver in the right hand; its tip is the action point.
		var screwdriver = New("Screwdriver", rightHand);
		screwdriver.layer = LayerMask.NameToLayer("IgnoreBeam");
		// The screwdriver sits 10 cm ahead of the hand.
		screwdriver.transform.localPosition = new Vector3(0, 0, 0.1f);
		screwdriver.AddComponent<BoxCollider>().size = new Vector3(0.03f, 0.03f, 0.15f);
		// Cube sets world positions, so the model is placed at the screwdriver's world position.
		Cube("ScrewdriverModel", screwdriver.transform, screwdriver.transform.position, new Vector3(0.03f, 0.03f, 0.15f));
		var tip = New("ScrewdriverTip", screwdriver.transform);
		// The action point lies 10 cm ahead of the screwdriver's centre, 0.2 m ahead of the hand.
		tip.transform.localPosition = new Vector3(0, 0, 0.1f);
		Set(screwdriver.AddComponent<Tool>(), "actionPoints", new[] { tip.transform });

		var lamp = At("Lamp", null, new Vector3(-1, 0, 3)).AddComponent<BreakdownPointToggle>();
		Set(lamp, "uuid", "5a0c1e52-7d3b-4f0e-9a61-2c8e4b7f1d30");
		Set(lamp, "name", "Lampa");
		// The lamp has one model for the default state and one for the broken state, at the same
		// place. The broken model starts hidden.
		lamp.enabledDefault = new[] { Cube("LampOn", lamp.transform, new Vector3(-1, 2, 3), Vector3.one * 0.2f) };
		lamp.enabledBroken = new[] { Cube("LampBroken", lamp.transform, new Vector3(-1, 2, 3), Vector3.one * 0.2f) };
		lamp.enabledBroken[0].SetActive(false);

		var runner = New("ScenarioRunner").AddComponent<ScenarioRunner>();

		var start = Task<EmptyTask>(runner, "Start", Vector3.zero);
		var workLight = Cube("WorkLight", null, new Vector3(0, 2.5f, 2.5f), Vector3.one * 0.2f);
		// The work light starts hidden; finishing Start enables it.
		workLight.SetActive(false);
		Set(start.gameObject.AddComponent<EnableOnCompleteAddOn>(), "objectToEnable", workLight);

		var wait = Task<TimerTask>(runner, "Wait", Vector3.zero);
		// The timer waits 1 s, and its task's transform copies the head's position.
		Set(wait, "timeToWait", 1f);
		var copy = wait.gameObject.AddComponent<CopyTransformAddOn>();
		Set(copy, "transformToCopy", Driver.FindObject("Hmd").transform);
		Set(copy, "copyPosition", true);
		Set(wait.gameObject.AddComponent<EffectOnProgressAddOn>(), "effectPrefab", Effect("SparksPrefab", prefabs));
		var cabinet = Cube("Cabinet", null, new Vector3(1.5f, 0.5f, 3), Vector3.one).AddComponent<SimpleAnimation>();
		// The clip has a length of 1 and is registered as the state "Open".
		cabinet.AddState(new AnimationClip { length = 1 }, "Open");
		wait.gameObject.AddComponent<SimpleAnimationAddOn>().simpleAnimation = cabinet;

		// The board point is 2 m right and 4 m ahead, at 1.6 m, the height the rig gives the head.
		var board = Task<LookAtTask>(runner, "LookAtBoard", new Vector3(2, 1.6f, 4));
		Set(board, "requiredTime", 0.5f);
		var interestPoint = board.gameObject.AddComponent<InterestPointAddOn>();
		Set(interestPoint, "message", "Spójrz na tablicę");
		Set(interestPoint, "showRadialProgress", true);
		// The interest point shows 0.5 m above the board.
		Set(interestPoint, "offset", new Vector3(0, 0.5f, 0));
		board.gameObject.AddComponent<RadialIndicatorAddOn>().radius = 0.5f;

		var marker = Task<PlayerPositionTask>(runner, "GoToMarker", new Vector3(0, 0, 2));
		Set(marker, "requiredTime", 0.2f);
		// The area is a 1 m box whose height is ignored, centred 2 m ahead.
		Set(marker, "area", Area(Vector3.one, true));
		var markerPointer = marker.gameObject.AddComponent<PointerAddOn>();
		Set(markerPointer, "lookAtPlayer", true);
		Set(markerPointer, "ignoreAxisX", true);
		Set(markerPointer, "color", Color.yellow);
		Set(markerPointer, "offset", new Vector3(0, 1, 0));

		var button = Task<InteractableTask>(runner, "PressButton", Vector3.zero);
		button.requirePrimaryButtonDown = true;
		// The button sits at hand height, 0.2 m right and 2.6 m ahead, and requires a primary
		// button press.
		button.interactable = At("Button", null, new Vector3(0.2f, 1.2f, 2.6f)).AddComponent<Interactable>();
		Set(button.interactable, "areaSize", Vector3.one * 0.2f);
		var cap = Cube("ButtonCap", button.interactable.transform, new Vector3(0.2f, 1.2f, 2.6f), new Vector3(0.1f, 0.1f, 0.05f));
		var lerp = button.gameObject.AddComponent<LerpTransformAddOn>();
		Set(lerp, "transformToLerp", cap.transform);
		Set(lerp, "lerpPosition", true);
		// The cap moves 4 cm further along +Z from its start at 2.6.
		Set(lerp, "desiredPosition", new Vector3(0.2f, 1.2f, 2.64f));

		var screw = Task<ToolPositionTask>(runner, "ScrewPanel", new Vector3(0.5f, 1, 2.8f));
		Set(screw, "toolType", ToolType.Screwdriver);
		Set(screw, "requiredTime", 0.2f);
		// The screwdriver must be held in a 0.2 m box around (0.5, 1, 2.8).
		Set(screw, "area", Area(Vector3.one * 0.2f, false));
		// The cover lies 5 cm beyond that point and stays kinematic until the task sets it
		// falling.
		var cover = Cube("PanelCover", null, new Vector3(0.5f, 1, 2.85f), new Vector3(0.4f, 0.4f, 0.02f)).AddComponent<Rigidbody>();
		cover.isKinematic = true;
		Set(screw.gameObject.AddComponent<FallOnFinishAddOn>(), "rigidbody", cover);

		var clear = Task<NoToolInAreaTask>(runner, "ClearPanel", new Vector3(0.5f, 1, 2.8f));
		// This box is 0.6 m around the same centre, three times the screw area, so the tool must
		// be taken well away.
		Set(clear, "area", Area(Vector3.one * 0.6f, false));

		var store = Task<ToolSnapSpotTask>(runner, "StoreScrewdriver", Vector3.zero);
		var slot = Cube("ToolSlot", null, new Vector3(-0.5f, 1, 2.5f), new Vector3(0.1f, 0.1f, 0.2f), true);
		// The slot's collider is a trigger, so the tool can enter it.
		slot.GetComponent<Collider>().isTrigger = true;
		Set(store, "snapSpots", new[] { slot.AddComponent<ToolSnapSpot>() });
		Set(store, "requireOccupied", true);
		Set(store.gameObject.AddComponent<DestroyOnCompleteAddOn>(), "gameObjectToDestroy",
			Cube("SlotOutline", null, new Vector3(-0.5f, 1, 2.5f), new Vector3(0.12f, 0.12f, 0.22f)));

		var alarm = Task<SimulationEventTask>(runner, "RaiseAlarm", Vector3.zero);
		var alarmEvent = alarm.gameObject.AddComponent<TriggerSimulationEvent>();
		var key = At("AlarmKey", alarm.transform, Vector3.zero).AddComponent<KeyPressEventTrigger>();
		Set(key, "keyCode", KeyCode.Space);
		var zone = At("AlarmZone", alarm.transform, new Vector3(-0.5f, 1.4f, 2.6f)).AddComponent<ObjectPositionEventTrigger>();
		Set(zone, "target", rightHand);
		Set(zone, "triggerArea", Shape.Sphere);
		Set(zone, "sphereRadius", 0.15f);
		// The alarm needs all of its triggers: the Space key and the right hand within 0.15 m of
		// the point above the slot.
		Set(alarmEvent, "behaviourType", EventTriggerBehaviourType.AllTriggers);
		Set(alarmEvent, "triggers", new List<BELVONO.Scenarios.Events.EventTrigger> { key, zone });
		Set(alarm, "simulationEvent", alarmEvent);

		var exit = Task<TeleportTrigger>(runner, "TeleportToExit", Vector3.zero);
		// The exit point is a 2 × 2 m pad on the floor, 6 m ahead, with a collider.
		var exitPoint = Cube("ExitPoint", null, new Vector3(0, 0.02f, 6), new Vector3(2, 0.04f, 2), true).AddComponent<TeleportingPoint>();
		Set(exit, "teleportingPoint", exitPoint);
	}
}
