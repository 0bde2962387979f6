/*
 * Spins each transform about z every frame by the matching speeds entry per second.
 */
using UnityEngine;

public class LoadingSpinner : MonoBehaviour
{
	public Transform[] spinners;
	public float[] speeds;

	void Update()
	{
		for (int i = 0; i < spinners.Length; i++)
		{
			spinners[i].Rotate(0f, 0f, speeds[i] * Time.deltaTime);
		}
	}
}
