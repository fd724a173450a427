/*
 * Runs the timed mode's countdown and score display. Start reads the time limit for the saved
 * difficulty and caches the UI texts. Once setup is finished, each Update counts down; at zero it
 * either runs an overtime count-up while the player keeps dragging or ends the game and saves the
 * per-difficulty high score. Both the "untied" event and every Update copy the remaining time into
 * PlayerPrefs once the knot is untied.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
    private Text timerText;
    private Text scoreText;
    private GameObject overtimeText;
    private float timeLeft;
    private float originalTime;
    /// <summary>
    /// Static so other scripts can freeze the countdown; Start resets it to false.
    /// </summary>
    public static bool paused;
    private MainCamera mainCamera;
    private DifficultyDropdown difficultyDropdown;
    private bool overtime;

    void Start () {
        overtime = false;
        paused = false;
        originalTime = DifficultyDropdown.DifficultyScale(PlayerPrefs.GetInt("Difficulty"))["time"];
        timeLeft = originalTime;
        mainCamera = GameObject.Find("Main Camera").GetComponent<MainCamera>();
        timerText = GameObject.Find("TimerText").GetComponent<Text>();
        scoreText = GameObject.Find ("ScoreText").GetComponent<Text>();
        overtimeText = GameObject.Find("OvertimeText");
        overtimeText.SetActive(false);
        scoreText.text = PlayerPrefs.GetInt("TimedScore").ToString();
        timerText.text = timeLeft.ToString("F2");
    }

    void Update () {
        if (MainCamera.setupFinished) {
            Untied ();

            if (!MainCamera.gameover && !paused) {
                // Once overtime starts, the flag keeps this branch even after timeLeft climbs back
                // above zero.
                if (timeLeft <= 0 || overtime) {
                    if (MainCamera.dragging) {
						overtime = true;
                        // In overtime the value counts up and is shown with a plus sign.
                        timeLeft += Time.deltaTime;
                        timerText.text = "+" + timeLeft.ToString("F2");
                        overtimeText.SetActive(true);
                    }
                    else {
                        // Releasing the drag at or after zero ends the game, e.g. if dragging
                        // stops at +1.5 the game ends that frame.
                        GameOver();
                        overtimeText.SetActive(false);
                        overtime = false;
                    }
                } else {
                    timerText.text = timeLeft.ToString("F2");
                    timeLeft -= Time.deltaTime;
                }
            } 
            // Runs even when paused or over, so the colour stays in step with the shown time.
            TimeLow(timeLeft, originalTime, timerText);
        }
        scoreText.text = PlayerPrefs.GetInt("TimedScore").ToString();
    }

    private void TimeLow (float currentTime, float originalTime, Text text) {
        // Below 30% of the limit, e.g. under 18 of 60 seconds, the text turns red; overtime
        // restores white.
        if ((currentTime < originalTime * .3) && !overtime) {
            text.color = MainCamera.ColorPicker(255, 86, 86, .4f);
        }
        else {
            text.color = MainCamera.ColorPicker(255, 255, 255, .3f);
        }
    }

    void OnEnable () {
        EventManager.StartListening ("untied", Untied);
    }

    void OnDisable () {
        EventManager.StopListening ("untied", Untied);
    }

    private void GameOver () {
        MainCamera.gameover = true;
        // Running out of time stores zero remaining time before the result is shown.
        PlayerPrefs.SetFloat("TimeLeft", 0);
        HighScore();
        mainCamera.WinText(0, PlayerPrefs.GetInt("TimedScore"), 2);
    }

    private void Untied () {
        if (MainCamera.untied) {
            PlayerPrefs.SetFloat("TimeLeft", timeLeft);
        }
    }

    private void HighScore () {
        // Only difficulties 0 to 2 have a high-score key, and any other value saves nothing; each
        // keeps the larger of its stored and current timed score.
        switch (PlayerPrefs.GetInt("Difficulty")) {
            case (0): { 
                if (PlayerPrefs.GetInt("TimedScore") > PlayerPrefs.GetInt("TimedHighScore_0")) { 
                    PlayerPrefs.SetInt("TimedHighScore_0", PlayerPrefs.GetInt("TimedScore"));
                }
                break;
            }
            case (1): {
                if (PlayerPrefs.GetInt("TimedScore") > PlayerPrefs.GetInt("TimedHighScore_1")) { 
                    PlayerPrefs.SetInt("TimedHighScore_1", PlayerPrefs.GetInt("TimedScore"));
                }
                break;
            }
            case (2): {
                if (PlayerPrefs.GetInt("TimedScore") > PlayerPrefs.GetInt("TimedHighScore_2")) { 
                    PlayerPrefs.SetInt("TimedHighScore_2", PlayerPrefs.GetInt("TimedScore"));
                }
                break;
            }
        }
    }

}
