/*
 * Spins this object by ten times axis degrees per frame while player lies within 100 units.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour {
public Vector3 axis;
	public GameObject player;

	void  Update (){
		if(player != null && Vector3.Distance(player.transform.position,transform.position) < 100f){
		transform.Rotate (axis.x*10, axis.y*10, axis.z*10, Space.World);
		}
	}
}
