/*
 * Shows one timed message at a time in a sliding panel, optionally dimming the screen through
 * ScreenFade, and scales a tool-tip image in and out. DisplayMessage sets the current message and
 * animates the panel in. Update counts its duration down, then animates the panel out and keeps
 * the message as lastMessage. Awake must run first, since it sets Instance and builds the tool-tip
 * tween.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class Toast : MonoBehaviour
{
    public static Toast Instance { get; private set; }

    [SerializeField] private bool keepLastMessage = true;
    [SerializeField] private RectTransform container;
    [SerializeField] private Text text;
    [SerializeField] private RawImage toolTipImage;

    [SerializeField, Range(0, 1)] private float fadeoutAlpha = 0.7f;
    ToastMessage currentMessage;
    ToastMessage lastMessage;

    static Tween displayToolTipTween;

    public static void DisplayMessage(string text, float duration = -1, bool fadeOutScreen = true)
    {
        if (Instance == null)
            return;
        // A text equal to the current or the previous message is ignored, so the same text cannot
        // show twice in a row.
        if (Instance.currentMessage != null && Instance.currentMessage.text == text)
        {
            Debug.Log("Tried to display exact same message as is currently displayed in Toast!");
            return;
        }
        if (Instance.lastMessage != null && Instance.lastMessage.text == text)
        {
            Debug.Log("Tried to display exact same message as was displayed last time in Toast!");
            return;
        }
        if (duration == -1)
            duration = Mathf.Min(3, text.Length * 0.08f);

        ToastMessage message = new ToastMessage();
        message.text = text;
        message.duration = duration;
        message.fadeOutScreen = fadeOutScreen;

        // A new message replaces the current one at once; there is no queue. A fade the replaced
        // message made is undone if the new one does not fade.
        if (!fadeOutScreen && Instance.currentMessage != null && Instance.currentMessage.fadeOutScreen)
        {
            ScreenFade.instance.Fade(0f, 0.2f);
        }
        // A replaced message is dropped without becoming lastMessage.
        Instance.currentMessage = message;
        Instance.container.gameObject.SetActive(true);

        Instance.text.text = message.text;
        if (message.fadeOutScreen)
        {
            ScreenFade.instance.Fade(Instance.fadeoutAlpha, 0.15f);
        }

        // Slides the panel up to y 0 at full scale; Update reverses this to y -220 at half scale.
        Instance.container.DOLocalMoveY(0, 0.5f);
        Instance.container.DOScale(1, 0.5f);


    }

    public static void DisplayToolTip(Texture toolSprite)
    {
        Instance.toolTipImage.texture = toolSprite;
        displayToolTipTween.PlayForward();
    }

    public static void HideToolTip()
    {
        displayToolTipTween.PlayBackwards();
    }

    static IEnumerator DisplayToolTipCoroutine()
    {
        if (displayToolTipTween.IsPlaying())
            yield return displayToolTipTween.WaitForCompletion();

        displayToolTipTween.PlayForward();
    }

    private void Awake()
    {
        Instance = this;
        // Built once, paused and not auto-killed, so the tool-tip calls can play it forward and
        // backward repeatedly.
        displayToolTipTween = toolTipImage.rectTransform.DOScale(1, 0.5f).SetAutoKill(false).Pause(); ;
    }

    void Update()
    {
        if (currentMessage != null)
        {
            // Duration holds the remaining seconds, counted down with scaled deltaTime.
            currentMessage.duration -= Time.deltaTime;

            if (currentMessage.duration <= 0)
            {
                if (currentMessage.fadeOutScreen)
                {
                    ScreenFade.instance.Fade(0f, 0.2f);
                }

                Instance.container.DOLocalMoveY(-220, 0.5f);
                Instance.container.DOScale(0.5f, 0.5f);

                lastMessage = currentMessage;
                currentMessage = null;
            }
        }
    }

    class ToastMessage
    {
        public string text;
        public float duration;
        public bool fadeOutScreen;
    }
}
