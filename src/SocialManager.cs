/*
 * Wraps Google Play Games as a persistent singleton for sign-in, leaderboards, achievements and
 * cloud saves. Awake activates the platform with saved games enabled. Authenticate signs in, and
 * on success OnAuthentication caches the player's achievements by id and pulls the cloud save.
 * Cloud data lives in one slot: SaveDataToCloud writes the save string both as its description and
 * as ASCII bytes, and RestoreDataFromCloud reads the bytes back. Every path, conflict resolution
 * included, ends in SaveManager.MergeSave, so progress from different devices is combined rather
 * than overwritten. Calls to the service do nothing unless the local user is authenticated, except
 * ShowAchievements, which starts sign-in instead.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using System.Collections.Generic;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;


public class SocialManager : MonoBehaviour
{
    public const string AUTO_SOCIAL_LOGIN_DISABLED = "SocialEnable";

    public static SocialManager Instance;

    public bool IsAuthenticated => Social.localUser.authenticated;

    /// <summary>
    /// Filled only after a successful sign-in; until then the lookup methods below treat every
    /// achievement as unknown.
    /// </summary>
    private readonly Dictionary<string, IAchievement> _achievements = new Dictionary<string, IAchievement>();

    private void Awake()
    {
        // Unity objects test as false once destroyed, so a destroyed earlier instance lets a new
        // one take over.
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;

            DontDestroyOnLoad(gameObject);

            PlayGamesPlatform.DebugLogEnabled = true;
            // Activate the Google Play Games platform
			var config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();

        }
    }

    private void Start()
    {
        Debug.Log(Social.Active);
        int autoLoginDisabled = PlayerPrefs.GetInt(AUTO_SOCIAL_LOGIN_DISABLED, 0);
        if (autoLoginDisabled == 0)
        {
            Authenticate();
        }
    }

    public void Authenticate()
    {
        Debug.Log("TRY AUTENT: " + Social.localUser.userName + " : " + Social.localUser.id);
        Social.localUser.Authenticate(OnAuthentication);
    }
    
    private void OnAuthentication(bool success, string error)
    {
        string uasrInfo = "Username: " + Social.localUser.userName +
                          "\nUser ID: " + Social.localUser.id +
                          "\nIsUnderage: " + Social.localUser.underage;

        Debug.Log(uasrInfo);

        Debug.Log("AUTENT OnAuthentication");

        // Now that we're successfully authenticated, you can access Achievements
        if (success)
        {
            Debug.Log("AUTENT SUCCES");

            // The cache is rebuilt from scratch on each load, so a repeated sign-in does not hit
            // duplicate keys in Add.
            Social.LoadAchievements(achievements => {
                _achievements.Clear();
                if (achievements.Length > 0)
                {
                    foreach (IAchievement achievement in achievements)
                    {
                        _achievements.Add(achievement.id, achievement);
                    }
                }
            });

            RestoreDataFromCloud();
        }
        else
        {
            Debug.Log(error);
        }

        // Prefs are flushed after every sign-in attempt, whether it succeeded or not.
        PlayerPrefs.Save();
    }

    public void ShowLeaderboard(int leaderboardId = -1)
    {
        Debug.Log("SHOW LEADERBOARD");
        if (Social.localUser.authenticated)
        {
            Debug.Log("AUTENT");
            // Only the default -1 opens the general leaderboard screen; any other number does
            // nothing.
            if (leaderboardId == -1)
            {
                Debug.Log("Show LeaderbordUI");
                Social.ShowLeaderboardUI();
            }
        }
    }

    public void ShowLeaderboard(string id)
    {
        Debug.Log("SHOW LEADERBOARD");
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(id);

        }
    }

    public void ShowAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Authenticate();
        }
    }

    public void ReportLeaderboard(string leaderboardID, long score)
    {
        if (this.IsAuthenticated && !string.IsNullOrEmpty(leaderboardID))
        {
            // The score result is ignored, and an empty id or a signed-out user skips the report
            // silently.
            Social.ReportScore(score, leaderboardID, success => { });
        }
    }

    public void ReportAchievement(string achievementId, double progress)
    {
        Debug.Log("report Ach: " + achievementId);

        if (Social.localUser.authenticated)
        {
            // report progress
            Social.ReportProgress(achievementId, progress, (success) =>
            {
                Debug.Log("reported Ach: " + achievementId);
            });
        }
    }

    public void ReportIncrementAchievement(string achievementId, int steps)
    {
        if (Social.localUser.authenticated)
        {
        }
    }

    public float GetAchievementProgress(string achievementId)
    {
        IAchievement achievement;
        _achievements.TryGetValue(achievementId, out achievement);
        // An id that is missing from the cache, for example before sign-in, reads as 100 percent.
        return achievement != null ? (float)achievement.percentCompleted : 100;
    }

    public bool IsAchievementCompleted(string achievementId)
    {
        IAchievement achievement;
        _achievements.TryGetValue(achievementId, out achievement);
        // An unknown id likewise counts as completed, so a check made before the cache loads
        // reports true.
        return achievement == null || achievement.completed;
    }


    public void SaveDataToCloud(string savedata)
    {
        Debug.Log("Start push to cloud");


        if (!Social.localUser.authenticated)
        {
            return;
        }
        Debug.Log("cloud PlayGamesPlatform.Instance.SavedGame");

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;



        if (savedGameClient == null)
        {

            return;
        }
        Debug.Log("savedGameClient != null");

        // Opens the CosmoSave slot from cache or network, creating it if it is missing;
        // conflicting versions are handed to ResolveGameSaveConflict.
        savedGameClient.OpenWithManualConflictResolution(
             "CosmoSave",
            DataSource.ReadCacheOrNetwork,
            true,
            ResolveGameSaveConflict,
            (status, game) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    SavedGameMetadataUpdate.Builder updateBuilder = new SavedGameMetadataUpdate.Builder();
                    // The same string goes into the metadata description, which the conflict
                    // handler merges, and into the body bytes, which RestoreDataFromCloud reads.
                    updateBuilder = updateBuilder.WithUpdatedDescription(savedata);
                    SavedGameMetadataUpdate updatedMetadata = updateBuilder.Build();

                    //save segments into a binary array 
                    byte[] rawdata = System.Text.Encoding.ASCII.GetBytes(savedata);

                    savedGameClient.CommitUpdate(game, updatedMetadata, rawdata, (successStatus, savedGame) => { });
                }
            });
    }

    /// <summary>
    /// Merging both descriptions in turn folds both conflicting versions into the save held by
    /// SaveManager; choosing a version then lets the open request complete.
    /// </summary>
    void ResolveGameSaveConflict(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData)
    {
        Debug.Log("DEBUG - ResolveGameSaveConflict()");

        // Read the local save
        SaveManager.instance.MergeSave(original.Description);

        // Read the cloud save
        SaveManager.instance.MergeSave(unmerged.Description);

        resolver.ChooseMetadata(original);
    }

    public void RestoreDataFromCloud()
    {
        Debug.Log("RestoreDataFromCloud()");

        if (!Social.localUser.authenticated)
        {
            return;
        }
        Debug.Log("RestoreDataFromCloud(): autent Succes");

        string saveDataAsString = string.Empty;
        
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        if (savedGameClient == null)
        {

            return;
        }

        Debug.Log("RestoreDataFromCloud(): client OK");
            

        savedGameClient.OpenWithManualConflictResolution(
             "CosmoSave", // name of save (like you sent to UI function above)
             DataSource.ReadCacheOrNetwork, // how to read, not important while developing
             true, // create the save file if it does not exist
             ResolveGameSaveConflict, // callback function to resolve conflicts between 2 ore more saved games
             (status, game) => {

                 Debug.Log("RestoreDataFromCloud(): completed callback");

                 if (status == SavedGameRequestStatus.Success)
                 {
                     // The body is read only after the slot has opened successfully, and the
                     // string is restored only if this read succeeds too.
                     savedGameClient.ReadBinaryData(game, (status2, data) =>
                     {

                            //just trying to make sure that the status comes out valid before loading the data
                            Debug.Log("RestoreDataFromCloud(): ReadBinaryData");

                         if (status2 == SavedGameRequestStatus.Success)
                         {
                                //convert the save into a string from a saved binary array
                                saveDataAsString = System.Text.Encoding.ASCII.GetString(data);

                             Debug.Log("RestoreDataFromCloud(): " + saveDataAsString);

                             RestoreSaveFromData(saveDataAsString);
                         }
                     });
                 }
             }
        );
    }

    private void RestoreSaveFromData(string saveDataAsString)
    {
        Debug.Log("RestoreSaveFromData() - " + saveDataAsString + ", " + Social.localUser.authenticated);

        // An empty string, such as the body of a slot the open call has just created, is ignored
        // rather than merged.
        if (string.IsNullOrEmpty(saveDataAsString))
        {
            return;
        }

        Debug.Log("restore save: data valide");

        // Sign-in is checked again because this runs from an asynchronous callback, and the state
        // may have changed since the request.
        if (!Social.localUser.authenticated)
        {
            return;
        }
        Debug.Log("restore save: Autent OK");

        // Read the local save
        SaveManager.instance.MergeSave(saveDataAsString);
    }
}
