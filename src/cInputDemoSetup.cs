/*
 * Calls cInput.Init first, sets the cGUI skin and window size limit, then binds default keys for
 * shared actions and for two players whose action names end in P1 and P2.
 */
using UnityEngine;

public class cInputDemoSetup : MonoBehaviour {
	
	public GUISkin guiSkin;

	/// <summary>
	/// Awake runs before any Start method, so these bindings are in place by then.
	/// </summary>
	void Awake () {
		cInput.Init();
		
		cGUI.cSkin = guiSkin;
		cGUI.windowMaxSize = new Vector2(1024, 600);
		
		cInput.SetKey("Healthx1", "Q");
		cInput.SetKey("食物", "G");
		cInput.SetKey("Healthx2", "H");
		cInput.SetKey("速度", "V");
		cInput.SetKey("物品栏", "I");
		cInput.SetKey("技能", "O");
		cInput.SetKey("Story", "P");
		cInput.SetKey("传送", "T");		
		cInput.SetKey("WorldMap", "M");


		// Player 1 uses the mouse buttons, Space and number keys 1 to 3; player 2 uses Home, right
		// Shift, right Control and 7 to 9.
		cInput.SetKey("攻击 P1", "Mouse0");
		cInput.SetKey("滑行 P1", "Mouse1");
		cInput.SetKey("向后攻击 P1", "Space");
		cInput.SetKey("技能1 P1", "Alpha1");
		cInput.SetKey("技能2 P1", "Alpha2");
		cInput.SetKey("技能3 P1", "Alpha3");

		cInput.SetKey("攻击 P2", "Home");
		cInput.SetKey("滑行 P2", "RightShift");
		cInput.SetKey("向后攻击 P2", "RightControl");
		cInput.SetKey("技能1 P2", "Alpha7");
		cInput.SetKey("技能2 P2", "Alpha8");
		cInput.SetKey("技能3 P2", "Alpha9");

	}
}
