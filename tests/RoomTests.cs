// Tests of the room editor's first steps (issue 4): new, saved and loaded rooms, colours, walls by mouse and from DXF.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

using static Steps;

public class RoomTests
{
	/// <summary>A fresh scene with an empty save folder, then a new 4.5 x 3.5 m room "Sala" at step 3.</summary>
	static void FreshRoom()
	{
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		NewRoom("4,5", "3.5");
	}

	/// <summary>
	/// Unity leaves inactive objects out of GetComponentsInChildren by default, and children come
	/// back in hierarchy order. That is why tests pick a wall by its points rather than by its
	/// index.
	/// </summary>
	static Wall[] Walls() => Room.instance.GetComponentsInChildren<Wall>();
	/// <summary>
	/// Tests tell which step is showing by comparing this label with the step titles.
	/// </summary>
	static string Step() => Views.instance.CurrentStepText.text;

	[Fact]
	public void NewRoomHasFloorOuterWallsAndGrid()
	{
		FreshRoom();
		Assert.Equal("Kolory ścian i podłogi", Step());
		// The dimensions are (width, height, depth). Only width and depth are typed, so the height
		// of 2.5 comes from the room itself.
		Assert.Equal(new Vector3(4.5f, 2.5f, 3.5f), Room.instance.dimensions);
		// Gathering both end x values of every wall and removing duplicates leaves exactly {0,
		// 4.5}, so every wall lies on an outer edge of the room.
		Assert.Equal(new[] { 0f, 4.5f }, Walls().SelectMany(w => new[] { w.pointA.x, w.pointB.x }).Distinct().OrderBy(x => x));
		Assert.Equal(new[] { 0f, 3.5f }, Walls().SelectMany(w => new[] { w.pointA.z, w.pointB.z }).Distinct().OrderBy(z => z));
		Assert.All(Walls(), w => Assert.Equal(2.5f, w.primaryCube.transform.localScale.y));
		Assert.Equal(4, Walls().Length);
		// A ray cast down from 5 m above (1, 1) must hit a collider at y 0, which shows the floor
		// has one.
		Assert.True(Physics.Raycast(new Ray(new Vector3(1, 5, 1), Vector3.down), out RaycastHit hit, 10f));
		Assert.Equal(0f, hit.point.y, 3);
		Assert.Equal(90, FloorVisualizer.instance.grid.GetLength(0));

		// A culture with dot decimals reads the sizes the same.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
		// Goes back from step 3 to step 0, names a new room, and presses Next on step 2 without
		// typing any sizes. The sizes therefore come from whatever step 2 already holds.
		Lines("click View3_BackButton", "click View0_CreateNewRoomButton", "type Popup_InputField Sala", "click Popup_OkButton", "click View2_NextButton");
		Assert.Equal(new Vector3(4.5f, 2.5f, 3.5f), Room.instance.dimensions);
	}

	[Fact]
	public void EmptyNameOrCancelStaysOnStep0()
	{
		EditorScene.Build();
		// Pressing OK with an empty name field must not leave step 0.
		Lines("click View0_CreateNewRoomButton", "click Popup_OkButton");
		Assert.Equal("Wybierz pomieszczenie", Step());
		// Cancel also stays on step 0 even when a name has been typed, and it hides the popup.
		Lines("click View0_CreateNewRoomButton", "type Popup_InputField Sala", "click Popup_CancelButton");
		Assert.Equal("Wybierz pomieszczenie", Step());
		Assert.False(Popup.instance.Popup_Container.gameObject.activeSelf);
	}

	[Fact]
	public void SlidersColourWallsAndFloor()
	{
		FreshRoom();
		// Slider values are typed with comma decimals. The walls get hue 0.5, saturation 0.8 and
		// brightness 0.6, and the floor gets only a hue.
		Lines("set View3_WallsColorSlider 0,5", "set View3_WallsSaturationSlider 0,8", "set View3_WallsBrightnessSlider 0,6", "set View3_FloorColorSlider 0,1");
		Near((Vector4)Color.HSVToRGB(0.5f, 0.8f, 0.6f), (Vector4)Materials.Walls.color);
		// The saturation slider's background is painted at full saturation with the walls' hue and
		// brightness, not at the 0.8 that was set.
		Near((Vector4)Color.HSVToRGB(0.5f, 1f, 0.6f), (Vector4)Views.instance.View3_WallsSaturationSliderBackground.color);
		// Only the floor's hue is checked, because only its hue slider was moved.
		Color.RGBToHSV(Materials.Floors.color, out float h, out _, out _);
		Assert.Equal(0.1f, h, 3);
		// Assert.Same shows that each renderer uses the one shared material, so a single colour
		// change reaches every wall and the floor.
		Assert.Same(Materials.Walls, Walls()[0].primaryCube.GetComponent<Renderer>().sharedMaterial);
		Assert.Same(Materials.Floors, Room.instance.transform.Find("Floor").GetComponent<Renderer>().sharedMaterial);
	}

	[Fact]
	public void WallDrawnByPressDragReleaseAndReshapedByHandle()
	{
		FreshRoom();
		// Moves on to the wall step. The press at (1.04, 0, 0.96) yields a wall that starts
		// exactly at (1, 0, 1), so the start point is snapped. Dragging to (3, 0, 1) and releasing
		// sets the other end.
		Lines("click View3_NextButton", "point 1.04 0 0.96", "press 0", "point 3 0 1", "release 0");
		var wall = Walls().Single(w => w.pointA == new Vector3(1, 0, 1));
		Near(new Vector3(3, 0, 1), wall.pointB);
		// The primary cube's z scale equals the wall's length: from (1, 0, 1) to (3, 0, 1) is 2 m.
		Assert.Equal(2f, wall.primaryCube.transform.localScale.z, 3);
		// The handle at the x = 3 end keeps pointA as its firstPoint, which is the end that stays
		// put while that handle is dragged.
		Assert.Equal(wall.pointA, wall.handles.Single(h => h.transform.position.x > 2).firstPoint);

		// Presses on the top of the wall (height 2.5) at its pointB end and drags that end to (3,
		// 0, 2.5). pointA does not move, and the count of 5 (four outer walls plus the drawn one)
		// shows no new wall was made.
		Lines("point 3 2.5 1", "press 0", "point 3 0 2.5", "release 0");
		Near(new Vector3(1, 0, 1), wall.pointA);
		Near(new Vector3(3, 0, 2.5f), wall.pointB);
		Assert.Equal(5, Walls().Length);

		// Switching tools while a handle is held keeps its wall.
		Lines("point 3 2.5 2.5", "press 0", "click Options_RulerToolButton", "release 0", "key Escape");
		// After Escape the wall-creating tool is current again, even though the ruler was chosen
		// mid-drag.
		Assert.IsType<MouseToolCreateWalls>(MouseTools.currentMouseTool);
		Assert.Equal(5, Walls().Length);
	}

	[Fact]
	public void DxfLinesAndClosedPolylineBecomeWalls()
	{
		FreshRoom();
		string path = Path.Combine(Application.persistentDataPath, "plan.dxf");
		// The DXF is written as pairs of group code and value. The LINE runs from (10, 20) = (500,
		// 500) to (11, 21) = (1500, 2500). The LWPOLYLINE has 90 = 3 vertices and 70 = 1, its
		// closed flag. Values are divided by 1000 and DXF y becomes Unity z, so 500 becomes 0.5.
		File.WriteAllText(path, string.Join("\n", "0", "SECTION", "2", "ENTITIES", "0", "LINE", "10", "500", "20", "500", "11", "1500", "21", "2500",
			"0", "LWPOLYLINE", "90", "3", "70", "1", "10", "2000", "20", "1000", "10", "3000", "20", "1000", "10", "3000", "20", "3000", "0", "ENDSEC", "0", "EOF"));
		Lines("click View3_NextButton", "file " + path, "click View4_ImportFromFileButton");
		// Eight walls: the four outer ones, one from the LINE, and three from the closed polyline.
		Assert.Equal(8, Walls().Length);
		Assert.Contains(Walls(), w => w.pointA == new Vector3(0.5f, 0, 0.5f) && w.pointB == new Vector3(1.5f, 0, 2.5f));
		// This diagonal wall joins the polyline's first vertex (2, 1) and its third vertex (3, 3).
		// It exists only because the polyline is closed.
		Assert.Contains(Walls(), w => w.pointA == new Vector3(2, 0, 1) && w.pointB == new Vector3(3, 0, 3));

		// A second import with no new file line shows a message popup and adds no walls. The first
		// import therefore leaves no file chosen for the next one.
		Lines("click View4_ImportFromFileButton");
		Assert.Equal("Nie wybrano pliku", Popup.instance.Popup_MessageText.text);
		Assert.Equal(8, Walls().Length);
	}

	[Fact]
	public void SavedRoomLoadsIntoAFreshScene()
	{
		FreshRoom();
		// Sets two hues, then draws a wall from (1, 0, 1) to (1, 0, 3). On step 5 it picks the
		// first prop button and places the prop on the outer wall at z 0, then saves.
		Lines("set View3_WallsColorSlider 0,3", "set View3_FloorColorSlider 0,7", "click View3_NextButton",
			"point 1 0 1", "press 0", "point 1 0 3", "release 0",
			"click View4_NextButton", "click View5_ButtonPrefab(Clone)", "click Popup_OkButton", "point 2 1 0", "press 0", "release 0",
			"click SaveRoomButton");
		Assert.Equal("Zapisano pomieszczenie do pliku", Popup.instance.Popup_MessageText.text);
		// The walls are sorted by their string form so that the comparison after loading does not
		// depend on child order.
		var walls = Walls().Select(w => (w.pointA, w.pointB, w.height)).OrderBy(w => w.ToString()).ToList();
		// These values are captured here because EditorScene.Build below starts a new scene.
		Color wallsColor = Materials.Walls.color, floorsColor = Materials.Floors.color;
		var door = Props.instance.spawnedProps.Single();
		var (doorPosition, doorWidth) = (door.transform.position, door.width);

		// The data path is not reset here, so the load list finds the file saved above.
		EditorScene.Build();
		Lines("click View0_LoadRoomButton");
		Assert.Contains("Sala", Driver.Show());
		Lines("click View1_NextButton");
		Assert.Equal("Kolory ścian i podłogi", Step());
		Assert.Equal(new Vector3(4.5f, 2.5f, 3.5f), Room.instance.dimensions);
		Assert.Equal(walls, Walls().Select(w => (w.pointA, w.pointB, w.height)).OrderBy(w => w.ToString()));
		Near((Vector4)wallsColor, (Vector4)Materials.Walls.color);
		Near((Vector4)floorsColor, (Vector4)Materials.Floors.color);
		// Loading restores the walls' hue slider as well as the material colour.
		Assert.Equal(0.3f, Views.instance.View3_WallsColorSlider.value, 3);
		door = Props.instance.spawnedProps.Single();
		Assert.Equal("door", door.propTemplate.uniqueIdentifier);
		Near(doorPosition, door.transform.position);
		Assert.Equal(doorWidth, door.width, 3);
		// The wall that holds the door is loaded with its primary cube inactive and three
		// BoxColliders under it.
		Assert.False(door.wall.primaryCube.activeSelf);
		Assert.Equal(3, door.wall.GetComponentsInChildren<BoxCollider>().Length);
	}

	[Fact]
	public void NoSavesHidesNextAndBackReturnsToStep0()
	{
		// An empty data folder with no room, so the load step has nothing to list.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		EditorScene.Build();
		Lines("click View0_LoadRoomButton");
		Assert.False(Views.instance.View1_NextButton.gameObject.activeSelf);
		Lines("click View1_BackButton");
		Assert.Equal("Wybierz pomieszczenie", Step());
	}

	[Fact]
	public void BackDestroysTheRoomAndItsName()
	{
		FreshRoom();
		// Saves, closes the message, and goes back from step 3. The assertions below check that
		// the room's children, the floor grid and the default mouse tool are all cleared.
		Lines("click SaveRoomButton", "click Popup_OkButton", "click View3_BackButton");
		Assert.Equal("Wybierz pomieszczenie", Step());
		Assert.Equal(0, Room.instance.transform.childCount);
		Assert.Empty(FloorVisualizer.instance.grid);
		Assert.Null(MouseTools.defaultMouseTool);

		// Saving without a room writes over no file.
		Lines("click View0_CreateNewRoomButton", "type Popup_InputField Inna", "click Popup_OkButton", "click SaveRoomButton");
		// The folder still holds a single room, 4.5 m wide, which is the earlier save of the first
		// room.
		Assert.Equal(4.5f, Room.instance.ListRooms().Single().dimensions.x);
		Lines("click View2_BackButton");
		Assert.Equal("Wybierz pomieszczenie", Step());
	}

	[Fact]
	public void CameraFitsTheRoomAndZoomsWhileScrollIsSet()
	{
		FreshRoom();
		Lines("click View3_NextButton");
		var cam = CameraController.instance.cam;
		// On the wall step the camera looks straight down.
		Near(Vector3.down, cam.transform.forward);
		// Both opposite corners at wall-top height project inside the screen, so the whole room is
		// in view.
		foreach (var corner in new[] { new Vector3(0, 2.5f, 0), new Vector3(4.5f, 2.5f, 3.5f) })
		{
			var p = cam.WorldToScreenPoint(corner);
			Assert.InRange(p.x, 0, Screen.width);
			Assert.InRange(p.y, 0, Screen.height);
		}
		float y = cam.transform.position.y;
		// On this step, a scroll of 1 lowers the camera.
		Lines("scroll 1");
		Assert.True(cam.transform.position.y < y);

		Lines("click Options_ShowGridToggle");
		Assert.True(SquareGrid.instance.lines.enabled);
		// The last grid point, (4, 0.01, 3), uses the whole-number parts of 4.5 and 3.5 and sits
		// 0.01 above the floor.
		Assert.Equal(new Vector3(4, 0.01f, 3), SquareGrid.instance.lines.GetPosition(SquareGrid.instance.lines.positionCount - 1));
		Lines("click Options_ShowGridToggle", "click View4_NextButton");
		Assert.False(SquareGrid.instance.lines.enabled);
		// On the next step the camera pitches down at 45°, since sin 45° ≈ 0.707. Scrolling there
		// does not move it.
		Assert.Equal(-0.707f, cam.transform.forward.y, 2);
		var position = cam.transform.position;
		Lines("scroll 1");
		Assert.Equal(position, cam.transform.position);
	}

	[Fact]
	public void PopupCallsBackWithTheClickedButtonAndText()
	{
		EditorScene.Build();
		Popup.PopupButton clicked = 0;
		// Yes and No are combined as flags, so only those buttons show and OK stays hidden.
		Popup.DisplayMessage("Pytanie", b => clicked = b, Popup.PopupButton.Yes | Popup.PopupButton.No);
		Assert.False(Popup.instance.Popup_OkButton.gameObject.activeSelf);
		Lines("click Popup_NoButton");
		Assert.Equal(Popup.PopupButton.No, clicked);
		Assert.False(Popup.instance.Popup_Container.gameObject.activeSelf);

		string text = null;
		// The input popup starts with "1,2" in its field. The callback receives the clicked button
		// and the field's text as a raw string, unparsed.
		Popup.DisplayInputMessage("Szerokość", (b, s) => { clicked = b; text = s; }, Popup.PopupButton.Ok, "1,2");
		Assert.Equal("1,2", Popup.instance.Popup_InputField.text);
		Lines("type Popup_InputField 2,5", "click Popup_OkButton");
		Assert.Equal((Popup.PopupButton.Ok, "2,5"), (clicked, text));
	}
}
