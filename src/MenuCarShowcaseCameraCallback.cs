/*
 * Gives the camera object an AnimationFinished method that does nothing, as a receiver for
 * messages of that name.
 */
using UnityEngine;

public class MenuCarShowcaseCameraCallback : MonoBehaviour
{
	private void AnimationFinished()
	{
	}
}
