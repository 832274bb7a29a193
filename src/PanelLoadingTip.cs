/*
 * Swaps a panel's content for a loading tip and back. BeginLoading records in m_hidden only the
 * listed objects it actually turned off. EndLoading therefore turns on exactly those and leaves
 * objects that were already hidden as they were.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading tip of a panel: BeginLoading shows tipPrefeb with loadingText and hides the
/// objects of hideObjectList; EndLoading hides the tip and shows again the ones it hid.
/// </summary>
public class PanelLoadingTip : MonoBehaviour
{
    public GameObject tipPrefeb;
    public List<GameObject> hideObjectList = new List<GameObject>();
    public string loadingText = string.Empty;

    /// <summary>
    /// Calling BeginLoading twice adds no object twice, since the object is already inactive the
    /// second time.
    /// </summary>
    private readonly List<GameObject> m_hidden = new List<GameObject>();

    public void BeginLoading()
    {
        if (tipPrefeb != null)
        {
            tipPrefeb.SetActive(true);
            // The tip is turned on before its text is set.
            ShowText();
        }

        if (hideObjectList == null)
        {
            return;
        }
        foreach (GameObject obj in hideObjectList)
        {
            if (obj != null && obj.activeSelf)
            {
                obj.SetActive(false);
                m_hidden.Add(obj);
            }
        }
    }

    public void EndLoading()
    {
        if (tipPrefeb != null)
        {
            tipPrefeb.SetActive(false);
        }

        foreach (GameObject obj in m_hidden)
        {
            if (obj != null)
            {
                obj.SetActive(true);
            }
        }
        // Clearing the list means a second EndLoading shows nothing again.
        m_hidden.Clear();
    }

    public void SetText(string text)
    {
        // The text is kept, so later BeginLoading calls show it as well.
        loadingText = text;
        ShowText();
    }

    private void ShowText()
    {
        if (tipPrefeb == null)
        {
            return;
        }
        Text label = tipPrefeb.GetComponentInChildren<Text>();
        if (label)
        {
            label.text = loadingText;
        }
    }
}
