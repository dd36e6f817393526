/*
 * Counts frames in Update and, once at least 0.01 real seconds have passed, turns the count into
 * frames per second and starts a new window; OnGUI draws the latest value in red.
 */
using UnityEngine;

/// <summary>
/// 帧率显示
/// </summary>
public class ShowFrame : MonoBehaviour
{
    private float m_LastUpdateShowTime = 0f;
    private float m_UpdateShowDeltaTime = 0.01f;
    private int m_FrameUpdate = 0;
    private float m_FPS = 0;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        m_LastUpdateShowTime = Time.realtimeSinceStartup;
    }


    void Update()
    {
        m_FrameUpdate++;
        if (Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime)
        {
            // At 60 frames a second one frame already lasts about 0.0167 s, so a window usually
            // holds one frame and the result is about 1 / 0.0167 = 60.
            m_FPS = m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime);
            m_FrameUpdate = 0;
            m_LastUpdateShowTime = Time.realtimeSinceStartup;
        }
    }

    void OnGUI()
    {
        GUIStyle style = new GUIStyle();
        style.normal.background = null; //这是设置背景填充的 
        style.normal.textColor = new Color(1.0f, 0.0f, 0.0f); //设置字体颜色的 
        style.fontSize = 40; //当然，这是字体大小 
        GUI.Label(new Rect(50, 10, 100, 100), "FPS: " + m_FPS, style);
    }
}
