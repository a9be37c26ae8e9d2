// The start (issue 3): the editor scene driven through the input lines.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void InputLinesCreateARoomAndReachStep3()
	{
		EditorScene.Build();
		Assert.Contains("Wybierz pomieszczenie", Driver.Show());
		Steps.Lines("click View0_CreateNewRoomButton", "type Popup_InputField Sala", "click Popup_OkButton",
			"type View2_WidthInputField 4,5", "type View2_DepthInputField 3", "click View2_NextButton");
		Assert.Contains("Kolory ścian i podłogi", Driver.Show());
		Assert.Equal(new Vector3(4.5f, 2.5f, 3f), Room.instance.dimensions);
		Assert.Equal("Sala", Room.instance.roomName);
	}

	[Fact]
	public void F11WritesAScreenshotNamedByTheDate()
	{
		EditorScene.Build();
		Driver.Line("key F11");
		var file = new DirectoryInfo(".").GetFiles("screenshot_*.png").OrderBy(f => f.LastWriteTime).Last();
		file.Delete();
		var taken = System.DateTime.ParseExact(file.Name.Substring(11, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		Assert.True((System.DateTime.Now - taken).TotalMinutes < 1);
	}
}
