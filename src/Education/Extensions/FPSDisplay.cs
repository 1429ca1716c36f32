/*
 * Draws a smoothed frame time and frame rate in the top-left corner of the screen each GUI pass.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        // Moving average that closes 10% of the gap each frame: at 0.02 s with a 0.0167 s frame it
        // becomes 0.01967. Because it uses unscaled time, Time.timeScale does not change the
        // readout.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int h = Screen.height; // 分辨率的高
        int w = Screen.width; //分辨率的宽
        GUIStyle style = new GUIStyle(); //设置一个GUIStyle对象
        Rect rect = new Rect(0, 0, w, h * 2 / 100);//位置和宽高
        style.alignment = TextAnchor.UpperLeft;//文本显示位置
        style.fontSize = h * 2 / 60;//字体大小
        style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);//字体颜色
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
