/*
 * Keeps one persistent object that turns in-game events into Steam stats and achievements.
 * OnEnable registers Steam callbacks, and Update keeps calling RequestCurrentStats until it
 * succeeds. OnUserStatsReceived then loads each achievement flag and the thirteen counters st_0 to
 * st_12, and marks the stats valid. OnGameStateChange adds one to the counter matching the event.
 * The next Update unlocks every not-yet-achieved achievement whose counter is at least 1, then
 * pushes all counters and stores them, retrying on later frames if storing fails.
 */
using UnityEngine;

class HandleArchievement : MonoBehaviour
{
	private enum Achievement : int
	{
		NEW_ACHIEVEMENT_1_0 = 0,
		NEW_ACHIEVEMENT_1_1 = 1,
		NEW_ACHIEVEMENT_1_2 = 2,
		NEW_ACHIEVEMENT_1_3 = 3,
		NEW_ACHIEVEMENT_1_4 = 4,
		NEW_ACHIEVEMENT_1_5 = 5,
		NEW_ACHIEVEMENT_1_6 = 6,
		NEW_ACHIEVEMENT_1_7 = 7,
		NEW_ACHIEVEMENT_1_8 = 8,
		NEW_ACHIEVEMENT_1_9 = 9,
		NEW_ACHIEVEMENT_1_10 = 10,
		NEW_ACHIEVEMENT_1_11 = 11,
		NEW_ACHIEVEMENT_1_12 = 12,
	};

	private enum StatsValue : int
	{
		stat_1_0 = 0,
		stat_1_1 = 1,
		stat_1_2 = 2,
		stat_1_3 = 3,
		stat_1_4 = 4,
		stat_1_5 = 5,
		stat_1_6 = 6,
		stat_1_7 = 7,
		stat_1_8 = 8,
		stat_1_9 = 9,
		stat_1_10 = 10,
		stat_1_11 = 11,
		stat_1_12 = 12,
	};

	/// <summary>
	/// Local mirror of one Steam achievement. Its API name is the enum member's text, such as
	/// NEW_ACHIEVEMENT_1_3, and its name and description are overwritten with Steam's display
	/// attributes once stats load.
	/// </summary>
	private class Achievement_t
	{
		public Achievement m_eAchievementID;
		public string m_strName;
		public string m_strDescription;
		public bool m_bAchieved;

		public Achievement_t(Achievement achievementID, string name, string desc)
		{
			m_eAchievementID = achievementID;
			m_strName = name;
			m_strDescription = desc;
			m_bAchieved = false;
		}
	}

	private Steamworks.CGameID m_GameID;
	/// <summary>
	/// Stays false until RequestCurrentStats succeeds; OnEnable resets it so stats are requested
	/// again.
	/// </summary>
	private bool m_bRequestedStats;
	/// <summary>
	/// Set only by a successful stats callback for this game; it gates both Update's evaluation and
	/// OnGameStateChange.
	/// </summary>
	private bool m_bStatsValid;
	/// <summary>
	/// Raised by counter changes and unlocks, and cleared only when StoreStats reports success.
	/// </summary>
	private bool m_bStoreStats;

	protected Steamworks.Callback<Steamworks.UserStatsReceived_t> m_UserStatsReceived;
	protected Steamworks.Callback<Steamworks.UserStatsStored_t> m_UserStatsStored;
	protected Steamworks.Callback<Steamworks.UserAchievementStored_t> m_UserAchievementStored;

	/// <summary>
	/// Counters loaded from and written to the Steam stats named stat_1_0 through stat_1_12, in the
	/// same order.
	/// </summary>
	private int st_0;
	private int st_1;
	private int st_2;
	private int st_3;
	private int st_4;
	private int st_5;
	private int st_6;
	private int st_7;
	private int st_8;
	private int st_9;
	private int st_10;
	private int st_11;
	private int st_12;

	private static HandleArchievement s_instance;

	/// <summary>
	/// Each entry's index equals its Achievement value, and Update's switch pairs entry N with
	/// counter st_N.
	/// </summary>
	private Achievement_t[] m_Achievements = new Achievement_t[]{
new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_0, "杀死一个骷髅首领", "杀死骷髅首领"),
new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_1, "杀死一个骷髅首领", "杀死骷髅首领"),
new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_2, "杀死一个骷髅首领", "杀死骷髅首领"),
new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_3, "杀死一个骷髅首领", "杀死骷髅首领"),
new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_4, "杀死一个骷髅首领", "杀死骷髅首领"),
new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_5, "杀死一个骷髅首领", "杀死骷髅首领"),
new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_6, "杀死一个骷髅首领", "杀死骷髅首领"),
new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_7, "杀死一个骷髅首领", "杀死骷髅首领"),
new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_8, "杀死一个骷髅首领", "杀死骷髅首领"),
new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_9, "杀死一个骷髅首领", "杀死骷髅首领"),
new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_10, "杀死一个骷髅首领", "杀死骷髅首领"),
new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_11, "杀死一个骷髅首领", "杀死骷髅首领"),
new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_12, "杀死一个骷髅首领", "杀死骷髅首领")};

	void Awake()
	{
		// A second instance, for example from reloading a scene that contains this object,
		// destroys itself, so only the first persists.
		if (s_instance != null)
		{
			Destroy(gameObject);
			return;
		}
		s_instance = this;
		// Keeps the counters and registered callbacks alive through scene changes.
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable()
	{
		if (s_instance == null)
		{
			s_instance = this;
		}

		// Without an initialized Steam connection no callbacks are registered, and Update also
		// returns early, so nothing is tracked.
		if (!SteamManager.Initialized)
		{
			return;
		}
		// Cache the GameID for use in the Callbacks
		m_GameID = new Steamworks.CGameID(Steamworks.SteamUtils.GetAppID());

		// These handlers run when Steam delivers stats-received, stats-stored and
		// achievement-stored results.
		m_UserStatsReceived = Steamworks.Callback<Steamworks.UserStatsReceived_t>.Create(OnUserStatsReceived);
		m_UserStatsStored = Steamworks.Callback<Steamworks.UserStatsStored_t>.Create(OnUserStatsStored);
		m_UserAchievementStored = Steamworks.Callback<Steamworks.UserAchievementStored_t>.Create(OnAchievementStored);

		// These need to be reset to get the stats upon an Assembly reload in the Editor.
		m_bRequestedStats = false;
		m_bStatsValid = false;


	}

	void OnDestroy()
	{
		// Only the registered instance clears s_instance, so a destroyed duplicate leaves the live
		// one in place.
		if (s_instance != this)
		{
			return;
		}

		s_instance = null;
	}

	void Update()
	{
		if (!SteamManager.Initialized)
		{
			return;
		}
		var name = Steamworks.SteamFriends.GetPersonaName();
		// The request is repeated every frame until RequestCurrentStats returns true; the results
		// then arrive through OnUserStatsReceived.
		if (!m_bRequestedStats)
		{
			// Is Steam Loaded? if no, can't get stats, done
			if (!SteamManager.Initialized)
			{
				m_bRequestedStats = true;
				return;
			}

			// If yes, request our stats
			bool bSuccess = Steamworks.SteamUserStats.RequestCurrentStats();

			// This function should only return false if we weren't logged in, and we already checked that.
			// But handle it being false again anyway, just ask again later.
			m_bRequestedStats = bSuccess;
		}

		// Nothing is evaluated or stored until Steam's stats have arrived.
		if (!m_bStatsValid)
		{
			return;
		}

		// Evaluate achievements
		foreach (Achievement_t achievement in m_Achievements)
		{
			// Already achieved entries are skipped, so each unlock is sent once.
			if (achievement.m_bAchieved)
				continue;

			switch (achievement.m_eAchievementID)
			{
				case Achievement.NEW_ACHIEVEMENT_1_0:
					if (st_0 >=1 )
					{
						UnlockAchievement(achievement);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_1:
					if (st_1 >=1)
					{
						UnlockAchievement(achievement);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_2:
					if (st_2 >=1)
					{
						UnlockAchievement(achievement);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_3:
					if (st_3 >=1)
					{
						UnlockAchievement(achievement);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_4:
					if (st_4 >=1)
					{
						UnlockAchievement(achievement);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_5:
					if (st_5 >=1)
					{
						UnlockAchievement(achievement);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_6:
					if (st_6 >=1)
					{
						UnlockAchievement(achievement);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_7:
					if (st_7 >=1)
					{
						UnlockAchievement(achievement);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_8:
					if (st_8 >=1)
					{
						UnlockAchievement(achievement);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_9:
					if (st_9 >=1)
					{
						UnlockAchievement(achievement);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_10:
					if (st_10 >=1)
					{
						UnlockAchievement(achievement);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_11:
					if (st_11>=1)
					{
						UnlockAchievement(achievement);
					}
					break;
				// Example: FinalBoss reporting NEW_ACHIEVEMENT_1_12 raises st_12 from 0 to 1, and
				// this case unlocks the entry on the next frame; every other case follows the same
				// rule with its own counter.
				case Achievement.NEW_ACHIEVEMENT_1_12:
					if (st_12>=1)
					{
						UnlockAchievement(achievement);
					}
					break;
			}
		}

		//Store stats
		if (m_bStoreStats)
		{
			// All thirteen counters are sent each time, not just the changed one.
			Steamworks.SteamUserStats.SetStat("stat_1_0", st_0);
			Steamworks.SteamUserStats.SetStat("stat_1_1", st_1);
			Steamworks.SteamUserStats.SetStat("stat_1_2", st_2);
			Steamworks.SteamUserStats.SetStat("stat_1_3", st_3);
			Steamworks.SteamUserStats.SetStat("stat_1_4", st_4);
			Steamworks.SteamUserStats.SetStat("stat_1_5", st_5);
			Steamworks.SteamUserStats.SetStat("stat_1_6", st_6);
			Steamworks.SteamUserStats.SetStat("stat_1_7", st_7);
			Steamworks.SteamUserStats.SetStat("stat_1_8", st_8);
			Steamworks.SteamUserStats.SetStat("stat_1_9", st_9);
			Steamworks.SteamUserStats.SetStat("stat_1_10", st_10);
			Steamworks.SteamUserStats.SetStat("stat_1_11", st_11);
			Steamworks.SteamUserStats.SetStat("stat_1_12", st_12);

			// StoreStats also commits achievements marked by SetAchievement. On false the flag
			// stays raised, and the next frame tries again.
			bool bSuccess = Steamworks.SteamUserStats.StoreStats();
			// If this failed, we never sent anything to the server, try
			// again later.
			m_bStoreStats = !bSuccess;
		}

	}

	public void OnGameStateChange(EClientGameState eNewState)
	{
		// Events that arrive before stats load are dropped, not queued, so a kill at that point is
		// not counted.
		if (!m_bStatsValid)
		{
			return;
		}

		// Each event raises at most one counter by one, since the enum value can equal only one of
		// these checks.
		if (eNewState == EClientGameState.NEW_ACHIEVEMENT_1_0)
			st_0 += 1;
		if (eNewState == EClientGameState.NEW_ACHIEVEMENT_1_1)
			st_1 += 1;
		if (eNewState == EClientGameState.NEW_ACHIEVEMENT_1_2)
			st_2 += 1;
		if (eNewState == EClientGameState.NEW_ACHIEVEMENT_1_3)
			st_3 += 1;
		if (eNewState == EClientGameState.NEW_ACHIEVEMENT_1_4)
			st_4 += 1;
		if (eNewState == EClientGameState.NEW_ACHIEVEMENT_1_5)
			st_5 += 1;
		if (eNewState == EClientGameState.NEW_ACHIEVEMENT_1_6)
			st_6 += 1;
		if (eNewState == EClientGameState.NEW_ACHIEVEMENT_1_7)
			st_7 += 1;
		if (eNewState == EClientGameState.NEW_ACHIEVEMENT_1_8)
			st_8 += 1;
		if (eNewState == EClientGameState.NEW_ACHIEVEMENT_1_9)
			st_9 += 1;
		if (eNewState == EClientGameState.NEW_ACHIEVEMENT_1_10)
			st_10 += 1;
		if (eNewState == EClientGameState.NEW_ACHIEVEMENT_1_11)
			st_11 += 1;
		if (eNewState == EClientGameState.NEW_ACHIEVEMENT_1_12)
			st_12 += 1;

		// Raised after any event, so the next Update sends the counters.
		m_bStoreStats = true;
	}

	//-----------------------------------------------------------------------------
	// Purpose: Unlock this achievement
	//-----------------------------------------------------------------------------
	private void UnlockAchievement(Achievement_t achievement)
	{
		// Marking the entry locally first keeps Update from calling this again for it on the next
		// frame.
		achievement.m_bAchieved = true;

		// mark it down
		Steamworks.SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());

		// Store stats end of frame
		m_bStoreStats = true;
	}

	//-----------------------------------------------------------------------------
	// Purpose: We have stats data from Steam. It is authoritative, so update
	//			our data with those results now.
	//-----------------------------------------------------------------------------
	private void OnUserStatsReceived(Steamworks.UserStatsReceived_t pCallback)
	{
		if (!SteamManager.Initialized)
		{
			return;
		}

		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (pCallback.m_eResult == Steamworks.EResult.k_EResultOK)
			{
				// Values from Steam overwrite the local counters, so any increments not yet stored
				// are replaced.
				m_bStatsValid = true;

				// load achievements
				foreach (Achievement_t ach in m_Achievements)
				{
					// GetAchievement writes the unlocked state straight into the entry; a false
					// return leaves the display text unchanged and logs a warning.
					bool ret = Steamworks.SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved);
					if (ret)
					{
						ach.m_strName = Steamworks.SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
						ach.m_strDescription = Steamworks.SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");
					}
					else
					{
						Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID +
						"\nIs it registered in the Steam Partner site?");
					}
				}

				// load stats
				Steamworks.SteamUserStats.GetStat("stat_1_0", out st_0);
				Steamworks.SteamUserStats.GetStat("stat_1_1", out st_1);
				Steamworks.SteamUserStats.GetStat("stat_1_2", out st_2);
				Steamworks.SteamUserStats.GetStat("stat_1_3", out st_3);
				Steamworks.SteamUserStats.GetStat("stat_1_4", out st_4);
				Steamworks.SteamUserStats.GetStat("stat_1_5", out st_5);
				Steamworks.SteamUserStats.GetStat("stat_1_6", out st_6);
				Steamworks.SteamUserStats.GetStat("stat_1_7", out st_7);
				Steamworks.SteamUserStats.GetStat("stat_1_8", out st_8);
				Steamworks.SteamUserStats.GetStat("stat_1_9", out st_9);
				Steamworks.SteamUserStats.GetStat("stat_1_10", out st_10);
				Steamworks.SteamUserStats.GetStat("stat_1_11", out st_11);
				Steamworks.SteamUserStats.GetStat("stat_1_12", out st_12);
			}
			else
			{
				Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: Our stats data was stored!
	//-----------------------------------------------------------------------------
	private void OnUserStatsStored(Steamworks.UserStatsStored_t pCallback)
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (Steamworks.EResult.k_EResultOK == pCallback.m_eResult)
			{
				Debug.Log("StoreStats - success");
			}
			else if (Steamworks.EResult.k_EResultInvalidParam == pCallback.m_eResult)
			{
				// One or more stats we set broke a constraint. They've been reverted,
				// and we should re-iterate the values now to keep in sync.
				Steamworks.UserStatsReceived_t callback = new Steamworks.UserStatsReceived_t();
				// A synthetic success callback for this game reuses OnUserStatsReceived to reload
				// achievements and counters from Steam.
				callback.m_eResult = Steamworks.EResult.k_EResultOK;
				callback.m_nGameID = (ulong)m_GameID;
				OnUserStatsReceived(callback);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: An achievement was stored
	//-----------------------------------------------------------------------------
	private void OnAchievementStored(Steamworks.UserAchievementStored_t pCallback)
	{
		// We may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			// A maximum progress of 0 means the achievement was fully unlocked; otherwise the
			// callback reports progress as current and maximum.
			if (0 == pCallback.m_nMaxProgress)
			{
				Debug.Log("成就“" + pCallback.m_rgchAchievementName + "”已解锁！");
			}
			else
			{
				Debug.Log("成就“" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress +
				"," + pCallback.m_nMaxProgress + ")");
			}
		}
	}
}
