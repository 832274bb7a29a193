/*
 * Prepares Persian text for Unity UI Text: FixPersian shapes letters with ArabicFixer, and
 * PersianText first splits the raw text into the lines Unity would produce so that shaping does
 * not move the breaks. Persian ye and kaf are replaced by their Arabic counterparts before
 * shaping, and characters in the shaped output are mapped back one by one. PersianText repeats the
 * whole process whenever its rect changes size.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ArabicSupport;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class PersianFixerExtension
{
    /// <summary>
    /// Returns null or empty input unchanged; transNum is passed through to ArabicFixer.Fix.
    /// </summary>
    public static string FixPersian(this string str, bool transNum)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }

        string shaped = ArabicFixer.Fix(str.Replace("ی", "ي").Replace("ک", "ك"), false, transNum);
        string result = string.Empty;
        // Builds the result one character at a time: Arabic kaf and yeh are restored to their
        // Persian letters, three shaped forms are replaced with the literals shown, and all other
        // characters pass through.
        for (int i = 0; i < shaped.Length; i++)
        {
            if (shaped[i] == '\uFE83')
            {
                result += "آ";
            }
            else if (shaped[i] == '\u0643')
            {
                result += "ک";
            }
            else if (shaped[i] == '\uFEDA')
            {
                result += "ﮏ";
            }
            else if (shaped[i] == '\uFEF2')
            {
                result += "ﯽ";
            }
            else if (shaped[i] == '\u064A')
            {
                result += "ی";
            }
            else
            {
                result += shaped[i];
            }
        }

        return result;
    }
}

[AddComponentMenu("UI/PersianText")]
public class PersianText : UIBehaviour
{
    private TextGenerator predictGen;
    private string _rawText = string.Empty;

    private Text textComp;

    /// <summary>
    /// Set from the Text's supportRichText when the component is first found; when true, tags and
    /// entities are stripped before layout.
    /// </summary>
    private bool removeHtml;

    public bool transNum = true;

    /// <summary>
    /// When true, resizing the rect does not rebuild the text.
    /// </summary>
    public bool ingoreSizeChange = false;

    public void SetPersianText(string text)
    {
        if (this.textComp == null)
        {
            this.textComp = base.GetComponent<Text>();
            if (this.textComp)
            {
                this.removeHtml = textComp.supportRichText;
            }
        }

        if (this.textComp == null)
        {
            return;
        }

        if (this.predictGen == null)
        {
            this.predictGen = new TextGenerator();
        }

        this._rawText = text;

        if (removeHtml)
        {
            _rawText = replaceHtmlTag(_rawText);
        }

        // Lays out the unshaped text with the Text's own settings and current rect size to learn
        // where Unity would wrap it.
        this.predictGen.Populate(this._rawText, this.textComp.GetGenerationSettings(this.textComp.rectTransform.rect.size));
        string wrapped = string.Empty;
        IList<UILineInfo> lines = this.predictGen.lines;
        // Each line except the last is copied up to the next line's start and given a forced
        // newline unless it already ends in one; e.g. a 20-character string whose lines start at 0
        // and 12 becomes characters 0-11, a newline, then 12-19.
        for (int i = 0; i < lines.Count; i++)
        {
            if (i < lines.Count - 1)
            {
                wrapped += this._rawText.Substring(lines[i].startCharIdx, lines[i + 1].startCharIdx - lines[i].startCharIdx);
                if (wrapped.Length > 0 && wrapped[wrapped.Length - 1] != '\n' && wrapped[wrapped.Length - 1] != '\r')
                {
                    wrapped += '\n';
                }
            }
            else
            {
                wrapped += this._rawText.Substring(lines[i].startCharIdx);
            }
        }

        // Shaping runs after the breaks are fixed, so lines stay where the layout put them.
        this.textComp.text = wrapped.FixPersian(this.transNum);
    }

    protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();
        // _rawText already holds the tag-stripped text, so stripping it again during the rebuild
        // changes nothing.
        if (!string.IsNullOrEmpty(this._rawText) && !this.ingoreSizeChange)
        {
            this.SetPersianText(this._rawText);
        }
    }

    private static string replaceHtmlTag(string html)
    {
        // Removes anything between < and >, then any & to ; sequence; e.g. "<b>Hi</b> &amp;x"
        // becomes "Hi x".
        string input = Regex.Replace(html, @"<[^>]+>", string.Empty);
        input = Regex.Replace(input, @"&[^;]+;", string.Empty);
        return input;
    }
}
