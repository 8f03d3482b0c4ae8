/*
 * Counts gems and elapsed seconds for the current run until isGameOver is set. It also places
 * randomly chosen platform sections one after another along z.
 */
using UnityEngine;
using TMPro;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    public float offset = 114.7f;
    public GameObject[] platformLevels;
    public TextMeshProUGUI timer, gemsText;

    [HideInInspector]
    public bool isGameOver;
    [HideInInspector]
    public int gems;
    [HideInInspector]
    public float time;

    /// <summary>
    /// Starts at 1, so the first spawned section sits one offset ahead of the origin.
    /// </summary>
    private int levelCounter = 1;

    private void Awake() {
        if(instance == null) {
            instance = this;
        }

        gemsText.text = "0";
        timer.text = "0";
    }

    private void Update() {
        //start timer
        if(!isGameOver) {
            // Time stops counting once GameController sets isGameOver.
            Timer();
        }

        
    }

    public void SpawnLevel() {
        int levelIndex = Random.Range(0, platformLevels.Length);

        // Each section goes offset further along z: with 114.7, the first lands at 114.7 and the
        // second at 229.4.
        Vector3 p = new Vector3(0, 0, offset * levelCounter);

        Instantiate(
            platformLevels[levelIndex], 
            p, Quaternion.identity
        );

        levelCounter++;
        
    }

    public void GemsCollected() {
        gems+=1;
        gemsText.text = gems.ToString();
    }

    public void Timer()
    {
        time +=  Time.deltaTime;
        // The display drops the fraction, so 7.8 s shows as 7.
        timer.text = ((int)time).ToString();
    }
}
