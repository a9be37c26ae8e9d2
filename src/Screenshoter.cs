using UnityEngine;

public class Screenshoter : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.F11))
        {
            // Named to the second, so two captures within one second share a file name.
            ScreenCapture.CaptureScreenshot(string.Format("screenshot_{0}.png", System.DateTime.Now.ToString("yyyyMMddHHmmss")));
        }
    }
}
