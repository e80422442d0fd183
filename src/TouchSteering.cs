using UnityEngine;

/// <summary>
/// Touch steering wheel in the bottom-left corner. A finger that goes down on the wheel holds it,
/// and turning that finger around the wheel's centre turns the wheel by the same angle, clockwise
/// positive, within plus or minus maximumAngle. After the lift the wheel returns to 0 at
/// wheelFreeSpeed degrees a second. The state lives in PlayerCar_Script's wheel fields, whose
/// Update turns xAxis into the front wheels' steerAngle.
/// </summary>
public class TouchSteering : MonoBehaviour {

	PlayerCar_Script car;
	int fingerId;

	void Start () {
		car = GetComponent<PlayerCar_Script>();
		// Scaled with the screen, it stays inside the left strip that CameraControl leaves to the
		// controls (230 px at 1280 wide).
		float size = 0.17f * Screen.width;
		PlayerCar_Script.rect = new Rect(0, Screen.height - size, size, size);
		car.wheelCenter = new Vector2(size / 2, Screen.height - size / 2);
		car.pivot = car.wheelCenter;
	}

	void Update () {
		bool holding = false;
		foreach (Touch touch in Input.touches) {
			// Touch y starts at the bottom and GUI y at the top.
			Vector2 position = new Vector2(touch.position.x, Screen.height - touch.position.y);
			if (touch.phase == TouchPhase.Began && !PlayerCar_Script.isSteering && PlayerCar_Script.rect.Contains(position)) {
				PlayerCar_Script.isSteering = true;
				fingerId = touch.fingerId;
				car.touchPosition = position;
				car.wheelTempAngle = FingerAngle(position);
			}
			if (!PlayerCar_Script.isSteering || touch.fingerId != fingerId || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				continue;
			holding = true;
			car.touchPosition = position;
			float angle = FingerAngle(position);
			car.wheelAngle = Mathf.Clamp(car.wheelAngle + Mathf.DeltaAngle(car.wheelTempAngle, angle), -car.maximumAngle, car.maximumAngle);
			car.wheelTempAngle = angle;
		}
		PlayerCar_Script.isSteering = holding;
		if (!holding) {
			float step = car.wheelFreeSpeed * Time.deltaTime;
			car.wheelAngle = Mathf.Abs(car.wheelAngle) <= step ? 0 : car.wheelAngle - Mathf.Sign(car.wheelAngle) * step;
		}
		car.rotAngle = car.wheelAngle;
		PlayerCar_Script.xAxis = car.wheelAngle / car.maximumAngle;
	}

	/// <summary>
	/// The finger's angle around the wheel's centre in GUI points, where y runs down, so a larger
	/// angle is further clockwise.
	/// </summary>
	float FingerAngle (Vector2 position) {
		Vector2 fromCenter = position - car.wheelCenter;
		return Mathf.Atan2(fromCenter.y, fromCenter.x) * Mathf.Rad2Deg;
	}

	void OnGUI () {
		car.steeringHandler();
	}
}
