/*
 * Posts the assigned texture as a PNG in a multipart form when the component starts, then logs
 * either the request error or the response text once the request finishes.
 */
using UnityEngine;
using System.Collections;

public class ScreenShotUpload : MonoBehaviour
{
    public Texture2D tex;

    void Start()
    {
        UploadPNG("http://uploads.example/upSaveLoadManager.php", tex);
    }

    void UploadPNG(string url, Texture2D texture)
    {
        // Textures in any format other than ARGB32 or RGB24 are first copied, pixels from mip
        // level 0 only, into a new texture with the default format before encoding.
        if (texture.format != TextureFormat.ARGB32 && texture.format != TextureFormat.RGB24)
        {
            var tempTex = new Texture2D(texture.width, texture.height);
            tempTex.SetPixels(texture.GetPixels(0), 0);
            texture = tempTex;
        }

        var data = texture.EncodeToPNG();
		// Nothing is sent if encoding produced no data.
		if (data != null)
        {
            var form = new WWWForm();
                form.AddBinaryData("fileUpload", data, "screenShotName.png", "image/png");
            WWW www = new WWW(url, form);
            StartCoroutine(WaitForRequest(www));
        }
    }

    IEnumerator WaitForRequest(WWW www)
    {
        // Yielding the WWW object suspends the coroutine until the request completes.
        yield return www;
        // результат отправки
        if (www.error != null)
        {
            Debug.Log("Ошибка: " + www.error);
        }
        else
        {
            Debug.Log(www.text);
        }
    }
}
