/*
 * Reel sprite that shows one mark and can overlay an animated copy of it. Assigning markInfo
 * resets any animation, then subscribes to the slot controller's bonus or scatter animation event
 * that matches the mark type, and every spin resets it again. The animation lives in a separate
 * sibling object that CreateAnimation makes and myAnimation tracks; ResetAnimation,
 * StopAnimateExtra and OnDestroy destroy it.
 */
using UnityEngine;

/// <summary>
/// Специальный класс для барабанного спрайта
/// </summary>
public class UIBarabanSprite : UISprite
{
    MarkInfo m_markInfo;
    public MarkInfo markInfo
    {
        get
        {
            return m_markInfo;
        }
        // ResetAnimation first removes both subscriptions, so setting a mark leaves the sprite
        // subscribed at most once, and only to the event matching the new type.
        set
        {
            m_markInfo = value;
            ResetAnimation();
            
            if (m_markInfo.markType == EExtraMarkType.bonus)
            {
                UISlotController.AnimateBonusEvent += AnimateBonus;
            }

            if (m_markInfo.markType == EExtraMarkType.scatter)
            {
                UISlotController.AnimateScatterEvent += AnimateScatter;
            }
        }
    }

    UISpriteAnimation myAnimation;

    protected override void Awake()
    {
        base.Awake();
        // Every spin clears the overlay and restores the mark's plain sprite.
        UISlotController.OnSpinEvent += ResetAnimation;
    }

    /// <summary>
    /// Always plays the scale tween; builds the overlay only if none exists and the mark has an
    /// animation atlas.
    /// </summary>
    public void Animate()
    {
        TweenMark.Begin(gameObject, transform.localScale);
        
        if (myAnimation == null && m_markInfo.animationInfo != null && m_markInfo.animationInfo.atlas != null)
        {
            StartCoroutine(CreateAnimation());
        }
    }

    /// <summary>
    /// Unlike Animate, this does not check for animation info before building the overlay.
    /// </summary>
    internal void AnimateExtra()
    {
        StartCoroutine(CreateAnimation());
    }

    internal void StopAnimateExtra()
    {
        if (myAnimation != null)
        {
            Destroy(myAnimation.gameObject);
            myAnimation = null;
        }
        spriteName = m_markInfo.spriteName;
    }

    void AnimateBonus()
    {
        if (m_markInfo.markType == EExtraMarkType.bonus)
        {
            StartCoroutine(CreateAnimation());
        }
    }

    void AnimateScatter()
    {
        if (m_markInfo.markType == EExtraMarkType.scatter)
        {
            StartCoroutine(CreateAnimation());
        }
    }

    System.Collections.IEnumerator CreateAnimation(bool loop = true, int fps = 15)
    {
        // Restarts the existing overlay with the new settings instead of making a second one.
        if (myAnimation != null)
        {
            myAnimation.loop = loop;
            myAnimation.framesPerSecond = fps;
            myAnimation.ResetToBeginning();
            yield break;
        }
        GameObject go = new GameObject("Animation");
        go.transform.parent = transform.parent;
        go.transform.localScale = Vector3.one;
        // Same spot as this sprite, offset by -1 on z.
        go.transform.localPosition = transform.localPosition + new Vector3(0f, 0f, -1f);

        UISprite animationSprite = go.AddComponent<UISprite>();
        animationSprite.atlas = m_markInfo.animationInfo.atlas;
        myAnimation = go.AddComponent<UISpriteAnimation>();
        myAnimation.namePrefix = m_markInfo.animationInfo.prefix;
        myAnimation.loop = loop;
        myAnimation.framesPerSecond = fps;
        myAnimation.ResetToBeginning();
        // Waits briefly so the animation is showing before this sprite switches to its animation
        // sprite name, unless a reset has removed the animation meanwhile.
        yield return new WaitForSeconds(0.1f);
        if (myAnimation != null)
        {
            spriteName = m_markInfo.animationInfo.sprite;
        }
    }

    /// <summary>
    /// Restores the mark's plain sprite, drops both animation subscriptions and destroys the
    /// overlay; markInfo must already be set.
    /// </summary>
    void ResetAnimation()
    {
        spriteName = m_markInfo.spriteName;
        UISlotController.AnimateBonusEvent -= AnimateBonus;
        UISlotController.AnimateScatterEvent -= AnimateScatter;
        if (myAnimation != null)
        {
            Destroy(myAnimation.gameObject);
            myAnimation = null;
        }
    }

    void OnDestroy()
    {
        UISlotController.AnimateBonusEvent -= AnimateBonus;
        UISlotController.AnimateScatterEvent -= AnimateScatter;
        UISlotController.OnSpinEvent -= ResetAnimation;
        // The animation is a sibling, so it does not go with this sprite by itself.
        if (myAnimation != null)
        {
            Destroy(myAnimation.gameObject);
        }
    }
}
