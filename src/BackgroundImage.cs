/*
 * Shows a user-picked PNG on a target renderer. SelectImage loads the file into one reused texture
 * and puts it on the shared material. ApplyChanges then sizes the renderer from the typed scale
 * and the image's aspect ratio, shows the renderer and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using SFB;
using System.IO;

public class BackgroundImage : MonoBehaviour
{
    public Button openWindow;
    public Button selectImage;
	public Button applyChanges;
    public RectTransform window;
    public InputField scale;

	[Space]
	public Renderer targetRenderer;

	Texture2D texture;

    private void Start()
    {
		texture = new Texture2D(2, 2);
        openWindow.onClick.AddListener(OpenWindow);
        selectImage.onClick.AddListener(SelectImage);
		applyChanges.onClick.AddListener(ApplyChanges);
    }

    private void OpenWindow()
    {
		window.gameObject.SetActive(true);
    }

    private void SelectImage()
    {
		var paths = StandaloneFileBrowser.OpenFilePanel("Wybierz teksturę", "", "png", false);
		if (paths.Length > 0)
		{
			byte[] fileData = File.ReadAllBytes(paths[0]);
			if (texture == null)
			{
				texture = new Texture2D(2, 2);
			}
			// LoadImage resizes the placeholder to the image; on failure the texture is dropped so
			// ApplyChanges skips scaling.
			if (texture.LoadImage(fileData))
			{
				targetRenderer.sharedMaterial.mainTexture = texture as Texture;
			}
			else
			{
				texture = null;
				Popup.DisplayMessage("Nie udało się wczytać tekstury z pliku.");
			}
		}
    }

	private void ApplyChanges()
	{
		if(texture != null)
		{
			// Comma decimals are accepted: "1,5" with a 1024x512 image gives scale (1.5, 0.75,
			// 1.5).
			targetRenderer.transform.localScale = float.Parse(scale.text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture) * new Vector3(1f, (float)texture.height / texture.width, 1f);

			targetRenderer.enabled = true;
		}

		window.gameObject.SetActive(false);
	}
}
