/*
 * Starts WaveMovement at normalized time waveNumber × 0.25, offsetting each wave.
 */
using UnityEngine;

public class WaveController : MonoBehaviour
{
	public int waveNumber;

	private void OnEnable()
	{
		GetComponent<Animator>().Play("WaveMovement", 0, waveNumber * 0.25f);
	}
}
