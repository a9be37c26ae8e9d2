/*
 * Drives a ten-step room wizard, from picking or creating a room through size, colours, walls,
 * doors and windows, furniture, desks and remaining items to an interactive headset view. Start
 * wires the fixed controls to handlers; most Next and Back handlers swap panels with SwitchPanel,
 * call SetActiveStep and set the mouse tools and camera mode the new step needs. Prop changes call
 * PropPlacedOrRemoved or WallPropPlacedOrEdited, which set or clear DisabilityProblems events, and
 * its change event rebuilds the on-screen problem list. The rooms list, selectedRoomSaveId,
 * newRoomName and shownDeskEditorDesk carry state between handlers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;
using DG.Tweening;

/// <summary>
/// Inspector-assigned references are grouped by header, one group per panel; fields prefixed View
/// plus a number belong to that wizard step, and each ViewN_Name string becomes the step title in
/// SetActiveStep.
/// </summary>
public class Views : Singleton<Views>
{
	[Header("")]
	public RectTransform RightPaneContainer;
	public Text CurrentStepText;
	public Button SaveRoomButton;

	[Header("Options")]
	public RectTransform Options_Container;
	public Button Options_RulerToolButton;
	public Toggle Options_ShowGridToggle;
	public Toggle Options_ShowRulersToggle;

	[Header("Layers")]
	public RectTransform Layers_Container;
	public Toggle Layers_ObstructionsToggle;
	public Toggle Layers_OccupiedToggle;
	public Toggle Layers_PathToggle;

	[Header("Disability Problems")]
	public RectTransform Problems_Container;
	public Text Problems_TextPrefab;
	public RectTransform Problems_TextContainer;

	[Header("Desk Editor")]
	public RectTransform DeskEditor_Container;
	public InputField DeskEditor_DeskWidth;
	public InputField DeskEditor_DeskDepth;
	public Dropdown DeskEditor_Disability;
	public Button DeskEditor_ChangePositionButton;
	public Button DeskEditor_CloseEditor;

	[Header("SelectingRoom")]
	public string View0_Name;
	public RectTransform View0_Container;
	public Button View0_CreateNewRoomButton;
	public Button View0_LoadRoomButton;
	public Button View0_ReadmeButton;

	[Header("LoadingRoom")]
	public string View1_Name;
	public RectTransform View1_Container;
	public RectTransform View1_ToggleContainer;
	public Toggle View1_TogglePrefab;
	public Button View1_NextButton;
	public Button View1_BackButton;
	
	[Header("SelectingDimensions")]
	public string View2_Name;
	public RectTransform View2_Container;
	public InputField View2_WidthInputField;
	public InputField View2_DepthInputField;
	public Button View2_NextButton;
	public Button View2_BackButton;

	[Header("SelectingColors")]
	public string View3_Name;
	public RectTransform View3_Container;
	public Slider View3_WallsColorSlider;
	public Slider View3_WallsBrightnessSlider;
	public Slider View3_WallsSaturationSlider;
	public Image View3_WallsSaturationSliderBackground;
	public Slider View3_FloorColorSlider;
	public Slider View3_FloorBrightnessSlider;
	public Slider View3_FloorSaturationSlider;
	public Image View3_FloorSaturationSliderBackground;
	public Button View3_NextButton;
	public Button View3_BackButton;

	[Header("AddingWalls")]
	public string View4_Name;
	public RectTransform View4_Container;
	public Button View4_ImportFromFileButton;
	public Button View4_NextButton;
	public Button View4_BackButton;
	
	[Header("AddingDoorsAndWindows")]
	public string View5_Name;
	public RectTransform View5_Container;
	public RectTransform View5_ButtonContainer;
	public Button View5_ButtonPrefab;
	public Button View5_NextButton;
	public Button View5_BackButton;

	[Header("AddingFurniture")]
	public string View6_Name;
	public RectTransform View6_Container;
	public RectTransform View6_ButtonContainer;
	public Text View6_FreeSpaceText;
	public Button View6_ButtonPrefab;
	public Button View6_NextButton;
	public Button View6_BackButton;

	[Header("AddingDesks")]
	public string View7_Name;
	public RectTransform View7_Container;
	public RectTransform View7_ButtonContainer;
	public Button View7_ButtonPrefab;
	public Button View7_NextButton;
	public Button View7_BackButton;

	[Header("AddingRemainingItems")]
	public string View8_Name;
	/// <summary>
	/// readmeMessage is shown from step 0; the other two texts and the URL are used only when Next
	/// on step 8 finds XR disabled.
	/// </summary>
	[TextArea(5,50)] public string readmeMessage;
	[TextArea(5, 50)] public string noHeadsetDetectedMessage;
	[TextArea(5, 50)] public string afterInstallingMessage;
	public string downloadSteamvrUrl;
	public RectTransform View8_Container;
	public RectTransform View8_ButtonContainer;
	public Button View8_ButtonPrefab;
	public Button View8_NextButton;
	public Button View8_BackButton;

	[Header("Interaction")]
	public string View9_Name;
	public RectTransform View9_Container;
	public GameObject View9_InteractionContainer;
	public Button View9_BackButton;

	/// <summary>
	/// Name for the room being edited, taken from the creation popup or from the loaded save.
	/// </summary>
	string newRoomName = "";
	/// <summary>
	/// Index into rooms chosen on step 1; -1 after creating a new room, reset to 0 each time the
	/// list is rebuilt.
	/// </summary>
	int selectedRoomSaveId = -1;

	

	public void Start()
	{

		SaveRoomButton.onClick.AddListener(SaveRoomButtonClicked);

		//Layers
		Layers_ObstructionsToggle.onValueChanged.AddListener(Layers_AnyToggleChanged);
		Layers_OccupiedToggle.onValueChanged.AddListener(Layers_AnyToggleChanged);
		Layers_PathToggle.onValueChanged.AddListener(Layers_AnyToggleChanged);
		// The layers and options panels start hidden; options appear on entering step 4 and layers
		// on entering step 5.
		Layers_Container.gameObject.SetActive(false);

		//Options
		Options_RulerToolButton.onClick.AddListener(Options_RulerToolButtonClicked);
		Options_ShowGridToggle.onValueChanged.AddListener(Options_ShowGridToggleValueChanged);
		Options_ShowRulersToggle.onValueChanged.AddListener(Options_ShowRulersToggleValueChanged);
		Options_Container.gameObject.SetActive(false);

		//Disability problems
		Singleton<DisabilityProblems>.instance.onCurrentProblemsChanged += DisabilityProblemsChanged;

		//Desk editor
		DeskEditor_CloseEditor.onClick.AddListener(DeskEditor_HideEditorAndSave);
		DeskEditor_ChangePositionButton.onClick.AddListener(DeskEditor_MoveDesk);
		
		//Select room
		View0_CreateNewRoomButton.onClick.AddListener(View0_CreateNewRoomButtonClicked);
		View0_LoadRoomButton.onClick.AddListener(View0_LoadRoomButtonClicked);
		View0_ReadmeButton.onClick.AddListener(View0_ShowReadme);
		View1_NextButton.onClick.AddListener(View1_NextButtonClicked);
		View1_BackButton.onClick.AddListener(View1_BackButtonClicked);
		View2_NextButton.onClick.AddListener(View2_NextButtonClicked);
		View2_BackButton.onClick.AddListener(View2_BackButtonClicked);

		//Colors
		View3_WallsColorSlider.onValueChanged.AddListener(View3_WallsSliderChanged);
		View3_WallsBrightnessSlider.onValueChanged.AddListener(View3_WallsSliderChanged);
		View3_WallsSaturationSlider.onValueChanged.AddListener(View3_WallsSliderChanged);
		View3_FloorColorSlider.onValueChanged.AddListener(View3_FloorSliderChanged);
		View3_FloorBrightnessSlider.onValueChanged.AddListener(View3_FloorSliderChanged);
		View3_FloorSaturationSlider.onValueChanged.AddListener(View3_FloorSliderChanged);
		View3_NextButton.onClick.AddListener(View3_NextButtonClicked);
		View3_BackButton.onClick.AddListener(View3_BackButtonClicked);

		//Set colors
		float H, S, V;
		// Each slider assignment fires its onValueChanged listener, so View3_WallsSliderChanged
		// runs three times here and rewrites the wall material from partly updated sliders; the
		// material is rebuilt from all three starting values only after the third assignment.
		Color.RGBToHSV(Materials.Walls.color, out H, out S, out V);
		View3_WallsColorSlider.value = H;
		View3_WallsSaturationSlider.value = S;
		View3_WallsBrightnessSlider.value = V;

		Color.RGBToHSV(Materials.Floors.color, out H, out S, out V);
		View3_FloorColorSlider.value = H;
		View3_FloorSaturationSlider.value = S;
		View3_FloorBrightnessSlider.value = V;
		// The floor slider listeners have already set this background at full saturation, so this
		// assignment overrides it with the material colour itself.
		View3_FloorSaturationSliderBackground.color = Materials.Floors.color;

		//Add walls
		View4_NextButton.onClick.AddListener(View4_NextButtonClicked);
		View4_BackButton.onClick.AddListener(View4_BackButtonClicked);
		View4_ImportFromFileButton.onClick.AddListener(View4_ImportFromFileButtonClicked);

		//Doors and windows
		View5_NextButton.onClick.AddListener(View5_NextButtonClicked);
		View5_BackButton.onClick.AddListener(View5_BackButtonClicked);

		//Furniture
		View6_NextButton.onClick.AddListener(View6_NextButtonClicked);
		View6_BackButton.onClick.AddListener(View6_BackButtonClicked);

		//Desks
		View7_NextButton.onClick.AddListener(View7_NextButtonClicked);
		View7_BackButton.onClick.AddListener(View7_BackButtonClicked);

		//Remaining
		View8_NextButton.onClick.AddListener(View8_NextButtonClicked);
		View8_BackButton.onClick.AddListener(View8_BackButtonClicked);

		//Interaction
		View9_BackButton.onClick.AddListener(View9_BackButtonClicked);
		View9_InteractionContainer.SetActive(false);

		// Starts the wizard on step 0, which only updates the progress bar and the title text.
		SetActiveStep(0);
	}

	/// <summary>
	/// Both panels share the same offsets: the rest position is x = -175 and the target is x = 175.
	/// So from slides from -175 to 175 while to slides from 175 to -175, both over 0.2 s with
	/// InOutCirc easing. from is deactivated only in the tween's completion callback so it stays
	/// visible while sliding; to is activated at once.
	/// </summary>
	void SwitchPanel(RectTransform from, RectTransform to, bool moveToRight = false)
	{
		Vector3 targetPosition = Vector3.right * 350f;
		Vector3 restPosition = Vector3.zero;
		targetPosition.x -= 175f;
		restPosition.x -= 175f;
		from.transform.localPosition = restPosition;
		from.transform.DOLocalMove(targetPosition, 0.2f).SetEase(Ease.InOutCirc).onComplete = () => { from.gameObject.SetActive(false); };
		to.transform.localPosition = targetPosition;
		to.transform.DOLocalMove(restPosition, 0.2f).SetEase(Ease.InOutCirc);
		to.gameObject.SetActive(true);
	}

	/// <summary>
	/// Indexes outside 0 to 9 still update the progress bar but show a fixed fallback title.
	/// </summary>
	public void SetActiveStep(int idx)
	{
		StepProgressBar.instance.SetActiveStep(idx);
		switch (idx)
		{
			case 0:
				CurrentStepText.text = View0_Name;
				break;
			case 1:
				CurrentStepText.text = View1_Name;
				break;
			case 2:
				CurrentStepText.text = View2_Name;
				break;
			case 3:
				CurrentStepText.text = View3_Name;
				break;
			case 4:
				CurrentStepText.text = View4_Name;
				break;
			case 5:
				CurrentStepText.text = View5_Name;
				break;
			case 6:
				CurrentStepText.text = View6_Name;
				break;
			case 7:
				CurrentStepText.text = View7_Name;
				break;
			case 8:
				CurrentStepText.text = View8_Name;
				break;
			case 9:
				CurrentStepText.text = View9_Name;
				break;
			default:
				CurrentStepText.text = "Nieznany";
				break;
		}
	}

	public void SaveRoomButtonClicked()
	{
		// Writes the current room through Room, then confirms with a popup.
		Room.instance.SaveRoom();
		Popup.DisplayMessage("Zapisano pomieszczenie do pliku");
	}

	/// <summary>
	/// Recomputes free floor area and allowed occupancy, writes both into the step 6 text, and
	/// raises NotEnoughSurface when spawned desks outnumber the allowed people, clearing it
	/// otherwise.
	/// </summary>
	public void FloorSurfaceUpdated()
	{
		float freeSpace = FloorVisualizer.instance.GetSurfaceAmount();

		const float socialDisctanceArea = 2f;

		// Each person gets 2 m² and the cast truncates: 13.5 m² gives 6.75, then 6 people.
		int maximumNumberOfPeople = (int)(freeSpace / socialDisctanceArea);

		View6_FreeSpaceText.text = "Wolna przestrzeń: " + freeSpace.ToString("0.00") + "m2\n";
		View6_FreeSpaceText.text += "Maksymalna liczba osób: " + maximumNumberOfPeople;

		//now let's count the number of desks

		int desksFound = 0;

		// Counts every spawned desk: with 6 people allowed, 7 desks set the event and 6 desks
		// clear it.
		foreach (var prop in Props.instance.spawnedProps)
		{
			if (prop.propTemplate.specialPropType == SpecialPropType.Desk)
				desksFound++;
		}

		if(desksFound > maximumNumberOfPeople)
		{
			// Passing null as the prop makes this a room-wide event rather than one tied to a
			// single prop.
			Singleton<DisabilityProblems>.instance.SetEvent(null, DisabilityProblemEvent.NotEnoughSurface);
		} else
		{
			Singleton<DisabilityProblems>.instance.UnsetEvent(null, DisabilityProblemEvent.NotEnoughSurface);
		}
	}

	/// <summary>
	/// Re-evaluates desk, chair and per-prop events and the free floor surface. With no arguments,
	/// only the room-wide desk, chair and surface checks run.
	/// </summary>
	public void PropPlacedOrRemoved(Prop prop = null, bool removed = false)
	{
		// The surface check runs first on every call, including the no-argument call made when
		// leaving step 5.
		FloorSurfaceUpdated();

		if (Props.GetSpawnedPropBySpecialType(SpecialPropType.Desk) == null)
		{
			Singleton<DisabilityProblems>.instance.SetEvent(null, DisabilityProblemEvent.NoDeskFound);
		} else
		{
			Singleton<DisabilityProblems>.instance.UnsetEvent(null, DisabilityProblemEvent.NoDeskFound);
		}

		// Unlike the desk check above, ProperChair is set while at least one chair exists and
		// cleared when none does.
		if (Props.GetSpawnedPropBySpecialType(SpecialPropType.Chair) != null)
		{
			Singleton<DisabilityProblems>.instance.SetEvent(null, DisabilityProblemEvent.ProperChair);
		}
		else
		{
			Singleton<DisabilityProblems>.instance.UnsetEvent(null, DisabilityProblemEvent.ProperChair);
		}

		// Only a placed or edited desk is checked against doors; removing a desk does not clear
		// its PointDeskAtDoor event here.
		if(prop != null && !removed && prop.propTemplate.specialPropType == SpecialPropType.Desk)
		{
			List<KeyValuePair<float, Prop>> doorProps = Props.GetNearestSpawnedPropBySpecialType(SpecialPropType.Door,prop.transform.position).ToList();
			bool pointingRight = false;

			foreach(var door in doorProps)
			{
				// Compares the desk's forward direction with the direction from the door to the
				// desk; under 50 degrees counts as facing right. One matching door is enough, so
				// the loop stops there, and with no doors at all the event is set.
				if(Vector3.Angle((prop.transform.position - door.Value.transform.position).normalized, prop.transform.forward) < 50)
				{
					pointingRight = true;
					break;
				}
			}

			if (pointingRight)
			{
				Singleton<DisabilityProblems>.instance.UnsetEvent(prop,DisabilityProblemEvent.PointDeskAtDoor);
			} else
			{
				Singleton<DisabilityProblems>.instance.SetEvent(prop, DisabilityProblemEvent.PointDeskAtDoor);
			}
		}

		// Lamps set their per-prop event on placement and clear it on removal; the computer branch
		// below follows the same pattern.
		if(prop != null && prop.propTemplate.specialPropType == SpecialPropType.Lamp)
		{
			if(removed)
			{
				Singleton<DisabilityProblems>.instance.UnsetEvent(prop,DisabilityProblemEvent.DeskLamp);
			} else
			{
				Singleton<DisabilityProblems>.instance.SetEvent(prop, DisabilityProblemEvent.DeskLamp);
			}
		}

		if (prop != null && prop.propTemplate.specialPropType == SpecialPropType.Computer)
		{
			if (removed)
			{
				Singleton<DisabilityProblems>.instance.UnsetEvent(prop, DisabilityProblemEvent.DeskLamp);
			}
			else
			{
				Singleton<DisabilityProblems>.instance.SetEvent(prop, DisabilityProblemEvent.DeskLamp);
			}
		}

	}

	/// <summary>
	/// Keeps NoDoorFound in step with whether any door prop exists; called when leaving step 4 for
	/// step 5.
	/// </summary>
	public void WallPropPlacedOrEdited()
	{
		if (Props.GetSpawnedPropBySpecialType(SpecialPropType.Door) == null)
		{
			Singleton<DisabilityProblems>.instance.SetEvent(null, DisabilityProblemEvent.NoDoorFound);
		} else
		{
			Singleton<DisabilityProblems>.instance.UnsetEvent(null, DisabilityProblemEvent.NoDoorFound);
		}
	}

	/// <summary>
	/// Desk currently open in the desk editor; null while the editor is closed.
	/// </summary>
	Prop shownDeskEditorDesk = null;
	/// <summary>
	/// Fills the editor with the desk's size to two decimals and a dropdown index from its
	/// disability: Physical, Sight, Auditory and Mental give 1 to 4, and anything else gives 0.
	/// </summary>
	public void DeskEditor_ShowEditor(Prop desk)
	{
		shownDeskEditorDesk = desk;

		DeskEditor_DeskDepth.text = desk.depth.ToString("0.00");
		DeskEditor_DeskWidth.text = desk.width.ToString("0.00");
		int selectedDis=0;
		if (desk.disability == Disability.Physical) { selectedDis = 1; }
		if (desk.disability == Disability.Sight) { selectedDis = 2; }
		if (desk.disability == Disability.Auditory) { selectedDis = 3; }
		if (desk.disability == Disability.Mental) { selectedDis = 4; }
		DeskEditor_Disability.value = selectedDis;
		DeskEditor_Container.gameObject.SetActive(true);
	}

	/// <summary>
	/// Requires the editor to be open, since shownDeskEditorDesk is dereferenced directly;
	/// float.Parse throws on text it cannot read in the current culture.
	/// </summary>
	public void DeskEditor_HideEditorAndSave()
	{
		shownDeskEditorDesk.width = float.Parse(DeskEditor_DeskWidth.text);
		shownDeskEditorDesk.depth = float.Parse(DeskEditor_DeskDepth.text);
		// The dropdown index becomes a flag by shifting 1 left: index 0 gives 1 and index 2 gives
		// 4.
		shownDeskEditorDesk.disability = ( (Disability) (1 << DeskEditor_Disability.value) );
		Debug.Log("Disability set to"+shownDeskEditorDesk.disability);
		// The desk is kept in a local before the field is cleared, so the grid update and problem
		// checks below can still use it.
		Prop editedDesk = shownDeskEditorDesk;
		shownDeskEditorDesk = null;
		DeskEditor_Container.gameObject.SetActive(false);
		FloorVisualizer.instance.UpdateGridAndPaths();
		PropPlacedOrRemoved(editedDesk);


	}

	public void DeskEditor_MoveDesk()
	{
		// The placing tool is built from the desk before HideEditorAndSave clears
		// shownDeskEditorDesk, so this order matters; the edited size and disability are still
		// saved.
		MouseTools.SetTool(new MouseToolPlacingFloorProps(shownDeskEditorDesk));
		DeskEditor_HideEditorAndSave();
	}

	/// <summary>
	/// Ignores the argument and reads all three toggles, so any change rebuilds the whole mask:
	/// Free is always shown, and each switched-on toggle ORs in its node type.
	/// </summary>
	private void Layers_AnyToggleChanged(bool value)
	{

		BELVONO.Pathfinding.NodeType displayedNodes = BELVONO.Pathfinding.NodeType.Free;

		if (Layers_ObstructionsToggle.isOn)
			displayedNodes |= BELVONO.Pathfinding.NodeType.Obstruction;

		if (Layers_OccupiedToggle.isOn)
			displayedNodes |= BELVONO.Pathfinding.NodeType.Ocuppied;

		if (Layers_PathToggle.isOn)
			displayedNodes |= BELVONO.Pathfinding.NodeType.Path;

		FloorVisualizer.instance.UpdateNodesToShow(displayedNodes);
	}

	void Options_RulerToolButtonClicked()
	{
		MouseTools.SetTool(new MouseToolRuler());
	}

	void Options_ShowGridToggleValueChanged(bool value)
	{
		if(value)
		{
			SquareGrid.Show();
		} else
		{
			SquareGrid.Hide();
		}
	}

	void Options_ShowRulersToggleValueChanged(bool value)
	{
		if (value)
		{
			Ruler.ShowAll();
		}
		else
		{
			Ruler.HideAll();
		}
	}

	/// <summary>
	/// Rebuilds the list from scratch: old entries are destroyed and one prefab copy is made per
	/// current problem, coloured red, orange or white by severity. The panel is shown only when at
	/// least one problem exists.
	/// </summary>
	public void DisabilityProblemsChanged()
	{
		Utils.DestroyAllChildren(Problems_TextContainer);

		bool hasProblems = false;

		foreach (var problem in Singleton<DisabilityProblems>.instance.GetCurrentProblems())
		{
			hasProblems = true;

			var text = Instantiate(Problems_TextPrefab,Problems_TextContainer.transform);
			text.text = problem.message;
			text.gameObject.SetActive(true);

			switch(problem.severity)
			{
				case DisabilityProblemSeverity.Error:
					text.color = Colors.Red;
					break;

				case DisabilityProblemSeverity.Warning:
					text.color = Colors.Orange;
					break;

				case DisabilityProblemSeverity.Information:
					text.color = Color.white;
					break;
			}
		}

		Problems_Container.gameObject.SetActive(hasProblems);
	}

	/// <summary>
	/// A cancelled popup or empty name leaves the wizard on step 0; a valid name skips the load
	/// list and opens the dimensions step 2, with -1 meaning no save is selected.
	/// </summary>
	void View0_CreateNewRoomButtonClicked()
	{
		Popup.DisplayInputMessage("Podaj nazwę dla nowego pomieszczenia", (Popup.PopupButton btn, string str) =>
		{
			if (btn == Popup.PopupButton.Ok && str.Length > 0)
			{
				newRoomName = str;
				selectedRoomSaveId = -1;
				SaveRoomButton.gameObject.SetActive(true);
				SwitchPanel(View0_Container, View2_Container);
				SetActiveStep(2);
			}
		});
	}

	/// <summary>
	/// Saves listed on the last visit to step 1; View1_NextButtonClicked indexes it with
	/// selectedRoomSaveId.
	/// </summary>
	List<BasicRoomSave> rooms;

	void View0_LoadRoomButtonClicked()
	{
		// Old toggles are destroyed first so repeated visits do not duplicate entries.
		Utils.DestroyAllChildren(View1_ToggleContainer);

		rooms = Room.instance.ListRooms();

		for (int i = 0; i < rooms.Count; i++)
		{

			var toggle = Instantiate(View1_TogglePrefab);
			toggle.gameObject.SetActive(true);
			toggle.transform.SetParent(View1_ToggleContainer, false);

			// Once the container holds more than two children, each new toggle starts switched
			// off; earlier ones keep the prefab's state.
			if(View1_ToggleContainer.childCount > 2)
			{
				toggle.isOn = false;
			}

			// Copy of i for the closure, so each toggle reports its own index instead of the
			// loop's final value.
			int idCopy = i;

			toggle.onValueChanged.AddListener((bool value) => 
			{
				if (value)
					selectedRoomSaveId = idCopy;
			});

			var text = toggle.GetComponentInChildren<Text>(true);
			text.text = rooms[i].name;
		}

		// Defaults to the first save; Next is hidden when the list is empty, so rooms[0] is read
		// only when it exists.
		selectedRoomSaveId = 0;

		LayoutRebuilder.ForceRebuildLayoutImmediate(View1_ToggleContainer);

		View1_NextButton.gameObject.SetActive(rooms.Count > 0);

		SwitchPanel(View0_Container, View1_Container);
		SetActiveStep(1);
	}

	void View0_ShowReadme()
	{
		Popup.DisplayMessage(readmeMessage);
	}

	/// <summary>
	/// Loads the chosen save, copies its dimensions and material colours into the step 2 and step 3
	/// controls, builds the floor grid from width x and depth z, and jumps straight to step 3,
	/// skipping step 2.
	/// </summary>
	void View1_NextButtonClicked()
	{
		var targetRoom = rooms[selectedRoomSaveId];

		Room.instance.LoadRoom(targetRoom);
		newRoomName = targetRoom.name;

		View2_WidthInputField.text = Room.instance.dimensions.x.ToString("0.00");
		View2_DepthInputField.text = Room.instance.dimensions.z.ToString("0.00");

		float H, S, V;

		// As in Start, each slider assignment fires the colour listener, so the materials are
		// rewritten from the loaded values.
		Color.RGBToHSV(Materials.Walls.color, out H, out S, out V);
		View3_WallsColorSlider.value = H;
		View3_WallsSaturationSlider.value = S;
		View3_WallsBrightnessSlider.value = V;

		Color.RGBToHSV(Materials.Floors.color, out H, out S, out V);
		View3_FloorColorSlider.value = H;
		View3_FloorSaturationSlider.value = S;
		View3_FloorBrightnessSlider.value = V;

		FloorVisualizer.instance.GenerateGrid(Room.instance.dimensions.x, Room.instance.dimensions.z);

		SaveRoomButton.gameObject.SetActive(true);

		CameraController.SetScroll();
		SwitchPanel(View1_Container, View3_Container);
		SetActiveStep(3);
	}

	void View1_BackButtonClicked()
	{
		SwitchPanel(View1_Container, View0_Container);
		SetActiveStep(0);
	}

	/// <summary>
	/// Commas become dots and parsing uses the invariant culture, so "3,5" and "3.5" both give 3.5;
	/// other text makes float.Parse throw. Any existing room is destroyed before a new one is built
	/// at the origin with a fixed 2.5 height.
	/// </summary>
	void View2_NextButtonClicked()
	{
		float width = float.Parse(View2_WidthInputField.text.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
		float depth = float.Parse(View2_DepthInputField.text.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
		Room.instance.DestroyRoom();
		Room.instance.CreateRoom(Vector3.zero, new Vector3(width, 2.5f, depth), newRoomName);
		CameraController.SetScroll();
		SwitchPanel(View2_Container, View3_Container);
		SetActiveStep(3);
	}

	/// <summary>
	/// Hides the save button again, because a new room is only created by Next on this step.
	/// </summary>
	void View2_BackButtonClicked()
	{
		SaveRoomButton.gameObject.SetActive(false);
		SwitchPanel(View2_Container, View0_Container);
		SetActiveStep(0);
	}

	/// <summary>
	/// Builds the wall colour from all three sliders, so moving one uses the current values of the
	/// other two; the saturation background shows the same hue and brightness at full saturation.
	/// </summary>
	void View3_WallsSliderChanged(float value)
	{
		float H, S, V;
		Color.RGBToHSV(Materials.Walls.color, out H, out S, out V);
		H = View3_WallsColorSlider.value;
		S = View3_WallsSaturationSlider.value;
		V = View3_WallsBrightnessSlider.value;

		Materials.Walls.color = Color.HSVToRGB(H,S,V);

		View3_WallsSaturationSliderBackground.color = Color.HSVToRGB(H, 1f, V);
	}

	/// <summary>
	/// Same as the walls handler, for the floor material and its saturation background.
	/// </summary>
	void View3_FloorSliderChanged(float value)
	{
		float H, S, V;
		Color.RGBToHSV(Materials.Floors.color, out H, out S, out V);
		H = View3_FloorColorSlider.value;
		S = View3_FloorSaturationSlider.value;
		V = View3_FloorBrightnessSlider.value;

		Materials.Floors.color = Color.HSVToRGB(H, S, V);

		View3_FloorSaturationSliderBackground.color = Color.HSVToRGB(H, 1f, V);
	}

	/// <summary>
	/// Step 4 uses the wall-creation tool as both current and default tool, a top-down camera, and
	/// shows the options panel.
	/// </summary>
	void View3_NextButtonClicked()
	{
		MouseTools.SetTool(new MouseToolCreateWalls());
		MouseTools.SetDefaultMouseTool(new MouseToolCreateWalls());

		CameraController.MoveToTopView();
		CameraController.SetScroll();

		Options_Container.gameObject.SetActive(true);
		SwitchPanel(View3_Container, View4_Container);
		SetActiveStep(4);
	}

	/// <summary>
	/// Going back from step 3 always returns to step 0, destroying the room and resetting the floor
	/// visualizer and tools, even when the room was loaded rather than created.
	/// </summary>
	void View3_BackButtonClicked()
	{
		FloorVisualizer.instance.ResetFloorVisualizer();
		Room.instance.DestroyRoom();
		MouseTools.SetTool(null);
		MouseTools.SetDefaultMouseTool(null);
		SaveRoomButton.gameObject.SetActive(false);
		SwitchPanel(View3_Container, View0_Container);
		SetActiveStep(0);
	}

	/// <summary>
	/// Leaving wall creation clears the active tool, makes floor-prop editing the default, checks
	/// for a door, switches to a free side camera and shows the layers panel.
	/// </summary>
	void View4_NextButtonClicked()
	{
		MouseTools.SetTool(null);
		MouseTools.SetDefaultMouseTool(new MouseToolEditingFloorProps());

		WallPropPlacedOrEdited();
		
		CameraController.MoveToSideView();
		CameraController.SetFree();

		// Buttons are built only while the container holds a single child, so they are created on
		// the first visit and kept afterwards; each one shows a rendered image of its template as
		// its RawImage texture.
		if(View5_ButtonContainer.childCount == 1)
		{
			var allProps = Props.GetPropTemplates();

			foreach (var prop in allProps)
			{
				if (prop.propType != PropType.Wall)
					continue;

				var instance = Instantiate(View5_ButtonPrefab);
				instance.gameObject.SetActive(true);
				instance.transform.SetParent(View5_ButtonContainer);

				(instance.targetGraphic as RawImage).texture = PropRenderer.RenderProp(prop);

				var tempProp = prop; // this is because of closures - they capture variable not their value
				instance.onClick.AddListener(() => { View5_PropButtonClicked(tempProp); });
			}
		}
		
		// Recomputes environment lighting after the room's contents and view have changed.
		DynamicGI.UpdateEnvironment();

		Layers_Container.gameObject.SetActive(true);

		SwitchPanel(View4_Container, View5_Container);
		SetActiveStep(5);
	}

	/// <summary>
	/// Undoes View3_NextButtonClicked's setup and hides the layers panel, returning to step 3 with
	/// the room kept.
	/// </summary>
	void View4_BackButtonClicked()
	{
		CameraController.MoveToSideView();
		CameraController.SetScroll();

		Options_Container.gameObject.SetActive(false);
		MouseTools.SetTool(null);
		MouseTools.SetDefaultMouseTool(null);

		Layers_Container.gameObject.SetActive(false);

		SwitchPanel(View4_Container, View3_Container);
		SetActiveStep(3);
	}
	
	void View4_ImportFromFileButtonClicked()
	{
		// Opens a single-file dialog filtered to dxf; an empty result shows a message instead.
		var paths = SFB.StandaloneFileBrowser.OpenFilePanel("Wybierz plik", "", "dxf", false);
		if (paths.Length > 0)
		{
			DxfImporter.DxfFile file = new DxfImporter.DxfFile();
			file.Parse(paths[0]);

			// Only lines and lightweight polylines become walls, all 2.5 high; other entity types
			// are skipped.
			foreach (var ent in file.entities)
			{
				if (ent is DxfImporter.DxfLine)
				{
					var line = ent as DxfImporter.DxfLine;
					Wall.CreateWall(ConvDxf(line.start), ConvDxf(line.end), 2.5f);
				}
				else if (ent is DxfImporter.DxfLwPolyline)
				{
					var lwpolyline = ent as DxfImporter.DxfLwPolyline;
					// A polyline with n vertices gives n - 1 walls, plus one closing wall between
					// first and last vertex when closed: 4 vertices give 3 walls, or 4 if closed.
					for (int i = 0; i < lwpolyline.vertices.Count - 1; i++)
					{
						Wall.CreateWall(ConvDxf(lwpolyline.vertices[i]), ConvDxf(lwpolyline.vertices[i + 1]), 2.5f);
					}

					if(lwpolyline.closed)
					{
						Wall.CreateWall(ConvDxf(lwpolyline.vertices[0]), ConvDxf(lwpolyline.vertices[lwpolyline.vertices.Count-1]), 2.5f);
					}
				}
			}
		} else
		{
			Popup.DisplayMessage("Nie wybrano pliku");
		}
	}

	/// <summary>
	/// Maps DXF x, y onto floor x, z and divides by 1000: (3000, 4500) becomes (3, 0, 4.5).
	/// </summary>
	Vector3 ConvDxf(Vector3 p)
	{
		return new Vector3(p.x, 0, p.y) / 1000f;
	}

	/// <summary>
	/// Asks for a width with "1,2" prefilled; parsing uses the current culture, and an unreadable
	/// entry shows an error instead of arming the placing tool.
	/// </summary>
	void View5_PropButtonClicked(PropTemplate template)
	{
		Popup.DisplayInputMessage("Podaj szerokość w metrach", (Popup.PopupButton btn, string str) =>
		{
			if (btn == Popup.PopupButton.Ok)
			{
				float width;
				if (float.TryParse(str, out width))
				{
					MouseTools.SetTool(new MouseToolPlacingWallProps(template, width));
				}
				else
				{
					Popup.DisplayMessage("Wpisano niepoprawną liczbę");
				}
			}
		}, Popup.PopupButton.Ok, "1,2");
	}

	/// <summary>
	/// Step 6 lists static templates except desks, which get their own list on step 7, built once
	/// by the same single-child rule as step 5. The no-argument PropPlacedOrRemoved then refreshes
	/// the room-wide desk, chair and surface events.
	/// </summary>
	void View5_NextButtonClicked()
	{
		MouseTools.SetTool(new MouseToolEditingFloorProps());

		if(View6_ButtonContainer.childCount == 1)
		{
			var allProps = Props.GetPropTemplates();

			foreach(var prop in allProps)
			{
				if (prop.propType != PropType.Static || prop.specialPropType == SpecialPropType.Desk)
					continue;

				var instance = Instantiate(View6_ButtonPrefab);
				instance.gameObject.SetActive(true);
				instance.transform.SetParent(View6_ButtonContainer, false);

				(instance.targetGraphic as RawImage).texture = PropRenderer.RenderProp(prop);

				var tempProp = prop; // this is because of closures - they capture variable not their value
				instance.onClick.AddListener(()=> { View6_PropButtonClicked(tempProp); });
			}

			LayoutRebuilder.ForceRebuildLayoutImmediate(View6_ButtonContainer);
		}

		PropPlacedOrRemoved();
		DynamicGI.UpdateEnvironment();
		
		SwitchPanel(View5_Container, View6_Container);
		SetActiveStep(6);
	}

	/// <summary>
	/// Restores the step 4 wall tools and top camera and clears the free space text that step 6
	/// fills.
	/// </summary>
	void View5_BackButtonClicked()
	{
		MouseTools.SetTool(new MouseToolCreateWalls());
		MouseTools.SetDefaultMouseTool(new MouseToolCreateWalls());

		CameraController.MoveToTopView();
		CameraController.SetScroll();
		View6_FreeSpaceText.text = "";
		SwitchPanel(View5_Container, View4_Container);
		SetActiveStep(4);
	}

	/// <summary>
	/// Places one prop, then falls back to floor-prop editing as the default tool.
	/// </summary>
	void View6_PropButtonClicked(PropTemplate template)
	{
		MouseTools.SetTool(new MouseToolPlacingFloorProps(template));
		MouseTools.SetDefaultMouseTool(new MouseToolEditingFloorProps());
	}

	/// <summary>
	/// Refreshes the surface count and builds desk buttons once, from templates whose special type
	/// is Desk.
	/// </summary>
	void View6_NextButtonClicked()
	{
		MouseTools.SetTool(new MouseToolEditingFloorProps());
		FloorSurfaceUpdated();
		if (View7_ButtonContainer.childCount == 1)
		{
			var allProps = Props.GetPropTemplates();

			foreach (var prop in allProps)
			{
				if (prop.specialPropType != SpecialPropType.Desk)
					continue;

				var instance = Instantiate(View7_ButtonPrefab);
				instance.gameObject.SetActive(true);
				instance.transform.SetParent(View7_ButtonContainer, false);

				(instance.targetGraphic as RawImage).texture = PropRenderer.RenderProp(prop);

				var tempProp = prop; // this is because of closures - they capture variable not their value
				instance.onClick.AddListener(() => { View7_PropButtonClicked(tempProp); });
			}

			LayoutRebuilder.ForceRebuildLayoutImmediate(View7_ButtonContainer);
		}

		DynamicGI.UpdateEnvironment();

		SwitchPanel(View6_Container, View7_Container);
		SetActiveStep(7);
	}

	void View6_BackButtonClicked()
	{
		MouseTools.SetTool(new MouseToolEditingFloorProps());

		SwitchPanel(View6_Container, View5_Container);
		SetActiveStep(5);
	}

	void View7_PropButtonClicked(PropTemplate template)
	{
		MouseTools.SetTool(new MouseToolPlacingFloorProps(template));
	}

	/// <summary>
	/// Step 7 cannot be left while any problem has severity Error or higher; the first such message
	/// is shown for 5 seconds and the panel stays.
	/// </summary>
	void View7_NextButtonClicked()
	{
		//Cannot go further if there are obvious problems
		foreach (var problem in DisabilityProblems.instance.GetCurrentProblems())
		{
			if(problem.severity >= DisabilityProblemSeverity.Error)
			{
				Toast2D.DisplayMessage(problem.message, 5f);
				return;
			}
		}

		// Step 8 lists only dynamic templates, built once like the other lists.
		if (View8_ButtonContainer.childCount == 1)
		{
			var allProps = Props.GetPropTemplates();

			foreach (var prop in allProps)
			{
				if (prop.propType != PropType.Dynamic)
					continue;

				var instance = Instantiate(View8_ButtonPrefab);
				instance.gameObject.SetActive(true);
				instance.transform.SetParent(View8_ButtonContainer, false);

				(instance.targetGraphic as RawImage).texture = PropRenderer.RenderProp(prop);

				var tempProp = prop; // this is because of closures - they capture variable not their value
				instance.onClick.AddListener(() => { View8_PropButtonClicked(tempProp); });
			}

			LayoutRebuilder.ForceRebuildLayoutImmediate(View8_ButtonContainer);
		}

		SwitchPanel(View7_Container, View8_Container);
		SetActiveStep(8);
	}

	void View7_BackButtonClicked()
	{
		MouseTools.SetTool(new MouseToolEditingFloorProps());

		SwitchPanel(View7_Container, View6_Container);
		SetActiveStep(6);
	}

	void View8_PropButtonClicked(PropTemplate template)
	{
		MouseTools.SetTool(new MouseToolPlacingFloorProps(template));
	}

	/// <summary>
	/// When XRSettings.enabled is false the interaction step is not entered: a Yes/No popup is
	/// shown, and Yes opens downloadSteamvrUrl and then shows afterInstallingMessage.
	/// </summary>
	void View8_NextButtonClicked()
	{
		
		if (!XRSettings.enabled)
		{
			Popup.DisplayMessage(
				noHeadsetDetectedMessage,
				(Popup.PopupButton btn) =>
				{
					if (btn == Popup.PopupButton.Yes)
					{
						Application.OpenURL(downloadSteamvrUrl);
						Popup.DisplayMessage(afterInstallingMessage);
					}
				},
				Popup.PopupButton.Yes | Popup.PopupButton.No);

			return;
		}

		// Entering step 9 hides every editing aid, the desktop camera and the right pane directly
		// rather than through SwitchPanel.
		MouseTools.SetTool(null);
		MouseTools.SetDefaultMouseTool(null);

		View6_FreeSpaceText.gameObject.SetActive(false);
		Options_Container.gameObject.SetActive(false);
		Layers_Container.gameObject.SetActive(false);
		SquareGrid.Hide();
		Ruler.HideAll();

		View9_Container.gameObject.SetActive(true);
		View8_Container.gameObject.SetActive(false);
		RightPaneContainer.gameObject.SetActive(false);
		View9_InteractionContainer.SetActive(true);
		CameraController.instance.cam.gameObject.SetActive(false);
		SaveRoomButton.gameObject.SetActive(false);

		// Transforms are saved before props become dynamic, so View9_BackButtonClicked can restore
		// them after interaction has moved things.
		Props.SavePropTransforms();
		Props.MakeAllDynamic();
	}

	void View8_BackButtonClicked()
	{
		MouseTools.SetTool(new MouseToolEditingFloorProps());

		SwitchPanel(View8_Container, View7_Container);
		SetActiveStep(7);
	}

	/// <summary>
	/// Undoes View8_NextButtonClicked: shows the camera and editing UI again, makes props static,
	/// then restores the saved transforms and reopens step 8's panel. The grid and rulers are shown
	/// whatever the option toggles say.
	/// </summary>
	void View9_BackButtonClicked()
	{
		CameraController.instance.cam.gameObject.SetActive(true);

		View9_InteractionContainer.SetActive(false);
		SaveRoomButton.gameObject.SetActive(true);
		View6_FreeSpaceText.gameObject.SetActive(true);
		Options_Container.gameObject.SetActive(true);
		Layers_Container.gameObject.SetActive(true);
		SquareGrid.Show();
		Ruler.ShowAll();

		Props.MakeAllStatic();
		Props.LoadPropTransforms();

		MouseTools.SetTool(new MouseToolEditingFloorProps());
		MouseTools.SetDefaultMouseTool(new MouseToolEditingFloorProps());

		View9_Container.gameObject.SetActive(false);
		View8_Container.gameObject.SetActive(true);
		RightPaneContainer.gameObject.SetActive(true);
	}
}
