using UnityEngine;

/// <summary>
/// Camera follow. level is the level being played: the picker sets it and Next raises it. While
/// enabled, the camera keeps distance behind and height above its target, easing its turn and its
/// height, and looks at the target; setCameraView turns it off for the fixed views.
/// </summary>
public class SmoothFollow : MonoBehaviour {

	public static int level = 1;
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	void LateUpdate () {
		if (target == null) return;
		float angle = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
		float currentHeight = Mathf.Lerp(transform.position.y, target.position.y + height, heightDamping * Time.deltaTime);
		Vector3 behind = target.position - Quaternion.Euler(0, angle, 0) * Vector3.forward * distance;
		transform.position = new Vector3(behind.x, currentHeight, behind.z);
		transform.LookAt(target);
	}
}
