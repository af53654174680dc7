/*
 * Greys out and disables a button while a game card is being revealed, driven by the static reveal
 * start and finish events of Window_GameCard.
 */
using System.Collections;
using UnityEngine;

public class UICardsButtonLocker : MonoBehaviour
{
    public bool includeLabels;

    // used with In-Game Cards
    public BoxCollider _collider;
    private bool is_locked;
    UIWidget[] widgets = new UIWidget[0];

    void Awake()
    {
        Window_GameCard.OnStartRevealEvent += Lock;
        Window_GameCard.OnFinishRevealEvent += Unlock;

        if (_collider == null)
        {
            _collider = gameObject.GetComponent<BoxCollider>();
        }
        // Widgets are collected once here, so children added later are not tinted.
        widgets = gameObject.GetComponentsInChildren<UIWidget>();
    }

    void Lock()
    {
        StartCoroutine(LockWidgets(true));
    }

    void Unlock()
    {
        StartCoroutine(LockWidgets(false));
    }

    IEnumerator LockWidgets(bool _lock)
    {
        // Repeated lock or unlock requests are ignored, and the state changes before the wait, so
        // a second request during it is ignored too.
        if ((_lock && is_locked) || (!_lock && !is_locked))
        {
            yield break;
        }
        is_locked = _lock;
        
        if (_collider != null)
        {
            _collider.enabled = !_lock;
        }


        // The collider changes at once, and the tint follows 0.21 s later.
        yield return new WaitForSeconds(0.21f);

        for (int i = 0; i < widgets.Length; i++)
        {
            // Labels keep their colour unless includeLabels is set.
            if (!includeLabels && widgets[i] is UILabel)
            {
                continue;
            }
             widgets[i].color = _lock ? Color.gray : Color.white;
        }
    }

    void OnDestroy()
    {
        Window_GameCard.OnStartRevealEvent -= Lock;
        Window_GameCard.OnFinishRevealEvent -= Unlock;
    }
}
