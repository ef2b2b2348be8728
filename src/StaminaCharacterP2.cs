using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player two's stamina, kept between 0 and maxStamina and shown as the fill of staminaBar.
/// </summary>
public class StaminaCharacterP2 : MonoBehaviour {

	public static StaminaCharacterP2 instance;
	public Image staminaBar;
	public float maxStamina = 100f;
	float stamina;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Negative amounts use stamina up. Example: at 98, adding 5 gives 100 and adding -100 gives 0.
	/// </summary>
	public void AddStaminaP2(float amount)
	{
		stamina = Mathf.Clamp(stamina + amount, 0f, maxStamina);
		staminaBar.fillAmount = stamina / maxStamina;
	}
}
