/*
 * Static helpers that build and lay out reels. GenerateBaraban creates a UIBaraban and calls its
 * Generate, which calls CalcProperties to fix the visible rectangle and the start and finish
 * lines, then GenerateSprite for each initial mark. While spinning, UIBaraban calls
 * CheckSpritePosition on each sprite to wrap those that leave the reel. Each layout method
 * switches on rotateDirection, using y for Down and Up and x for Left and Right.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBarabanTools
{
    /// <summary>
    /// Creates a sprite under the reel, shows the mark, and places it idx slots from
    /// finish_position back toward the start side.
    /// </summary>
    public static UIBarabanSprite GenerateSprite(UIBaraban baraban, MarkInfo markInfo, int idx)
    {
        GameObject go = new GameObject("BarabanSprite");
        go.transform.parent = baraban.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        UIBarabanSprite sprite      = go.AddComponent<UIBarabanSprite>();
        sprite.markInfo             = markInfo;
        sprite.atlas                = markInfo.spriteAtlas;
        sprite.spriteName           = markInfo.spriteName;

        sprite.MakePixelPerfect();

        Vector3     position = Vector3.zero;
        float        rotation_side = 0f;
        float        orthogonal_side = 0f;

        // Unlisted directions leave the sprite at the reel's origin.
        switch (baraban.rotateDirection)
        {
            // With a 600-high reel of 3 sprites, slots are 200 and finish is -400, so idx 0, 1, 2,
            // 3 land at -400, -200, 0, 200.
            case ERotateDirection.Down:
                orthogonal_side = baraban.visible_size.y / baraban.sprite_count;
                position.y = baraban.finish_position.y + orthogonal_side * idx;
                break;
            case ERotateDirection.Up:
                orthogonal_side = baraban.visible_size.y / baraban.sprite_count;
                position.y = baraban.finish_position.y - orthogonal_side * idx;
                break;
            case ERotateDirection.Left:
                rotation_side = baraban.visible_size.x / baraban.sprite_count;
                position.x = baraban.finish_position.x + rotation_side * idx;
                break;
            case ERotateDirection.Right:
                rotation_side = baraban.visible_size.x / baraban.sprite_count;
                position.x = baraban.finish_position.x - rotation_side * idx;
                break;
        }
        sprite.transform.localPosition = position;
        return sprite;
    }

    /// <summary>
    /// Centres the visible rectangle on the reel's origin and puts start and finish half a slot
    /// beyond its two edges, so a sprite is fully out of view before it wraps.
    /// </summary>
    public static void CalcProperties(UIBaraban baraban)
    {
        baraban.visible_rect = new Rect();
        baraban.visible_rect.xMin = -baraban.visible_size.x * 0.5f;
        baraban.visible_rect.yMin = -baraban.visible_size.y * 0.5f;
        baraban.visible_rect.xMax =  baraban.visible_size.x * 0.5f;
        baraban.visible_rect.yMax =  baraban.visible_size.y * 0.5f;

        float rotation_side;
        float orthogonal_side;

        switch (baraban.rotateDirection)
        {
            // E.g. height 600 with 3 sprites: slot 200, start 300 + 100 = 400, finish -400.
            case ERotateDirection.Down:
                orthogonal_side = baraban.visible_size.y / baraban.sprite_count;
                baraban.start_position.y = baraban.visible_size.y / 2 + orthogonal_side * 0.5f;
                baraban.finish_position.y = -(baraban.visible_size.y / 2) - orthogonal_side * 0.5f;
                break;
            case ERotateDirection.Up:
                orthogonal_side = baraban.visible_size.y / baraban.sprite_count;
                baraban.start_position.y = -(baraban.visible_size.y / 2) - orthogonal_side * 0.5f;
                baraban.finish_position.y = baraban.visible_size.y / 2 + orthogonal_side * 0.5f;
                break;
            case ERotateDirection.Left:
                rotation_side = baraban.visible_size.x / baraban.sprite_count;
                baraban.start_position.x = baraban.visible_size.x / 2 + rotation_side * 0.5f;
                baraban.finish_position.x = -(baraban.visible_size.x / 2) - rotation_side * 0.5f;
                break;
            case ERotateDirection.Right:
                rotation_side = baraban.visible_size.x / baraban.sprite_count;
                baraban.start_position.x = -(baraban.visible_size.x / 2) - rotation_side * 0.5f;
                baraban.finish_position.x = baraban.visible_size.x / 2 + rotation_side * 0.5f;
                break;
        }
    }

    /// <summary>
    /// For Down, gives the fraction of trans's height outside the visible rectangle: yMin for the
    /// part below and yMax for the part above. E.g. centre -250 and height 200 put the bottom at
    /// -350, 50 below -300, so yMin = 0.25. Other directions and null input give an all-zero rect.
    /// </summary>
    public static Rect GetVisibleCoeffs(UIBaraban baraban, Transform trans)
    {
        Rect coefs = new Rect(0f, 0f, 0f, 0f);

        if (baraban == null || trans == null)
        {
            return coefs;
        }

        switch(baraban.rotateDirection)
        {
            case ERotateDirection.Down:
                float bottom = trans.localPosition.y - trans.localScale.y * 0.5f;
                float top = trans.localPosition.y + trans.localScale.y * 0.5f;
                if (bottom <= baraban.visible_rect.yMin)
                {
                    coefs.yMin = (baraban.visible_rect.yMin - bottom) / trans.localScale.y;
                }
                if (top >= baraban.visible_rect.yMax)
                {
                    coefs.yMax = (top - baraban.visible_rect.yMax) / trans.localScale.y;
                }
                Debug.LogWarning( coefs.yMin);
                break;
        }

        return coefs;
    }

    /// <summary>
    /// Settings must be assigned before Generate, which reads direction, sprite_count and
    /// visible_size; the visible size is fixed at 170 by 600.
    /// </summary>
    public static UIBaraban GenerateBaraban(BarabanInfo bi,UISlotController parent, List<MarkInfo> initMarks)
    {
        GameObject baraban_object = new GameObject("Baraban" + bi.id);

        baraban_object.transform.parent = parent.transform;
        baraban_object.transform.localScale = Vector3.one;
        baraban_object.transform.localPosition = bi.pos;

        UIBaraban baraban = baraban_object.AddComponent<UIBaraban>();
        baraban.id = bi.id;
        baraban.rotateDirection = bi.rotate_direction;
        baraban.sprite_count = bi.marks_on_screen;
        baraban.visible_size = new Vector2(170,600);
        baraban.Generate(initMarks);
        return baraban;
    }

    /// <summary>
    /// Returns true when the sprite has reached or passed finish_position, and then moves it to
    /// start_position plus the overshoot so spacing is kept: finish -400 and a sprite at -410 give
    /// 400 - 10 = 390.
    /// </summary>
    public static bool CheckSpritePosition(UIBarabanSprite sprite, UIBaraban baraban)
    {
        bool check = false;
        switch(baraban.rotateDirection)
        {
            case ERotateDirection.Down:
                if (sprite.transform.localPosition.y <= baraban.finish_position.y)
                {
                    sprite.transform.localPosition             = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
                    check = true;
                }
                break;
            // Up and Right move toward positive values, so passing the finish means reaching or
            // exceeding it.
            case ERotateDirection.Up:
                if (sprite.transform.localPosition.y >= baraban.finish_position.y)
                {
                    sprite.transform.localPosition             = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
                    check = true;
                }
                break;
            case ERotateDirection.Left:
                if (sprite.transform.localPosition.x <= baraban.finish_position.x)
                {
                    sprite.transform.localPosition             = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
                    check = true;
                }
                break;
            case ERotateDirection.Right:
                if (sprite.transform.localPosition.x >= baraban.finish_position.x)
                {
                    sprite.transform.localPosition             = baraban.start_position + (sprite.transform.localPosition - baraban.finish_position);
                    check = true;
                }
                break;
        }
        return check;
    }
}
