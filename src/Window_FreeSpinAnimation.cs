/*
 * Celebrates free spins won on the reels. Init takes the winning reel sprites: 3, 4 or 5 of them
 * give 4, 8 or 16 spins. The GenerateSprites coroutine fades in a frame over each sprite. After
 * 0.3 s it scales the frames, which then turn into stars and fly to target. After a further 1 s it
 * adds the spins to the player and fades the stars out, then closes the window 0.4 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Window_FreeSpinAnimation : WindowBase
{
    public Material frame_material;
    public Material star_material;
    public Transform target;

    int freespinsCount;

    List<UITexture> sprites = new List<UITexture>();
    
    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_free_spin_animation;
    }

    public override void Init(object init_params)
    {
        // An argument that is null or of the wrong type closes the window at once, and no spins
        // are added.
        if (init_params == null || !(init_params is List<UIBarabanSprite>))
        {
            hide();
            return;
        }
        var list = (List<UIBarabanSprite>)init_params;

        // Any other count leaves freespinsCount at 0, so the animation still runs but adds no
        // spins.
        switch(list.Count)
        {
            case 3:
                freespinsCount = 4;
                break;
            case 4:
                freespinsCount = 8;
                break;
            case 5:
                freespinsCount = 16;
                break;
        }

        StartCoroutine(GenerateSprites(list));

        SoundManager.PlayFX("sfx_alchemy_game_over");
    }
    
    IEnumerator GenerateSprites(List<UIBarabanSprite> list)
    {
        for (int i = 0; i < list.Count; i++ )
        {
            var sprite = list[i];
            CloneAndStartAnimation(i, list.Count, sprite);
        }

        yield return new WaitForSeconds(0.3f);
        
        ScaleToMinimum();

        yield return new WaitForSeconds(1f);

        if (World.player != null)
        {
            World.player.set_free_spins_count(World.player.get_free_spins_count() + freespinsCount);
        }

        HideSprites();

        yield return new WaitForSeconds(0.4f);

        hide();

        yield return 0;
    }

    void CloneAndStartAnimation(int index, int total, UIBarabanSprite sprite)
    {
        if (sprite == null)
        {
            return;
        }
        // The reel sprite's world position is converted into this window's local space, so the
        // frame lands over it.
        var position = base.transform.InverseTransformPoint(sprite.transform.position);

        // Created with depth int.MaxValue so the frame draws above the window's other widgets.
        UITexture uiTexture = NGUITools.AddWidget<UITexture>(gameObject, int.MaxValue);
        uiTexture.material = frame_material;
        position.z++;
        uiTexture.transform.localPosition = position;
        uiTexture.MakePixelPerfect();
        uiTexture.alpha = 0f;
        TweenAlpha.Begin(uiTexture.gameObject, 0.2f, 1f);

        sprites.Add(uiTexture);
    }

    void ScaleToMinimum()
    {
        foreach (var sprite in sprites)
        {
            var ts = TweenScale.Begin(sprite.gameObject, 0.5f, new Vector3(40f, 40f, 1f));
            // ts is declared inside the loop, so each callback receives its own tween.
            ts.SetOnFinished(() => OnEndScale(ts));
        }
    }

    void CreateAndShowLabel()
    {
        UILabel label = NGUITools.AddWidget<UILabel>(gameObject, int.MaxValue);

        label.bitmapFont = World.GameFont;
        label.transform.localScale = Vector3.one;
        label.text = "FREE SPINS: +" + freespinsCount.ToString(); 

        TweenScale.Begin(label.gameObject, 0.3f, new Vector3(60f, 80f, 1f));
        StartCoroutine(ShowAndHideLabel(label));
    }

    IEnumerator ShowAndHideLabel(UILabel label)
    {
        yield return new WaitForSeconds(1.5f);
        TweenAlpha.Begin(label.gameObject, 0.3f, 0f);
        Destroy(label.gameObject, 0.3f);
        yield return 0;
    }

    void OnEndScale(UITweener sender)
    {
        UITexture ut = sender.gameObject.GetComponent<UITexture>();
        ut.material = star_material;
        ut.MakePixelPerfect();
        Vector3 position = sender.transform.localPosition;
        // Moves the star 3 units toward the camera before it flies to target.
        position.z -= 3;
        sender.transform.localPosition = position;

        TweenPosition.Begin(sender.gameObject, 0.8f, target.localPosition);

    }

    void HideSprites()
    {
        foreach (var sprite in sprites)
        {
            TweenAlpha.Begin(sprite.gameObject, 0.4f, 0f);
            // Destruction waits 0.8 s, so the 0.4 s fade completes first.
            Destroy(sprite.gameObject, 0.8f);
        }
    }

    /// <summary>
    /// Left empty so the back action cannot cut the sequence short; the coroutine closes the window
    /// itself.
    /// </summary>
    public override void OnBack()
    {
    }
}
