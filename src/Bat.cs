/*
 * Holds one bat object with its animation wait time and started flag.
 */
using UnityEngine;

struct Bat
{
	public GameObject bat;
	public float waitForAnimTime;
	public bool animStarted;
}
