using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public bool isMusicOn;

    /// <summary>
    /// Set in Awake so it is there before any Start. The first instance persists across scenes and
    /// later copies destroy themselves, as myAdController does.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
        // Music is on until it is muted once; MainMenuButtons.SoundMute saves the flag.
        isMusicOn = PlayerPrefsX.GetBool("IsMusicOn", true);
    }
}
