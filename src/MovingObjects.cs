/*
 * Lets the player drag objects tagged MovingObject with the left mouse button. A press that hits
 * one records its offset from the hit point and its distance along the camera ray. Each frame the
 * object is then kept at that distance under the cursor, at its starting height, until the button
 * is released.
 */
using UnityEngine;

public class MovingObjects : MonoBehaviour
{
	Transform objectToDrag;
	Vector3 offSet;
	float dist;
	float yPos;
	public Camera camObj;

	void Update ()
	{
		Ray camRay = camObj.ScreenPointToRay (Input.mousePosition);
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit rayHit;
			if (!objectToDrag && Physics.Raycast (camRay, out rayHit, float.PositiveInfinity)) {
				if (rayHit.collider.tag == "MovingObject") {
					objectToDrag = rayHit.transform;
					offSet = objectToDrag.position - rayHit.point;
					dist = (camRay.origin - rayHit.point).magnitude;
					yPos = objectToDrag.position.y;
				}
			}
		} else if (Input.GetMouseButtonUp (0)) {
			objectToDrag = null;
		}
		if (objectToDrag) {
			// The offset stops the object from jumping so its pivot sits on the cursor, and fixing
			// y keeps it on its ground plane as the ray tilts.
			Vector3 effectiveCamPoint = camRay.GetPoint (dist) + offSet;
			effectiveCamPoint.y = yPos;
			objectToDrag.position = effectiveCamPoint;
		}
	}
}
