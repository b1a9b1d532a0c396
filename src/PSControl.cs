using UnityEngine;

/// <summary>
/// Holds particle systems for the three skills; no behaviour of its own.
/// </summary>
public class PSControl : MonoBehaviour {

	public ParticleSystem PS_Magnet;
	public ParticleSystem PS_Repulsion;
	public ParticleSystem PS_Burst;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
}
