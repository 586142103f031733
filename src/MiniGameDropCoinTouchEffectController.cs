using UnityEngine;

public class MiniGameDropCoinTouchEffectController : MonoBehaviour {
	
	/// <summary>
	/// when the animation finished, destroy the instance by itself.
	/// </summary>
	public void OnTouchEffectFadedOut() {
		Destroy(gameObject);
	}
}
