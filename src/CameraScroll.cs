/*
 * Provides a recursive child lookup extension and a free-fly camera controller that steers with
 * WASD/QE, coasts on its last velocity, and looks around while the right mouse button is held.
 */
using UnityEngine;

public static class TransformExtension {
	/// <summary>
	/// Searches direct children first, then descends depth-first into each child in order,
	/// returning null when no descendant matches.
	/// </summary>
	public static Transform FindChildByRecursive(this Transform aParent, string aName) {
		var result = aParent.Find(aName);
		if (result != null)
			return result;
		foreach(Transform child in aParent) {
			result = child.FindChildByRecursive(aName);
			if (result != null)
				return result;
		}
		return null;
	}
}
public class CameraScroll : MonoBehaviour {
   	public static CameraScroll main;
    public Vector3 velocity { get; private set; }
    public float speed=55;
    public float acceleration=2;
    public float lookSensitivity = 5;
    float yaw = 0.0f;
    float pitch = 0.0f;
    void Awake() { main = this; }
    void Update() {
        // Scrolling scales speed multiplicatively; e.g. 55 with a 0.1 scroll becomes 60.5.
        speed *= 1 + Input.GetAxis("Mouse ScrollWheel");
        speed = Mathf.Clamp(speed, 1f, 1000f);

        if (Input.GetKeyDown("r")) {
       		acceleration /= 2;
        }
        if (Input.GetKeyDown("t")) {
       		acceleration *= 2;
        }
        acceleration = Mathf.Clamp(acceleration, 1f/8, 8f);

        Vector3 direction = new Vector3();
        if (Input.GetKey("a")) {
            direction.x = -1;
        }
        if (Input.GetKey("d")) {
            direction.x = +1;
        }
        if (Input.GetKey("q")) {
            direction.y = -1;
        }
        if (Input.GetKey("e")) {
            direction.y = +1;
        }
        if (Input.GetKey("s")) {
            direction.z = -1;
        }
        if (Input.GetKey("w")) {
            direction.z = +1;
        }

        // Rotation uses the pitch and yaw from the previous frame, since mouse look updates them
        // at the end of Update.
        transform.rotation = Quaternion.Euler(pitch,yaw,0f);

        // Without movement keys velocity is left unchanged, so the camera keeps drifting until b
        // stops it or n eases it toward zero.
        if (direction.magnitude>0) {
            velocity = Vector3.Lerp(
            	velocity, 
            	transform.rotation*direction,
            	Time.deltaTime*acceleration
            	);
        }
        if (Input.GetKey("b")) {
            velocity = new Vector3();
        }
        if (Input.GetKey("n")) {
            velocity = Vector3.Lerp(
            	velocity, 
            	new Vector3(),
            	Time.deltaTime*acceleration
            	);
        }
		transform.position += velocity*Time.deltaTime*speed;

		if (Input.GetMouseButton(1)) {
	        yaw += Input.GetAxis("Mouse X") * lookSensitivity;
	        pitch -= Input.GetAxis("Mouse Y") * lookSensitivity;
	        if (yaw> 360) yaw -= 360;
	        if (yaw< 0  ) yaw += 360;
	        // Keeping pitch within ±89 avoids flipping the view over the vertical.
	        pitch = Mathf.Clamp(pitch, -89f, 89f);
		}
    }
}
