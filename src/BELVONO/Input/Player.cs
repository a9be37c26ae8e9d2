using UnityEngine;

namespace BELVONO.Input
{
/// <summary>
/// The scene's player rig, read by the interaction, teleporting and scenario code through
/// Player.Instance; registers itself there when it wakes.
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
