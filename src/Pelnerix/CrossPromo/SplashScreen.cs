/*
 * Shows a full-screen cross-promotion image for another game, chosen from a remotely downloaded
 * JSON list, and keeps which games were shown and when in PlayerPrefs. DowloadConfiguration
 * fetches and parses the list, restores or picks the current game and hands off to
 * DisplaySplashScreenAfterRequirementsCheck. That check either destroys the object or starts
 * DisplaySplashScreen, which downloads the image, enables the Canvas, persists the updated local
 * state and optionally freezes Time.timeScale. OnClose and OnClick restore the time scale and
 * destroy the object. The remote list, the local state and the chosen game are kept in fields that
 * these steps share, so the download has to finish before any display or click handler runs.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Pelnerix.CrossPromo
{
    public class SplashScreen : MonoBehaviour
    {

        #region Constantes
        /// <summary>
        /// Sentinel for IntervalDays; it is also the default when the remote JSON omits the field,
        /// so a missing value turns the splash off.
        /// </summary>
        internal const int DISPLAY_DISABLED = -1;
        /// <summary>
        /// PlayerPrefs key under which SplashScreenLocalData is stored as JsonUtility JSON.
        /// </summary>
        private const string CROSSPROMO_SPLASHSCREEN_LOCAL_DATA = "CrossPromo_SplashScreen_Local_Data";
        private const string DataUrl = "https://promo-cdn.example/games/mobile_games/cross_promo/cosmobot.json";
        #endregion Constantes

        #region Variables

        #region Public and inspector
        /// <summary>
        /// Its sizeDelta is set in Awake and also sets the starting dimensions of the downloaded
        /// texture.
        /// </summary>
        public RawImage SplashImage;

        public bool PauseGameOnDisplay = true;
        #endregion

        #region Privates
        private SplashScreenRemoteData _remoteData;
        private SplashScreenGameRemoteData _currentGameData;

        /// <summary>
        /// Only written when PauseGameOnDisplay is true at display time, and restored by
        /// CloseSplashScreen.
        /// </summary>
        private float _timeScaleBeforePause;

        /// <summary>
        /// Landscape dimensions; portrait screens use them with x and y swapped.
        /// </summary>
        private readonly Vector2 SPLASHSCREEN_SIZE_43 = new Vector2(1600, 1200);
        private readonly Vector2 SPLASHSCREEN_SIZE_169 = new Vector2(1920, 1080);


        private SplashScreenLocalData _localData;
        #endregion Privates
        #endregion Variables

        #region Unity Lifecycle

        /// <summary>
        /// Sizing and local settings come first, so both are ready before any downloaded
        /// configuration is applied.
        /// </summary>
        private void Awake()
        {
            _remoteData = null;

            UpdateRawImageSize();

            GetLocalSettings();

            StartCoroutine(DowloadConfiguration());
        }

        /// <summary>
        /// On a network error it logs and stops without displaying or destroying anything.
        /// </summary>
        private IEnumerator DowloadConfiguration()
        {
            WWW w = new WWW(DataUrl);
            yield return w;

            if (w.error != null)
            {
                Debug.Log("Error .. " + w.error);
                yield break;
            }

            Debug.Log("Found ... ==>" + w.text + "<==");

            string s = w.text;
            if (string.IsNullOrEmpty(s)) { s = string.Empty; }

            _remoteData = JsonConvert.DeserializeObject<SplashScreenRemoteData>(s);
            // Must run exactly once per parsed object, because Dictionary.Add throws on an AppName
            // that is already present.
            _remoteData.ComputeGamesData();

            // A stored game that no longer appears in the remote list is replaced with a newly
            // picked one.
            if (!_remoteData.GameRemoteDatas.ContainsKey(_localData.CurrentGame))
            {
                _localData.CurrentGame = PickNewRandomGame();
            }

            _currentGameData = _remoteData.GameRemoteDatas[_localData.CurrentGame];

            DisplaySplashScreenAfterRequirementsCheck();
        }

        private void GetLocalSettings()
        {
            var key = CROSSPROMO_SPLASHSCREEN_LOCAL_DATA;
            var defaultValue = new SplashScreenLocalData
            {
                LastDisplayDate = DateTime.MinValue.ToString(SplashScreenLocalData.DISPLAY_DATE_FORMAT, CultureInfo.InvariantCulture)
            };
            // With no saved entry, the default has LastDisplayDate at DateTime.MinValue, so the
            // interval check treats the splash as long overdue.
            var value = PlayerPrefs.GetString(key, JsonUtility.ToJson(defaultValue));

            _localData = JsonUtility.FromJson<SplashScreenLocalData>(value);
        }
        #endregion

        #region SplashScreen Public events

        public void OnClose()
        {
            // Passes PauseGameOnDisplay so the saved time scale is restored only when
            // DisplaySplashScreen actually paused.
            CloseSplashScreen(PauseGameOnDisplay);
        }

        public void OnClick()
        {
            // Only the Android store URL is opened, whatever the platform.
            Application.OpenURL(_currentGameData.AndroidStoreUrl);

            CloseSplashScreen(PauseGameOnDisplay);
        }
        #endregion SplashScreen Public events

        #region Methods
        private void UpdateRawImageSize()
        {
            // Long side divided by short side, so the value is at least 1 in either orientation;
            // e.g. 1080x1920 gives 1.777, while 1536x2048 gives 1.333.
            float ratioScreen = Screen.width < Screen.height ? (float)Screen.height / (float)Screen.width : (float)Screen.width / (float)Screen.height;

            Vector2 sizeWanted;
            if (Screen.height > Screen.width) // Portrait
            {
                // Splashscreen Portrait
                if (ratioScreen >= 1.77f)
                {
                    sizeWanted = new Vector2(SPLASHSCREEN_SIZE_169.y, SPLASHSCREEN_SIZE_169.x);
                }
                else
                {
                    sizeWanted = new Vector2(SPLASHSCREEN_SIZE_43.y, SPLASHSCREEN_SIZE_43.x);
                }
            }
            else
            { // Landscape
              // Splashscreen landscape
                if (ratioScreen >= 1.77f)
                {
                    sizeWanted = new Vector2(SPLASHSCREEN_SIZE_169.x, SPLASHSCREEN_SIZE_169.y);
                }
                else
                {
                    sizeWanted = new Vector2(SPLASHSCREEN_SIZE_43.x, SPLASHSCREEN_SIZE_43.y);
                }
            }

            SplashImage.rectTransform.sizeDelta = sizeWanted;
        }

        private void CloseSplashScreen(bool hasPausedGame = false)
        {
            if (hasPausedGame)
            {
                Time.timeScale = _timeScaleBeforePause;
            }

            // Destroys the whole splash GameObject, so every close ends this instance.
            Destroy(gameObject);
        }

        private void DisplaySplashScreenAfterRequirementsCheck()
        {
            // Order matters: disabled wins, then a changed remote list forces a display regardless
            // of date, and only then is the interval checked.
            if (_remoteData.IntervalDays == DISPLAY_DISABLED)
            {
                CloseSplashScreen();
                return;
            }

            if (_localData.RemoteDataHash != _remoteData.Hash)
            {
                StartCoroutine(DisplaySplashScreen());
                return;
            }

            if (!DateTime.TryParseExact(_localData.LastDisplayDate, SplashScreenLocalData.DISPLAY_DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime lastDisplayDate))
            {
                throw new Exception("[CrossPromo] Failed to parse last display date from PlayerPrefs");
            }

            var dateDiff = DateTime.UtcNow - lastDisplayDate;

            // E.g. IntervalDays 3 with the last display 1.5 days ago logs 1.5 days to wait and
            // closes.
            if (dateDiff.TotalDays >= _remoteData.IntervalDays)
            {
                StartCoroutine(DisplaySplashScreen());
                return;
            }

            Debug.Log($"[CrossPromo] Already displayed, still {_remoteData.IntervalDays - dateDiff.TotalDays} days to wait");

            CloseSplashScreen();
        }

        private IEnumerator DisplaySplashScreen()
        {
            var splashScreenUrl = _currentGameData.SplashScreenUrl;

            // Only https URLs are accepted; anything else throws before a request is made.
            if (string.IsNullOrEmpty(splashScreenUrl) || !splashScreenUrl.StartsWith("https://"))
            {
                throw new Exception($"[CrossPromo] Invalid URL {splashScreenUrl} for splash screen");
            }

            UnityWebRequest www = UnityWebRequest.Get(splashScreenUrl);
            yield return www.Send();

            var image = www.downloadHandler.data;
            www.Dispose();

            // Texture2D.LoadImage resizes the texture to the decoded image, so this starting size
            // is replaced once loading succeeds.
            Texture2D texture = new Texture2D((int)SplashImage.rectTransform.sizeDelta.x, (int)SplashImage.rectTransform.sizeDelta.y, TextureFormat.RGB24, false);

            texture.wrapMode = TextureWrapMode.Clamp;
            texture.filterMode = FilterMode.Bilinear;

            if (!texture.LoadImage(image))
            {
                throw new Exception("[CrossPromo] Failed to load image into texture");
            }

            SplashImage.texture = texture;

            Canvas c = GetComponent<Canvas>();

            if (!c)
            {
                throw new Exception("[CrossPromo] Failed to display splash screen (no Canvas found)");
            }

            c.enabled = true;

            // Local state is saved only after the Canvas is enabled, so a failed download or load
            // leaves the last display date and history unchanged.
            _localData.LastDisplayDate = DateTime.UtcNow.ToString(SplashScreenLocalData.DISPLAY_DATE_FORMAT, CultureInfo.InvariantCulture);
            // The shown game joins the history before the next pick, so it is excluded from that
            // pick unless the history is reset.
            _localData.DisplayedGames.Add(_localData.CurrentGame);
            _localData.CurrentGame = PickNewRandomGame();
            _localData.RemoteDataHash = _remoteData.Hash;

            PlayerPrefs.SetString(CROSSPROMO_SPLASHSCREEN_LOCAL_DATA, JsonUtility.ToJson(_localData));

            PlayerPrefs.Save();

            if (PauseGameOnDisplay)
            {
                // Saved before zeroing so CloseSplashScreen can put back whatever scale the game
                // was running at.
                _timeScaleBeforePause = Time.timeScale;

                Time.timeScale = 0;
            }
        }

        private string PickNewRandomGame()
        {
            // Once every listed game has been shown, the history is cleared and the rotation
            // starts over; e.g. with 3 apps and 3 shown, all 3 are candidates again.
            if (_localData.DisplayedGames.Count >= _remoteData.Apps.Count)
            {
                _localData.DisplayedGames.Clear();
            }

            var availableGames = _remoteData.Apps.FindAll(s => !_localData.DisplayedGames.Contains(s.AppName)).ToList();

            return availableGames[UnityEngine.Random.Range(0, availableGames.Count)].AppName;
        }

        public void Update()
        {
            // Escape, which the Android back button maps to, quits the application rather than
            // only closing the splash.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debug.Log("back buttone clicked: " + gameObject.name);
                AdUtils.quitGame();
                Application.Quit();
            }
        }
        #endregion Methods
    }


    #region Internal Classes
    [Serializable]
    class SplashScreenGameRemoteData
    {
        public string AppName;
        public string SplashScreenUrlSquare;
        public string SplashScreenUrlWide;
        public string AndroidStoreUrl;
        public string IOSStoreUrl;

        /// <summary>
        /// Uses the same 1.77 long-to-short ratio threshold as UpdateRawImageSize, so the wide
        /// image goes with the 16:9 frame and the square image with the 4:3 frame.
        /// </summary>
        public string SplashScreenUrl
        {
            get
            {
                float ratioScreen = Screen.width < Screen.height ? (float)Screen.height / (float)Screen.width : (float)Screen.width / (float)Screen.height;

                if (ratioScreen >= 1.77f)
                {
                    return SplashScreenUrlWide;
                }
                else
                {
                    return SplashScreenUrlSquare;
                }
            }
        }
    }

    class SplashScreenRemoteData
    {
        public int IntervalDays = SplashScreen.DISPLAY_DISABLED;

        public List<SplashScreenGameRemoteData> Apps;

        public Dictionary<string, SplashScreenGameRemoteData> GameRemoteDatas = new Dictionary<string, SplashScreenGameRemoteData>();

        private string _hash;
        public string Hash
        {
            // Computed on first read from the JSON of this object and cached, so later changes to
            // the object do not change the returned value.
            get
            {
                if (string.IsNullOrEmpty(_hash))
                {
                    using (MD5 md5Hash = MD5.Create())
                    {
                        var input = Encoding.UTF8.GetBytes(JsonUtility.ToJson(this));

                        var hash = md5Hash.ComputeHash(input);

                        StringBuilder sBuilder = new StringBuilder();

                        for (int i = 0; i < hash.Length; i++)
                        {
                            // Two uppercase hex digits per byte, giving a 32-character string for
                            // the 16-byte MD5 digest.
                            sBuilder.Append(hash[i].ToString("X2"));
                        }

                        _hash = sBuilder.ToString();
                    }
                }

                return _hash;
            }
        }

        public void ComputeGamesData()
        {
            Apps.ForEach(s => GameRemoteDatas.Add(s.AppName, s));
        }
    }

    /// <summary>
    /// Persisted through JsonUtility; DisplayedGames starts as an empty list so Add and Contains
    /// work on a fresh instance.
    /// </summary>
    class SplashScreenLocalData
    {
        public const string DISPLAY_DATE_FORMAT = "yyyy.MM.dd HH:mm:ss";

        /// <summary>
        /// Compared with SplashScreenRemoteData.Hash, and any difference forces a display on the
        /// next check.
        /// </summary>
        public string RemoteDataHash;

        public string LastDisplayDate;
        public string CurrentGame;

        public List<string> DisplayedGames = new List<string>();
    }
    #endregion Internal Classes

}
