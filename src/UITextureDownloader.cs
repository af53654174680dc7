/*
 * Fetches a texture by name through ResourcesDownloader and shows it with a new material on the
 * UITexture of the same GameObject. The material is destroyed with the object, and the cached
 * texture is unloaded unless unload_on_destroy is off.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class UITextureDownloader : MonoBehaviour {


    public string texture_name = string.Empty;
    private string full_name = string.Empty;
    public bool in_theme = false;
    public bool use_pixel_perfect = false;
    public bool use_transition = false;
    public bool transparent = false;

    public bool unload_on_destroy = true;

    void Awake() {
        if (texture_name != string.Empty) {
            // Kept so OnDestroy unloads the name that was requested, even if texture_name changes
            // later.
            full_name = texture_name;
            ResourcesDownloader.Download(full_name, EResourceType.texture, new EventHandler(OnDownload));
        }
    }

    internal void Download() {
        Awake();
    }
    void OnDownload(object sender, EventArgs e) {
        if (sender != null) {
            var texture = gameObject.GetComponent<UITexture>();
            if (texture != null) {
				texture.material = new Material(Shader.Find(transparent ? "Unlit/Transparent Colored" : "Unlit/Texture"));
				texture.material.mainTexture = (Texture2D)sender;
                if (use_pixel_perfect) { texture.MakePixelPerfect(); }
            }
        }
        // The transition ends whether or not a texture arrived.
        if (use_transition) {
            Transition.Set(false);
        }
    }
    void OnDestroy() {
        var tex = gameObject.GetComponent<UITexture>();
        if (tex != null) {
            UnityEngine.Object.DestroyImmediate(tex.material);
        }
        // The cache entry is shared by name, so unloading here also removes it for every other
        // holder.
        if (unload_on_destroy) {
            ResourcesDownloader.Unload(full_name, EResourceType.texture);
        }
    }
}
