/*
 * Saves and loads a string in a Google Play Games saved game, encoded as UTF-8. SaveToCloud keeps
 * the data in a static field and opens the slot named by the key, and the Save callback commits
 * it; LoadFromCloud opens the slot, reads it in Load and ReadSaveData, and publishes the text as a
 * GoogleSaveGameLoadEvent. When the user is not signed in or a step fails, only a log line is
 * written.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Carries decoded cloud save text to subscribers.
/// </summary>
public class GoogleSaveGameLoadEvent
{
    public string m_data;
    public GoogleSaveGameLoadEvent(string p_data)
    {
        m_data = p_data;
    }
}

public class GoogleSaveGame : MonoBehaviour
{
    /// <summary>
    /// Set true by every LoadFromCloud call, even when not signed in; nothing here resets it.
    /// </summary>
    public static bool loadSave = false;
    static GoogleSaveGame Instance;
    /// <summary>
    /// Shared by all saves: the Save callback commits whatever the latest SaveToCloud stored at the
    /// time it runs.
    /// </summary>
    static string _dataToSave;
    void Awake()
    {
        if (Instance == null)
        {
            // The first instance is kept; later ones leave it unchanged.
            Instance = this;
        }
    }
    public static void SaveToCloud(string p_data, string p_key)
    {
        _dataToSave = p_data;
        // Conflicting copies are resolved by keeping the one with the longest playtime; the
        // callbacks are instance methods, so Awake must have set Instance.
        if (UnityEngine.Social.Active != null && UnityEngine.Social.Active.localUser != null && UnityEngine.Social.Active.localUser.authenticated)
        {
            (UnityEngine.Social.Active as PlayGamesPlatform).SavedGame.OpenWithAutomaticConflictResolution(p_key, DataSource.ReadCacheOrNetwork,
                    ConflictResolutionStrategy.UseLongestPlaytime, Instance.Save);
        }
        else
        {
            Debug.Log("Not authenticated!");
        }
    }
    public static void LoadFromCloud(string p_key)
    {
        loadSave = true;
        if (UnityEngine.Social.Active != null && UnityEngine.Social.Active.localUser != null && UnityEngine.Social.Active.localUser.authenticated)
        {
            (UnityEngine.Social.Active as PlayGamesPlatform).SavedGame.OpenWithAutomaticConflictResolution(p_key, DataSource.ReadCacheOrNetwork,
                    ConflictResolutionStrategy.UseLongestPlaytime, Instance.Load);
        }
    }
    void Save(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (UnityEngine.Social.Active != null && UnityEngine.Social.Active.localUser != null && UnityEngine.Social.Active.localUser.authenticated && status == SavedGameRequestStatus.Success)
        {
            byte[] data = ToBytes(_dataToSave);
            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            // An empty metadata update, so only the data bytes change.
            SavedGameMetadataUpdate updatedMetadata = builder.Build();
            (UnityEngine.Social.Active as PlayGamesPlatform).SavedGame.CommitUpdate(game, updatedMetadata, data, SaveResult);
        }
        else
        {
            UnityEngine.Debug.LogWarning("Error Save game: " + status);
        }
    }
    void Load(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (UnityEngine.Social.Active != null && UnityEngine.Social.Active.localUser != null && UnityEngine.Social.Active.localUser.authenticated && status == SavedGameRequestStatus.Success)
        {
            (UnityEngine.Social.Active as PlayGamesPlatform).SavedGame.ReadBinaryData(game, ReadSaveData);
        }
        else
        {
            UnityEngine.Debug.LogWarning("Error Load game: " + status);
        }
    }
    void ReadSaveData(SavedGameRequestStatus status, byte[] data)
    {
        // On failure only a warning is logged, so subscribers hear nothing.
        if (status == SavedGameRequestStatus.Success)
        {
            // A null payload is ignored and no event is published.
            if (data != null)
            {
                string result = FromBytes(data);
                NotificationSystem.Publish(new GoogleSaveGameLoadEvent(result));
            }
        }
        else
        {
            UnityEngine.Debug.LogWarning("Error ReadSaveData game: " + status);
        }
    }

    void SaveResult(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            UnityEngine.Debug.Log("Save written");
        }
        else
        {
            UnityEngine.Debug.LogWarning("Error saving game: " + status);
        }
    }

    private byte[] ToBytes(string toConvert)
    {
        return Encoding.UTF8.GetBytes(toConvert);
    }

    private string FromBytes(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }
}
