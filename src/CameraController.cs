using UnityEngine;

/// <summary>
/// Places the editor camera over the room, and zooms it with the scroll wheel while scrolling is
/// on (SetFree leaves the wheel to the mouse tools).
/// </summary>
public class CameraController : Singleton<CameraController>
{
	public Camera cam;
	public float zoomSpeed = 1f;

	bool scroll;

	public static void SetScroll()
	{
		instance.scroll = true;
	}

	public static void SetFree()
	{
		instance.scroll = false;
	}

	/// <summary>
	/// Straight down over the room's centre.
	/// </summary>
	public static void MoveToTopView()
	{
		instance.LookAtRoom(90f);
	}

	/// <summary>
	/// From the front (-Z) side, looking down at 45 degrees.
	/// </summary>
	public static void MoveToSideView()
	{
		instance.LookAtRoom(45f);
	}

	/// <summary>
	/// Aims at the floor's centre from the distance at which the room's width and depth fit the
	/// field of view with a 10% margin, raised by the wall height so the wall tops fit too.
	/// </summary>
	void LookAtRoom(float pitch)
	{
		Vector3 size = Room.instance.dimensions;
		float tan = Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float aspect = (float)Screen.width / Screen.height;
		float distance = 1.1f * Mathf.Max(size.z, size.x / aspect) / 2f / tan + size.y;

		cam.transform.rotation = Quaternion.Euler(pitch, 0f, 0f);
		cam.transform.position = new Vector3(size.x / 2f, 0f, size.z / 2f) - cam.transform.forward * distance;
	}

	void Update()
	{
		if (scroll && Input.mouseScrollDelta.y != 0)
		{
			cam.transform.position += cam.transform.forward * Input.mouseScrollDelta.y * zoomSpeed;
		}
	}
}
