using UnityEngine;

public class InputChangeKey : MonoBehaviour {

	public static InputChangeKey instance;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Called when the pause menu closes. Keys changed in the cGUI window are already bound in
	/// cInput; the window is closed if it is still open, so play goes on with those keys.
	/// </summary>
	public void UpdateChangeKey()
	{
		if (cGUI.showInputCustom)
		{
			cGUI.ToggleGUI();
		}
	}
}
