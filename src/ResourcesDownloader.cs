/*
 * Loads textures, materials, NGUI atlases and sounds by name into one static cache shared by every
 * caller. Download answers from the cache when it can. Otherwise it creates an entry and tries
 * Resources, and if that finds nothing it starts an asset-bundle load on a temporary GameObject.
 * Listeners are EventHandler callbacks that receive the loaded object as sender, either at once or
 * when ResourceInfo.Notify runs after a load. Unload removes the entry and releases its assets,
 * and edit-mode execution lets the same path run in the editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class ResourcesDownloader : MonoBehaviour {

    /// <summary>
    /// Keyed by name only, so requests with the same name but different types share one entry.
    /// </summary>
    static Dictionary<string, ResourceInfo> cache = new Dictionary<string, ResourceInfo>();

    /// <summary>
    /// Returns null both for unknown names and for entries that are still loading.
    /// </summary>
    public static object GetFromCache(string res_name) {
        if (cache.ContainsKey(res_name)) {
            return cache[res_name].resource;
        }
        return null;
    }

    public static void Download(string res_name, EResourceType res_type, EventHandler callback) {

        if (res_name == string.Empty) { return; }

        ResourceInfo res_info = null;

        // An entry that exists but holds no resource is still loading, so the callback is queued
        // for Notify.
        if (cache.ContainsKey(res_name)) {
            if (cache[res_name].resource != null) {
                if (callback != null) { callback(cache[res_name].resource, null); }
            }
            else {
                cache[res_name].callbacks.Add(callback);
            }
            return;
        }
        else {
            res_info = new ResourceInfo(res_name, res_type, callback);
            cache.Add(res_name, res_info);
        }

        if (res_info == null) { return; }

        // A hit here calls Notify synchronously, so callbacks can run before Download returns.
        DownloadFromResources(res_info);
        if (res_info.resource == null) {
            var go = new GameObject(res_name + "Res Downloader");
            var rd = go.AddComponent<ResourcesDownloader>();
            rd.StartDownload(res_info);
        }
    }

    internal static void DownloadFromResources(ResourceInfo resInfo) {
        // Atlases are looked up under Atlases/ and sounds under Music/; a missing asset or one of
        // the wrong type leaves resource null, and a type not listed here leaves it untouched.
        switch (resInfo.type) {
            case EResourceType.texture: {
                    resInfo.resource = Resources.Load(resInfo.name, typeof(Texture2D)) as Texture2D;
                } break;
            case EResourceType.material: {
                    resInfo.resource = Resources.Load(resInfo.name, typeof(Material)) as Material;
                } break;
            case EResourceType.atlas: {
                    resInfo.resource = Resources.Load("Atlases/" + resInfo.name, typeof(UIAtlas)) as UIAtlas;
                } break;
            case EResourceType.sound: {
                    resInfo.resource = Resources.Load("Music/" + resInfo.name, typeof(AudioClip)) as AudioClip;
                } break;
        }
        if (resInfo.resource != null) { resInfo.Notify(); }
    }

    public void StartDownload(ResourceInfo resInfo) {
        StartCoroutine(LoadResource(resInfo));
    }
    

    IEnumerator LoadResource(ResourceInfo resInfo) {

        string path = Util.GetPath(resInfo.name);

        WWW w = new WWW(path);
        yield return w;

        // Looks for an asset with the same name inside the bundle.
        if (w.error == null && w.assetBundle != null) {
            switch (resInfo.type) {
                case EResourceType.texture: {
                        resInfo.resource = w.assetBundle.LoadAsset(resInfo.name, typeof(Texture2D)) as Texture2D;
                    } break;
                case EResourceType.material: {
                        resInfo.resource = w.assetBundle.LoadAsset(resInfo.name, typeof(Material)) as Material;
                    } break;
                case EResourceType.atlas: {
                        resInfo.resource = w.assetBundle.LoadAsset(resInfo.name, typeof(UIAtlas)) as UIAtlas;
                    } break;
                case EResourceType.sound: {
                        resInfo.resource = w.assetBundle.LoadAsset(resInfo.name, typeof(AudioClip)) as AudioClip;
                    } break;
            }
            // Notify runs even if LoadAsset returned null, so callbacks can get a null sender; the
            // listeners in these files check for that.
            resInfo.Notify();
            // Unload(false) frees the bundle but keeps the asset just loaded from it.
            w.assetBundle.Unload(false);
        }
        else {
            Debug.Log("Error load bundle - " + w.error + "  " + resInfo.type);
        }
        if (w != null) { w.Dispose(); }
        

        // Destroy is not allowed outside play mode, so DestroyImmediate is used there.
        if (Application.isPlaying) {
            Destroy(gameObject);
        }
        else {
            DestroyImmediate(gameObject);
        }
        yield return 0;
    }


    public static void Unload(string res_name, EResourceType res_type) {
        // Releases the entry's assets and drops the entry for every holder of this name, then
        // frees any assets nothing references any more.
        if (cache.ContainsKey(res_name)) {
            cache[res_name].Unload();
            cache[res_name] = null;
            cache.Remove(res_name);
            Resources.UnloadUnusedAssets();
        }
    }
}


public class ResourceInfo {

    public string name = string.Empty;
    public EResourceType type;
    public bool in_theme = false;
    /// <summary>
    /// May contain null entries; Notify skips them.
    /// </summary>
    public List<EventHandler> callbacks = new List<EventHandler>();
    public object resource = null;

    public ResourceInfo(string name, EResourceType type, EventHandler callback) {
        this.name = name;
        this.type = type;
        callbacks.Add(callback);
    }

    /// <summary>
    /// Only atlases and textures release anything: for an atlas its material's main texture is
    /// unloaded, and a texture is unloaded and destroyed.
    /// </summary>
    public void Unload() {
        switch (type) {
            case EResourceType.atlas: {
                    var atlas = (UIAtlas)resource;
                    Resources.UnloadAsset(atlas.spriteMaterial.mainTexture);
                    resource = null;
                } break;
            case EResourceType.texture: {
                    var texture = (Texture2D)resource;
                    Resources.UnloadAsset(texture);
                    UnityEngine.Object.Destroy(texture);
                    resource = null;
                } break;
        }
    }

    public void Notify() {
        // Each callback gets the resource as sender and null event args.
        for (int i = 0; i < callbacks.Count; i++) {
            if (callbacks[i] != null) {
                callbacks[i](resource, null);
            }
        }
    }
}
