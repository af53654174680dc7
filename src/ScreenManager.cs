/*
 * Keeps one screen prefab under anchor at a time, swapping it through load_screen and routing the
 * Escape key to open windows or to the screen. The static methods read the instance set in Awake,
 * so they need that Awake to have run. Prefabs come from ResourcesManager under the EScreen name.
 */
using HighRoller;
using System.Reflection;
using UnityEngine;

[Obfuscation(Exclude = true)]
public class ScreenManager : MonoBehaviour {

    public static ScreenManager instance = null;

    private GameObject current_prefab = null;
    private ScreenBase current_screen;
    public Transform anchor;
    public UIRoot root;
    public TextAsset[] textAssets;

    /// <summary>
    /// Raises OnScreenIsLoaded; load_screen itself never calls it.
    /// </summary>
    internal static void ScreenIsLoaded(EScreen screen) {
        if (OnScreenIsLoaded != null) { OnScreenIsLoaded(screen); }
    }

    // Use this for initialization
    void Awake() {
        instance = this;

        // Only English selects the first text asset; every other language uses the second.
        if (Localization.language == "English") {
            Localization.Load(textAssets[0]);
        }
        else {
            Localization.Load(textAssets[1]);
        }
    }

    public static UIRoot get_root() {
        return instance.root;
    }

    public static ScreenBase get_current_screen() {
        return instance.current_screen;
    }

    public static GameObject get_current_screen_object() {
        return instance.current_prefab;
    }

    public static void load_screen(EScreen screen, bool with_confirm) {
        load_screen(screen, null, with_confirm);
    }

    public static void load_screen(EScreen screen) {
        load_screen(screen, null, false);
    }

    public static void load_screen(EScreen screen, System.Object parameter, bool with_confirm = false) {

        // Reloading the screen already shown does nothing; with_confirm lets the current screen
        // refuse the change through CanCloseScreen.
        if (instance.current_screen == null || instance.current_screen.GetScreenType() != screen) {

            if (with_confirm && instance.current_screen != null && !instance.current_screen.CanCloseScreen()) {
                return;
            }

            Transition.Set(true);

            Destroy(instance.current_prefab);
            // The prefab name must equal the EScreen value's name, since ToString is the lookup
            // key.
            var prefab = ResourcesManager.instance.LoadPrefab(screen.ToString());
            instance.current_prefab = Instantiate(prefab) as GameObject;
            instance.current_prefab.name = screen.ToString();
            // Scale and position are reset after parenting so the screen sits at the anchor at
            // unit scale.
            instance.current_prefab.transform.parent = instance.anchor;
            instance.current_prefab.transform.localScale = Vector3.one;
            instance.current_prefab.transform.localPosition = Vector3.zero;

            instance.current_screen = instance.current_prefab.GetComponent<ScreenBase>();

            if (instance.current_screen != null) {
                // A prefab without a ScreenBase is shown but not initialised, and current_screen
                // becomes null.
                instance.current_screen.Init(parameter);
            }

            NotificationUtils.RemoveNotification();
        }

    }

    void Update() {
        // Escape is ignored during a transition, and open windows take the back press before the
        // screen's OnBack.
        if (Input.GetKeyUp(KeyCode.Escape) && !Transition.isActive() && current_screen != null) {
            if (WindowManager.count_window_in_list() > 0) {
                WindowManager.press_back();
                return;
            }
            current_screen.OnBack();
        }
    }


    public delegate void EventScreen(EScreen screen);
    public static event EventScreen OnScreenIsLoaded;
}
