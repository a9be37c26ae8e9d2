// The editor scene as the scene file would hold it, built in code: the UI that Views and the other panels use, the
// singletons, the assets (prop templates with blank cube placeholders, problems, materials) and the Player rig.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build replaces the current scene and creates each object with the references the editor's
/// components read. Private serialized fields are filled through Set by reflection.
/// </summary>
public static class EditorScene
{
	/// <summary>
	/// These are step titles, in order, for View0_Name to View9_Name. BuildViews needs a string
	/// field in Views for each index.
	/// </summary>
	static readonly string[] stepNames =
	{
		"Wybierz pomieszczenie", "Wczytaj pomieszczenie", "Wymiary pomieszczenia", "Kolory ścian i podłogi", "Ściany",
		"Drzwi i okna", "Meble", "Biurka", "Pozostałe przedmioty", "Interakcja"
	};

	public static GameObject New(string name, Transform parent = null, bool ui = false)
	{
		// With ui true, the object gets a RectTransform from the start. SetParent with false keeps
		// the local values, so the new object sits at its parent's origin.
		var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>Sets a serialized field, private ones included, as the scene file would.</summary>
	public static void Set(object target, string field, object value)
	{
		var type = target.GetType();
		FieldInfo info = null;
		// The loop walks up through base types, because GetField with NonPublic does not return
		// private fields declared on a base class. If no type has the field, info stays null and
		// SetValue throws.
		for (; info == null && type != null; type = type.BaseType)
			info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		info.SetValue(target, value);
	}

	static Text Text(string name, Transform parent, string text = "")
	{
		var t = New(name, parent, true).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>A UI control named after the field it fills; a button's graphic is a RawImage when asked for.</summary>
	static Component Control(System.Type type, string name, Transform parent, bool rawImage = false)
	{
		var go = New(name, parent, true);
		// A RectTransform or GameObject field gets a bare UI object; the caller takes its
		// gameObject when it needs one.
		if (type == typeof(RectTransform) || type == typeof(GameObject))
			return go.transform;
		if (type == typeof(Button) || type == typeof(Toggle))
		{
			// The graphic is a RawImage when asked for, otherwise an Image, and it becomes the
			// selectable's target graphic. A toggle also gets a text child named NAME_Label.
			Graphic graphic = rawImage ? go.AddComponent<RawImage>() : (Graphic)go.AddComponent<Image>();
			var selectable = (Selectable)go.AddComponent(type);
			selectable.targetGraphic = graphic;
			if (type == typeof(Toggle))
				Text(name + "_Label", go.transform);
			return selectable;
		}
		return go.AddComponent(type);
	}

	/// <summary>
	/// Fills every UI field of Views: Group_Field lies in Group_Container, a ...Prefab lies inactive in its ...Container,
	/// and the step containers View0 to View8 lie in the right pane.
	/// </summary>
	static void BuildViews(Views views, Transform canvas)
	{
		// Only public instance fields that hold a component or a GameObject become controls.
		// Strings such as the step names and messages are set after the loop.
		var fields = typeof(Views).GetFields(BindingFlags.Instance | BindingFlags.Public)
			.Where(f => typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(GameObject)).ToList();
		var made = new Dictionary<string, Component>();
		// Make is recursive and memoised by field name, so each control is built once. A field
		// whose container comes later in field order builds that container first.
		Component Make(FieldInfo f)
		{
			if (made.TryGetValue(f.Name, out var c))
				return c;
			// The group is the text before the first underscore: "View3_Container" gives "View3",
			// and "SaveRoomButton" gives "".
			string group = f.Name.Contains('_') ? f.Name.Substring(0, f.Name.IndexOf('_')) : "";
			// A ...Prefab goes into the field named with Container in place of Prefab, for example
			// "X_ItemPrefab" into "X_ItemContainer". View0_Container to View8_Container go into
			// RightPaneContainer. Other containers and fields without a group go onto the canvas,
			// and the rest go into their group's container. For example,
			// "Options_ShowRulersToggle" goes into "Options_Container".
			string parentName = f.Name.EndsWith("Prefab") ? f.Name.Replace("Prefab", "Container")
				: f.Name.EndsWith("_Container") && group.StartsWith("View") && group != "View9" ? "RightPaneContainer"
				: f.Name.EndsWith("_Container") || group == "" ? null : group + "_Container";
			if (f.Name == "View6_FreeSpaceText")
				parentName = "RightPaneContainer";
			// If no field has the parent's name, the control lies directly on the canvas.
			var parentField = parentName == null ? null : fields.FirstOrDefault(p => p.Name == parentName);
			var parent = parentField == null ? canvas : Make(parentField).transform;
			bool raw = f.Name.StartsWith("View") && f.Name.EndsWith("_ButtonPrefab");
			c = Control(f.FieldType, f.Name, parent, raw);
			made[f.Name] = c;
			f.SetValue(views, f.FieldType == typeof(GameObject) ? (object)c.gameObject : c);
			// && binds tighter than ||, so every prefab starts hidden. Containers also start
			// hidden, except View0_Container, RightPaneContainer and the Options and Layers
			// containers.
			if (f.Name.EndsWith("Prefab") || f.Name.EndsWith("_Container") && f.Name != "View0_Container" && f.Name != "RightPaneContainer"
				&& !f.Name.StartsWith("Options") && !f.Name.StartsWith("Layers"))
				c.gameObject.SetActive(false);
			return c;
		}
		foreach (var f in fields)
			Make(f);
		// Each step title goes into the string field View{i}_Name with the same index.
		for (int i = 0; i < stepNames.Length; i++)
			typeof(Views).GetField("View" + i + "_Name").SetValue(views, stepNames[i]);
		views.readmeMessage = "Edytor prowadzi krok po kroku przez budowę pomieszczenia: wymiary, kolory, ściany, drzwi i okna, meble i biurka. "
			+ "Na bieżąco sprawdza, czy pomieszczenie jest dostępne dla osób z niepełnosprawnościami, i wypisuje znalezione problemy.";
		views.noHeadsetDetectedMessage = "Nie wykryto gogli VR. Czy chcesz pobrać SteamVR?";
		views.afterInstallingMessage = "Po zainstalowaniu SteamVR podłącz gogle i uruchom edytor ponownie.";
		views.downloadSteamvrUrl = "https://store.steampowered.com/app/250820/SteamVR/";
		views.DeskEditor_Disability.options = new[] { "Brak lub inna", "Ruchowa", "Wzrokowa", "Słuchowa", "Intelektualna" }
			.Select(o => new Dropdown.OptionData(o)).ToList();
		// The chained assignment switches on all three layer toggles.
		views.Layers_ObstructionsToggle.isOn = views.Layers_OccupiedToggle.isOn = views.Layers_PathToggle.isOn = true;
		views.Options_ShowRulersToggle.isOn = true;
		views.SaveRoomButton.gameObject.SetActive(false);
	}

	static T Add<T>(string name, Transform parent = null, bool ui = false) where T : Component
	{
		return New(name, parent, ui).AddComponent<T>();
	}

	static Button Button(string name, Transform parent)
	{
		return (Button)Control(typeof(Button), name, parent);
	}

	static Material Material(string name, Color color)
	{
		return new Material(Shader.Find("Standard")) { name = name, color = color };
	}

	/// <summary>A prop's prefab: blank cube art of the template's size standing on its origin, and its clearance areas.</summary>
	static PropTemplate Template(Transform templates, string id, PropType type, SpecialPropType special, Vector3 size,
		float fromFloor = 0, float areaDepth = 0, string areaMessage = "")
	{
		// The prefab is the template's root; blank cube art is its child.
		var prefab = New(id, templates);
		var art = GameObject.CreatePrimitive(PrimitiveType.Cube);
		art.name = id + "_Art";
		art.transform.SetParent(prefab.transform, false);
		// The cube is raised by half its height so that its bottom rests on the prefab's origin.
		// The 2.1 m door has its art centre at y 1.05.
		art.transform.localPosition = new Vector3(0, size.y / 2, 0);
		art.transform.localScale = size;
		// Only props with a clearance depth get an area: a 10 cm-thick box of the prop's width in
		// front of it along +Z. For the desk (depth 0.6, area depth 0.8), the centre is at z =
		// (0.6 + 0.8) / 2 + 0.01 = 0.71. The area therefore spans 0.31 to 1.11, 1 cm clear of the
		// front face at 0.3.
		if (areaDepth > 0)
		{
			var area = Add<PropArea>(id + "_Area", prefab.transform);
			area.size = new Vector3(size.x, 0.1f, areaDepth);
			area.type = PropAreaType.Occupied;
			area.message = areaMessage;
			area.transform.localPosition = new Vector3(0, 0.06f, (size.z + areaDepth) / 2 + 0.01f);
			// The area uses the Ignore Raycast layer and a trigger collider, so raycasts skip it
			// and bodies pass through it.
			area.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
			var box = area.gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = area.size;
		}
		prefab.AddComponent<Prop>();
		// The prefab object stays inactive and only serves as the template.
		prefab.SetActive(false);
		// The template exists only in memory, and its id serves as both its name and its unique
		// identifier.
		var template = ScriptableObject.CreateInstance<PropTemplate>();
		template.name = id;
		template.uniqueIdentifier = id;
		template.prefab = prefab;
		template.propType = type;
		template.specialPropType = special;
		template.dimensions = size;
		template.distanceFromFloor = fromFloor;
		return template;
	}

	static DisabilityProblem Problem(DisabilityProblemEvent e, DisabilityProblemSeverity severity, string message)
	{
		var problem = ScriptableObject.CreateInstance<DisabilityProblem>();
		// The event's name becomes the problem's identifier, and every problem applies to all
		// disabilities.
		problem.uniqueIdentifier = e.ToString();
		problem.displayEvent = e;
		problem.severity = severity;
		problem.disabilities = Disability.All;
		problem.message = message;
		return problem;
	}

	/// <summary>
	/// Views are filled last, once the other panels exist. The Player rig then goes under
	/// View9_InteractionContainer, which BuildViews creates. One frame runs at the end.
	/// </summary>
	public static void Build()
	{
		Program.NewScene();
		var camera = Add<Camera>("Main Camera");
		camera.tag = "MainCamera";
		// The camera sits 8 m up and 6 m back, tilted 50° down toward the origin.
		camera.transform.position = new Vector3(0, 8, -6);
		camera.transform.rotation = Quaternion.Euler(50, 0, 0);

		var materials = Add<Materials>("Materials");
		Set(materials, "accent", Material("Accent", new Color(1f, 0.6f, 0.1f)));
		Set(materials, "walls", Material("Walls", new Color(0.9f, 0.9f, 0.85f)));
		Set(materials, "floors", Material("Floors", new Color(0.55f, 0.4f, 0.3f)));
		Set(materials, "rulers", Material("Rulers", Color.yellow));

		var canvas = New("Canvas", null, true).transform;
		var bar = Add<StepProgressBar>("StepProgressBar", canvas, true);
		bar.inactive = Color.gray;
		bar.active = new Color(1f, 0.6f, 0.1f);
		// Step indicators are built from this child, which carries an image and a number text.
		bar.prefab = (RectTransform)New("StepPrefab", bar.transform, true).transform;
		Add<Image>("StepImage", bar.prefab);
		Text("StepNumber", bar.prefab);

		var problems = Add<DisabilityProblems>("DisabilityProblems");
		problems.problems = new List<DisabilityProblem>
		{
			Problem(DisabilityProblemEvent.NotEnoughSurface, DisabilityProblemSeverity.Warning, "Za mało wolnej przestrzeni: na każdą osobę przy biurku potrzeba 2 m2."),
			Problem(DisabilityProblemEvent.NoDeskFound, DisabilityProblemSeverity.Warning, "W pomieszczeniu nie ma biurka."),
			Problem(DisabilityProblemEvent.ProperChair, DisabilityProblemSeverity.Information, "Krzesło powinno mieć regulowaną wysokość i podłokietniki."),
			Problem(DisabilityProblemEvent.PointDeskAtDoor, DisabilityProblemSeverity.Warning, "Biurko powinno stać tak, by siedząca przy nim osoba widziała drzwi."),
			Problem(DisabilityProblemEvent.DeskLamp, DisabilityProblemSeverity.Information, "Stanowisko przy biurku powinno być dobrze oświetlone."),
			Problem(DisabilityProblemEvent.NoDoorFound, DisabilityProblemSeverity.Error, "W pomieszczeniu nie ma drzwi."),
			Problem(DisabilityProblemEvent.ProperDoor, DisabilityProblemSeverity.Error, "Drzwi są za wąskie: potrzeba co najmniej 0,90 m."),
			Problem(DisabilityProblemEvent.PathToDeskNotFound, DisabilityProblemSeverity.Error, "Brak przejazdu wózkiem od drzwi do biurka."),
		};
		// The hints list starts empty.
		Add<DisabilityHintsManager>("DisabilityHintsManager").hints = new List<DisabilityHintTemplate>();

		var popup = New("Popup", canvas, true).AddComponent<Popup>();
		popup.Popup_Container = (RectTransform)New("Popup_Container", popup.transform, true).transform;
		popup.Popup_MessageText = Text("Popup_MessageText", popup.Popup_Container);
		popup.Popup_InputField = Add<InputField>("Popup_InputField", popup.Popup_Container, true);
		popup.Popup_OkButton = Button("Popup_OkButton", popup.Popup_Container);
		popup.Popup_YesButton = Button("Popup_YesButton", popup.Popup_Container);
		popup.Popup_NoButton = Button("Popup_NoButton", popup.Popup_Container);
		popup.Popup_CancelButton = Button("Popup_CancelButton", popup.Popup_Container);
		// The popup's container starts hidden.
		popup.Popup_Container.gameObject.SetActive(false);

		var fade = Add<ScreenFade>("ScreenFade", canvas, true);
		fade.image = fade.gameObject.AddComponent<Image>();
		// The fade image starts fully transparent, with alpha 0.
		fade.image.color = new Color(0, 0, 0, 0);

		var toastObject = New("Toast", canvas, true);
		// AddComponent on an inactive object delays Awake until the object is activated, so the
		// toast's private fields are set before it first runs.
		toastObject.SetActive(false);
		var toast = toastObject.AddComponent<Toast>();
		var toastContainer = New("Toast_Container", toastObject.transform, true).transform;
		Set(toast, "container", toastContainer);
		Set(toast, "text", Text("Toast_Text", toastContainer));
		Set(toast, "toolTipImage", Add<RawImage>("Toast_ToolTipImage", toastObject.transform, true));
		// The toast's container starts hidden, while the Toast component itself becomes active.
		toastContainer.gameObject.SetActive(false);
		toastObject.SetActive(true);

		var toast2D = Add<Toast2D>("Toast2D", canvas, true);
		toast2D.messagePrefab = Text("Toast2D_MessagePrefab", toast2D.transform);
		// The message prefab is hidden.
		toast2D.messagePrefab.gameObject.SetActive(false);

		var room = Add<Room>("Room");
		var templates = New("PropTemplates").transform;
		var props = Add<Props>("Props");
		// The window sits 0.9 m above the floor. Only the wardrobe and the desk get clearance
		// areas, each 0.8 m deep.
		props.propTemplates = new List<PropTemplate>
		{
			Template(templates, "door", PropType.Wall, SpecialPropType.Door, new Vector3(1f, 2.1f, 0.1f)),
			Template(templates, "window", PropType.Wall, SpecialPropType.None, new Vector3(1f, 1.2f, 0.1f), 0.9f),
			Template(templates, "wardrobe", PropType.Static, SpecialPropType.None, new Vector3(1f, 2f, 0.6f), 0, 0.8f, "Przed szafą musi zostać wolne miejsce."),
			Template(templates, "chair", PropType.Static, SpecialPropType.Chair, new Vector3(0.5f, 0.9f, 0.5f)),
			Template(templates, "lamp", PropType.Static, SpecialPropType.Lamp, new Vector3(0.3f, 0.5f, 0.3f)),
			Template(templates, "computer", PropType.Static, SpecialPropType.Computer, new Vector3(0.5f, 0.4f, 0.2f)),
			Template(templates, "desk", PropType.Static, SpecialPropType.Desk, new Vector3(1.2f, 0.75f, 0.6f), 0, 0.8f, "Miejsce przy biurku musi zostać wolne."),
			Template(templates, "box", PropType.Dynamic, SpecialPropType.None, new Vector3(0.3f, 0.3f, 0.3f)),
		};

		var floorPlane = GameObject.CreatePrimitive(PrimitiveType.Quad);
		floorPlane.name = "FloorVisualizerPlane";
		// The floor quad has its collider removed, so it takes no part in physics or raycasts.
		Object.DestroyImmediate(floorPlane.GetComponent<Collider>());
		var floor = Add<FloorVisualizer>("FloorVisualizer");
		floor.floorRenderer = floorPlane.GetComponent<Renderer>();
		floorPlane.transform.SetParent(floor.transform, false);
		Add<PropPathUpdater>("PropPathUpdater");
		Add<MouseTools>("MouseTools");
		Add<CameraController>("CameraController").cam = camera;
		var grid = Add<SquareGrid>("SquareGrid");
		grid.lines = grid.gameObject.AddComponent<LineRenderer>();
		// The grid's line renderer starts disabled.
		grid.lines.enabled = false;

		var background = Add<BackgroundImage>("BackgroundImage", canvas, true);
		background.openWindow = Button("BackgroundImage_OpenButton", background.transform);
		background.window = (RectTransform)New("BackgroundImage_Window", background.transform, true).transform;
		background.selectImage = Button("BackgroundImage_SelectButton", background.window);
		background.applyChanges = Button("BackgroundImage_ApplyButton", background.window);
		background.scale = Add<InputField>("BackgroundImage_Scale", background.window, true);
		// The scale field starts at "1".
		background.scale.text = "1";
		background.window.gameObject.SetActive(false);
		var quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
		quad.name = "BackgroundImage_Quad";
		Object.DestroyImmediate(quad.GetComponent<Collider>());
		// Lying face up just above the floor, under the floor grid: the image's height runs along Z.
		quad.transform.SetPositionAndRotation(new Vector3(0, 0.002f, 0), Quaternion.Euler(90, 0, 0));
		background.targetRenderer = quad.GetComponent<Renderer>();
		background.targetRenderer.sharedMaterial = Material("Background", Color.white);
		// The background quad stays hidden.
		background.targetRenderer.enabled = false;

		var stats = Add<Stats>("Stats", canvas, true);
		stats.leftText = Text("Stats_LeftText", stats.transform);
		stats.rightText = Text("Stats_RightText", stats.transform);
		stats.graph = Add<RawImage>("Stats_Graph", stats.transform, true);
		Add<Hacky>("Hacky");
		Add<Screenshoter>("Screenshoter");
		var openImage = Button("CanvasSampleOpenFileImage", canvas);
		openImage.gameObject.AddComponent<CanvasSampleOpenFileImage>().output = Add<RawImage>("CanvasSampleOpenFileImage_Output", canvas, true);
		var openText = Button("CanvasSampleOpenFileText", canvas);
		openText.gameObject.AddComponent<CanvasSampleOpenFileText>().output = Text("CanvasSampleOpenFileText_Output", canvas);

		var views = New("Views").AddComponent<Views>();
		BuildViews(views, canvas);
		PlayerRig.Build(views.View9_InteractionContainer.transform);
		// One frame lets the new objects start.
		Host.Frame();
	}
}
