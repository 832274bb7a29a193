using UnityEngine;

/// <summary>
/// White flash of a sprite's renderer: ChangeWhite(amount) blends the renderer's colour toward
/// white (0 = own colour, 1 = white); Play flashes it on and off every flashTime seconds until
/// Stop gives the own colour back.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class SpriteWhiting : MonoBehaviour
{
    private const float flashTime = 0.1f;

    private Material m_material;
    private Color m_ownColor;
    private bool m_playing;
    private float m_playTime;

    public void ChangeWhite(float amount)
    {
        if (!m_material)
        {
            m_material = GetComponent<MeshRenderer>().material;
            m_ownColor = m_material.color;
        }
        amount = Mathf.Clamp(amount, 0f, 1f);
        m_material.SetColor("_Color", new Color
        {
            r = m_ownColor.r + (1f - m_ownColor.r) * amount,
            g = m_ownColor.g + (1f - m_ownColor.g) * amount,
            b = m_ownColor.b + (1f - m_ownColor.b) * amount,
            a = m_ownColor.a
        });
    }

    public void Play()
    {
        m_playing = true;
        m_playTime = 0f;
        ChangeWhite(1f);
    }

    public void Stop()
    {
        m_playing = false;
        ChangeWhite(0f);
    }

    void Update()
    {
        if (!m_playing)
        {
            return;
        }
        m_playTime += Time.deltaTime;
        ChangeWhite((int)(m_playTime / flashTime) % 2 == 0 ? 1f : 0f);
    }
}
