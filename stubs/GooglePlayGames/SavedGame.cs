// Stand-in for Google Play Games' saved-game API (GPGS plugin for Unity, not rebuilt): one slot per name, kept in a file cloud_<name>.bin under persistentDataPath.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        AuthenticationError = -3,
    }

    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);

    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    public interface ISavedGameMetadata
    {
        string Description { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict, ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }

    public struct SavedGameMetadataUpdate
    {
        private bool m_descriptionUpdated;
        private string m_newDescription;

        internal bool IsDescriptionUpdated
        {
            get { return m_descriptionUpdated; }
        }

        internal string UpdatedDescription
        {
            get { return m_newDescription; }
        }

        public struct Builder
        {
            private bool m_descriptionUpdated;
            private string m_newDescription;

            public Builder WithUpdatedDescription(string description)
            {
                m_newDescription = description;
                m_descriptionUpdated = true;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { m_descriptionUpdated = m_descriptionUpdated, m_newDescription = m_newDescription };
            }
        }
    }

    internal sealed class FileSavedGameMetadata : ISavedGameMetadata
    {
        internal string Filename;

        public string Description { get; internal set; }
    }

    // The slot file holds the description, then the data bytes (BinaryWriter layout).
    internal sealed class FileSavedGameClient : ISavedGameClient
    {
        private readonly UnityEngine.SocialPlatforms.ILocalUser m_user;

        internal FileSavedGameClient(UnityEngine.SocialPlatforms.ILocalUser user)
        {
            m_user = user;
        }

        internal static string SlotPath(string filename)
        {
            return Path.Combine(Application.persistentDataPath, "cloud_" + filename + ".bin");
        }

        public void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict, ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            if (!m_user.authenticated)
            {
                completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            byte[] data;
            FileSavedGameMetadata metadata = new FileSavedGameMetadata { Filename = filename, Description = Read(filename, out data) };
            completedCallback(SavedGameRequestStatus.Success, metadata);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            FileSavedGameMetadata old = (FileSavedGameMetadata)metadata;
            string description = updateForMetadata.IsDescriptionUpdated ? updateForMetadata.UpdatedDescription : old.Description;
            using (BinaryWriter writer = new BinaryWriter(File.Create(SlotPath(old.Filename))))
            {
                writer.Write(description ?? "");
                writer.Write(updatedBinaryData.Length);
                writer.Write(updatedBinaryData);
            }
            callback(SavedGameRequestStatus.Success, new FileSavedGameMetadata { Filename = old.Filename, Description = description });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            byte[] data;
            Read(((FileSavedGameMetadata)metadata).Filename, out data);
            completedCallback(SavedGameRequestStatus.Success, data);
        }

        private static string Read(string filename, out byte[] data)
        {
            string path = SlotPath(filename);
            if (!File.Exists(path))
            {
                data = new byte[0];
                return "";
            }
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                string description = reader.ReadString();
                data = reader.ReadBytes(reader.ReadInt32());
                return description;
            }
        }
    }
}
