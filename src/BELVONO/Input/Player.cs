// The player rig: the InputReceiver the interaction, teleporting and scenario code reads through Player.Instance.
using UnityEngine;

namespace BELVONO.Input
{
/// <summary>
/// The scene's player rig; registers itself as Player.Instance when it wakes.
/// </summary>
[DefaultExecutionOrder(-500)]
public class Player : InputReceiver
{
	public static Player Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
}
}
