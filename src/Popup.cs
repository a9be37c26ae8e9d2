/*
 * Shows one message at a time in a singleton window. Show fills the text and input field and
 * activates only the buttons whose flags are set, then the Display methods store the callback.
 * Each button's listener, wired in Start, routes its flag to Close, which hides the window and
 * invokes the stored callback once.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message window: a message with the buttons asked for, or with a text input that can always
/// be cancelled. The window closes before the callback gets the clicked button (and the text).
/// </summary>
public class Popup : Singleton<Popup>
{
	/// <summary>
	/// Flags, so callers can combine buttons: Yes | No shows both.
	/// </summary>
	[System.Flags]
	public enum PopupButton
	{
		Ok = 1,
		Yes = 2,
		No = 4,
		Cancel = 8,
	}

	public RectTransform Popup_Container;
	public Text Popup_MessageText;
	public InputField Popup_InputField;
	public Button Popup_OkButton;
	public Button Popup_YesButton;
	public Button Popup_NoButton;
	public Button Popup_CancelButton;

	System.Action<PopupButton> callback;

	void Start()
	{
		Popup_OkButton.onClick.AddListener(() => Close(PopupButton.Ok));
		Popup_YesButton.onClick.AddListener(() => Close(PopupButton.Yes));
		Popup_NoButton.onClick.AddListener(() => Close(PopupButton.No));
		Popup_CancelButton.onClick.AddListener(() => Close(PopupButton.Cancel));
	}

	public static void DisplayMessage(string message)
	{
		DisplayMessage(message, null, PopupButton.Ok);
	}

	public static void DisplayMessage(string message, System.Action<PopupButton> callback, PopupButton buttons)
	{
		instance.Show(message, buttons, false, "");
		// Overwrites any pending callback, which is then never called.
		instance.callback = callback;
	}

	public static void DisplayInputMessage(string message, System.Action<PopupButton, string> callback, PopupButton buttons = PopupButton.Ok, string defaultText = "")
	{
		instance.Show(message, buttons | PopupButton.Cancel, true, defaultText);
		// The text is read when a button is clicked, after the window has closed. Close does not
		// clear the field, so the entered text is still there.
		instance.callback = (PopupButton button) => { if (callback != null) callback(button, instance.Popup_InputField.text); };
	}

	void Show(string message, PopupButton buttons, bool input, string text)
	{
		Popup_MessageText.text = message;
		Popup_InputField.text = text;
		Popup_InputField.gameObject.SetActive(input);
		Popup_OkButton.gameObject.SetActive((buttons & PopupButton.Ok) != 0);
		Popup_YesButton.gameObject.SetActive((buttons & PopupButton.Yes) != 0);
		Popup_NoButton.gameObject.SetActive((buttons & PopupButton.No) != 0);
		Popup_CancelButton.gameObject.SetActive((buttons & PopupButton.Cancel) != 0);
		Popup_Container.gameObject.SetActive(true);
	}

	void Close(PopupButton button)
	{
		var closedCallback = callback;
		// Cleared before invoking, so a callback that opens another popup keeps that popup's
		// callback.
		callback = null;
		Popup_Container.gameObject.SetActive(false);
		if (closedCallback != null) closedCallback(button);
	}
}
