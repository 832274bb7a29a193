// Stand-in for Unity's UI Text component and its TextGenerator (TextGenerationSettings, UILineInfo).
// No font is loaded: every character is fontSize/2 units wide.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct TextGenerationSettings
	{
		public Vector2 generationExtents;
		public int fontSize;
	}

	public struct UILineInfo
	{
		public int startCharIdx;
	}

	public class TextGenerator
	{
		private readonly List<UILineInfo> m_lines = new List<UILineInfo>();

		public IList<UILineInfo> lines { get { return m_lines; } }

		// Lays the text out in lines: a newline ends a line (the next starts after it); a character
		// that would pass the width moves to a new line, which starts after the last space of the
		// line when it has one (a space itself never breaks: it hangs at the line end). The width
		// holds at least one character.
		public bool Populate(string str, TextGenerationSettings settings)
		{
			m_lines.Clear();
			m_lines.Add(new UILineInfo { startCharIdx = 0 });
			float charWidth = settings.fontSize / 2f;
			int maxChars = charWidth > 0 ? Mathf.Max(1, (int)(settings.generationExtents.x / charWidth + 0.0001f)) : int.MaxValue;
			int lineStart = 0;
			for (int i = 0; i < (str ?? string.Empty).Length; i++)
			{
				char c = str[i];
				if (c == '\n')
				{
					lineStart = i + 1;
				}
				else if (c != ' ' && i - lineStart + 1 > maxChars)
				{
					int space = str.LastIndexOf(' ', i - 1, i - lineStart);
					lineStart = space > lineStart ? space + 1 : i;
				}
				else
				{
					continue;
				}
				m_lines.Add(new UILineInfo { startCharIdx = lineStart });
			}
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text { get; set; } = string.Empty;
		public bool supportRichText { get; set; } = true;
		public int fontSize { get; set; } = 14;

		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			return new TextGenerationSettings { generationExtents = extents, fontSize = fontSize };
		}
	}
}
