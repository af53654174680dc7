/*
 * Downloads an image from a URL on a temporary GameObject and reports through the callback. The
 * sender is a Texture2D on success or false on failure, so callers must check its type. Empty
 * input fails at once without creating an object, and the object is destroyed after each download.
 */
using System;
using System.Collections;
using UnityEngine;

public class WebTextureDownloader : MonoBehaviour {

    public static void Download(string img, EventHandler callback) {
        if (string.IsNullOrEmpty(img)) {
            if (callback != null) { callback(false, null); }
            return;
        }
        var go = new GameObject("Web Downloader");
        var td = go.AddComponent<WebTextureDownloader>();
        td.StartDownload(img, callback);
    }

    public void StartDownload(string img, EventHandler callback) {
        StartCoroutine(StartDownloadImg(img, callback));
    }
    IEnumerator StartDownloadImg(string img, EventHandler callback) {
        WWW w = new WWW(img);
        yield return w;

        if (w.error == null && w.texture != null) {
            if (callback != null) { callback(w.texture, null); }
        }
        else {
            if (callback != null) { callback(false, null); }
            Debug.Log("Error load texture - " + w.error);
        }
        if (w != null) { w.Dispose(); }
        Destroy(gameObject);
        yield return 0;
    }
}
