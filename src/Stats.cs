/*
 * Displays frame rates as text and as a scrolling graph texture with one column per frame. Each
 * Update records readings into ring buffers indexed by frame count, then stamps a start time that
 * the FrameEnd coroutine closes at end of frame, giving the span that the next Update reads. The
 * very low execution order runs this Update before scripts that use the default order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Debug = UnityEngine.Debug;

[DefaultExecutionOrder(-99999999)]
public class Stats : MonoBehaviour
{
    private int currentIdx = 0;
    [Header("Text")]
    public Text leftText;
    public Text rightText;
    [Header("Graph")]
    public RawImage graph;
    private Texture2D texture;
    private float[] estimatedTimes;
    private float[] realTimes;
    private int curWindow = 0;
    private Color32[] column;
    private float startTime, endTime;
    public int maxFps = 200;
    [Header("Advanced")]
    public bool unlockTargetFramerate = true;
    public int bufferSize = 32, windows = 4;
    private Color green = new Color(.5f, .75f, .3f), orange = new Color(1f, .75f, .25f), red = new Color(.85f, .25f, .25f);

    void Start()
    {
        if (unlockTargetFramerate)
        {
            Application.targetFrameRate = 0;
            QualitySettings.vSyncCount = 0;
        }
        // With the default settings this gives 128 columns by 200 rows.
        texture = new Texture2D(bufferSize * windows, maxFps, TextureFormat.ARGB32, false);
        graph.texture = texture;

        estimatedTimes = new float[bufferSize];
        realTimes = new float[bufferSize];

        column = new Color32[texture.height];
        Color32 color = new Color32(0, 0, 0, 200);
        for (int i = 0; i < column.Length; i++)
        {
            column[i] = color;
        }
    }

    void Update()
    {
        int readingIdx = Time.frameCount % bufferSize;
        // Before any span exists, the difference is 0 and the float division gives infinity.
        float estimatedTime = 1f / (endTime - startTime);
        estimatedTimes[readingIdx] = estimatedTime;

        realTimes[readingIdx] = Mathf.Max(1f / Time.unscaledDeltaTime, 0);

        // Update Text

        if (estimatedTimes[estimatedTimes.Length - 1] != 0)
        {
            // Reached only once the last buffer slot holds a reading, so the average spans a
            // filled buffer.
            float estimatedTimeAverage = estimatedTimes.Average();

            leftText.text = string.Format("●{0:F2} ▼{1:F2}\n",
            estimatedTimeAverage, estimatedTimes.Min());
            leftText.color = FpsToColor(estimatedTimeAverage);
        }

        float average = realTimes.Average();
        rightText.text = string.Format("●{0:F2} ▼{1:F2}",
            average, realTimes.Min());
        rightText.color = FpsToColor(average);

        // Update texture
        int textureIdx = readingIdx + curWindow * bufferSize;
        // With 32 slots, slot 31 in window 1 writes column 63, then the window advances, wrapping
        // back to 0 after the last window.
        if (readingIdx == bufferSize - 1)
            curWindow++;
        if (curWindow >= windows)
            curWindow = 0;

        texture.SetPixels32(textureIdx, 0, 1, texture.height, column);
        // At 100 fps with maxFps 200, the point lands on row 99: 0.5 times 199, truncated.
        texture.SetPixel(textureIdx, (int)(Mathf.Clamp01(estimatedTime / maxFps) * (texture.height - 1)), FpsToColor(estimatedTime));
        texture.Apply();

        startTime = Time.realtimeSinceStartup;
        StartCoroutine(FrameEnd());
    }

    Color FpsToColor(float fps)
    {
        // 70 fps shows orange, and exactly 80 fps is still orange.
        if (fps > 80)
            return green;
        else if (fps > 60)
            return orange;
        else
            return red;
    }

    IEnumerator FrameEnd()
    {
        yield return new WaitForEndOfFrame();
        endTime = Time.realtimeSinceStartup;
    }
}
