using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuButtons : MonoBehaviour
{
    public Image soundButton;
    public Sprite soundOn; // 图片-音乐开
    public Sprite soundOff; // 图片-音乐关
    bool showOptions = false;
    public GameObject soundBtn;
    public GameObject noAdsBtn;

    AudioSource menuMusic;

    // Start is called before the first frame update
    void Start()
    {
        // A GameObject named MenuMusic with an AudioSource must exist and be active when this
        // scene starts, or the lookup fails. Once one is kept, it is taken over the copy that a
        // reloaded menu brings, which destroys itself.
        menuMusic = (MenuMusic.instance != null ? MenuMusic.instance.gameObject : GameObject.Find("MenuMusic")).GetComponent<AudioSource>();
        menuMusic.Play();

        // AudioListener.volume is global, so this mutes or unmutes every source in every scene
        // until changed again.
        if (GameManager.instance.isMusicOn == true)
        {
            AudioListener.volume = 1;
            soundButton.sprite = soundOn;
        }
        else
        {
            AudioListener.volume = 0;
            soundButton.sprite = soundOff;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The options buttons are re-synced from showOptions every frame, so Settings only has to
        // flip the flag.
        if (showOptions == true)
        {
            soundBtn.SetActive(true);
            noAdsBtn.SetActive(true);
        }
        if (showOptions == false)
        {
            soundBtn.SetActive(false);
            noAdsBtn.SetActive(false);
        }

    }

    public void Play()
    {
        SceneManager.LoadScene("LevelSelect");
        // timeScale is global and survives scene loads, so this undoes a pause that left it at 0.
        Time.timeScale = 1;
    }

    public void Quit()
    {
        Debug.Log("Quit");
        myAdController._AdController.exit();
    }

    public void RemoveAds()
    {
    }

    /// <summary>
    /// The stored flag, the sprite and the global volume change together so they never disagree.
    /// </summary>
    public void SoundMute()
    {
        if (GameManager.instance.isMusicOn == false)
        {
            GameManager.instance.isMusicOn = true;
            
            soundButton.sprite = soundOn;
            AudioListener.volume = 1;
        }
        else
        {
            GameManager.instance.isMusicOn = false;
            soundButton.sprite = soundOff;
            AudioListener.volume = 0;
        }

        // 保存到本地
        PlayerPrefsX.SetBool("IsMusicOn", GameManager.instance.isMusicOn);
    }

    public void Settings()
    {
        if (showOptions == true)
        {
            showOptions = false;
        }
        else
        {
            showOptions = true;
        }
    }
    
}
