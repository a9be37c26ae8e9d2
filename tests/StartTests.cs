// The start (issue 3): the editor scene driven through the input lines.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void AnExceptionInAListenerIsLoggedAndTheProgramGoesOn()
	{
		// A negative depth throws in the floor grid.
		Steps.NewRoom("4,5", "-2");
		Steps.Lines("type View2_DepthInputField 3", "click View2_NextButton");
		Assert.Equal("Kolory ścian i podłogi", Views.instance.CurrentStepText.text);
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
