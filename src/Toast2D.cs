using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short on-screen messages, each gone after its duration. The scene's Toast2D holds the message
/// prefab; DisplayMessage puts a copy under it and returns that message's own Toast2D. A negative
/// duration keeps the message until Hide.
/// </summary>
public class Toast2D : Singleton<Toast2D>
{
    public Text messagePrefab;

    float timeLeft = -1f;

    public static Toast2D DisplayMessage(string message, float duration)
    {
        return DisplayMessage(message, Color.white, duration);
    }

    public static Toast2D DisplayMessage(string message, Color color, float duration)
    {
        Text text = Instantiate(instance.messagePrefab, instance.transform);
        text.text = message;
        text.color = color;
        text.gameObject.SetActive(true);

        Toast2D toast = text.gameObject.AddComponent<Toast2D>();
        toast.timeLeft = duration;
        return toast;
    }

    public void Hide()
    {
        Destroy(gameObject);
    }

    void Update()
    {
        if(timeLeft >= 0)
        {
            timeLeft -= Time.deltaTime;
            if(timeLeft < 0) Hide();
        }
    }
}
