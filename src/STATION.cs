/*
 * Lists four station kinds: three colors and a circle.
 */
using UnityEngine;

[System.Serializable]
public enum STATION {
	GREEN,
	RED,
	PURPLE,
	CIRCLE
}
