using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On each power-up row of the store. The row's level is kept in PlayerPrefs under the row's name.
/// </summary>
public class ShopPowerupScriptCS : MonoBehaviour {
	public void upDatePowerUps () {
		GetComponent<Text> ().text = PlayerPrefs.GetInt (gameObject.name).ToString ();
	}
}
