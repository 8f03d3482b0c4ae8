/*
 * Runs the in-game UI and the run's ending. GameOver gathers gems, elapsed time and remaining
 * dash, then shows an interstitial, freezes controls, fills the game-over panel and hands the
 * results to GameManager. Pause, resume, home and restart switch Time.timeScale between 0 and 1
 * and load scenes by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    public GameObject gameOverPanel, pausePanel;
    public TextMeshProUGUI gemsText, timerText;

    [HideInInspector]
    public bool isRewarded;

    PlayerController player;

    int gems, score, dash;
    private void Awake() 
    {
        if(instance == null)
        {
            instance = this;
        }

        player = GameObject.Find("Player").GetComponent<PlayerController>();
    }
    // Start is called before the first frame update
    void Start()
    {
        gameOverPanel.SetActive(false);
    }

    public void GameOver() 
    {   
        
        gems = LevelManager.instance.gems;
        // Elapsed seconds are truncated for the score: 12.9 s gives 12.
        score = (int)LevelManager.instance.time;
        dash = player.availableDash;

        AdsManager.instance.DisplayInterstitialAd();

        PlayerController.disableControls = true;
        // Setting this stops LevelManager's timer from advancing.
        LevelManager.instance.isGameOver = true;
        gameOverPanel.SetActive(true);
        gemsText.text = gems.ToString();
        timerText.text = score.ToString();

        // Adds the run's gems to the saved total and replaces the saved dash count with what the
        // player has left.
        GameManager.instance.UpdateScore(gems, score, dash);
        // Passing false turns collisions between these two layers back on.
        Physics.IgnoreLayerCollision(9, 11, false);
    } 

    public void PauseGame()
    {
        // A time scale of 0 stops physics and every deltaTime-based update, including the run
        // timer.
        Time.timeScale = 0;
        pausePanel.SetActive(true);
    }

    public void ResumeGame()
    {
        pausePanel.SetActive(false);
        Time.timeScale = 1;
    }

    public void Home()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("MenuScene");
    }

    public void RestartGame()
    {
        // As in Home: a restart from the pause panel must not start the new run frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene("GameScene");
    }

    public void ShowRanking()
    {
        GameManager.instance.ShowRanking();
    }
    
}
