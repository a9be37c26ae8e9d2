// Tests of the floor grid, the paths from desks to doors, free space, layers and the ruler (issue 6).
using System.Linq;
using BELVONO.Pathfinding;
using UnityEngine;
using Xunit;

using static Steps;

public class FloorTests
{
	/// <summary>
	/// Every helper works on the static FloorVisualizer instance that the room steps build.
	/// </summary>
	static FloorVisualizer F => FloorVisualizer.instance;

	/// <summary>A new room of w x d m at step 4 (walls); its outer walls stand on its edges.</summary>
	static void ToStep4(string w = "4", string d = "3")
	{
		NewRoom(w, d);
		Lines("click View3_NextButton");
	}

	/// <summary>
	/// A mouse drag as driver lines: move to a point, hold button 0, move, release. In step 4 it
	/// draws a wall between the two points, as the grid checks below show.
	/// </summary>
	static void Drag(string from, string to) => Lines("point " + from, "press 0", "point " + to, "release 0");

	/// <summary>
	/// Metres become grid indices by truncating x / cellSize and z / cellSize, so any two points in
	/// the same cell give the same answer.
	/// </summary>
	static NodeType At(float x, float z) => F.grid[(int)(x / F.cellSize), (int)(z / F.cellSize)].type;

	static bool Problem(DisabilityProblemEvent e) => DisabilityProblems.instance.GetCurrentProblems().Any(p => p.displayEvent == e);

	/// <summary>
	/// Schedules a search from (1, 0, 1) to (3, 0, 1), across the line x = 2 where the walls below
	/// stand. It then reads the result with the same clearance.
	/// </summary>
	static AsyncDisplayPathStatus Search(float clearance)
	{
		F.SchedulehAsyncDisplayPath(new Vector3(1, 0, 1), new Vector3(3, 0, 1), clearance);
		return F.DisplayAsyncPath(clearance);
	}

	[Fact]
	public void GridMarksWallsAndCountsTheFreeArea()
	{
		ToStep4();
		// Walls on the edges of the 4 x 3 m room leave 3.9 x 2.9 m free. The inner wall at x = 2
		// starts obstructing between x = 1.93 and 1.97. It takes a 0.1 x 2.9 m strip, leaving 3.8
		// x 2.9.
		Assert.Equal(3.9f * 2.9f, F.GetSurfaceAmount(), 3);
		Drag("2 0 0", "2 0 3");
		Assert.Equal(NodeType.Obstruction, At(1.97f, 1.5f));
		Assert.Equal(NodeType.Free, At(1.93f, 1.5f));
		Assert.Equal(3.8f * 2.9f, F.GetSurfaceAmount(), 3);
	}

	[Fact]
	public void DeskWalledOffFromTheDoorHasNoPathUntilTheWallOpens()
	{
		ToStep4();
		// The two walls close off the corner from x, z = 0 to 2.2. The door goes outside it at
		// (3.3, 2.95) and the desk inside at (1, 1.5).
		Drag("0 0 2,2", "2,2 0 2,2");
		Drag("2,2 0 0", "2,2 0 2,2");
		Lines("click View4_NextButton", "click View5_ButtonPrefab(Clone)", "click Popup_OkButton", "point 3,3 1 2,95", "press 0", "release 0",
			"click View5_NextButton", "click View6_NextButton", "click View7_ButtonPrefab(Clone)", "point 1 0 1,5", "press 0", "release 0");
		Assert.True(Problem(DisabilityProblemEvent.PathToDeskNotFound));
		Assert.Equal(NodeType.Ocuppied, At(1, 0.8f));

		// The desk editor rebuilds the grid at once: the desk, 1 m wide now, leaves x = 0.45 free.
		Assert.Equal(NodeType.Obstruction, At(0.45f, 1.5f));
		Lines("point 1 0,7 1,5", "press 0", "release 0", "type DeskEditor_DeskWidth 1", "click DeskEditor_CloseEditor");
		Assert.Equal(NodeType.Free, At(0.45f, 1.5f));

		// A desk for another disability needs no path.
		Lines("press 0", "release 0", "set DeskEditor_Disability 2", "click DeskEditor_CloseEditor");
		Assert.False(Problem(DisabilityProblemEvent.PathToDeskNotFound));

		// Dragging the wall's end handle from z = 0 to z = 1.2 opens a way out.
		Lines("press 0", "release 0", "set DeskEditor_Disability 1", "click DeskEditor_CloseEditor", "click View7_BackButton", "click View6_BackButton", "click View5_BackButton");
		Drag("2,2 2,5 0", "2,2 0 1,2");
		Assert.False(Problem(DisabilityProblemEvent.PathToDeskNotFound));
		// NodeType is tested as flags: a cell on the found path carries the Path bit besides its
		// own type, here at the opened end of the wall.
		Assert.NotEqual((NodeType)0, At(2.2f, 0.6f) & NodeType.Path);
	}

	[Fact]
	public void PathGoesAroundAWallButNotThroughAGapNarrowerThanTheClearance()
	{
		ToStep4();
		// No search is pending yet. A Found result is given only once, so the next read returns
		// None again.
		Assert.Equal(AsyncDisplayPathStatus.None, F.DisplayAsyncPath(0.5f));
		Wall.CreateWall(new Vector3(2, 0, 0), new Vector3(2, 0, 2), 2.5f);
		F.UpdateGridAndPaths();
		Assert.Equal(AsyncDisplayPathStatus.Found, Search(0.5f));
		Assert.Equal(AsyncDisplayPathStatus.None, F.DisplayAsyncPath(0.5f));
		// The path bends round the wall's free end, between z = 2 and 3.
		Assert.NotEqual((NodeType)0, At(2, 2.5f) & NodeType.Path);

		// A second wall leaves a gap of 0.45 m.
		Wall.CreateWall(new Vector3(2, 0, 2.45f), new Vector3(2, 0, 3), 2.5f);
		F.UpdateGridAndPaths();
		// With walls over z 0–2 and 2.45–3 the gap is 0.45 m: clearance 0.5 finds no path, 0.4
		// does.
		Assert.Equal(AsyncDisplayPathStatus.NotFound, Search(0.5f));
		Assert.Equal(AsyncDisplayPathStatus.Found, Search(0.4f));
	}

	[Fact]
	public void FreeSpaceFollowsTheDesksAndTooManyRaiseNotEnoughSurface()
	{
		ToStep4("3", "4");
		string Text() => Views.instance.View6_FreeSpaceText.text;
		Lines("click View4_NextButton", "click View5_NextButton", "click View6_NextButton");
		// Four desks at x 0.75 or 2.25 and z 1.5 or 3.3 in the 3 x 4 m room.
		foreach (var at in new[] { "0,75 0 3,3", "2,25 0 3,3", "0,75 0 1,5", "2,25 0 1,5" })
			Lines("click View7_ButtonPrefab(Clone)", "point " + at, "press 0", "release 0");
		// The text uses Polish comma decimals. 4.35 m² free allows 2 people and raises
		// NotEnoughSurface.
		Assert.Equal("Wolna przestrzeń: 4,35m2\nMaksymalna liczba osób: 2", Text());
		Assert.True(Problem(DisabilityProblemEvent.NotEnoughSurface));

		// Pointing at the top of the desk at (2.25, 1.5), taking it up with the change-position
		// button and pressing Escape removes it. Free space grows by 1.74 m² to 6.09, which allows
		// 3 people.
		Lines("point 2,25 0,7 1,5", "press 0", "release 0", "click DeskEditor_ChangePositionButton", "key Escape");
		Assert.Equal("Wolna przestrzeń: 6,09m2\nMaksymalna liczba osób: 3", Text());
		Assert.False(Problem(DisabilityProblemEvent.NotEnoughSurface));
	}

	[Fact]
	public void LayerTogglesChooseWhatTheFloorTextureShows()
	{
		ToStep4();
		Lines("click View4_NextButton");
		var texture = (Texture2D)F.floorRenderer.material.mainTexture;
		// Pixel column 0 falls on the outer wall, drawn red as an obstruction. Pixel (40, 30) is a
		// free cell whose colour must not change with the toggle.
		Color free = texture.GetPixel(40, 30);
		Assert.Equal(Colors.Red, texture.GetPixel(0, 30));
		Lines("click Layers_ObstructionsToggle");
		Assert.Equal(Color.clear, texture.GetPixel(0, 30));
		Assert.Equal(free, texture.GetPixel(40, 30));

		// Placing furniture shows all layers.
		Lines("click View5_NextButton", "click View6_ButtonPrefab(Clone)");
		// The same texture reference is read again after the step change, so the texture is
		// updated in place.
		Assert.Equal(Colors.Red, texture.GetPixel(0, 30));

		Lines("key Escape", "click View6_BackButton", "click View5_BackButton", "click View4_BackButton", "click View3_BackButton");
		// Going back to step 3 empties the grid and hides the floor renderer.
		Assert.Empty(F.grid);
		Assert.False(F.floorRenderer.enabled);
	}

	[Fact]
	public void RulerMeasuresADragAndHidesWithTheToggle()
	{
		ToStep4();
		// The ruler already exists while the button is still held.
		Lines("click Options_RulerToolButton", "point 1 0 1", "press 0", "point 3 0 1,5");
		var ruler = Object.FindObjectOfType<Ruler>();
		Lines("click Options_ShowRulersToggle");
		Assert.False(ruler.gameObject.activeInHierarchy);
		Lines("click Options_ShowRulersToggle");
		Assert.True(ruler.gameObject.activeInHierarchy);
		Lines("release 0");
		// The drag from (1, 1) to (3, 1.5) measures √(2² + 0.5²) ≈ 2.06 m, shown with a Polish
		// comma.
		Assert.Contains("Zmierzony dystans: 2,06m", Driver.Show());
	}
}
