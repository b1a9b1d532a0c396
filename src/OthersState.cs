/*
 * Enumerates three OthersState values, Idle, RunAway and Chase, numbered 0 to 2.
 */
using UnityEngine;

public enum OthersState {
	Idle = 0,
	RunAway = 1,
	Chase = 2,
}
