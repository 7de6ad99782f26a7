/*
 * Drives a circular progress display. Each frame, progress grows by speed per second, is clamped
 * to 0..100, and sets the image fill, the marker's rotation and the percentage text. At 100, it
 * logs the elapsed real time and the gen-0 GC count once and stops the particle effect.
 */
using System.Collections.Concurrent;
using UnityEngine;
using UnityEngine.UI;

public class ProgressMgr : MonoBehaviour
{
    [SerializeField]
    Image img_Circle;

    [SerializeField]
    RectTransform m_rect;

    [SerializeField]
    [Range(0, 100)]
    float progress;

    [SerializeField]
    ParticleSystem particleSystem;

    [SerializeField]
    float speed;

    [SerializeField]
    Text m_text;

    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

    float start;
    int i = 1;

    void Start()
    {
        particleSystem.Play();

        this.Wait(2f, () => {

            Debug.LogError("啦啦啦");
        });

        this.Wait(5f, () => {

            Debug.LogError("五秒了");
        });

        start = Time.realtimeSinceStartup;

    }
    void Update()
    {
        progress += Time.deltaTime *speed;
        ///clamp 限制
        progress = Mathf.Clamp(progress, 0, 100);
        img_Circle.fillAmount = progress / 100;

        // Gives one full clockwise turn over the range; progress 25 gives -90 degrees.
        m_rect.rotation = Quaternion.Euler(new Vector3(0, 0, (-360 * progress / 100)));
        if (progress <= 100)
        {
            stringBuilder.Clear();
            stringBuilder.Append((int)progress + "%");
            m_text.text = stringBuilder.ToString();
        }
        if (progress >= 100)
        {
            // i starts at 1 and is set to 2 inside, so the body runs once in the object's lifetime
            // even though the outer branch runs every frame after completion.
            while (i == 1)
            {
                float time =( Time.realtimeSinceStartup - start);
                int count = System.GC.CollectionCount(0);

                Debug.Log("经过时间: " + time);
                Debug.Log("GC次数: " + count);
                i = 2;
                
            }
            particleSystem.Stop();
        }
    }
}
