// Tests of doors, windows, furniture, desks, dynamic items and the disability problems (issue 5).
using System.IO;
using System.Linq;
using BELVONO.ErgoON.Edytor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using static Steps;

public class PropTests
{
	/// <summary>
	/// Shorthand for the Views singleton that holds the step UI.
	/// </summary>
	static Views V => Views.instance;

	/// <summary>A new 4 x 4 m room at step 5 (doors and windows).</summary>
	static void ToStep5()
	{
		NewRoom("4", "4");
		Lines("click View3_NextButton", "click View4_NextButton");
	}

	/// <summary>Clicks the i-th template button of a step.</summary>
	static void Pick(RectTransform container, int i)
	{
		// Child 0 of a container is not a template button: a container holds one child more than
		// templates (3 for door and window), so template i is child i + 1. The click is invoked
		// directly, followed by the frames a driver line would run.
		container.GetChild(i + 1).GetComponent<Button>().onClick.Invoke();
		Host.Frames(Driver.FramesPerLine);
	}

	static void PlaceDoor(string width, float x = 1)
	{
		// Template 0 is the door. The popup takes its width with a Polish comma, and the click
		// puts it on the wall at z = 4.
		Pick(V.View5_ButtonContainer, 0);
		Lines("type Popup_InputField " + width, "click Popup_OkButton", $"point {x} 1 4", "press 0", "release 0");
	}

	/// <summary>A room with a 1.2 m door at step 6 (furniture).</summary>
	static void ToStep6()
	{
		ToStep5();
		PlaceDoor("1,2");
		Lines("click View5_NextButton");
	}

	static void Place(float x, float z) => Lines($"point {x} 0 {z}", "press 0", "release 0");

	/// <summary>
	/// Problems currently raised, by their display event.
	/// </summary>
	static DisabilityProblemEvent[] Events() => DisabilityProblems.instance.GetCurrentProblems().Select(p => p.displayEvent).ToArray();

	/// <summary>
	/// The most recently spawned prop.
	/// </summary>
	static Prop Last => Props.instance.spawnedProps.Last();

	[Fact]
	public void DoorFollowsTheWallAndCutsItsOpening()
	{
		ToStep5();
		Assert.Equal(new[] { "door", "window" }, Props.GetPropTemplates().Where(t => t.propType == PropType.Wall).Select(t => t.name));
		Assert.Equal(3, V.View5_ButtonContainer.childCount);
		Lines("click View5_ButtonPrefab(Clone)");
		// The width defaults to 1,2. A non-number is refused with a message, and OK then closes
		// the popup with no door placed.
		Assert.Equal("1,2", Popup.instance.Popup_InputField.text);
		Lines("type Popup_InputField abc", "click Popup_OkButton");
		Assert.Equal("Wpisano niepoprawną liczbę", Popup.instance.Popup_MessageText.text);
		Lines("click Popup_OkButton");
		Assert.Contains(DisabilityProblemEvent.NoDoorFound, Events());

		Pick(V.View5_ButtonContainer, 0);
		// Pointed at (1, 1, 4) on the wall, the door preview stands on the floor 5 cm inside the
		// wall, at z = 3.95.
		Lines("click Popup_OkButton", "point 1 1 4");
		var door = Last;
		Near(new Vector3(1, 0, 3.95f), door.transform.position);
		Assert.Equal(1.2f, door.width, 3);
		Lines("press 0", "release 0");
		// Placing hides the wall's main cube; a child collider about 0.4 m high remains. No tool
		// stays active and no problem remains.
		Assert.False(door.wall.primaryCube.activeSelf);
		Assert.Contains(door.wall.GetComponentsInChildren<BoxCollider>(), c => Mathf.Abs(c.transform.localScale.y - 0.4f) < 0.01f);
		Assert.Null(MouseTools.currentMouseTool);
		Assert.Empty(Events());
	}

	[Fact]
	public void OpeningUnder90CmRaisesProperDoor()
	{
		ToStep5();
		// A 0.9 m opening passes, but 0.89 m at x = 3 raises ProperDoor, so 0.9 m is the least
		// width allowed.
		PlaceDoor("0,9");
		Assert.Empty(Events());
		PlaceDoor("0,89", 3);
		Assert.Equal(new[] { DisabilityProblemEvent.ProperDoor }, Events());
	}

	[Fact]
	public void FurnitureFollowsTheFloorTurnsMeasuresAndIsPickedUpAgain()
	{
		ToStep6();
		// Four furniture templates plus the extra child.
		Assert.Equal(4, V.View6_ButtonContainer.childCount - 1);
		// Pointing at (2.02, 1.98) snaps the preview to (2, 2). Rulers show its distances, rounded
		// here to centimetres.
		Lines("click View6_ButtonPrefab(Clone)", "point 2,02 0 1,98");
		var wardrobe = Last;
		Near(new Vector3(2, 0, 2), wardrobe.transform.position);
		Assert.Equal(new[] { 1.45f, 1.45f, 1.65f, 1.65f }, Object.FindObjectsOfType<Ruler>().Select(r => Mathf.Round(r.distance * 100) / 100).OrderBy(d => d));
		// One scroll step and 15 frames turn it to 195 degrees.
		Lines("scroll 1", "wait 15");
		Assert.Equal(195f, wardrobe.transform.eulerAngles.y, 1);
		// The click places it. Pointing at it again switches to the editing tool, removes the
		// rulers and shows a white hover outline.
		Lines("press 0", "release 0", "point 2 1 2");
		Assert.IsType<MouseToolEditingFloorProps>(MouseTools.currentMouseTool);
		Assert.Empty(Object.FindObjectsOfType<Ruler>());
		var outline = Outline.GetOutline(wardrobe.gameObject);
		Assert.True(outline.enabled);
		Assert.Equal(Color.white, outline.color);
		// A click picks it up and it follows the pointer. Escape while it is carried destroys it,
		// so == null holds and it leaves spawnedProps.
		Lines("press 0", "release 0", "point 1 0 1");
		Near(new Vector3(1, 0, 1), wardrobe.transform.position);
		Lines("key Escape");
		Assert.True(wardrobe == null);
		Assert.DoesNotContain(wardrobe, Props.instance.spawnedProps);
	}

	[Fact]
	public void CollisionAndBlockedClearanceStopThePlacement()
	{
		ToStep6();
		Lines("click View6_ButtonPrefab(Clone)");
		Place(2, 2.5f);
		// The second wardrobe overlaps the first: its outline is red, and the click does not place
		// it, since Last stays the same object.
		Lines("click View6_ButtonPrefab(Clone)", "point 2,5 0 2,5");
		var second = Last;
		var outline = Outline.GetOutline(second.gameObject);
		Assert.Equal((true, Color.red), (outline.enabled, outline.color));
		Lines("press 0", "release 0", "point 2 0 3,5");
		Assert.Same(second, Last);
		// At (2, 3.5) nothing collides, but the space in front is blocked. The outline is orange
		// and a message says space must stay free in front of the wardrobe.
		Assert.Equal((true, new Color(1, 0.5f, 0, 1)), (outline.enabled, outline.color));
		Assert.Contains("Przed szafą musi zostać wolne miejsce.", Driver.Show());
		// The click is refused there too: after 60 frames the placing tool is still active. Escape
		// clears both the message and the preview.
		Lines("press 0", "release 0", "wait 60");
		Assert.IsType<MouseToolPlacingFloorProps>(MouseTools.currentMouseTool);
		Lines("key Escape");
		Assert.DoesNotContain("Przed szafą", Driver.Show());
		Assert.True(second == null);
	}

	[Fact]
	public void DeskChairLampAndComputerSetAndClearTheirProblems()
	{
		ToStep6();
		// With a door placed, only the missing desk is raised.
		Assert.Equal(new[] { DisabilityProblemEvent.NoDeskFound }, Events());
		// Template 1 at (3.5, 3) raises ProperChair and template 2 at (0.5, 0.5) raises DeskLamp.
		Pick(V.View6_ButtonContainer, 1);
		Place(3.5f, 3);
		Pick(V.View6_ButtonContainer, 2);
		Place(0.5f, 0.5f);
		Assert.Equal(new[] { DisabilityProblemEvent.NoDeskFound, DisabilityProblemEvent.ProperChair, DisabilityProblemEvent.DeskLamp }, Events());
		// Picking template 2 up at height 0.25 and pressing Escape removes it and its DeskLamp.
		// Template 3 alone raises DeskLamp again.
		Lines("point 0,5 0,25 0,5", "press 0", "release 0", "key Escape");
		Assert.DoesNotContain(DisabilityProblemEvent.DeskLamp, Events());
		Pick(V.View6_ButtonContainer, 3);
		Place(0.5f, 0.5f);
		Assert.Contains(DisabilityProblemEvent.DeskLamp, Events());

		// Escape cancels the desk placement, so NoDeskFound stays; the desk placed at (2, 2) then
		// clears it.
		Lines("click View6_NextButton", "click View7_ButtonPrefab(Clone)", "key Escape");
		Assert.Contains(DisabilityProblemEvent.NoDeskFound, Events());
		Lines("click View7_ButtonPrefab(Clone)");
		Place(2, 2);
		Assert.Equal(new[] { DisabilityProblemEvent.ProperChair, DisabilityProblemEvent.DeskLamp }, Events());
		// Turning the desk by 12 scroll steps and placing it again at (2, 2) raises
		// PointDeskAtDoor.
		Lines("point 2 0,75 2", "press 0", "release 0", "click DeskEditor_ChangePositionButton", "scroll 12", "wait 15");
		Place(2, 2);
		Assert.Contains(DisabilityProblemEvent.PointDeskAtDoor, Events());
	}

	[Fact]
	public void DeskEditorRoundTripsSizeAndEachDisability()
	{
		ToStep6();
		Lines("click View6_NextButton", "click View7_ButtonPrefab(Clone)");
		Place(2, 2);
		var desk = Last;
		Lines("point 2 0,75 2", "press 0", "release 0");
		// The editor opens with the defaults: width 1,20, depth 0,60 and dropdown index 1.
		Assert.Equal(("1,20", "0,60", 1), (V.DeskEditor_DeskWidth.text, V.DeskEditor_DeskDepth.text, V.DeskEditor_Disability.value));
		Lines("type DeskEditor_DeskWidth 1,5", "type DeskEditor_DeskDepth 0,7", "click DeskEditor_CloseEditor");
		Assert.Equal((1.5f, 0.7f), (desk.width, desk.depth));
		var disabilities = new[] { Disability.None, Disability.Physical, Disability.Sight, Disability.Auditory, Disability.Mental };
		// Dropdown index i maps to disabilities[i]. Reopening shows the same index and keeps the
		// width 1,50 typed before.
		for (int i = 0; i < disabilities.Length; i++)
		{
			Lines("press 0", "release 0", $"set DeskEditor_Disability {i}", "click DeskEditor_CloseEditor");
			Assert.Equal(disabilities[i], desk.disability);
			Lines("press 0", "release 0");
			Assert.Equal((i, "1,50"), (V.DeskEditor_Disability.value, V.DeskEditor_DeskWidth.text));
			Lines("click DeskEditor_CloseEditor");
		}
	}

	/// <summary>
	/// Texts of the toasts on screen.
	/// </summary>
	static string[] Toasts() => Toast2D.instance.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

	[Fact]
	public void ErrorProblemRefusesStep7ForFiveSeconds()
	{
		ToStep5();
		// Step 7 will not advance while a door is missing. The title stays Biurka (desks) and a
		// toast says the room has no door.
		Lines("click View5_NextButton", "click View6_NextButton", "click View7_NextButton");
		Assert.Equal("Biurka", V.CurrentStepText.text);
		Assert.Equal(new[] { "W pomieszczeniu nie ma drzwi." }, Toasts());
		// 240 frames later the toast is gone.
		Lines("wait 240");
		Assert.Empty(Toasts());
		Lines("click View7_BackButton", "click View6_BackButton");
		// With a door, the same steps reach step 8, titled Pozostałe przedmioty (other items).
		PlaceDoor("1,2");
		Lines("click View5_NextButton", "click View6_NextButton", "click View7_NextButton");
		Assert.Equal("Pozostałe przedmioty", V.CurrentStepText.text);
	}

	[Fact]
	public void ProblemsPanelListsMessagesInSeverityColours()
	{
		ToStep5();
		(string, Color)[] Panel() => V.Problems_TextContainer.GetComponentsInChildren<Text>().Select(t => (t.text, t.color)).ToArray();
		// Panel lines are read as (text, colour); the missing door is an error, shown red.
		Assert.Equal(new[] { ("W pomieszczeniu nie ma drzwi.", Colors.Red) }, Panel());
		PlaceDoor("1,2");
		// With no problems the panel hides.
		Assert.False(V.Problems_Container.gameObject.activeSelf);
		Lines("click View5_NextButton");
		Pick(V.View6_ButtonContainer, 1);
		Place(3.5f, 3);
		Assert.True(V.Problems_Container.gameObject.activeSelf);
		// The missing desk shows orange, and the chair advice asking for adjustable height and
		// armrests shows white.
		Assert.Equal(new[] { ("W pomieszczeniu nie ma biurka.", Colors.Orange), ("Krzesło powinno mieć regulowaną wysokość i podłokietniki.", Color.white) }, Panel());
	}

	[Fact]
	public void Step9AsksForAHeadsetOrMakesDynamicPropsPickable()
	{
		ToStep6();
		Lines("click View6_NextButton", "click View7_NextButton");
		// One template button plus the extra child.
		Assert.Equal(2, V.View8_ButtonContainer.childCount);
		Lines("click View8_ButtonPrefab(Clone)");
		Place(2, 2);
		var box = Last;
		// Console output is captured because OpenURL is checked through what it writes there.
		var output = new StringWriter();
		var console = System.Console.Out;
		System.Console.SetOut(output);
		Lines("click View8_NextButton");
		// Without XR, step 9 is refused with the no-headset message. Yes opens the download link
		// and shows the after-install message.
		Assert.Equal(V.noHeadsetDetectedMessage, Popup.instance.Popup_MessageText.text);
		Lines("click Popup_YesButton");
		System.Console.SetOut(console);
		Assert.Contains("OpenURL: " + V.downloadSteamvrUrl, output.ToString());
		Assert.Equal(V.afterInstallingMessage, Popup.instance.Popup_MessageText.text);

		// With XR on, step 9 hides the right pane and the editor camera and makes dynamic props
		// pickable, with physics on.
		Lines("click Popup_OkButton", "xr on", "click View8_NextButton");
		Assert.False(V.RightPaneContainer.gameObject.activeSelf || CameraController.instance.cam.gameObject.activeSelf);
		Assert.True(box.GetComponent<BELVONO.Interaction.Pickable>().enabled);
		Assert.False(box.GetComponent<Rigidbody>().isKinematic);
		var at = box.transform.position;
		box.transform.position += Vector3.up;
		// Going back puts the moved box where it stood and makes it kinematic and not pickable
		// again.
		Lines("click View9_BackButton");
		Assert.False(box.GetComponent<BELVONO.Interaction.Pickable>().enabled);
		Assert.True(box.GetComponent<Rigidbody>().isKinematic);
		Near(at, box.transform.position);
	}

	static string Png()
	{
		// A screenshot saved as PNG in a new temporary folder; the image checks show it is 1280 x
		// 720.
		var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "plan.png");
		ScreenCapture.CaptureScreenshot(path);
		return path;
	}

	[Fact]
	public void BackgroundImageShowsAPngScaledByItsAspect()
	{
		EditorScene.Build();
		var text = Path.GetTempFileName();
		var quad = Object.FindObjectOfType<BackgroundImage>().targetRenderer;
		// An empty temporary file is not an image, so loading fails with the Polish message that
		// the texture could not be read.
		Lines("click BackgroundImage_OpenButton", "file " + text, "click BackgroundImage_SelectButton");
		Assert.Equal("Nie udało się wczytać tekstury z pliku.", Popup.instance.Popup_MessageText.text);
		Lines("click Popup_OkButton", "file " + Png(), "click BackgroundImage_SelectButton", "type BackgroundImage_Scale 2,5", "click BackgroundImage_ApplyButton");
		Assert.Equal(1280, quad.sharedMaterial.mainTexture.width);
		// Scale 2.5 sets x and z, and y is scale × 720 / 1280 = 2.5 × 0.5625 = 1.40625.
		Near(new Vector3(2.5f, 1.40625f, 2.5f), quad.transform.localScale);
		Assert.True(quad.enabled);

		// A culture with dot decimals reads the scale the same; no number keeps the window open.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
		Lines("click BackgroundImage_OpenButton", "type BackgroundImage_Scale 1.5", "click BackgroundImage_ApplyButton");
		// Here y is 1.5 × 0.5625 = 0.84375.
		Near(new Vector3(1.5f, 0.84375f, 1.5f), quad.transform.localScale);
		// An empty scale is not a number, so the window stays open.
		Lines("click BackgroundImage_OpenButton", "type BackgroundImage_Scale", "click BackgroundImage_ApplyButton");
		Assert.True(Find<RectTransform>("BackgroundImage_Window").gameObject.activeSelf);
	}

	[Fact]
	public void HintsTimerAndStepBar()
	{
		EditorScene.Build();
		var template = ScriptableObject.CreateInstance<MenuItemTemplate>();
		var hint = ScriptableObject.CreateInstance<DisabilityHintTemplate>();
		(hint.menuItemSelected, hint.displayOnce, hint.disabilities, hint.message) = (template, true, Disability.Sight, "Menu czyta lektor.");
		var hints = DisabilityHintsManager.instance;
		hints.hints.Add(hint);
		// Sight matches the hint's disabilities, so selecting an item with the hint's template
		// shows it.
		hints.SetDisabilities((int)Disability.Sight);
		var item = new GameObject("Item").AddComponent<BELVONO.MenuItem>();
		item.template = template;
		hints.OnMenuItemSelected(item);
		Host.Frames(15);
		Assert.Contains("Menu czyta lektor.", Driver.Show());
		// While the hint shows, the screen fades to 0.7 alpha. Because the hint is shown once, it
		// leaves the list.
		Assert.Equal(0.7f, ScreenFade.instance.image.color.a, 3);
		Assert.Empty(hints.hints);
		Host.Frames(80);
		// 80 frames later the fade is back at 0.
		Assert.Equal(0f, ScreenFade.instance.image.color.a, 3);
		// A message that does not fade undoes the fade of the one it replaces.
		Toast.DisplayMessage("Pierwsza");
		Toast.DisplayMessage("Druga", 0.5f, false);
		Host.Frames(80);
		Assert.Equal(0f, ScreenFade.instance.image.color.a, 3);

		bool done = false;
		// A 0.1 s timer has not fired after 3 frames but has after 7.
		Timer.StartTimer(0.1f, () => done = true);
		Host.Frames(3);
		Assert.False(done);
		Host.Frames(4);
		Assert.True(done);

		// With step 3 active, the bar's child for it is at index 4, one past the step, and only
		// that child has the active colour.
		V.SetActiveStep(3);
		Host.Frames(30);
		var bar = StepProgressBar.instance;
		Assert.Equal(new[] { false, true, false }, new[] { 3, 4, 5 }.Select(i => bar.prefab.parent.GetChild(i).GetComponentInChildren<Image>().color == bar.active));
	}

	[Fact]
	public void OpenFileSamplesReadTheChosenFile()
	{
		EditorScene.Build();
		var text = Path.GetTempFileName();
		File.WriteAllText(text, "zawartość pliku");
		// Each file line sets the path the next open-file dialog returns. The text sample shows
		// the file's text and the image sample a texture 720 high.
		Lines("file " + text, "click CanvasSampleOpenFileText", "file " + Png(), "click CanvasSampleOpenFileImage");
		Assert.Equal("zawartość pliku", Find<Text>("CanvasSampleOpenFileText_Output").text);
		Assert.Equal(720, Find<RawImage>("CanvasSampleOpenFileImage_Output").texture.height);
	}
}
