/*
 * Shows a friend's profile picture on the attached Image, asking a login provider again until the
 * picture is available. SetSocialProfile shows the picture at once, or shows the default sprite
 * and clears m_setted. Update then asks the provider again every m_refreshTime seconds until a
 * sprite comes back. The provider is held in a static field, so one SetLoader call serves every
 * instance and must come before any non-empty id is set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[XLua.LuaCallCSharp( XLua.GenFlag.No)]
public class SocialProfileLoader : MonoBehaviour
{
    //socialId
    bool m_setted;
    float m_timetick;
    string m_socialId;
    static IThirdPartLogin m_loader;
    float m_refreshTime = 0.5f;

    private void Start()
    {
    }

    public void SetLoader(IThirdPartLogin loader, float refreshTime = 0.5f)
    {
        m_refreshTime = refreshTime;
        m_loader = loader;
        Debug.Log("============ loader:" + m_loader);
    }

    public void SetSocialProfile(Sprite defauLtSprite, string socialId)
    {
        m_socialId = socialId;

        if (string.IsNullOrEmpty(m_socialId))
        {
            m_setted = true;
            GetComponent<Image>().overrideSprite = defauLtSprite;
            return;
        }

        //从登录器中获得好友的头像
        Sprite friendIcon = m_loader.GetFriendPicture(socialId);
        if (friendIcon != null)
        {
            GetComponent<Image>().overrideSprite = friendIcon;
            m_setted = true;
        }
        else
        {
            GetComponent<Image>().overrideSprite = defauLtSprite;
            m_setted = false;
        }

        // Resetting the tick makes the first retry wait a full interval, for example 0.5 s after
        // this call.
        m_timetick = 0;
    }

    void Update()
    {
        if (m_setted)
        {
            return;
        }

        m_timetick += Time.deltaTime;

        if (m_timetick >= m_refreshTime)
        {
            m_timetick = 0;
            //从登录器中获得好友的头像
            Sprite friendIcon = m_loader.GetFriendPicture(m_socialId);
            if (friendIcon != null)
            {
                GetComponent<Image>().overrideSprite = friendIcon;
                m_setted = true;
            }
        }
    }
}
