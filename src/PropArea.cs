/*
 * Marks a box region of a prop, with a size, a type and a message, which the floor placing tool
 * tests for obstruction; it is drawn as a red gizmo in the editor.
 */
using UnityEngine;

public class PropArea : MonoBehaviour
{
	public string message = "";
	public PropAreaType type;
	public Vector3 size;

	public void OnDrawGizmos()
	{
		Gizmos.color = new Color(1, 0.1f, 0.1f, 0.7f);
		Gizmos.DrawCube(transform.position, size);
	}
}
