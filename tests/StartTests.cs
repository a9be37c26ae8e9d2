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

	[Fact]
	public void StatsPlotHighRatesOnTheTopRow()
	{
		EditorScene.Build();
		var graph = (Texture2D)Steps.Find<UnityEngine.UI.RawImage>("Stats_Graph").texture;
		Assert.Contains(Enumerable.Range(0, graph.width), x => graph.GetPixel(x, graph.height - 1).a == 1f);
	}

	class Grabber : FocusGrabber
	{
		public override void OnFocusLost() { }
	}

	[Fact]
	public void FirstFocusRoundTubeAndUprightCylinder()
	{
		EditorScene.Build();
		var grabber = new GameObject("Grabber").AddComponent<Grabber>();
		var focus = new GameObject("Focus").AddComponent<FocusManager>();
		focus.SetFocus(grabber, grabber);
		Assert.True(focus.HasFocus(grabber));

		// Each ring of the tube closes with a step of the same size as the others.
		var tube = new GameObject("Tube").AddComponent<TubeRenderer>();
		var end = new GameObject("End").transform;
		end.position = new Vector3(0, 0, 2);
		tube.Draw(tube.transform, end, 4);
		var v = tube.GetComponent<MeshFilter>().sharedMesh.vertices;
		Assert.Equal((v[1] - v[0]).magnitude, (v[9] - v[8]).magnitude, 4);

		// A cylinder area stands upright; its height is ignored by default.
		var area = new ShapeArea();
		EditorScene.Set(area, "areaShape", Shape.Cylinder);
		Assert.True(area.Contains(Vector3.zero, new Vector3(0, 3, 0.9f)));
		Assert.False(area.Contains(Vector3.zero, new Vector3(0.8f, 0, 0.8f)));
	}
}
