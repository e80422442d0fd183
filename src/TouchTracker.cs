/*
 * Tracks one finger for the car's on-screen controls, reading and writing static state on
 * PlayerCar_Script. The constructor hit-tests the first touch against the forward, brake and
 * parking-toggle rectangles in Begin, then applies throttle or brake in Update. Later moves are
 * fed to Update, and End releases whatever the touch held.
 */
using UnityEngine;
/// <summary>
/// TouchTracker class,for checking touch
/// </summary>
public class TouchTracker 
{
	public bool m = true;
	public int fingerId;
	public Touch touch;
	public bool isDirty;
	public float totalTime=0;
	
	public Touch firstTouch;// first touch
	Transform cube;
	Camera cameraC;
	
	public bool gearChanged;
	public Transform target;
	public bool moveForward=false;
	public bool moveBackward=false;
	public bool brake=false;
	public PlayerCar_Script player;
    public bool Accelerate=false;
	public bool isSteering = false;
	
	public bool steer=false;
	public bool cs=false;
	
	public TouchTracker (Touch firstTouch)
	{		
		fingerId = firstTouch.fingerId;
		this.firstTouch = firstTouch;//assign first touch
		
		Begin (firstTouch);//calling begin function
		Update (firstTouch);//calling update function
	}
	
	public virtual void  Begin (Touch touch)
	{
		// Touch y counts up from the bottom while the GUI rectangles count down from the top, so y
		// is flipped before the hit test.
		if ((PlayerCar_Script.btnForwardRect).Contains( new Vector2(touch.position.x, Screen.height - touch.position.y)))
		{
			PlayerCar_Script.ForwardButtonPressed = true;
			
			if (PlayerCar_Script.isParkingGear && PlayerCar_Script.ForwardButtonPressed)//check if forwardbutton is clicked
			{
				moveForward = true;
	
			}
			
			else if (!PlayerCar_Script.isParkingGear && PlayerCar_Script.ForwardButtonPressed)
			{
				moveBackward = true;
				
			}
			
		}
		if ((PlayerCar_Script.btnBrakeRect).Contains( new Vector2(touch.position.x, Screen.height - touch.position.y)))//check if brakebutton is clicked
		{
			PlayerCar_Script.BrakeButtonPressed = true;
			brake = true;
			
		}
		
		// Each touch that starts on the toggle flips isParkingGear once; holding the finger there
		// does not flip it again.
		if ((PlayerCar_Script.tglbtnParkingRect).Contains( new Vector2(touch.position.x, Screen.height - touch.position.y)))
		{
					
			isSteering = true;
			
			if (!PlayerCar_Script.isParkingGear)
			{
				PlayerCar_Script.isParkingGear = true;
			}
			else
			{
				PlayerCar_Script.isParkingGear = false;
			}
		}
		
	}

	public virtual void  Update (Touch touch)
	{	
		
		this.touch = touch;
			
		isDirty = true;
		
		// Parking gear gives a throttle of -0.9. If the gear no longer matches the direction, the
		// flags switch, and because moveBackward is checked next, a throttle of 0.9 is set in the
		// same call.
		if (moveForward)
		{
			if (PlayerCar_Script.isParkingGear)
			{
				
				PlayerCar_Script.throttleValue = -0.9f;
				
			}
			else
			{
				PlayerCar_Script.isParkingGear = false;
				moveForward = false;
				moveBackward = true;
			}
			
		}
		
		
		if (moveBackward)
		{
			if (!PlayerCar_Script.isParkingGear)
			{
				PlayerCar_Script.throttleValue = 0.9f;
			}
			else
			{
				
				
				PlayerCar_Script.isParkingGear = true;
				moveForward = true;
				moveBackward = false;
			}
						
		}
	
			
		if (brake)
		{
			PlayerCar_Script.brakeValue = 80;
		}
		
	
	}
	
	
	public virtual void  Clean ()
	{
		isDirty = false;
	}
	/// <summary>
	/// done when ends touch
	/// </summary>
	public virtual void End ()
	{
		// Only the flags this touch set are cleared, so a finger lifted elsewhere leaves other
		// fingers' throttle and brake alone.
		if(moveForward)
		{
			moveForward = false;
			PlayerCar_Script.ForwardButtonPressed = false;
			PlayerCar_Script.throttleValue = 0;
		}
		
		if(moveBackward)
		{
			moveBackward = false;
			PlayerCar_Script.ForwardButtonPressed = false;
			PlayerCar_Script.throttleValue = 0;
		}
		
		if(brake)
		{
			brake = false;
			PlayerCar_Script.BrakeButtonPressed = false;
			PlayerCar_Script.brakeValue = 0;
		}
		
		Vector2 delta = touch.position - firstTouch.position;
		delta /= totalTime;
	}
	
	[System.Serializable]
	public enum eDirections
	{
		Right, 
		Left, 
		Down, 
		Up
	}
}
