/*
 * Puts an atlas fetched through ResourcesDownloader, and a chosen sprite from it, on the UISprite
 * of the same GameObject.
 */
using UnityEngine;
using System;

public class UICachedAtlasDownloader : MonoBehaviour {


    public string atlas_name = string.Empty;
    public string sprite_name = string.Empty;
    public bool use_pixel_perfect = false;

    void Awake() {
        // Nothing is requested unless both names are set; Download repeats this check for names
        // set after Awake.
        if (atlas_name != string.Empty && sprite_name != string.Empty) {
            ResourcesDownloader.Download(atlas_name, EResourceType.atlas, new EventHandler(OnDownload));
        }
    }

    internal void Download() {
        Awake();
    }
    void OnDownload(object sender, EventArgs e) {
        var sprite = gameObject.GetComponent<UISprite>();
        if (sprite != null && sender != null) {
            sprite.atlas = (UIAtlas)sender;
            sprite.spriteName = sprite_name;
            if (use_pixel_perfect) { sprite.MakePixelPerfect(); }
            // A sprite animation needs its frame list rebuilt from the new atlas.
            if (sprite.GetComponent<UISpriteAnimation>() != null) {
                sprite.GetComponent<UISpriteAnimation>().RebuildSpriteList();
            }
        }
    }



}
