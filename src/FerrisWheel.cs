using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ferris wheel itself. Handles the rotation of the ferris wheel to simulate the wheel turn effect.
/// </summary>
public class FerrisWheel : MonoBehaviour {
	public Transform ferrisWheelObj;
	bool moveFerris;
	void Start () {
		StartCoroutine(AnimateFerris());
	}

	/// <summary>
	/// Turns for 6 s, rests for 4 s, then starts itself again.
	/// </summary>
	IEnumerator AnimateFerris() {
		moveFerris = true;
		yield return new WaitForSeconds(6f);
		moveFerris = false;
		yield return new WaitForSeconds(4f);
		StartCoroutine(AnimateFerris());
	}
	
	void Update () {
		// Fixed 0.3 degrees per frame, so speed follows frame rate: 18 degrees per second at 60
		// fps.
		if (moveFerris) 
			ferrisWheelObj.Rotate(Vector3.forward * 0.3f);
	}	
}
