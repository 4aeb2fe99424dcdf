using UnityEngine;

public class ChildEnable : MonoBehaviour {
	//shows every coin of the row again
	public void CoinSet () {
		foreach (Transform child in transform) {
			child.gameObject.SetActive (true);
		}
	}
}
