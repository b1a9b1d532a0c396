/*
 * Lists the three game phases, Play, Pause and End, numbered 0 to 2.
 */
using UnityEngine;

public enum GameState {
	Play = 0,
	Pause = 1,
	End = 2,
}
