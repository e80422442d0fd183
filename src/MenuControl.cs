using UnityEngine;

/// <summary>
/// 3D menu item that turns red while hovered. A click quits or loads scene index 1, and it needs a
/// collider to receive mouse events.
/// </summary>
public class MenuControl : MonoBehaviour {
	
	public bool isQuit = false;
	
	public virtual void OnMouseEnter () {
		//Change Material Color of Playgame
		renderer.material.color = Color.red;
	}
	public virtual void OnMouseExit () {
		//change material Color of playgame to original color
		renderer.material.color = Color.white;
	}

	
	public virtual void OnMouseDown () {
		if(isQuit) Application.Quit();
		else Application.LoadLevel(1);
	}

	public virtual void Main (){}
}
