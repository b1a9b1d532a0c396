/*
 * Enumerates four SkillState values, None, Burst, Magnet and Repulsion, numbered 0 to 3.
 */
using UnityEngine;

public enum SkillState {
	None = 0,
	Burst = 1,
	Magnet = 2,
	Repulsion = 3,
}
