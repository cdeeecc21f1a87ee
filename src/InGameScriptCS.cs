using UnityEngine;

/// <summary>
/// On "Player". The store opened from the game hands back here when it closes.
/// </summary>
public class InGameScriptCS : MonoBehaviour {
	public GameObject ressurectMenu;

	public void showRessurect () {
		ressurectMenu.SetActive (true);
	}
}
