// Stand-in for Google Play Games (sign-in, leaderboards, saved games): the local player signs in at once, scores stay in memory, saved games are files in persistentDataPath/savedgames.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform _instance;

        public ISavedGameClient SavedGame { get; } = new SavedGameFiles();

        public static void InitializeInstance(PlayGamesClientConfiguration p_configuration)
        {
            // This stub ignores the configuration, unlike the real platform, which builds its
            // client from it.
            _instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = _instance ?? new PlayGamesPlatform();
            return (PlayGamesPlatform)Social.Active;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged
    }

    public enum SavedGameRequestStatus
    {
        Success = 1,
        InternalError = -2
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string p_filename, DataSource p_source, ConflictResolutionStrategy p_strategy, Action<SavedGameRequestStatus, ISavedGameMetadata> p_callback);
        void CommitUpdate(ISavedGameMetadata p_metadata, SavedGameMetadataUpdate p_update, byte[] p_data, Action<SavedGameRequestStatus, ISavedGameMetadata> p_callback);
        void ReadBinaryData(ISavedGameMetadata p_metadata, Action<SavedGameRequestStatus, byte[]> p_callback);
    }

    class SavedGameFiles : ISavedGameClient
    {
        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
        }

        static string PathOf(ISavedGameMetadata p_metadata)
        {
            return Path.Combine(Application.persistentDataPath, "savedgames", p_metadata.Filename);
        }

        public void OpenWithAutomaticConflictResolution(string p_filename, DataSource p_source, ConflictResolutionStrategy p_strategy, Action<SavedGameRequestStatus, ISavedGameMetadata> p_callback)
        {
            // This stub ignores the source and the strategy and reports success at once, while the
            // real client opens the snapshot on the Play Games servers.
            p_callback(SavedGameRequestStatus.Success, new Metadata { Filename = p_filename });
        }

        public void CommitUpdate(ISavedGameMetadata p_metadata, SavedGameMetadataUpdate p_update, byte[] p_data, Action<SavedGameRequestStatus, ISavedGameMetadata> p_callback)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(p_metadata)));
            File.WriteAllBytes(PathOf(p_metadata), p_data);
            p_callback(SavedGameRequestStatus.Success, p_metadata);
        }

        public void ReadBinaryData(ISavedGameMetadata p_metadata, Action<SavedGameRequestStatus, byte[]> p_callback)
        {
            // A file that was never written gives Success with null data here.
            p_callback(SavedGameRequestStatus.Success, File.Exists(PathOf(p_metadata)) ? File.ReadAllBytes(PathOf(p_metadata)) : null);
        }
    }
}
