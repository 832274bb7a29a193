/*
 * Plays named clips on this object's Animation component and records the last clip's name.
 * Animation-finish notifications are accepted but do nothing.
 */
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class AnimationHelperCustomer : MonoBehaviour 
{
    private Animation Ani;
    private string lastPlayedAnimName;
    void Awake()
    {
        Ani = GetComponent<Animation>();
    }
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
        Ani.Play(clipName);
        lastPlayedAnimName = clipName;
    }
    public void OnAnimationPlayFinish(string param)
    {
    }
}
