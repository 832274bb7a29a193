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
    /// Replaces Persian yeh and keheh with their Arabic forms so ArabicFixer can shape them, then
    /// maps the shaped results back to Persian glyphs.
    /// </summary>
    public static string FixPersian(this string str, bool transNum)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }

        string text = ArabicFixer.Fix(str.Replace("ی", "ي").Replace("ک", "ك"), false, transNum);
        string text2 = string.Empty;
        for (int i = 0; i < text.Length; i++)
        {
            // U+FE83 is a presentation form of alef with hamza above. It is replaced with alef
            // with madda.
            if (text[i] == '\uFE83')
            {
                text2 += "آ";
            }
            else if (text[i] == '\u0643')
            {
                text2 += "ک";
            }
            else if (text[i] == '\uFEDA')
            {
                text2 += "ﮏ";
            }
            else if (text[i] == '\uFEF2')
            {
                text2 += "ﯽ";
            }
            else if (text[i] == '\u064A')
            {
                text2 += "ی";
            }
            else
            {
                text2 += text[i];
            }
        }

        return text2;
    }
}

[AddComponentMenu("UI/PersianText")]
public class PersianText : UIBehaviour
{
    private TextGenerator predictGen;
    private string _rawText = string.Empty;

    private Text textComp;

    private bool removeHtml;

    public bool transNum = true;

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

        // Lines are worked out from the raw text before shaping, and an explicit newline is
        // inserted at each wrap, so the wrapping stays fixed after the characters are reordered.
        this.predictGen.Populate(this._rawText, this.textComp.GetGenerationSettings(this.textComp.rectTransform.rect.size));
        string text2 = string.Empty;
        List<UILineInfo> list = (List<UILineInfo>)this.predictGen.lines;
        for (int i = 0; i < list.Count; i++)
        {
            if (i < list.Count - 1)
            {
                text2 += this._rawText.Substring(list[i].startCharIdx, list[i + 1].startCharIdx - list[i].startCharIdx);
                if (text2.Length > 0 && text2[text2.Length - 1] != '\n' && text2[text2.Length - 1] != '\r')
                {
                    text2 += '\n';
                }
            }
            else
            {
                // The last line takes the rest of the text, so the full string is kept even when
                // it ends without a newline.
                text2 += this._rawText.Substring(list[i].startCharIdx);
            }
        }

        this.textComp.text = text2.FixPersian(this.transNum);
    }

    protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();
        // Runs the layout again on resize so the line breaks fit the new width, unless
        // ingoreSizeChange is set.
        if (!string.IsNullOrEmpty(this._rawText) && !this.ingoreSizeChange)
        {
            this.SetPersianText(this._rawText);
        }
    }

    /// <summary>
    /// Removes tags and entities such as &amp;amp; completely, without decoding them.
    /// </summary>
    private static string replaceHtmlTag(string html)
    {
        string input = Regex.Replace(html, @"<[^>]+>", string.Empty);
        input = Regex.Replace(input, @"&[^;]+;", string.Empty);
        return input;
    }
}
