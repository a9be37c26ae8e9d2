/*
 * Clicking the attached button opens a txt file dialog, converts the chosen path to a file URI and
 * reads it through a WWW coroutine into the Text output.
 */
using SFB;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class CanvasSampleOpenFileText : MonoBehaviour, IPointerDownHandler
{
    public Text output;

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
    }

    // Use this for initialization
    void Start()
    {
        var button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        var paths = StandaloneFileBrowser.OpenFilePanel("Title", "", "txt", false);
        if (paths.Length > 0)
        {
            StartCoroutine(OutputRoutine(new Uri(paths[0]).AbsoluteUri));
        }
    }

    private IEnumerator OutputRoutine(string url)
    {
        var loader = new WWW(url);
        // Yielding the WWW suspends the coroutine until the read completes, so the text is ready
        // on the next line.
        yield return loader;
        output.text = loader.text;
        loader.Dispose();
    }
}
