// Stand-in for the cInput key-mapping plug-in (not served by any registry here): named actions
// bound to keys. SetKey binds an action to a key named as UnityEngine.KeyCode names it ("Space",
// "Mouse0", "Joystick1Button0"); GetKey / GetKeyDown ask the engine's Input about the bound key.
// An action that is not bound is never pressed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class cInput
{
	private static readonly Dictionary<string, KeyCode> s_bindings = new Dictionary<string, KeyCode>();
	private static bool s_initialized;

	/// <summary>Makes the plug-in ready. Calling it again keeps the bindings already made.</summary>
	public static void Init()
	{
		s_initialized = true;
	}

	/// <summary>Binds the action to the key (a later call for the same action replaces the key).
	/// A key name that KeyCode does not know is reported and leaves the action as it was.</summary>
	public static void SetKey(string action, string key)
	{
		if (action == null)
		{
			Debug.LogError("cInput.SetKey: no action name given");
			return;
		}
		KeyCode code;
		if (!TryParseKey(key, out code))
		{
			Debug.LogError("cInput.SetKey: \"" + key + "\" is not a key name (action \"" + action + "\")");
			return;
		}
		if (!s_initialized)
		{
			Init();
		}
		s_bindings[action] = code;
	}

	/// <summary>True while the action's key is held.</summary>
	public static bool GetKey(string action)
	{
		KeyCode code;
		return TryGetBinding(action, out code) && Input.GetKey(code);
	}

	/// <summary>True in the frame the action's key went down.</summary>
	public static bool GetKeyDown(string action)
	{
		KeyCode code;
		return TryGetBinding(action, out code) && Input.GetKeyDown(code);
	}

	private static bool TryGetBinding(string action, out KeyCode code)
	{
		code = default(KeyCode);
		return action != null && s_bindings.TryGetValue(action, out code);
	}

	private static bool TryParseKey(string key, out KeyCode code)
	{
		code = default(KeyCode);
		if (string.IsNullOrEmpty(key))
		{
			return false;
		}
		string name = key.Trim();
		// Only names: a number string would otherwise be taken as an enum value.
		if (name.Length == 0 || char.IsDigit(name[0]) || name[0] == '-' || name[0] == '+')
		{
			return false;
		}
		if (!Enum.TryParse<KeyCode>(name, false, out code))
		{
			return false;
		}
		return Enum.IsDefined(typeof(KeyCode), code);
	}
}
