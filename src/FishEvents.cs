/*
 * Relays moments of the fish animation to the MiniGame1 component on the parent, and moves the
 * fishing line's bait between the fish's mouth and the splash object. On enable, the first child's
 * sprite is made fully opaque and its Animator is turned off.
 */
using System;
using UnityEngine;

public class FishEvents : MonoBehaviour
{
	public LineBehaviour line;

	private void OnEnable()
	{
		Color color = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
		color.a = 1f;
		transform.GetChild(0).GetComponent<Animator>().enabled = false;
		transform.GetChild(0).GetComponent<SpriteRenderer>().color = color;
	}

	private void JumpStarted()
	{
		transform.parent.GetComponent<MiniGame1>().JumpStarted();
	}

	private void DissapearArrow()
	{
		transform.parent.GetComponent<MiniGame1>().DissappearArrow();
	}

	private void JumpEnded()
	{
		transform.parent.GetComponent<MiniGame1>().JumpEnded();
	}

	private void LineToMouth()
	{
		// Scans the children of child 3's first child in order. The bait attaches to the first
		// child whose name contains "Mouth" or equals "extraPart0". If neither is found, the bait
		// is left unchanged.
		for (int i = 0; i < transform.GetChild(3).GetChild(0).childCount; i++)
		{
			if (transform.GetChild(3).GetChild(0).GetChild(i).name.Contains("Mouth"))
			{
				line.bait = transform.GetChild(3).GetChild(0).GetChild(i);
				break;
			}
			if (transform.GetChild(3).GetChild(0).GetChild(i).name == "extraPart0")
			{
				line.bait = transform.GetChild(3).GetChild(0).GetChild(i);
				break;
			}
		}
	}

	private void LineToSplash()
	{
		line.bait = transform.GetChild(2);
	}
}
