/*
 * Empty MonoBehaviour whose Start and Update have no body.
 */
using UnityEngine;

public class Missile : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}
