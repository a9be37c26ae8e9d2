// The editor scene as the scene file would hold it, built in code: the UI that Views and the other panels use, the
// singletons, the assets (prop templates with blank cube placeholders, problems, materials) and the Player rig.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class EditorScene
{
	static readonly string[] stepNames =
	{
		"Wybierz pomieszczenie", "Wczytaj pomieszczenie", "Wymiary pomieszczenia", "Kolory ścian i podłogi", "Ściany",
		"Drzwi i okna", "Meble", "Biurka", "Pozostałe przedmioty", "Interakcja"
	};

	public static GameObject New(string name, Transform parent = null, bool ui = false)
	{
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
		if (type == typeof(RectTransform))
			return go.transform;
		if (type == typeof(GameObject))
			return go.transform;
		if (type == typeof(Button) || type == typeof(Toggle))
		{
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
		var fields = typeof(Views).GetFields(BindingFlags.Instance | BindingFlags.Public)
			.Where(f => typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(GameObject)).ToList();
		var made = new Dictionary<string, Component>();
		Component Make(FieldInfo f)
		{
			if (made.TryGetValue(f.Name, out var c))
				return c;
			string group = f.Name.Contains('_') ? f.Name.Substring(0, f.Name.IndexOf('_')) : "";
			string parentName = f.Name.EndsWith("Prefab") ? f.Name.Replace("Prefab", "Container").Replace("_TextContainer", "_TextContainer")
				: f.Name.EndsWith("_Container") && group.StartsWith("View") && group != "View9" ? "RightPaneContainer"
				: f.Name.EndsWith("_Container") || group == "" ? null : group + "_Container";
			if (f.Name == "Problems_TextPrefab")
				parentName = "Problems_TextContainer";
			var parentField = parentName == null ? null : fields.FirstOrDefault(p => p.Name == parentName);
			var parent = parentField == null ? canvas : Make(parentField).transform;
			bool raw = f.Name.StartsWith("View") && f.Name.EndsWith("_ButtonPrefab");
			c = Control(f.FieldType, f.Name, parent, raw);
			if (f.Name == "View1_TogglePrefab")
				Text("View1_ToggleLabel", c.transform);
			made[f.Name] = c;
			f.SetValue(views, f.FieldType == typeof(GameObject) ? (object)c.gameObject : c);
			if (f.Name.EndsWith("Prefab") || f.Name.EndsWith("_Container") && f.Name != "View0_Container" && f.Name != "RightPaneContainer"
				&& !f.Name.StartsWith("Options") && !f.Name.StartsWith("Layers"))
				c.gameObject.SetActive(false);
			return c;
		}
		foreach (var f in fields)
			Make(f);
		for (int i = 0; i < stepNames.Length; i++)
			typeof(Views).GetField("View" + i + "_Name").SetValue(views, stepNames[i]);
		views.readmeMessage = "Edytor prowadzi krok po kroku przez budowę pomieszczenia: wymiary, kolory, ściany, drzwi i okna, meble i biurka. "
			+ "Na bieżąco sprawdza, czy pomieszczenie jest dostępne dla osób z niepełnosprawnościami, i wypisuje znalezione problemy.";
		views.noHeadsetDetectedMessage = "Nie wykryto gogli VR. Czy chcesz pobrać SteamVR?";
		views.afterInstallingMessage = "Po zainstalowaniu SteamVR podłącz gogle i uruchom edytor ponownie.";
		views.downloadSteamvrUrl = "https://store.steampowered.com/app/250820/SteamVR/";
		views.DeskEditor_Disability.options = new[] { "Brak lub inna", "Ruchowa", "Wzrokowa", "Słuchowa", "Intelektualna" }
			.Select(o => new Dropdown.OptionData(o)).ToList();
		views.Layers_ObstructionsToggle.isOn = views.Layers_OccupiedToggle.isOn = views.Layers_PathToggle.isOn = true;
		views.Options_ShowRulersToggle.isOn = true;
	}

	public static void Build()
	{
		Program.NewScene();
		var canvas = New("Canvas", null, true).transform;
		BuildViews(New("Views").AddComponent<Views>(), canvas);
	}
}
