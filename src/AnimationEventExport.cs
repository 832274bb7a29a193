using UnityEngine;
using XLua;

/// <summary>
/// Receiver of an animation's events: each event calls EventProxy with its name, which goes on to
/// the Lua handler given by SetHander. Disappear (also an event target) hides the object.
/// </summary>
public class AnimationEventExport : MonoBehaviour
{
    private LuaFunction m_hander;

    public void Disappear()
    {
        gameObject.SetActive(false);
    }

    public void SetHander(LuaFunction hander)
    {
        m_hander = hander;
    }

    public void EventProxy(string name)
    {
        if (m_hander != null)
        {
            m_hander.Action<string>(name);
        }
    }
}
