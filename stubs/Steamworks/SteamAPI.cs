// Stand-in for the Steamworks.NET API (the Steam client is not here): the parts the game calls,
// with the user's stats and achievements kept in memory for the running game. Replies that Steam
// sends later (stats received, stats stored, achievement stored) are queued and delivered, through
// the callbacks made with Callback<T>.Create, when the API runs its callbacks (SteamManager.Update).
using System;
using System.Collections.Generic;

namespace Steamworks
{
	/// <summary>A Steam application id.</summary>
	public struct AppId_t
	{
		internal uint m_AppId;

		internal AppId_t(uint value)
		{
			m_AppId = value;
		}
	}

	/// <summary>A game id made from an application id; compared with the ids in the replies.</summary>
	public struct CGameID
	{
		private ulong m_GameID;

		public CGameID(AppId_t nAppID)
		{
			m_GameID = nAppID.m_AppId;
		}

		public static explicit operator ulong(CGameID that)
		{
			return that.m_GameID;
		}
	}

	/// <summary>Result codes carried by the replies.</summary>
	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultInvalidParam = 2,
	}

	/// <summary>Reply to SteamUserStats.RequestCurrentStats.</summary>
	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	/// <summary>Reply to SteamUserStats.StoreStats.</summary>
	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	/// <summary>Sent by StoreStats for each achievement set since the last store (a full unlock:
	/// both progress values 0).</summary>
	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	/// <summary>A registration for replies of type T. It is called for as long as the object is
	/// referenced (a dropped registration stops being called once it is collected).</summary>
	public sealed class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		private static readonly List<WeakReference> s_registered = new List<WeakReference>();

		private readonly DispatchDelegate m_Func;
		private readonly long m_Session = SteamAPI.Session;

		private Callback(DispatchDelegate func)
		{
			m_Func = func;
		}

		public static Callback<T> Create(DispatchDelegate func)
		{
			if (func == null)
			{
				throw new ArgumentNullException("func");
			}
			Callback<T> callback = new Callback<T>(func);
			s_registered.Add(new WeakReference(callback));
			return callback;
		}

		// Hands one reply to every live registration, in the order they were made.
		internal static void Deliver(T param)
		{
			List<Callback<T>> live = new List<Callback<T>>();
			for (int i = s_registered.Count - 1; i >= 0; i--)
			{
				Callback<T> callback = s_registered[i].Target as Callback<T>;
				if (callback == null || callback.m_Session != SteamAPI.Session)
				{
					s_registered.RemoveAt(i);
				}
				else
				{
					live.Insert(0, callback);
				}
			}
			foreach (Callback<T> callback in live)
			{
				try
				{
					callback.m_Func(param);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}
		}
	}

	// The client side of the API: started by SteamManager, which runs the queued replies each frame.
	internal static class SteamAPI
	{
		// The id this stand-in answers with: the game ships no Steam app id, so Steam's public
		// test application id is used.
		internal const uint AppId = 480;

		private static bool s_running;
		private static readonly List<Action> s_pending = new List<Action>();

		// Each start of the API is a new session (stamped with the clock): registrations made in an
		// earlier one are dropped.
		internal static long Session;

		internal static bool IsRunning
		{
			get { return s_running; }
		}

		// Starts the API afresh: replies queued for an earlier start are dropped.
		internal static bool Init()
		{
			s_pending.Clear();
			SteamUserStats.Forget();
			Session = System.Diagnostics.Stopwatch.GetTimestamp();
			s_running = true;
			return true;
		}

		internal static void Shutdown()
		{
			s_running = false;
			s_pending.Clear();
			SteamUserStats.Forget();
		}

		internal static void Post<T>(T param)
		{
			s_pending.Add(delegate { Callback<T>.Deliver(param); });
		}

		internal static void Post(Action step)
		{
			s_pending.Add(step);
		}

		// Delivers what was queued before this call; replies posted by a handler wait for the next run.
		internal static void RunCallbacks()
		{
			if (!s_running || s_pending.Count == 0)
			{
				return;
			}
			Action[] batch = s_pending.ToArray();
			s_pending.Clear();
			foreach (Action deliver in batch)
			{
				deliver();
			}
		}
	}

	public static class SteamUtils
	{
		public static AppId_t GetAppID()
		{
			return new AppId_t(SteamAPI.AppId);
		}
	}

	public static class SteamFriends
	{
		/// <summary>The signed-in user's name: here, the name of the user running the game.</summary>
		public static string GetPersonaName()
		{
			string name = Environment.UserName;
			return string.IsNullOrEmpty(name) ? "Player" : name;
		}
	}

	/// <summary>The user's stats and achievements for this game. They can be read and written once
	/// RequestCurrentStats has been answered; StoreStats answers with UserStatsStored_t.</summary>
	public static class SteamUserStats
	{
		private static readonly Dictionary<string, int> s_stats = new Dictionary<string, int>();
		private static readonly Dictionary<string, bool> s_achievements = new Dictionary<string, bool>();
		private static readonly List<string> s_unlockedSinceStore = new List<string>();
		private static bool s_received;

		private static ulong GameId
		{
			get { return (ulong)new CGameID(SteamUtils.GetAppID()); }
		}

		public static bool RequestCurrentStats()
		{
			if (!SteamAPI.IsRunning)
			{
				return false;
			}
			UserStatsReceived_t reply = new UserStatsReceived_t();
			reply.m_nGameID = GameId;
			reply.m_eResult = EResult.k_EResultOK;
			// The stats become readable when the reply is delivered, just before its handlers run.
			SteamAPI.Post(delegate { s_received = true; });
			SteamAPI.Post(reply);
			return true;
		}

		// After a shutdown the stats must be asked for again (their values stay for the running game).
		internal static void Forget()
		{
			s_received = false;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			pData = 0;
			if (!SteamAPI.IsRunning || !s_received || pchName == null)
			{
				return false;
			}
			s_stats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool SetStat(string pchName, int nData)
		{
			if (!SteamAPI.IsRunning || !s_received || pchName == null)
			{
				return false;
			}
			s_stats[pchName] = nData;
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = false;
			if (!SteamAPI.IsRunning || !s_received || pchName == null)
			{
				return false;
			}
			s_achievements.TryGetValue(pchName, out pbAchieved);
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			if (!SteamAPI.IsRunning || !s_received || pchName == null)
			{
				return false;
			}
			bool achieved;
			if (!s_achievements.TryGetValue(pchName, out achieved) || !achieved)
			{
				s_achievements[pchName] = true;
				s_unlockedSinceStore.Add(pchName);
			}
			return true;
		}

		/// <summary>"name" gives the achievement's name, "hidden" "0"; anything else is empty (the
		/// stand-in has no descriptions).</summary>
		public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
		{
			if (pchName == null || pchKey == null)
			{
				return string.Empty;
			}
			if (pchKey == "name")
			{
				return pchName;
			}
			if (pchKey == "hidden")
			{
				return "0";
			}
			return string.Empty;
		}

		public static bool StoreStats()
		{
			if (!SteamAPI.IsRunning || !s_received)
			{
				return false;
			}
			ulong gameId = GameId;
			UserStatsStored_t reply = new UserStatsStored_t();
			reply.m_nGameID = gameId;
			reply.m_eResult = EResult.k_EResultOK;
			SteamAPI.Post(reply);
			foreach (string name in s_unlockedSinceStore)
			{
				UserAchievementStored_t unlocked = new UserAchievementStored_t();
				unlocked.m_nGameID = gameId;
				unlocked.m_rgchAchievementName = name;
				unlocked.m_nCurProgress = 0;
				unlocked.m_nMaxProgress = 0;
				SteamAPI.Post(unlocked);
			}
			s_unlockedSinceStore.Clear();
			return true;
		}
	}
}
