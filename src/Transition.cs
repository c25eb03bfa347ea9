using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Shared timing of the tweens: a play turns the tween on and, after delay, runs it from where it
/// stands on to end (playForward) or back to begin (playReverse), a full run per duration, then
/// raises onFinished. A tween enabled before it has ever played plays forward.
/// </summary>
public abstract class Transition : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public UnityEvent onFinished = new UnityEvent();

    bool hasPlayed, isPlaying, isReverse;
    float time;
    // Where the tween stands, 0 being begin and 1 end.
    protected float position;

    void OnEnable()
    {
        if (!hasPlayed)
        {
            playForward();
        }
    }

    public void playForward()
    {
        Play(false);
    }

    public void playReverse()
    {
        Play(true);
    }

    void Play(bool reverse)
    {
        hasPlayed = true;
        isPlaying = true;
        isReverse = reverse;
        time = 0;
        enabled = true;
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        time += Time.deltaTime;
        if (time < delay)
        {
            return;
        }
        float step = System.Math.Min(Time.deltaTime, time - delay) / duration;
        position = isReverse ? System.Math.Max(position - step, 0f) : System.Math.Min(position + step, 1f);
        Apply(position);
        if (position == (isReverse ? 0 : 1))
        {
            isPlaying = false;
            onFinished.Invoke();
        }
    }

    // Sets the tweened property at t, 0 being begin and 1 end.
    protected abstract void Apply(float t);
}

public class TransitionMove : Transition
{
    public Vector3 begin, end;

    protected override void Apply(float t)
    {
        transform.localPosition = Vector3.Lerp(begin, end, t);
    }

    public void resetPositionToBegin()
    {
        position = 0;
        transform.localPosition = begin;
    }
}

public class TransitionScale : Transition
{
    public Vector3 begin, end;

    protected override void Apply(float t)
    {
        transform.localScale = Vector3.Lerp(begin, end, t);
    }
}

public class TransitionRotate : Transition
{
    public Vector3 begin, end;

    protected override void Apply(float t)
    {
        transform.localEulerAngles = Vector3.Lerp(begin, end, t);
    }
}

public class TransitionAlpha : Transition
{
    public float begin, end;

    protected override void Apply(float t)
    {
        Color color = GetComponent<Image>().color;
        color.a = begin + (end - begin) * t;
        GetComponent<Image>().color = color;
    }
}
