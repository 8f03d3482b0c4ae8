/*
 * Drives the menu scene. It activates Google Play Games as the Social backend, restores an earlier
 * sign-in, and keeps an in-memory StoreData copy of gems, candy bongs, dash, owned players and the
 * selected player. Awake either loads the saved data through SaveSystem or, on first launch,
 * writes starting values and sets the MARKET flag. Store actions change storeData, save it at once
 * and drive the shared error and success panels. GameController and AdsManager call back into
 * UpdateScore and RewardComplete.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using TMPro;
using UnityEngine.SocialPlatforms;

public class GameManager : MonoBehaviour
{
    //singleton instance
    public static GameManager instance;

    //player
    public Sprite[] playerSprites;
    /// <summary>
    /// Indexed by player id together with playerSprites, characters and storeData.players.
    /// </summary>
    public Material[] playerMaterials;
    public Image activePlayerImage;
    public SkinnedMeshRenderer player;
    public TextMeshProUGUI activePlayerNameText;

    //Google sign in
    PlayGamesClientConfiguration config;
    public TextMeshProUGUI userIdText;
    public GameObject signInButton;
    public GameObject loader;

    //store
    public TextMeshProUGUI gemsText, candyBongsText, dashText;
    public GameObject[] buyButtons;
    public GameObject[] selectButtons;
    public GameObject buyPanel;
    public GameObject errorPanel;
    public GameObject successPanel;
    public GameObject storePanel;
    public GameObject tipsPanel;

    //music
    public TextMeshProUGUI musicStatusText;
    public TextMeshProUGUI adStatusText;

    //player id
    int selectedPlayer;
    /// <summary>
    /// Set by ChangePlayer when the tapped player is locked; BuyPlayer unlocks this index.
    /// </summary>
    int playerToBuyId;

    /// <summary>
    /// Display names by player id; nine entries, matching the nine slots of StoreData.players.
    /// </summary>
    string[] characters;
    /// <summary>
    /// PlayerPrefs key holding 1 after a successful sign-in and 0 after a failed one.
    /// </summary>
    string SIGNEDIN = "SIGNIN";
    string isBought = "BUY";
    /// <summary>
    /// PlayerPrefs key set to 1 once starting store data has been written; GetInt returns 0 while
    /// it is absent.
    /// </summary>
    string MARKET = "MARKET";
    
    string selectColor = "#6466FF";
    string buyColor = "#FF4C43";
    /// <summary>
    /// Gems for one candy bong; dashPrice buys five dashes.
    /// </summary>
    int candyBongPrice = 10000;
    int dashPrice = 100;

    [HideInInspector]
    public string errorMessage = "";

    [HideInInspector]
    public bool isMusicOn = true;

    /// <summary>
    /// Holds defaults until Awake loads or creates the save file.
    /// </summary>
    StoreData storeData = new StoreData();

    void Awake()
    {
        //singletons
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }

        //sign in config setup
        config = new PlayGamesClientConfiguration.Builder().Build();
        // InitializeInstance and then Activate make Play Games the implementation behind
        // Social.localUser and Social.ShowLeaderboardUI.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        characters = new string[] {
            "Navely", "Jeongvely", 
            "Movely", "Savely", "Jively", 
            "Mively", "Davely", "Chevely", "Tzuvely"
        };

        //if user is logged in
        if(PlayerPrefs.GetInt(SIGNEDIN, 0) == 1) {
            signInButton.SetActive(false);
            loader.SetActive(true);

            // The callback arrives later; the loader stays visible until CheckSignin switches it
            // off.
            Social.localUser.Authenticate(success => {
                CheckSignin(success);
            });
        }

        //check if store data already exsit
        if(PlayerPrefs.GetInt(MARKET) == 1) {
            //load store data
            LoadStoreData();

            //get the active player and set player starting skin
            LastSelectedPlayer();

            //set the store UI for buy and select player buttons
            PlayerSelectionStore();

            //update store UI
            SetStoreUI();

            // Warns at menu load when the saved dash count is zero or less.
            if(storeData.dash <= 0) {
                errorMessage = "Low Dash, Buy some dash from the store";
                errorPanel.SetActive(true);
            }

            //set the active player name
            if(storeData.selectedPlayer >= 0) {
                // A selectedPlayer of -1 means no player has been chosen yet, so the first name is
                // shown instead.
                activePlayerNameText.text = characters[storeData.selectedPlayer];
            } else {
                activePlayerNameText.text = "Navely";
            }
           
        }
        else {
            //if store data does not exist
            tipsPanel.SetActive(true);
            SetStoreData();
            SetStoreUI();
        }

        //check if music is off
        if(AudioListener.volume == 0) {
            musicStatusText.text = "MUSIC OFF";
            isMusicOn = false;
        }
    }

    public void StartGame() 
    {
        // A run starts only once a player is chosen; the banner is hidden before the game scene
        // loads.
        if(storeData.selectedPlayer >= 0) {
            MusicManager.instance.PlaySelectClip();
            AdsManager.instance.HideBannerAd();
            SceneManager.LoadScene("GameScene");
        } else {
            MusicManager.instance.PlayErrorClip();
            errorMessage = "Please select your player to start the game";
            errorPanel.SetActive(true);
        }
    }

    public void ChangePlayer(int id) 
    {
        // Owned players are selected and saved at once. For a locked one, the id is remembered and
        // the buy panel opens: tapping id 3 while locked sets playerToBuyId to 3 for BuyPlayer.
        if(storeData.players[id] == 1) {
            MusicManager.instance.PlaySuccessClip();
            selectedPlayer = id;
            activePlayerNameText.text = characters[selectedPlayer];
            activePlayerImage.sprite = playerSprites[selectedPlayer];
            player.material = playerMaterials[selectedPlayer];
            storeData.selectedPlayer = selectedPlayer;
            SaveSystem.SaveData(storeData);
        } else {
            MusicManager.instance.PlaySelectClip();
            buyPanel.SetActive(true);
            playerToBuyId = id;
        }
    }

    /// <summary>
    /// Reads the field set by LastSelectedPlayer or ChangePlayer.
    /// </summary>
    public Material GetSelectedPlayer() => playerMaterials[selectedPlayer];

    public int GetSelectedPlayerId() => selectedPlayer;

    public void CloseTipsPanel() {
        tipsPanel.SetActive(false);
    }

    public void SignIn() 
    {
        MusicManager.instance.PlaySelectClip();
        signInButton.SetActive(false);
        loader.SetActive(true);

        // A user who is already authenticated skips the new request.
        if(Social.localUser.authenticated) return;
        Social.localUser.Authenticate(success => {
            CheckSignin(success);
        });
    }

    /// <summary>
    /// Stores the outcome under SIGNEDIN, so the next Awake tries to sign in automatically only
    /// after a success.
    /// </summary>
    void CheckSignin(bool success) 
    {
        
        if(success) {
            PlayerPrefs.SetInt(SIGNEDIN, 1);
            signInButton.SetActive(false);
            loader.SetActive(false);
            userIdText.text = Social.localUser.userName;
        } else {
            PlayerPrefs.SetInt(SIGNEDIN, 0);
            userIdText.text = "Failed to sign in";
            signInButton.SetActive(true);
            loader.SetActive(false);
        }
    }

    public void ShowRanking() 
    {
        MusicManager.instance.PlaySelectClip();
        Social.ShowLeaderboardUI();
    }

    public void GetReward() 
    {
        MusicManager.instance.PlaySelectClip();
        adStatusText.text = "Try again if ad not available";
        // Asks for 200 gems; AdsManager credits them through RewardComplete only when the ad
        // reports a reward.
        AdsManager.instance.DisplayRewardAd(200);
    }

    public void RewardComplete(int rewardValue) {
        // Saved at once; the on-screen counters change when CloseStore reloads the data and
        // refreshes them.
        storeData.gems += rewardValue;
        SaveSystem.SaveData(storeData);
    }

    void PlayerSelectionStore() 
    {
        // Indexes storeData.players by button position, so there can be at most nine buttons, in
        // player-id order.
        for(int i =0; i < selectButtons.Length; i++) {
            if(storeData.players[i] == 1) {
                ColorUtility.TryParseHtmlString(selectColor, out Color color);
                selectButtons[i].GetComponentInChildren<TextMeshProUGUI>().text = "SELECT";
                selectButtons[i].GetComponent<Image>().color = color;
            } else {
                ColorUtility.TryParseHtmlString(buyColor, out Color color);
                selectButtons[i].GetComponentInChildren<TextMeshProUGUI>().text = "UNLOCK";
                selectButtons[i].GetComponent<Image>().color = color;
            }
        }
    }

    void LastSelectedPlayer() {
        selectedPlayer = storeData.selectedPlayer;
        // Leaves sprite and material untouched when no player is selected (-1).
        if(selectedPlayer < 0) return;
        activePlayerImage.sprite = playerSprites[selectedPlayer];
        player.material = playerMaterials[selectedPlayer];
    }

    //music controls
    public void ToggleMusic() 
    {
        isMusicOn = !isMusicOn;

        if(isMusicOn) {
            musicStatusText.text = "MUSIC ON";
            // AudioListener.volume is global, so this mutes or unmutes all sound in the game.
            AudioListener.volume = 1;
            MusicManager.instance.PlaySelectClip();
        } else {
            musicStatusText.text = "MUSIC OFF";
            AudioListener.volume = 0;
        }
    }

    //store controllers
    public void OpenStore() 
    {
        MusicManager.instance.PlaySelectClip();
        storePanel.SetActive(true);
        AdsManager.instance.HideBannerAd();
    }

    public void BuyCandyBongs()
    {
        if(storeData.gems >= candyBongPrice) {
            MusicManager.instance.PlaySuccessClip();
            // 10000 gems buy one candy bong; with 12000 gems, this leaves 2000 and adds one bong.
            storeData.gems -= candyBongPrice;
            storeData.candyBongs++;
            SaveSystem.SaveData(storeData);
            successPanel.SetActive(true);
        } else {
            MusicManager.instance.PlayErrorClip();
            errorMessage = "You need 10000 gems to buy Candy Bong";
            errorPanel.SetActive(true);
        }
    }

    public void BuyDash() {
        if(storeData.gems >= dashPrice) {
            MusicManager.instance.PlaySuccessClip();
            storeData.gems -= dashPrice;
            // Each purchase adds five dashes for 100 gems.
            storeData.dash += 5;
            SaveSystem.SaveData(storeData);

            // Deactivating first makes an already open panel go through a fresh enable when it is
            // activated again.
            if(successPanel.activeInHierarchy) {
                successPanel.SetActive(false);
            }
            successPanel.SetActive(true);
        } else {
            MusicManager.instance.PlayErrorClip();
            errorMessage = "You need 100 gems to buy Dash";
            errorPanel.SetActive(true);
        }
    }

    public int GetAvailableDash() => storeData.dash;

    public void UpdateDash(int availableDash) {
        // Replaces the saved count rather than adding to it.
        storeData.dash = availableDash;
        SaveSystem.SaveData(storeData);
    }

    public void CloseStore() 
    {
        MusicManager.instance.PlaySelectClip();
        adStatusText.text = "Get 200 Gems by watching an ad";
        // Reloads from the save file before refreshing, so the counters show what was last saved.
        LoadStoreData();
        SetStoreUI();
        storePanel.SetActive(false);
        AdsManager.instance.DisplayBannerAd();
    }

    public void BuyPlayer() 
    {
        // Ten candy bongs unlock one player; the starting data holds exactly 10, enough for one
        // unlock.
        if(storeData.candyBongs >= 10) {
            MusicManager.instance.PlaySuccessClip();
            storeData.candyBongs -= 10;
            storeData.players[playerToBuyId] = 1;
            SaveSystem.SaveData(storeData);
            successPanel.SetActive(true);
            // Reloads the just-saved data before rebuilding the buttons and counters from it.
            LoadStoreData();

            //update buy/select player buttons
            PlayerSelectionStore();

            //settup updated ui stast
            SetStoreUI();
        } else {
            MusicManager.instance.PlayErrorClip();
            errorMessage = "You need 10 Candy Bongs to buy player";
            errorPanel.SetActive(true);
        }
        // The buy panel closes after both success and failure.
        buyPanel.SetActive(false);
    }

    public void CancelBuy() 
    {
        MusicManager.instance.PlaySelectClip();
        buyPanel.SetActive(false);
    }

    public void DeactivateObject(GameObject obj) {
        obj.SetActive(false);
    }

    public void LoadStoreData() 
    {
        // Replaces the whole in-memory copy with the file contents; SaveSystem.LoadData returns
        // null when no file exists.
        storeData = SaveSystem.LoadData();
    }

    public void SetStoreUI() 
    {
        gemsText.text = storeData.gems.ToString();
        candyBongsText.text = storeData.candyBongs.ToString();
        dashText.text = storeData.dash.ToString();
    }

    public void UpdateGems(int newGems) {
        storeData.gems += newGems;
        SaveSystem.SaveData(storeData);
    }

    public void UpdateScore(int gems, int score, int dash) {
        storeData.gems += gems;
        // Dash is overwritten with the run-end count, while gems accumulate.
        storeData.dash = dash;
        SaveSystem.SaveData(storeData);

        // Submits the score to the leaderboard and ignores whether the report succeeded.
        Social.ReportScore(score, "YOUR_LEADERBOARD_ID", success => {});
    }

    //application controls
    public void ExitGame() 
    {
        Application.Quit();
    }

    void SetStoreData() 
    {
        // Starting values: 100 gems, 10 candy bongs, 30 dashes, no player selected (-1) and all
        // nine players locked.
        StoreData data = new StoreData();
        data.gems = 100;
        data.candyBongs = 10;
        data.dash = 30;
        data.selectedPlayer = -1;

        data.players[0] = 0;
        data.players[1] = 0;
        data.players[2] = 0;
        data.players[3] = 0;
        data.players[4] = 0;
        data.players[5] = 0;
        data.players[6] = 0;
        data.players[7] = 0;
        data.players[8] = 0;

        SaveSystem.SaveData(data);
        LoadStoreData();
        PlayerSelectionStore();
        SetStoreUI();
        
        // Set last, after the data is saved, so the next Awake takes the load path.
        PlayerPrefs.SetInt(MARKET, 1);
    }
}
