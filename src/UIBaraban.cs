/*
 * Drives one slot reel: Generate lays out a column of sprites, Spin starts a long TweenValue whose
 * values RotationEvent turns into per-frame movement, and any sprite that passes the finish line
 * wraps to the start line and takes the next mark. InitMarkList supplies both the filler cycle and
 * the marks to land on. Update counts down the spin time, then InitStopRotation queues five filler
 * marks followed by the result marks. GetNextSprite starts a final tween once only the last filler
 * and the results remain, and OnTweenFinish plays a short back-bounce before raising
 * OnBarabanStop.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class UIBaraban : MonoBehaviour
{
    public delegate void EventBaraban( UIBaraban baraban );
    /// <summary>
    /// Static, so one subscriber hears the stop of every reel and tells them apart by the instance
    /// passed in.
    /// </summary>
    public  static event EventBaraban OnBarabanStop;

    internal enum ERotationMode{ start_rotation, rotation, stop_rotation }

    public  int                     id;
    public  Vector2                 visible_size = Vector2.one;
    public  ERotateDirection        rotateDirection;
    public  int                     sprite_count = 3;

    /// <summary>
    /// Stop sounds not yet played in the current round; OnTweenFinish draws from it without repeats
    /// and refills it when it runs empty.
    /// </summary>
    List<char>                      soundsNumbers = new List<char>() {'1','2','3','4','5'};
    /// <summary>
    /// Marks handed to sprites as they wrap: a repeating cycle while spinning, a queue that is used
    /// up once stopping.
    /// </summary>
    List<MarkInfo>                  marksList = new List<MarkInfo>();
    /// <summary>
    /// The sprite_count marks the reel must land on, filled by InitMarkList and appended to the
    /// stop queue by InitStopRotation.
    /// </summary>
    List<MarkInfo>                  marksResult = new List<MarkInfo>();
    internal List<MarkInfo>         GetMarksResult(){ return marksResult; }

    List<UIBarabanSprite>           spriteList = new List<UIBarabanSprite>();
    /// <summary>
    /// spriteList keeps the reference sprite at index 0 with the rest stacked below it in order, so
    /// this returns the top sprite_count sprites; GetRange throws if fewer exist.
    /// </summary>
    internal List<UIBarabanSprite>       GetSpritesResult(){ return spriteList.GetRange(0,sprite_count); }

    internal Rect                    visible_rect;
    /// <summary>
    /// Set by UIBarabanTools.CalcProperties, half a slot beyond the visible edges: sprites enter at
    /// start_position and leave at finish_position.
    /// </summary>
    internal Vector3                 start_position = Vector3.zero;
    internal Vector3                 finish_position = Vector3.zero;
    internal Vector3                 last_delta_position = Vector3.zero;

    internal ERotationMode           rotationMode = ERotationMode.rotation;
    /// <summary>
    /// Overshoot in local units that the final tween adds and the back tween in OnTweenFinish
    /// removes.
    /// </summary>
    float                       backRotationDelta = 30f;
    int                         currentMarkInList;
    /// <summary>
    /// Units per second, used to turn distances into tween durations.
    /// </summary>
    float                       speed_rotation = 2600;
    bool                        canStop = true;
    /// <summary>
    /// Seconds of spin left, counted down in Update while rotationMode is start_rotation.
    /// </summary>
    float                       time_rotation;
    /// <summary>
    /// Last tween value seen by RotationEvent; reset to 0 whenever a tween starts again from 0 so
    /// the next delta is not a jump.
    /// </summary>
    float                       last_pos;
    bool                        isPaused;

    public void Generate(List<MarkInfo> initMarks)
    {
        if (rotateDirection == ERotateDirection.None)
        {
            throw new System.Exception("Incorrect Rotate Direction");
        }

        // Must run first, because sprite placement reads start_position and finish_position set
        // here.
        UIBarabanTools.CalcProperties(this);

        // Each sprite sits idx slot heights from finish_position, so for Down with height 600 and
        // 3 sprites the marks land at -400, -200, 0, 200 and so on.
        for (int i = 0; i < initMarks.Count; i++)
        {
            // Inserting at the front reverses initMarks, so the last mark ends up first in
            // spriteList.
            spriteList.Insert(0, UIBarabanTools.GenerateSprite(this, initMarks[i], i));
        }
    }

    /// <summary>
    /// Gives a sprite that has just wrapped its next mark; once marksList is empty it returns false
    /// and leaves the sprite as it is.
    /// </summary>
    bool GetNextSprite(UIBarabanSprite sprite)
    {
        if (marksList.Count > 0)
        {
            // During the stop this holds when only the last filler and the result marks remain,
            // e.g. on the fifth wrap with 5 fillers and 3 results. The distance reduces to
            // sprite.y - finish.y + backRotationDelta: 390 - (-400) + 30 = 820, taking 820 / 2600
            // ≈ 0.32 s.
            if (marksList.Count == sprite_count + 1)
            {
                float distance = start_position.y - finish_position.y - (start_position.y - sprite.transform.localPosition.y) + backRotationDelta;
                float tweenTime = distance / speed_rotation;
                TweenValue tv = TweenValue.Begin(gameObject, tweenTime, distance);
                tv.method = UITweener.Method.Linear;
                tv.SetOnFinished(() =>
                {
                    OnTweenFinish();
                });
                // Starting again from 0 with last_pos reset keeps the deltas in RotationEvent
                // continuous.
                tv.from = 0;
                last_pos = 0;
            }

            MarkInfo mark = null;

            // While stopping, marks are taken from the front so the reel ends on marksResult;
            // otherwise currentMarkInList loops through the list and removes nothing.
            if (rotationMode == ERotationMode.stop_rotation)
            {
                mark = marksList[0];
                marksList.RemoveAt(0);
            }
            else
            {
                mark = marksList[currentMarkInList];
                currentMarkInList++;
                if (currentMarkInList >= marksList.Count)
                {
                    currentMarkInList = 0;
                }
            }

            sprite.markInfo     = mark;
            sprite.atlas        = mark.spriteAtlas;
            sprite.spriteName   = mark.spriteName;

            sprite.MakePixelPerfect();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Moves the last sprite_count marks of the caller's list into marksResult in their original
    /// order and keeps the rest, by reference, as the spin cycle. E.g. [a,b,c,d,e] with 3 gives
    /// marksResult [c,d,e] and marksList [a,b]. The caller's list is changed, and fewer than
    /// sprite_count marks throws.
    /// </summary>
    public void InitMarkList(List<MarkInfo> marks)
    {
        marksResult.Clear();
        for (int i = 0; i < sprite_count; i++)
        {
            marksResult.Insert(0, marks[marks.Count - 1]);
            marks.RemoveAt(marks.Count - 1);
        }
        marksList = marks;
    }

    /// <summary>
    /// Starts a spin after delay seconds lasting time_rotation plus one second; Stop and
    /// PrologRotation change that time before Update ends the spin.
    /// </summary>
    public void Spin(float time_rotation, float delay)
    {
        canStop = true;
        this.time_rotation = time_rotation + 1;
        rotationMode = ERotationMode.start_rotation;
        currentMarkInList = 0;
        last_pos = 0f;
        // A 20 s tween to 20 × speed_rotation gives exactly speed_rotation units per second; its
        // value is the total distance, which RotationEvent turns into deltas.
        TweenValue tv = TweenValue.Begin( gameObject, 20f, 20f * speed_rotation );

        tv.from = 0;
        tv.delay = delay;
       
        // When this tween finishes, its range is widened to 20000 × speed_rotation from 0, with
        // last_pos reset to match.
        tv.AddOnFinished( ( ) =>
        {
            tv.to = 20000f * speed_rotation;
            tv.from = 0f;
            last_pos = 0f;
        } );
        tv.ActionValue = RotationEvent;
    }

    /// <summary>
    /// Disables the reel tween while the app is paused, so the reel neither moves nor finishes in
    /// the background; OnApplicationFocus does the same on focus loss.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;
        if (gameObject.GetComponent<TweenValue>())
        {
            if (isPaused)
            {
                gameObject.GetComponent<TweenValue>().enabled = false;
            }
            else
            {
                gameObject.GetComponent<TweenValue>().enabled = true;
            }
        }
    }
    void OnApplicationFocus(bool hasFocus)
    {
        isPaused = !hasFocus;
        if (gameObject.GetComponent<TweenValue>())
        {
            if (isPaused)
            {
                gameObject.GetComponent<TweenValue>().enabled = false;
            }
            else
            {
                gameObject.GetComponent<TweenValue>().enabled = true;
            }
        }
    }

    /// <summary>
    /// The change since last_pos moves spriteList[0], and each other sprite is placed i slot
    /// heights below it so the column stays evenly spaced. Growing tween values give a negative
    /// delta, which moves the column down.
    /// </summary>
    void RotationEvent(object pos)
    {
        Vector3 delta_pos = new Vector3(0f, last_pos - (float)pos, 0f);
        last_pos = (float)pos;

        Vector3 first_position = Vector3.zero;
        for (int i = 0; i < spriteList.Count; i++)
        {
            UIBarabanSprite s = spriteList[i];
            if (i == 0)
            {
                s.transform.localPosition += delta_pos;
                first_position = s.transform.localPosition;
            }
            else
            {
                // Spacing here is always vertical and downward, whatever rotateDirection is.
                s.transform.localPosition = first_position + new Vector3(0f, -(visible_size.y / sprite_count) * i, 0f);
            }
           
            // A sprite past the finish line is moved to the start line; if it gets a new mark it
            // becomes spriteList[0], the new reference the others stack below.
            if (UIBarabanTools.CheckSpritePosition(s, this))
            {
                i++;
                if (GetNextSprite(s))
                {
                    spriteList.Remove(s);
                    spriteList.Insert(0, s);
                }
            }
        }
    }

    /// <summary>
    /// Extends the spin by time seconds and blocks any later Stop for this spin; always returns
    /// true.
    /// </summary>
    internal bool PrologRotation(float time)
    {
        canStop = false;
        time_rotation += time;
        return true;
    }

    /// <summary>
    /// Shortens the remaining spin to time_delay seconds; ignored once stopping has begun or
    /// canStop has been cleared.
    /// </summary>
    public void Stop(float time_delay)
    {
        if (rotationMode == ERotationMode.stop_rotation || !canStop)
            return;

        time_rotation = time_delay;
    }

    /// <summary>
    /// Replaces marksList with five marks continuing the cycle from currentMarkInList, followed by
    /// marksResult, so five filler marks pass before the result marks arrive.
    /// </summary>
    void InitStopRotation(float stop_time)
    {
        canStop = false;
        rotationMode = ERotationMode.stop_rotation;

        List<MarkInfo> newList = new List<MarkInfo>();
        for (int i  = 0, c  = 5; i < c; i++)
        {
            newList.Add(marksList[currentMarkInList]);
            currentMarkInList++;
            if (currentMarkInList >= marksList.Count)
            {
                currentMarkInList = 0;
            }
        }
        marksResult.ForEach(mark =>
        {
            newList.Add(mark);

        });
        marksList = newList;
    }

    void Update()
    {
        if (rotationMode == ERotationMode.start_rotation)
        {

            // Frames longer than 0.2 s do not count, so a hitch or a resume from the background
            // does not cut the spin short.
            time_rotation -= Time.deltaTime > 0.2f ? 0f : Time.deltaTime;
            if (time_rotation <= 0)
            {
                rotationMode = ERotationMode.stop_rotation;
                InitStopRotation(0.5f);
            }
        }
    }

    /// <summary>
    /// Plays a random one of five reel-stop sounds, not repeating any until all five have played,
    /// then tweens back by backRotationDelta over 0.2 s to undo the overshoot.
    /// </summary>
    private void OnTweenFinish()
    {
        char number = soundsNumbers[UnityEngine.Random.Range(0, soundsNumbers.Count)];
        SoundManager.PlayFX("Reels stop " + number,true);
        soundsNumbers.Remove(number);
        if (soundsNumbers.Count == 0)
        {
            soundsNumbers = new List<char>() { '1', '2', '3', '4', '5' };
        }
        TweenValue tv = TweenValue.Begin(gameObject, 0.2f, -backRotationDelta);
        last_pos = 0;
        tv.from = 0f;
        tv.SetOnFinished(()=>
        {
            OnEndTweenBackRotation(tv);
        });
        tv.ActionValue = RotationEvent;
    }

    /// <summary>
    /// Removes the finished back tween component, then announces the stop.
    /// </summary>
    private void OnEndTweenBackRotation(UITweener sender)
    {
        Destroy(sender);
        if (OnBarabanStop != null)
        {
            OnBarabanStop(this);
        }
    }

    /// <summary>
    /// id indexes spriteList, whose order changes as sprites wrap; an id past the end is ignored.
    /// </summary>
    internal void AnimateSprite(int id)
    {
        if (spriteList.Count > id)
        {
            spriteList[id].Animate();
        }
    }

    /// <summary>
    /// Returns null when id is past the end of spriteList.
    /// </summary>
    internal UIBarabanSprite GetSpriteById(int id)
    {
        if (spriteList.Count > id)
        {
            return spriteList[id];
        }
        return null;
    }

    /// <summary>
    /// Only Down is handled; other directions return zero. Row id sits id+1 slot heights below
    /// start_position: with start 400 and 200-unit slots, rows 0, 1 and 2 give 200, 0 and -200,
    /// converted to world space.
    /// </summary>
    internal Vector3 GetSpritePosition(int id)
    {
        switch (rotateDirection)
        {
            case ERotateDirection.Down : return transform.TransformPoint(start_position - new Vector3(0, (visible_size.y / sprite_count) * (id + 1), 0));
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Same row position as GetSpritePosition, left in the reel's local space.
    /// </summary>
    internal Vector3 GetSpriteLocalPosition(int id)
    {
        switch (rotateDirection)
        {
            case ERotateDirection.Down: return start_position - new Vector3(0, (visible_size.y / sprite_count) * (id + 1), 0);
        }
        return Vector3.zero;
    }

	/// <summary>
	/// Draws the visible area in the editor, in the reel's local space.
	/// </summary>
	void OnDrawGizmos() 
	{
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(Vector3.zero, visible_size);
	}
}
