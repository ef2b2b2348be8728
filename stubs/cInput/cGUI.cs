// Stand-in for the cInput plug-in's key-customisation window, cGUI (not served by any registry
// here): it holds the window's skin, its largest size and whether it is shown; ToggleGUI shows or
// hides it. The engine stand-in draws no GUI, so nothing is drawn.
using UnityEngine;

public static class cGUI
{
	private static bool s_shown;

	/// <summary>The skin the window is drawn with.</summary>
	public static GUISkin cSkin;

	/// <summary>The largest size of the window, in pixels.</summary>
	public static Vector2 windowMaxSize;

	/// <summary>True while the key-customisation window is shown.</summary>
	public static bool showInputCustom
	{
		get { return s_shown; }
	}

	/// <summary>Shows the window when hidden, hides it when shown.</summary>
	public static void ToggleGUI()
	{
		s_shown = !s_shown;
	}
}
