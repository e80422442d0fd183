/*
 * Cycles through an array of car models, showing one at a time, and spins this object around its
 * vertical axis. Space or the GUI button advances the index, wrapping to zero past the end; arrow
 * keys change the spin speed.
 */
using UnityEngine; 

public class showcaseControl : MonoBehaviour { 

	public GameObject[] meshrenders; 

	public int count; 
	public float rotationSpeed; 

	public string textureString  = "Apply Second Texture "; 

	public Texture[] secondTextures;  

	// Use this for initialization 
	void Start () { 

	} 

	void Update () { 

		if (Input.GetKeyDown(KeyCode.Space)) 
		{ 
			count++; 

			// With 3 models, count going from 2 to 3 wraps back to 0.
			if (count <0 || count > meshrenders.Length-1) 
				count =0; 

			hideAllThenEnableOne(); 

		} 
		else if (Input.GetKeyDown(KeyCode.LeftArrow)) 
		{ 
			rotationSpeed*=-1; 
		} 

		// Uses the speed from the previous frame's adjustment; with no arrow held the speed resets
		// to 4 degrees per second below.
		transform.Rotate(0, rotationSpeed*Time.deltaTime, 0); 

		if (Input.GetKey(KeyCode.LeftArrow)) 
		{ 
			rotationSpeed-=1; 
		} 
		else if (Input.GetKey(KeyCode.RightArrow)) 
		{ 
			rotationSpeed+=1; 
		} 

		else 	{ 

			rotationSpeed = 4; 

		} 

	} 

	void OnGUI() 
	{ 
		if (GUI.Button(new Rect(Screen.width/2 - 90, Screen.height - 40, 180, 40), ("Next Car Model :  " +(count+1)))) 
		{ 

		count++; 

		if (count <0 || count > meshrenders.Length-1) 
			count =0; 

		hideAllThenEnableOne(); 

		} 

		if (GUI.Button(new Rect(Screen.width/2 - 90, Screen.height - (20+8800), 180, 80), textureString)) 
		{ 



		meshrenders[count].SetActiveRecursively(true); 


		} 

	} 

	public void hideAllThenEnableOne() 
	{ 
		for (int i =0; i<=	meshrenders.Length-1 ; i++) 
			meshrenders[i].SetActiveRecursively(false); 
		meshrenders[count].SetActiveRecursively(true); 

	}} 
