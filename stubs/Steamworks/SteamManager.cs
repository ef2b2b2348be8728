// Stand-in for the Steamworks.NET SteamManager script (the Steam client is not here): a component
// that starts the Steam API stand-in when it wakes, keeps it for the whole run (it survives scene
// loads) and runs the API's callbacks every frame. Only the first one is used; later copies remove
// themselves.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	private static SteamManager s_instance;
	private static bool s_initialized;

	/// <summary>True while a SteamManager (one not destroyed) has the Steam API running.</summary>
	public static bool Initialized
	{
		get { return s_initialized && s_instance != null; }
	}

	private void Awake()
	{
		if (s_instance != null)
		{
			Destroy(this);
			return;
		}
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		s_initialized = Steamworks.SteamAPI.Init();
	}

	private void Update()
	{
		if (s_instance != this || !s_initialized)
		{
			return;
		}
		Steamworks.SteamAPI.RunCallbacks();
	}

	private void OnDestroy()
	{
		if (s_instance != this)
		{
			return;
		}
		s_instance = null;
		s_initialized = false;
		Steamworks.SteamAPI.Shutdown();
	}
}
