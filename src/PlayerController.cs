using UnityEngine;

/// <summary>
/// On the player, "Ninja". UIController sets the flags from the HUD and Update hands them on to the
/// animator. A one-shot flag is cleared once it is handed on.
/// </summary>
public class PlayerController : MonoBehaviour {
	public float PlayerHealth = 100;
	public float HitDamage = 10;

	public bool isWeaponHit, isGotHit, isSuperPower, isDeath, isDeathRecovery, isKickking,
				isStopWalking, isWalking, isRunning;

	Animator mAnimator;

	void Start () {
		mAnimator = GetComponent<Animator> ();
	}

	void Update () {
		// A stop request ends walking and running until a new move clears it.
		if (isStopWalking) {
			isWalking = isRunning = false;
		}
		mAnimator.SetBool ("isWalking", isWalking);
		mAnimator.SetBool ("isRunning", isRunning);

		if (isGotHit) {
			PlayerHealth -= HitDamage;
		}
		isWeaponHit = HandOn ("WeaponHit", isWeaponHit);
		isGotHit = HandOn ("GotHit", isGotHit);
		isSuperPower = HandOn ("SuperPower", isSuperPower);
		isDeath = HandOn ("Death", isDeath);
		isDeathRecovery = HandOn ("DeathRecovery", isDeathRecovery);
		isKickking = HandOn ("Kick", isKickking);
	}

	bool HandOn (string pTrigger, bool pFlag) {
		if (pFlag) {
			mAnimator.SetTrigger (pTrigger);
		}
		return false;
	}
}
