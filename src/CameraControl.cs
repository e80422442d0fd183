/*
 * Places the camera behind and above the target at start, then lets a touch beginning in a central
 * screen band orbit it. Update sets a flag from touch phases; LateUpdate, while that flag and
 * PlayerCar_Script.cameraTouch are set, adds mouse-axis deltas to yaw and pitch, clamps pitch and
 * puts the camera at a fixed offset rotated around the target.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
	
	
	public Transform target;
	public float distance;
	public float height;
	public Transform myTransform;
	public  float xSpeed = 150f;
	public  float ySpeed = 120f;
	private int yMinLimit = 10;
	private int yMaxLimit = 80;
	private float x ;
	private float y=0.0f;
	
	private bool CamButtonDown;
	
	public  Quaternion rotation;
	
	public Vector3 position = new Vector3(0.0f,0.0f,0.0f);
	
	public int currentRotationAngle = 0;
	public int currentHeight;
	public Quaternion currentRotation;
	public int wantedHeight;
	public int wantedRotationAngle=0;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	public bool steering = false;
	
	public PlayerCar_Script player;
	
	void Awake() { myTransform = transform; }
	void Start () 
	{
		CamButtonDown = false;
		steering = false;
	    if (target == null) return;
		CameraSetup ();
		player=((PlayerCar_Script)GetComponent(typeof(PlayerCar_Script)));
	}
	
	void  Update (){
			if(Input.touchCount>0)
			{
			foreach (Touch touch in Input.touches) 
			{
			if (touch.phase == TouchPhase.Began) 
			{
					// The band starts 230 px from the left and is 450 px narrower than the screen;
					// on a 1280-wide screen it spans x 230 to 1060.
					Rect orbitArea = new Rect(230,0, (Screen.width-450),Screen.height);
					Vector2 touchPosition = new Vector2(touch.position.x, Screen.height - touch.position.y); // flip y since rects use screen coordinates
					if (orbitArea.Contains(touchPosition)) 
					{	CamButtonDown = true; } else {CamButtonDown = false; }
				}	
       
				if (touch.phase == TouchPhase.Ended) 
				{
					
					CamButtonDown = false;
				}
      
			}
			}
	}
	
	public void LateUpdate()
	{
	    if (target != null && CamButtonDown)
		{
	        if (PlayerCar_Script.cameraTouch)
	        {
	            x += Input.GetAxis("Mouse X") * xSpeed * 0.02f ;   
	            y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f ;        
	            y = ClampAngle(y, yMinLimit, yMaxLimit);
	            rotation = Quaternion.Euler(y, x, 0);
	            // The offset (0, 9, -20) is rotated, so at yaw 0 and pitch 0 the camera sits 9
	            // above and 20 behind the target.
	            position = rotation*new Vector3(0.0f, 9f, -20.0f) + target.position;        
	            myTransform.rotation = rotation;
	            myTransform.position = position;
	        }
	    }
	}
	
	public void CameraSetup()
	{
		//rotate and position the camera behind the player
		myTransform.position = target.position + transform.forward * -17.0f + transform.up * 15.0f;
		myTransform.LookAt(target);
	}
	
	public static float ClampAngle (float angle, float min, float max)
	{
		// Wraps one turn beyond ±360 before clamping; for example 370 becomes 10, which then
		// clamps within the range.
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}	
}
