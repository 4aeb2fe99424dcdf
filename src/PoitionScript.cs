/*
 * Tracks whether a UI element is held: Pressed turns true on pointer down, false on pointer up.
 */
using UnityEngine;
 using UnityEngine.EventSystems;
 
 public class PoitionScript : MonoBehaviour,IPointerDownHandler,IPointerUpHandler{
   public bool Pressed;
 	// Use this for initialization
 	void  Start ()
 	{
 	
 	}
 	public void OnPointerDown (PointerEventData ped){
 		this.Pressed = true;
 	}
 	
 	public void OnPointerUp(PointerEventData ped){
 	   this.Pressed = false;
 	}
}
