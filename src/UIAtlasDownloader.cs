/*
 * Fills the UIAtlas on the same GameObject with the material and sprite list of an atlas fetched
 * through ResourcesDownloader, and releases it when the object is destroyed. Replace separately
 * points every scene sprite that uses find_atlas at replace_atlas.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class UIAtlasDownloader : MonoBehaviour {

    public bool in_theme = false;
    public string atlas_name = string.Empty;

    public UIAtlas find_atlas;
    public UIAtlas replace_atlas;

    void Awake() {
        ResourcesDownloader.Download(atlas_name, EResourceType.atlas, new EventHandler(OnDownload));
    }
    
    public void Replace() {
        if (find_atlas == null || replace_atlas == null) { return; }
        var sprites = (UISprite[])FindSceneObjectsOfType(typeof(UISprite));
        for (int i = 0; i < sprites.Length; i++) {
                if (sprites[i].atlas == find_atlas) {
                    sprites[i].atlas = replace_atlas;
                }
        }
    }

    /// <summary>
    /// Needs a UIAtlas on this GameObject; a null sender means nothing was loaded, and the atlas is
    /// left as it is.
    /// </summary>
    void OnDownload(object sender, EventArgs e) {
        if (sender != null) {
            var atl = gameObject.GetComponent<UIAtlas>();
			UIAtlas downloadedAtlas = (UIAtlas)sender;
            atl.spriteMaterial = downloadedAtlas.spriteMaterial;
            atl.spriteList = downloadedAtlas.spriteList;
        }
    }

    void OnDestroy() {
        var atl = gameObject.GetComponent<UIAtlas>();
        if (atl != null) {
            // Detaches the texture and the material before the shared cache entry is dropped.
            atl.spriteMaterial.mainTexture = null;
            atl.spriteMaterial = null;
            ResourcesDownloader.Unload(atlas_name, EResourceType.atlas);
        }
        
    }
}
