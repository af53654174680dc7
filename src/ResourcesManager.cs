/*
 * Holds the prefabs and sounds loaded from the Resources folders Bundles/prefabs and
 * Bundles/Music, and finds them by name. StartLoad fills both arrays synchronously and then raises
 * OnResourcesLoaded; before that, the lookups return null.
 */
using UnityEngine;
using HighRoller;
using System;

public class ResourcesManager : MonoBehaviour {

    public static ResourcesManager instance = null;
    public GameObject[] prefabs;
    public AudioClip[] sounds;
    private AssetBundle bundle;

    public static Action OnResourcesLoaded = null;

    void Awake() {
        instance = this;
    }

    public void StartLoad() {
        LoadBundle();
    }

    void LoadBundle() {

		sounds = Resources.LoadAll<AudioClip> ("Bundles/Music");
		prefabs = Resources.LoadAll<GameObject> ("Bundles/prefabs");
		if (OnResourcesLoaded != null) { OnResourcesLoaded(); }
    }

    public GameObject LoadPrefab(string name) {
        if (prefabs == null) { return null; }
        GameObject prefab = null;
        // Linear search by object name; the first match wins, and null means no loaded asset has
        // that name.
        foreach (var item in prefabs) {
            if (item.name == name) {
                prefab = item;
                break;
            }
        }
        return prefab;
    }

    public AudioClip LoadSound(string name) {
        if (sounds == null) { return null; }
        AudioClip audio = null;
        foreach (var item in sounds) {
            if (item.name == name) {
                audio = item;
                break;
            }
        }
        return audio;
    }
}
