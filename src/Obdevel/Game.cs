/*
 * Defines the notification payloads the game publishes and the persistent Game object that owns
 * the user's save. The first Game to awake becomes the instance, survives scene loads, subscribes
 * to notifications and loads the save; any later copy destroys itself. A save is JSON encrypted by
 * CryptoSystem and written to a local file, the keychain, iCloud and a Google cloud save. Loading
 * tries these stores in that order, and the cloud answer arrives later as an event. Most event
 * handlers update counters on the user and save at once.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;

using Obdevel;

public class StartGameEvent
{
    public bool m_delay;

    public StartGameEvent(bool p_delay)
    {
        m_delay = p_delay;
    }
}

public class CollectEvent
{
    public CollectEvent()
    {
    }
}

public class ScoreUpdateEvent
{
    public bool m_newBestScore;

    public ScoreUpdateEvent(bool p_newBestScore)
    {
        m_newBestScore = p_newBestScore;
    }
}

public class GameOverEvent
{
    public int m_score;
    public bool m_newBestScore;
    public int m_itemCount;
    public int m_currencyCount;
    public int m_timer;
    public bool m_displayForcedAd;

    public GameOverEvent(int p_score, bool p_newBestScore, int p_currencyCount, int p_itemCount, float p_timer, bool p_displayForcedAd)
    {
        m_displayForcedAd = p_displayForcedAd;
        m_score = p_score;
        m_newBestScore = p_newBestScore;
        m_itemCount = p_itemCount;
        m_currencyCount = p_currencyCount;
        // The cast drops the fraction, so a 12.9 second run records 12.
        m_timer = (int)p_timer;
    }
}

public class UpdateSharkModeEvent
{
    public UpdateSharkModeEvent()
    {
    }
}

namespace Obdevel
{
    public class Game : MonoBehaviour
    {
        /// <summary>
        /// Set only by the first Game whose Awake runs; AddSkin does nothing while it is null.
        /// </summary>
        private static Game Instance;

        private static UserData _user;

        public static UserData User
        {
            get
            {
                return _user;
            }
        }

        public GameData m_data;
        /// <summary>
        /// Reads the instance's asset, so it throws a NullReferenceException before any Game has
        /// awoken.
        /// </summary>
        public static GameData Data
        {
            get
            {
                return Instance.m_data;
            }
        }

        public GameObject m_prefabAnalytics;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                Application.targetFrameRate = 60;

                DontDestroyOnLoad(gameObject);
                NotificationSystem.Subscribe(this);

                // The user object exists before LoadUser, so a missing save leaves its defaults in
                // place, and missions are refreshed only after saved data has been merged in.
                _user = new UserData();
                LoadUser();

                MissionSystem.RefreshMission();

                if (m_prefabAnalytics != null)
                {
                    Instantiate(m_prefabAnalytics);
                }

                LanguageManager.Init();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public static void LoadUser()
        {
            string saveValue = string.Empty;

            // load from file
            if (File.Exists(UserData.Path))
            {
                saveValue = File.ReadAllText(UserData.Path);
            }
            // Each later source is tried only when the earlier ones gave nothing, so a file with
            // text stops the chain even if another store holds different data.
            if (string.IsNullOrEmpty(saveValue))
            {
                saveValue = KeychainWrapper.GetValue("save");
            }
            if (string.IsNullOrEmpty(saveValue))
            {
                saveValue = iCloudWrapper.GetValue("save");
            }
            // ask the cloud, which answers once signed in
            if (string.IsNullOrEmpty(saveValue)) GoogleSaveGame.LoadFromCloud("save");
            // decrypt and apply
            if (!string.IsNullOrEmpty(saveValue))
            {
                string saveDecrytped = CryptoSystem.Decryption(saveValue);
                // FromJsonOverwrite fills the existing user, so fields absent from the saved JSON
                // keep their constructor values.
                JsonUtility.FromJsonOverwrite(saveDecrytped, _user);
            }
        }

        public static void ResetUser()
        {
            // Replacing the object drops all progress, and SaveUser then overwrites every store
            // with the fresh data.
            _user = new UserData();
            MissionSystem.RefreshMission();
            SaveUser();
        }

        public static void SaveUser()
        {
            if (File.Exists(UserData.Path))
            {
                File.Delete(UserData.Path);
            }

            // Every store gets the same ciphertext, so whichever one LoadUser reads first decrypts
            // to the same state.
            string saveTxt = JsonUtility.ToJson(_user);
            // encrypt save
            string saveTxtCrypted = CryptoSystem.Encryption(saveTxt);
            // write to file
            File.WriteAllText(UserData.Path, saveTxtCrypted);
            // save cypher in keychain
            KeychainWrapper.SetValue(saveTxtCrypted, "save");
            // save cypher in icloud
            iCloudWrapper.SetValue(saveTxtCrypted, "save");
            // save cypher in the cloud
            GoogleSaveGame.SaveToCloud(saveTxtCrypted, "save");
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Saves only when the app goes to the background, not when it resumes.
            if (pauseStatus)
            {
                SaveUser();
            }
        }

        public static void AddSkin(SkinSetting p_setting)
        {
            // Ignores a null setting or a skin already owned, so a duplicate add does not save.
            if (Instance != null && p_setting != null && !_user.m_skins.Contains(p_setting.m_id))
            {
                _user.m_skins.Add(p_setting.m_id);
                SaveUser();
            }
        }

        /// <summary>
        /// Arrives after LoadFromCloud; the cloud copy overwrites the current user, missions are
        /// refreshed and the game scene is reloaded.
        /// </summary>
        public void HandleEvent(GoogleSaveGameLoadEvent p_event)
        {
            if (!string.IsNullOrEmpty(p_event.m_data))
            {
                string dataStringDecrypted = CryptoSystem.Decryption(p_event.m_data);
                JsonUtility.FromJsonOverwrite(dataStringDecrypted, _user);
                MissionSystem.RefreshMission();
                SceneSystem.Load("SceneGame", true);
            }
        }

        /// <summary>
        /// The product id is matched by substring in a fixed order: noads, bundle, pack, and
        /// anything else is parsed as a numeric skin id, which makes int.Parse throw if it is not
        /// one. For example, an id containing both bundle and pack takes the bundle branch.
        /// </summary>
        public void HandleEvent(PurchaseEvent p_event)
        {
            if (p_event.m_id.Contains("noads"))
            {
                User.m_purchaseCount += 1;
                SaveUser();
            }
            else if (p_event.m_id.Contains("bundle"))
            {
                // The purchase counter rises before the lookup; the save and scene reload happen
                // only when the bundle is found.
                User.m_purchaseCount += 1;

                BundleData data = Data.m_bundles.Find(delegate (BundleData i) { return i.m_id == p_event.m_id; });
                if (data != null)
                {
                    for (int i = 0; i < data.m_skins.Count; i++)
                    {
                        int skin = data.m_skins[i];
                        // Skins already owned are skipped, so only new ones are queued for the
                        // unlock animation and announced.
                        if (!User.m_skins.Contains(skin))
                        {
                            User.m_skins.Add(skin);
                            User.m_animationSkinUnlocked.Add(skin);

                            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Pay, skin));
                        }
                    }
                    SaveUser();
                    SceneSystem.Load("SceneGame", true);
                }
            }
            else if (p_event.m_id.Contains("pack"))
            {
                User.m_purchaseCount += 1;

                ShopPackData data = Data.m_packs.Find(delegate (ShopPackData i) { return i.m_id == p_event.m_id; });
                if (data != null)
                {
                    // The reward prefab is given the amount before Popup.Display shows it, and the
                    // currency and its update event follow.
                    RewardDisplay rd = Data.m_rewardCurrency.GetComponent<RewardDisplay>();
                    rd.SetReward(data.m_amount);
                    Popup.Display(Data.m_rewardCurrency, false);
                    User.AddCurrency(data.m_amount);
                    NotificationSystem.Publish(new CurrencyUpdateEvent());
                }
                SaveUser();
            }
            else
            {
                int skin = int.Parse(p_event.m_id);
                // A skin already owned changes nothing, not even the purchase counter.
                if (!User.m_skins.Contains(skin))
                {
                    User.m_purchaseCount += 1;
                    User.m_skins.Add(skin);
                    User.m_animationSkinUnlocked.Add(skin);
                    SaveUser();
                    NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Pay, skin));
                    SceneSystem.Load("SceneGame", true);
                }
            }
        }

        public void HandleEvent(WatchAdEvent p_event)
        {
            User.m_adWatchCount += 1;
            SaveUser();
        }

        public void HandleEvent(ShareScoreEvent p_event)
        {
            User.m_shareCount += 1;
            SaveUser();
        }

        public void HandleEvent(ShareSkinEvent p_event)
        {
            User.m_shareCount += 1;
            SaveUser();
        }

        public void HandleEvent(PurchaseCurrencyEvent p_event)
        {
            SaveUser();
        }

        public void HandleEvent(GameOverEvent p_event)
        {
            if (p_event.m_displayForcedAd)
            {
                AdSystem.DisplayAdSkippableVideo();
            }
            User.m_gameCounter += 1;
            User.m_playTime += p_event.m_timer;

            // The best score goes to a separate field chosen by the current skin: id 84 to
            // m_bestScoreSpecial1, id 91 to m_bestScoreSpecial2, and any other id to m_bestScore.
            if (p_event.m_newBestScore)
            {
                if (GameController.Skin.m_id == 84)
                {
                    _user.m_bestScoreSpecial1 = p_event.m_score;
                }
                else if(GameController.Skin.m_id == 91)
                {
                    _user.m_bestScoreSpecial2 = p_event.m_score;
                }
                else
                {
                    _user.m_bestScore = p_event.m_score;
                }
            }

            SaveUser();
        }

        public void HandleEvent(SkinSelectionEvent p_event)
        {
            SaveUser();
        }

        public void HandleEvent(NewSkinEvent p_event)
        {
            SaveUser();
        }

        public void HandleEvent(CurrencyUpdateEvent p_event)
        {
            // Currency changes during play are not saved here; they are written only once the game
            // is over.
            if (GameController.IsGameOver)
                SaveUser();
        }

        public void HandleEvent(MissionStackUpdateEvent p_event)
        {
            SaveUser();
        }

        public void HandleEvent(DisplayCollectionEvent p_event)
        {
            SaveUser();
        }

        public void HandleEvent(AudioMuteEvent p_event)
        {
            SaveUser();
        }
    }
}
