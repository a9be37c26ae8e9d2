using UnityEngine;

/// <summary>
/// A measuring line drawn with a LineRenderer. Rulers have no colliders, so rays pass through them.
/// All rulers live under one root object, which ShowAll and HideAll switch, so new rulers follow.
/// </summary>
public class Ruler : MonoBehaviour
{
	static GameObject root;

	public float distance;
	LineRenderer line;

	static GameObject Root
	{
		get
		{
			if(root == null) root = new GameObject("Rulers");
			return root;
		}
	}

	public static Ruler CreateRuler()
	{
		var go = new GameObject("Ruler");
		go.transform.SetParent(Root.transform, false);
		var ruler = go.AddComponent<Ruler>();
		ruler.line = go.AddComponent<LineRenderer>();
		ruler.line.sharedMaterial = Materials.Rulers;
		ruler.line.widthMultiplier = 0.02f;
		ruler.line.positionCount = 2;
		ruler.line.enabled = false;
		return ruler;
	}

	public static void ShowAll()
	{
		Root.SetActive(true);
	}

	public static void HideAll()
	{
		Root.SetActive(false);
	}

	public void Destroy()
	{
		Destroy(gameObject);
	}

	public void SetPoints(Vector3 a, Vector3 b)
	{
		line.SetPosition(0, a);
		line.SetPosition(1, b);
		line.enabled = true;
		distance = Vector3.Distance(a, b);
	}

	/// <summary>
	/// Measures from origin along direction to the first solid surface; hidden when nothing is hit.
	/// </summary>
	public void LaserRuler(Vector3 origin, Vector3 direction)
	{
		RaycastHit hit;
		if(Physics.Raycast(origin, direction, out hit, 100f, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
		{
			SetPoints(origin, hit.point);
		}
		else
		{
			line.enabled = false;
		}
	}
}
