/*
 * Builds one promo entry from a cached image file. The label text comes from the file name, the
 * store link and the new flag come from PlayerPrefs, and the image is read from disk. New entries
 * get a green label and a pulsing scale, and clicking opens the store link.
 */
using UnityEngine;
using System.IO;
using OnePF;
using System;
using System.Reflection;

[Obfuscation(Exclude = true)]
public class PromoItem : MonoBehaviour {

    public UITexture texture;
    public UILabel labelName;
    bool is_new = false;
    private string store_link = string.Empty;

    public void Init(string imageName) {

        if (string.IsNullOrEmpty(imageName)) {
            return;
        }
        // Example: 007__Name.data gives start_pos 3, so the label is the 4 characters between __
        // and .data, which is Name.
        int start_pos = imageName.IndexOf("__");
        labelName.text = imageName.Substring(start_pos + 2, imageName.Length - (start_pos + 2) - PromoController.Extension.Length);

        // Needs the entry that PromoCacher.CacheImage wrote under this file name; the flag part is
        // the text True or False, which Convert.ToBoolean accepts.
        string[] parameters = PlayerPrefs.GetString(imageName).Split(' ');
        store_link = parameters[0];
        is_new = Convert.ToBoolean(parameters[1]);
        LoadFromCache(imageName);
        if (is_new) {
            labelName.color = Color.green;
        }
    }

    void LoadFromCache(string imgName)
    {
        Texture2D tmp_texture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        tmp_texture.LoadImage(File.ReadAllBytes(PromoController.FullPath + imgName));
        Material tmp_material = new Material(Shader.Find("Unlit/Transparent Colored")) { mainTexture = tmp_texture };
        texture.material = tmp_material;

        if (!is_new) {
            return;
        }
        // Scales between the current size and 110% over one second each way, repeating back and
        // forth.
        var tweener = TweenScale.Begin(texture.gameObject, 1.0f, texture.transform.localScale * 1.1f);
        tweener.from = texture.transform.localScale;
        tweener.method = UITweener.Method.EaseInOut;
        tweener.style = UITweener.Style.PingPong;
    }

    [Obfuscation(Exclude = true)]
    void on_download_clik() {
        if (Util.debug) { Debug.LogWarning("on_download_clik !!!=" + WWW.UnEscapeURL(store_link)); }
        Application.OpenURL(WWW.UnEscapeURL(store_link));
    }
}
