/*
 * Keeps one ad controller across scenes and routes ad and quit requests to the Android activity
 * through Unity's Java bridge. When pingce is true, ad calls do nothing and exit quits through
 * Application.Quit. The Escape key calls exit.
 */
using UnityEngine;

public class myAdController : MonoBehaviour
{
    public static myAdController _AdController;

    public bool pingce = false;   // 是否切换到plugin项目，进行打包

    void Awake()
    {
        // A copy that appears when a later scene loads is removed immediately, so _AdController
        // keeps the first instance.
        if (_AdController)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);//保证类不会被删除  
            _AdController = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // On Android, Unity reports the back button as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            exit();
        }
    }

    public void ShowAD()
    {
        print("ShowAD");
        // Gets UnityPlayer.currentActivity and calls its ShowAD method. The using blocks dispose
        // the Java references afterwards. This only works in an Android build.
        if (pingce == false)
        {
            //调用安卓接口
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("ShowAD");
            }
        }
    }
    public void ShowOtherAD()
    {
        print("ShowOtherAD");
        if (pingce == false)
        {
            //调用安卓接口
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("ShowOtherAD");
            }
        }
    }

    public void exit()//退出游戏
    {
        print("exit");
        // When pingce is true, the Android bridge is skipped and the application quits directly.
        if (pingce == true)
        {
            Application.Quit();
            return;
        }
        //调用安卓接口
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            currentActivity.Call("exit");
        }
    }
}
