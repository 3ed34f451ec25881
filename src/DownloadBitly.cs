/*
 * Sets up a download button at startup. It finds the scene objects by name, shows the publisher
 * name and sets the click target to a store search for that publisher. With a connection, it
 * downloads an image and then a link text from the given URLs. Only when both succeed does the
 * image replace the button sprite, hide the text and turn on the light object. ButtonClick opens
 * whichever link is current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DownloadBitly : MonoBehaviour
{
    public string publisherName;
    public string Image = string.Empty;
    public string Link = string.Empty;
    private Texture2D downloadedImage;
    private string downloadedLink;
    private GameObject ImageLight;
    private Image DownloadButtonImage;
    private GameObject DownloadButton;
    private Text publisherText;

    IEnumerator Start()
    {
        try
        {
            ImageLight = GameObject.Find("Download_Light_Animation");
            DownloadButton = GameObject.Find("Download_Button");
            DownloadButtonImage = DownloadButton.GetComponent<Image>();
            publisherText = GameObject.Find("Download_Button_Publisher_Text").GetComponent<Text>();
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
        }

        publisherText.text = publisherName;

        downloadedLink = "market://search?q=pub:" + publisherName;
        // Without connectivity no request is made, so the store search link stays.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            WWW www = new WWW(Image);
            yield return www;
            downloadedImage = www.texture;
            www.Dispose();

            // The link is requested only after the image download finishes. A failed request keeps
            // the store search link and the publisher text.
            WWW wwwLink = new WWW(Link);
            yield return wwwLink;
            if (wwwLink.error == null)
                downloadedLink = wwwLink.text;
            if (downloadedImage != null && wwwLink.error == null)
            {
                // The sprite covers the whole texture, and pivot (0.5, 0.5) centres it.
                DownloadButtonImage.sprite = Sprite.Create(downloadedImage, new Rect(0.0f, 0.0f, downloadedImage.width, downloadedImage.height), new Vector2(0.5f, 0.5f));
                publisherText.enabled = false;
                ImageLight.SetActive(true);
            }
            wwwLink.Dispose();
        }
    }

    public void ButtonClick()
    {
        Debug.Log(downloadedLink);
        // A click before both requests finish opens the store search link.
        Application.OpenURL(downloadedLink);
    }
}
