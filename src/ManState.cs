/*
 * Enumerates five ManState values, from Idle through Death, numbered 0 to 4.
 */
using UnityEngine;

public enum ManState {
	Idle = 0,
	Skill = 1,
	Chance = 2,
	Evolve = 3,
	Death = 4,
}
