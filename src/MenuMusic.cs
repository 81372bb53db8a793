using UnityEngine;

public class MenuMusic : MonoBehaviour
{
    // 为了避免重置MenuSence 重新播放关卡音乐，用此脚本
    public static MenuMusic instance;

    // Start is called before the first frame update
    void Start()
    {
        // A second copy arriving with a reloaded menu scene is removed, so the surviving one keeps
        // playing uninterrupted.
        if (instance != null)
        {
            Destroy(gameObject); // 不能关闭 直接删除
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject); // 场景切换 不销毁
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
