/*
 * Plays named clips on this object's Animation component and chains clips when a finish
 * notification arrives. Before each new clip it poses the previously played clip at its first
 * frame. SetState chooses what follows "selected": "make_food" in state 1, "idle" in state 0. The
 * state starts at -1, so until SetState is called "selected" leads to nothing.
 */
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class AnimationHelperChef : MonoBehaviour
{
    private Animation Ani;
    private string lastPlayedAnimName;
    void Awake()
    {
        Ani = GetComponent < Animation>();
    }
    /// <summary>
    /// Plays the old clip, seeks it to time 0, enables it and calls Sample so the pose is applied
    /// at once, then disables the state so it stops advancing.
    /// </summary>
    private void StopLastAnimation()
    {
        if (Ani[lastPlayedAnimName] != null)
        {
            Ani.Play(lastPlayedAnimName);
            Ani[lastPlayedAnimName].time = 0;
            Ani[lastPlayedAnimName].enabled = true;
            Ani.Sample();
            Ani[lastPlayedAnimName].enabled = false;
        }
    }

    public void Play(string clipName)
    {
        StopLastAnimation();
        Ani.Play(clipName);
        lastPlayedAnimName = clipName;
    }

    /// <summary>
    /// Only these two values have an effect in OnAnimationPlayFinish.
    /// </summary>
    static int STATE_NORMAL = 0;
    static int STATE_COOKING = 1;

    int State = -1;

    public void SetState(int state)
    {
        State = state;
    }

    public void OnAnimationPlayFinish(string param)
    {
        // "make_food_before" always leads into "make_food". The values "make_food", "idle" and
        // anything unrecognised trigger nothing.
        if (param == "selected")
        {
            if (State == STATE_COOKING)
            {
                Play("make_food");
            }
            else if (State == STATE_NORMAL)
            {
                Play("idle");
            }
        }
        else if (param == "make_food" || param == "idle")
        {
        }
        else if (param == "make_food_before")
        {
            Play("make_food");
        }
    }
}
