/*
 * Tracks Steam stats, achievements and leaderboards through a single scene instance reached by
 * Ins. OnEnable registers the Steam callbacks. Update then requests current stats until Steam
 * accepts the request. Once OnUserStatsReceived marks the stats valid, Update copies the local
 * counters into Steam whenever a store is flagged, retrying until StoreStats succeeds. Leaderboard
 * work is a chain: setLeaderboard finds the board, the find result uploads a score chosen by the
 * board's name, and a successful upload refreshes the player's own row and downloads the top
 * entries for BWUIPlayerInfo.
 */
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it stays null until an instance has woken, and a later instance replaces an
	/// earlier one.
	/// </summary>
	private static AchievementManager ins;

	/// <summary>
	/// UnlockAchievement indexes this list by the Achievement enum's integer value, so the entry
	/// order must match the enum's values; the second argument is stored as m_point.
	/// </summary>
	public List<Achievment_t> m_Achievements = new List<Achievment_t>
	{
		new Achievment_t(Achievement.ExcellentBeginner, 10),
		new Achievment_t(Achievement.FightingEntertainment, 10),
		new Achievment_t(Achievement.StoryCleared, 100),
		new Achievment_t(Achievement.ArcadeCleared, 100),
		new Achievment_t(Achievement.CreateNewRole, 50),
		new Achievment_t(Achievement.NewContestants, 50),
		new Achievment_t(Achievement.APerfectFighting, 200),
		new Achievment_t(Achievement.RealVersus, 50)
	};

	private CGameID m_GameID;

	/// <summary>
	/// True once RequestCurrentStats has been accepted; while it is false, Update asks again every
	/// frame.
	/// </summary>
	private bool m_bRequestedStats;

	/// <summary>
	/// Set only when Steam reports stats received with an OK result; until then Update neither
	/// counts play time nor writes stats.
	/// </summary>
	private bool m_bStatsValid;

	/// <summary>
	/// Dirty flag for pushing the counters to Steam; it stays set while StoreStats fails, so the
	/// store is retried on the next frame.
	/// </summary>
	private bool m_bStoresStats;

	/// <summary>
	/// Grows by 10 for each 10 seconds of scaled game time counted in Update, and is overwritten
	/// from Steam when stats arrive.
	/// </summary>
	public int playTime;

	public int playExp;

	public int playGold;

	public int playTicket;

	public int roundAI;

	public int roundVS;

	public int maxCombo;

	protected Callback<UserStatsReceived_t> m_UserStatsReceived;

	protected Callback<UserStatsStored_t> m_UserStatsStored;

	protected Callback<UserAchievementStored_t> m_UserAchievementStored;

	protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

	protected CallResult<LeaderboardFindResult_t> m_LeaderboardFindResult;

	protected CallResult<LeaderboardScoreUploaded_t> m_LeaderboardScoreUploaded;

	protected CallResult<LeaderboardScoresDownloaded_t> m_LeaderboardScoresDownloaded;

	/// <summary>
	/// Scaled seconds gathered toward the next 10-second step of playTime.
	/// </summary>
	private float ptimes;

	private SteamLeaderboard_t m_steamLeaderboard;

	/// <summary>
	/// Name last passed to setLeaderboard; it decides which score is uploaded once the board is
	/// found and is handed to BWUIPlayerInfo with the downloaded entries.
	/// </summary>
	private string LeaderboardName;

	/// <summary>
	/// Last score passed to UploadScore, sent again when an upload reports failure.
	/// </summary>
	private int tempScore;

	public Texture2D downloadedAvatar;

	public static AchievementManager Ins
	{
		get
		{
			return ins;
		}
	}

	private void Awake()
	{
		ins = this;
	}

	/// <summary>
	/// Creates the callbacks and call results only while Steam is initialized, and clears both
	/// stats flags so that re-enabling the component fetches stats again.
	/// </summary>
	private void OnEnable()
	{
		if (SteamManager.Initialized)
		{
			m_GameID = new CGameID(SteamUtils.GetAppID());
			m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
			m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
			m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
			m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
			m_LeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
			m_LeaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaerboardScoreUploaded);
			m_LeaderboardScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardScoresDownloaded);
			m_bRequestedStats = false;
			m_bStatsValid = false;
		}
	}

	/// <summary>
	/// Stops scaled time while the Steam overlay is open and sets it back to 1 when the overlay
	/// closes; since playTime counts Time.deltaTime, time spent in the overlay is not counted.
	/// </summary>
	private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
	{
		if (pCallback.m_bActive != 0)
		{
			Time.timeScale = 0f;
		}
		else
		{
			Time.timeScale = 1f;
		}
	}

	private void Update()
	{
		if (!SteamManager.Initialized)
		{
			return;
		}
		if (!m_bRequestedStats)
		{
			if (!SteamManager.Initialized)
			{
				m_bRequestedStats = true;
				return;
			}
			// The call's result becomes the flag, so a refused request is simply retried on the
			// next frame.
			m_bRequestedStats = SteamUserStats.RequestCurrentStats();
		}
		if (!m_bStatsValid)
		{
			return;
		}
		// Example: at 60 frames per second, ptimes passes 10 after about 600 frames; playTime
		// rises by 10 and ptimes restarts from 0, dropping any overshoot past 10.
		ptimes += Time.deltaTime;
		if (ptimes >= 10f)
		{
			playTime += 10;
			ptimes = 0f;
			m_bStoresStats = true;
		}
		// All seven counters are written together on every store, whether the flag was set by the
		// timer or by UnlockAchievement.
		if (m_bStoresStats)
		{
			SteamUserStats.SetStat("playTime", playTime);
			SteamUserStats.SetStat("playExp", playExp);
			SteamUserStats.SetStat("playGold", playGold);
			SteamUserStats.SetStat("playTicket", playTicket);
			SteamUserStats.SetStat("roundAI", roundAI);
			SteamUserStats.SetStat("roundVS", roundVS);
			SteamUserStats.SetStat("maxCombo", maxCombo);
			m_bStoresStats = !SteamUserStats.StoreStats();
		}
	}

	private void OnUserStatsReceived(UserStatsReceived_t pCallback)
	{
		// Ignores callbacks that carry another app's game ID.
		if (!SteamManager.Initialized || (ulong)m_GameID != pCallback.m_nGameID)
		{
			return;
		}
		if (pCallback.m_eResult == EResult.k_EResultOK)
		{
			Debug.Log("Received stats and achievements from Steam");
			m_bStatsValid = true;
			foreach (Achievment_t mAchievement in m_Achievements)
			{
				// GetAchievement writes the unlocked state straight into the entry; the display
				// name and description are read only when that lookup succeeds and otherwise stay
				// empty.
				if (SteamUserStats.GetAchievement(mAchievement.m_eAchievementID.ToString(), out mAchievement.m_bAchieved))
				{
					mAchievement.m_strName = SteamUserStats.GetAchievementDisplayAttribute(mAchievement.m_eAchievementID.ToString(), "name");
					mAchievement.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(mAchievement.m_eAchievementID.ToString(), "desc");
				}
				else
				{
					Debug.LogWarning("failed for getting achievement" + mAchievement.m_eAchievementID);
				}
			}
			// The local counters are replaced here by Steam's values.
			SteamUserStats.GetStat("playTime", out playTime);
			SteamUserStats.GetStat("playExp", out playExp);
			SteamUserStats.GetStat("playGold", out playGold);
			SteamUserStats.GetStat("playTicket", out playTicket);
			SteamUserStats.GetStat("roundAI", out roundAI);
			SteamUserStats.GetStat("roundVS", out roundVS);
			SteamUserStats.GetStat("maxCombo", out maxCombo);
		}
		else
		{
			Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
		}
	}

	private void OnUserStatsStored(UserStatsStored_t pCallback)
	{
		if (!((ulong)m_GameID != pCallback.m_nGameID))
		{
			if (pCallback.m_eResult == EResult.k_EResultOK)
			{
				return;
			}
			// On a validation failure it reruns the received handler with a made-up OK result for
			// this game, which reloads the achievements and counters from Steam's current values.
			if (pCallback.m_eResult == EResult.k_EResultInvalidParam)
			{
				Debug.Log("StoreStats-failed to validate");
				UserStatsReceived_t userStatsReceived_t = new UserStatsReceived_t();
				userStatsReceived_t.m_eResult = EResult.k_EResultOK;
				userStatsReceived_t.m_nGameID = (ulong)m_GameID;
				OnUserStatsReceived(userStatsReceived_t);
			}
			else
			{
				Debug.Log("failed-StroeStats");
			}
		}
	}

	/// <summary>
	/// Does nothing unless Steam is initialized; otherwise it marks the entry achieved locally,
	/// sets it in Steam and flags a store, so Update commits it on the next frame after stats are
	/// valid.
	/// </summary>
	public void UnlockAchievement(Achievement ACHID)
	{
		if (SteamManager.Initialized)
		{
			Achievment_t achievment_t = m_Achievements[(int)ACHID];
			achievment_t.m_bAchieved = true;
			SteamUserStats.SetAchievement(achievment_t.m_eAchievementID.ToString());
			m_bStoresStats = true;
		}
	}

	private void OnAchievementStored(UserAchievementStored_t pCallback)
	{
		if ((ulong)m_GameID != pCallback.m_nGameID)
		{
			return;
		}
		// A max progress of zero marks a full unlock rather than a progress notice.
		if (pCallback.m_nMaxProgress == 0)
		{
			Debug.Log("Achievement" + pCallback.m_rgchAchievementName + "unlocked");
		}
		else
		{
			Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
		}
	}

	/// <summary>
	/// Starts the leaderboard chain by finding or creating a descending numeric board; the result
	/// arrives in OnLeaderboardFindResult.
	/// </summary>
	public void setLeaderboard(string name)
	{
		LeaderboardName = name;
		SteamAPICall_t hSteamAPICall = SteamUserStats.FindOrCreateLeaderboard(name, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
		m_LeaderboardFindResult.Set(hSteamAPICall);
	}

	private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{
		if (!SteamManager.Initialized)
		{
			return;
		}
		// A zero handle or a not-found flag stops the chain and leaves any earlier board handle in
		// place.
		if (pCallback.m_hSteamLeaderboard.m_SteamLeaderboard == 0L || pCallback.m_bLeaderboardFound == 0)
		{
			Debug.LogError("There is no Leaderboard found");
			return;
		}
		m_steamLeaderboard = pCallback.m_hSteamLeaderboard;
		// Only these two board names trigger an upload; any other name just stores the handle.
		if (LeaderboardName == "PlayerExp")
		{
			UploadScore(playExp);
		}
		else if (LeaderboardName == "PlayerAch")
		{
			UploadScore(BWUIPlayerInfo.Instance.completedNum);
		}
	}

	public void DownloadLeaderboardEntries()
	{
		// Does nothing until a board has been found; it asks for global ranks 1 to 8, so at most 8
		// entries come back.
		if (m_steamLeaderboard.m_SteamLeaderboard != 0L)
		{
			Debug.Log("请求排行榜数据");
			SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(m_steamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 8);
			m_LeaderboardScoresDownloaded.Set(hSteamAPICall);
		}
	}

	private void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
	{
		// Results for a board other than the current handle are ignored, for example after
		// setLeaderboard has switched boards.
		if (!(pCallback.m_hSteamLeaderboard != m_steamLeaderboard))
		{
			if (pCallback.m_cEntryCount > 0)
			{
				Debug.Log("排行榜数据量：" + pCallback.m_cEntryCount);
				List<TopItem> list = new List<TopItem>();
				for (int i = 0; i < pCallback.m_cEntryCount; i++)
				{
					LeaderboardEntry_t pLeaderboardEntry = default(LeaderboardEntry_t);
					int[] pDetails = new int[pCallback.m_cEntryCount];
					SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out pLeaderboardEntry, pDetails, pCallback.m_cEntryCount);
					Debug.Log("用户ID：" + pLeaderboardEntry.m_steamIDUser + "用户分数" + pLeaderboardEntry.m_nScore + "用户排名" + pLeaderboardEntry.m_nGlobalRank + "Details" + pLeaderboardEntry.m_cDetails + "  " + SteamFriends.GetFriendPersonaName(pLeaderboardEntry.m_steamIDUser));
					TopItem topItem = new TopItem();
					topItem.playerid = pLeaderboardEntry.m_steamIDUser;
					topItem.Playername = SteamFriends.GetFriendPersonaName(pLeaderboardEntry.m_steamIDUser);
					topItem.Rank = pLeaderboardEntry.m_nGlobalRank;
					topItem.Value = pLeaderboardEntry.m_nScore;
					// StartCoroutine runs the row's avatar fetch on this component, so the fetch
					// stops if this object is disabled or destroyed.
					StartCoroutine(topItem.FetchAcatar());
					list.Add(topItem);
				}
				BWUIPlayerInfo.Instance.OnRefreshAllItem(list, LeaderboardName);
			}
			else
			{
				Debug.LogError("排行榜数据为空！");
			}
		}
	}

	/// <summary>
	/// The score is stored before the handle check so that a retry after a failed upload resends
	/// it; ForceUpdate replaces the player's entry even when the new score is lower.
	/// </summary>
	public void UploadScore(int score)
	{
		tempScore = score;
		if (m_steamLeaderboard.m_SteamLeaderboard != 0L)
		{
			Debug.Log("上传分数");
			SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(m_steamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, score, null, 0);
			m_LeaderboardScoreUploaded.Set(hSteamAPICall);
		}
	}

	private void OnLeaerboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
	{
		// A failed upload at once resubmits tempScore; a successful one refreshes the player's own
		// row and then downloads the top entries.
		if (pCallback.m_bSuccess != 1)
		{
			UploadScore(tempScore);
			return;
		}
		Debug.Log("成功上传价值数据：" + pCallback.m_nScore + "榜内数据是否需要变更：" + pCallback.m_bScoreChanged + "新的排名：" + pCallback.m_nGlobalRankNew + "上次排名：" + pCallback.m_nGlobalRankPrevious);
		TopItem topItem = new TopItem();
		topItem.playerid = SteamUser.GetSteamID();
		topItem.Playername = SteamFriends.GetPersonaName();
		topItem.Rank = pCallback.m_nGlobalRankNew;
		topItem.Value = pCallback.m_nScore;
		BWUIPlayerInfo.Instance.OnRefreshSelf(topItem);
		DownloadLeaderboardEntries();
	}

	public void getAvatar()
	{
		StartCoroutine(FetchAcatar(SteamManager.steamID));
	}

	private IEnumerator FetchAcatar(CSteamID id)
	{
		// Steam returns -1 while the avatar is still loading, so the loop polls once per frame; 0
		// means there is no avatar and leaves downloadedAvatar unchanged.
		int icon = SteamFriends.GetMediumFriendAvatar(id);
		while (icon == -1)
		{
			yield return null;
			icon = SteamFriends.GetMediumFriendAvatar(id);
		}
		if (icon > 0)
		{
			uint width;
			uint height;
			SteamUtils.GetImageSize(icon, out width, out height);
			if (width > 0 && height > 0)
			{
				// The buffer holds 4 bytes per pixel, so an image of 64 by 64 needs 16384 bytes.
				byte[] array = new byte[4 * (int)width * (int)height];
				SteamUtils.GetImageRGBA(icon, array, 4 * (int)width * (int)height);
				downloadedAvatar = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false);
				downloadedAvatar.LoadRawTextureData(array);
				downloadedAvatar.Apply();
			}
		}
	}
}
