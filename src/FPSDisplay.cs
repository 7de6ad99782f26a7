/*
 * Shows a smoothed frame time and frame rate in the top-left corner.
 */
using UnityEngine;
//实时帧率  FPS
public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        // Moves 10% of the way toward the latest frame time; e.g. 0.020 and a new 0.010 give
        // 0.019. Unscaled time keeps the reading independent of Time.timeScale.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        //Style用于在OnGUI上显示内容的样式  OnGUI会显示自定义的样式  ----  或者动态改变样式
        GUIStyle style = new GUIStyle();

        //Rect 就是用于控制对象 在屏幕上的位置 坐标是以窗口界面的左上角为原点
        //通过更改左上的坐标来确定 控件在屏幕的测试位置
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        // Uses integer division: on a 1080 px screen the font is 21 px, the same as the label's
        // height.
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);


        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

        //屏幕中显示出刚刚创建的 Style 和 rect  渲染出来
        GUI.Label(rect, text, style);
    }
}
