/*
 * Pauses and resumes the level by toggling the pause screen, the on-screen controls, the level
 * music and Time.timeScale. It can also reload the level or go back to the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    // 暂停菜单
    public GameObject pauseMenuScreen;

    // 操作按键
    public GameObject leftButton, rightButton, pauseButton, jumpButton, fireButton;

    AudioSource gameMusic;

    // Start is called before the first frame update
    void Start()
    {
        gameMusic = GameObject.Find("GameMusic").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PauseGame()
    {
        pauseMenuScreen.SetActive(true);

        leftButton.SetActive(false);
        rightButton.SetActive(false);
        jumpButton.SetActive(false);
        fireButton.SetActive(false);
        pauseButton.SetActive(false);

        gameMusic.Pause();

        // With timeScale at 0, physics and all deltaTime-based motion stop. ResumeGame and
        // ReplayLevel set it back to 1. LoadMainMenu does not, and the menu's Play sets it to 1
        // instead.
        Time.timeScale = 0;

        // Shows an ad through the persistent ad controller, which must already exist.
        myAdController._AdController.ShowAD();
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        pauseMenuScreen.SetActive(false);

        leftButton.SetActive(true);
        rightButton.SetActive(true);
        jumpButton.SetActive(true);
        fireButton.SetActive(true);
        pauseButton.SetActive(true);

        gameMusic.Play();
    }

    /// <summary>
    /// currentLevel is the scene name that ReplayLevel loads, so it must be set for each level.
    /// </summary>
    public string currentLevel;
    public void ReplayLevel()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(currentLevel);
    }

    public void LoadMainMenu()
    {
        // 场景切换回主菜单
        SceneManager.LoadScene("MainMenu");
    }

}
