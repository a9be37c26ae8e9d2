// Steps the editor tests share: input lines, and a fresh editor scene with a new room.
using UnityEngine;
using Xunit;

public static class Steps
{
	public static void Lines(params string[] lines)
	{
		foreach (var line in lines)
			Driver.Line(line);
	}

	/// <summary>A fresh editor scene with a new room "Sala" of width × depth m, at step 3 (the colours).</summary>
	public static void NewRoom(string width, string depth)
	{
		EditorScene.Build();
		Lines("click View0_CreateNewRoomButton", "type Popup_InputField Sala", "click Popup_OkButton",
			"type View2_WidthInputField " + width, "type View2_DepthInputField " + depth, "click View2_NextButton");
	}

	public static T Find<T>(string name)
	{
		var go = Driver.FindObject(name);
		return go == null ? default(T) : go.GetComponent<T>();
	}

	public static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{expected:F3} != {actual:F3}");
}
