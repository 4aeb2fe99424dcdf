/*
 * Sits on each runner. animationUpdate keeps active only the character model whose index equals
 * MenuScript.index. The trigger handler hides and counts a coin, marks the player dead and opens
 * the save-me page on a hazard unless ghost or stopCollision is set, and shows a Left or Right
 * hint while time stands still.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndividualScript : MonoBehaviour {
	public GameObject[] characters;
	public Text help;
	public MenuScript menu;

	//shows this runner's model for the chosen pair
	public void animationUpdate () {
		for (int i = 0; i < characters.Length; i++) {
			characters [i].SetActive (i == MenuScript.index);
		}
	}

	//what the runner touches
	void OnTriggerEnter (Collider other) {
		PlayerController player = menu.player;
		if (other.CompareTag ("Coin")) {
			other.gameObject.SetActive (false);
			player.coin++;
			// The saved Coins total grows apart from the run's own count.
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) + 1);
			player.CoinText.text = "Coin :" + player.coin.ToString ();
		}
		if (other.CompareTag ("Troll") || other.CompareTag ("sides") || other.CompareTag ("Obstacle")) {
			if (!player.ghost && !menu.stopCollision) {
				player.dead = true;
				menu.SavemePage.SetActive (true);
			}
		}
		if (other.CompareTag ("Left") || other.CompareTag ("Right")) {
			help.text = other.tag;
			Time.timeScale = 0;
		}
	}
}
