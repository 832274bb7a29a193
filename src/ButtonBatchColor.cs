using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Greys out a button as a whole: Gray turns every graphic of the button's object and its
/// children to its grey level, Normal gives each one back the colour it had.
/// </summary>
public class ButtonBatchColor : MonoBehaviour
{
    private readonly Dictionary<Graphic, Color> m_normalColors = new Dictionary<Graphic, Color>();

    public void Gray()
    {
        foreach (Graphic graphic in GetComponentsInChildren<Graphic>())
        {
            Color color = graphic.color;
            if (!m_normalColors.ContainsKey(graphic))
            {
                m_normalColors[graphic] = color;
            }
            else
            {
                color = m_normalColors[graphic];
            }
            float gray = color.r * 0.299f + color.g * 0.587f + color.b * 0.114f;
            graphic.color = new Color { r = gray, g = gray, b = gray, a = color.a };
        }
    }

    public void Normal()
    {
        foreach (KeyValuePair<Graphic, Color> pair in m_normalColors)
        {
            if (pair.Key)
            {
                pair.Key.color = pair.Value;
            }
        }
        m_normalColors.Clear();
    }
}
