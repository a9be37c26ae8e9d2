/*
 * Each frame copies the world position and rotation of Player.Instance's head and both hands onto
 * the assigned transforms, skipping any that are unassigned.
 */
using UnityEngine;

namespace BELVONO.Input
{
public class MirrorPlayer : MonoBehaviour
{
	public Transform hmd;
	public Transform leftHand;
	public Transform rightHand;

	private void Update()
	{
		// Unity's object truth test is false for unassigned or destroyed transforms.
		if (hmd)
		{
			hmd.transform.position		= Player.Instance.Hmd.transform.position;
			hmd.transform.rotation	= Player.Instance.Hmd.transform.rotation;
		}

		if (leftHand)
		{
			leftHand.transform.position		= Player.Instance.LeftHand.transform.position;
			leftHand.transform.rotation	= Player.Instance.LeftHand.transform.rotation;
		}

		if (rightHand)
		{
			rightHand.transform.position	= Player.Instance.RightHand.transform.position;
			rightHand.transform.rotation	= Player.Instance.RightHand.transform.rotation;
		}
	}
}
}
