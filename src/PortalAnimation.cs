/*
 * Spins the icon around z at 180 degrees a second, clockwise or counter-clockwise by isReverse.
 */
using UnityEngine;

public class PortalAnimation : MonoBehaviour 
{
	public bool isReverse;
	public Transform icon;

	private void Update() 
	{
		icon.Rotate ((isReverse ? Vector3.back : Vector3.forward) * 180f * Time.deltaTime);
	}
}
