// The Player rig as its prefab holds it: Player with the Hmd camera, two hands with tips, two trackers, and Teleporting with its Beam and target.
using System.Reflection;
using BELVONO.Input;
using BELVONO.Teleporting;
using UnityEngine;

/// <summary>
/// The rig is built as a hierarchy under the given parent, or at the scene root when parent is
/// null. Private references are filled by reflection on the type that declares them.
/// </summary>
public static class PlayerRig
{
	public static Player Build(Transform parent)
	{
		var root = Child(parent, "Player", Vector3.zero);
		root.layer = LayerMask.NameToLayer("Player");
		var player = root.AddComponent<Player>();
		// The player reads its input from the XR provider.
		player.providerType = InputProviderType.VirtualReality;

		var head = Child(root.transform, "Hmd", new Vector3(0, 1.6f, 0));
		// Like the scene camera, the head camera is tagged MainCamera.
		head.tag = "MainCamera";
		head.AddComponent<Camera>();
		// These private fields are declared on InputReceiver, so that type is searched, not
		// Player.
		Set(typeof(InputReceiver), player, "hmd", head.AddComponent<Hmd>());
		// The hands sit 0.2 m either side of the centre, 1.2 m up and 0.3 m ahead.
		Set(typeof(InputReceiver), player, "leftHand", Hand(root.transform, "LeftHand", -0.2f));
		Set(typeof(InputReceiver), player, "rightHand", Hand(root.transform, "RightHand", 0.2f));
		Set(typeof(InputReceiver), player, "trackers", new[]
		{
			Child(root.transform, "Tracker1", new Vector3(0, 1, 0)).AddComponent<Tracker>(),
			Child(root.transform, "Tracker2", new Vector3(0, 0.1f, 0)).AddComponent<Tracker>()
		});

		var teleporting = Child(root.transform, "Teleporting", Vector3.zero);
		var beam = Child(teleporting.transform, "Beam", Vector3.zero);
		beam.AddComponent<LineRenderer>();
		var target = Model(teleporting.transform, "TeleportTarget", new Vector3(0.5f, 0.01f, 0.5f));
		// The teleport target lies on the IgnoreBeam layer.
		target.layer = LayerMask.NameToLayer("IgnoreBeam");
		var component = teleporting.AddComponent<Teleporting>();
		component.beam = beam.AddComponent<Beam>();
		component.target = target;
		component.denyColor = Color.red;
		component.highlightColor = Color.cyan;
		return player;
	}

	/// <summary>A hand with a blank model, a kinematic body and a tip 5 cm ahead whose trigger sphere the beam and rays pass through.</summary>
	static Hand Hand(Transform root, string name, float x)
	{
		var go = Child(root, name, new Vector3(x, 1.2f, 0.3f));
		var body = go.AddComponent<Rigidbody>();
		// The body is kinematic and ignores gravity, so only its transform moves it.
		body.isKinematic = true;
		body.useGravity = false;
		var hand = go.AddComponent<Hand>();
		Set(typeof(Hand), hand, "gestures", go.AddComponent<BELVONO.Input.HandGestures>());
		Model(go.transform, name + "Model", Vector3.one * 0.06f);
		var tip = Child(go.transform, name + "Tip", new Vector3(0, 0, 0.05f));
		// The tip lies on Ignore Raycast and carries a 2 cm trigger sphere.
		tip.layer = LayerMask.NameToLayer("Ignore Raycast");
		var sphere = tip.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		sphere.radius = 0.02f;
		hand.tip = tip.transform;
		return hand;
	}

	static GameObject Child(Transform parent, string name, Vector3 localPosition)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>A blank cube placeholder without a collider.</summary>
	static GameObject Model(Transform parent, string name, Vector3 scale)
	{
		var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = name;
		Object.DestroyImmediate(go.GetComponent<Collider>());
		go.transform.SetParent(parent, false);
		go.transform.localScale = scale;
		return go;
	}

	static void Set(System.Type type, object target, string field, object value)
	{
		// Only the given type is searched; GetField won't find a base class's private field
		// through a derived type.
		type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}
}
