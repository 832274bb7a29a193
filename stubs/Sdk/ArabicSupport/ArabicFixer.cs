// Stand-in for the ArabicSupport library's ArabicFixer, written from the Unicode tables: it shapes
// Arabic (and Persian) text for a renderer that neither joins letters nor lays text out right to
// left. Letters that join a neighbour take their final/initial/medial presentation forms (Arabic
// Presentation Forms-B, U+FE70-U+FEFF; peh, tcheh, jeh, keheh, gaf and farsi yeh from Forms-A,
// U+FB50-U+FDFF), a letter that joins neither neighbour stays as it is, lam + alef become the
// lam-alef ligatures, and each line is put in visual order for a right-to-left paragraph (Arabic
// runs reversed, Latin words and numbers kept left to right).
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		// Letter, final, initial, medial ('\0': no such form); a letter that joins neither neighbour
		// stays as it is. A letter with an initial form joins on both sides; one with only a final
		// form joins the letter before it only.
		private static readonly string[] Table =
		{
			"\u0621\0\0\0", // hamza
			"\u0622\uFE82\0\0", // alef with madda above
			"\u0623\uFE84\0\0", // alef with hamza above
			"\u0624\uFE86\0\0", // waw with hamza above
			"\u0625\uFE88\0\0", // alef with hamza below
			"\u0626\uFE8A\uFE8B\uFE8C", // yeh with hamza above
			"\u0627\uFE8E\0\0", // alef
			"\u0628\uFE90\uFE91\uFE92", // beh
			"\u0629\uFE94\0\0", // teh marbuta
			"\u062A\uFE96\uFE97\uFE98", // teh
			"\u062B\uFE9A\uFE9B\uFE9C", // theh
			"\u062C\uFE9E\uFE9F\uFEA0", // jeem
			"\u062D\uFEA2\uFEA3\uFEA4", // hah
			"\u062E\uFEA6\uFEA7\uFEA8", // khah
			"\u062F\uFEAA\0\0", // dal
			"\u0630\uFEAC\0\0", // thal
			"\u0631\uFEAE\0\0", // reh
			"\u0632\uFEB0\0\0", // zain
			"\u0633\uFEB2\uFEB3\uFEB4", // seen
			"\u0634\uFEB6\uFEB7\uFEB8", // sheen
			"\u0635\uFEBA\uFEBB\uFEBC", // sad
			"\u0636\uFEBE\uFEBF\uFEC0", // dad
			"\u0637\uFEC2\uFEC3\uFEC4", // tah
			"\u0638\uFEC6\uFEC7\uFEC8", // zah
			"\u0639\uFECA\uFECB\uFECC", // ain
			"\u063A\uFECE\uFECF\uFED0", // ghain
			"\u0641\uFED2\uFED3\uFED4", // feh
			"\u0642\uFED6\uFED7\uFED8", // qaf
			"\u0643\uFEDA\uFEDB\uFEDC", // kaf
			"\u0644\uFEDE\uFEDF\uFEE0", // lam
			"\u0645\uFEE2\uFEE3\uFEE4", // meem
			"\u0646\uFEE6\uFEE7\uFEE8", // noon
			"\u0647\uFEEA\uFEEB\uFEEC", // heh
			"\u0648\uFEEE\0\0", // waw
			"\u0649\uFEF0\0\0", // alef maksura
			"\u064A\uFEF2\uFEF3\uFEF4", // yeh
			"\u067E\uFB57\uFB58\uFB59", // peh
			"\u0686\uFB7B\uFB7C\uFB7D", // tcheh
			"\u0698\uFB8B\0\0", // jeh
			"\u06A9\uFB8F\uFB90\uFB91", // keheh
			"\u06AF\uFB93\uFB94\uFB95", // gaf
			"\u06CC\uFBFD\uFBFE\uFBFF", // farsi yeh
		};

		// Alef variant after lam: the ligature's isolated and final forms.
		private static readonly Dictionary<char, string> LamAlef = new Dictionary<char, string>
		{
			{ '\u0622', "\uFEF5\uFEF6" }, { '\u0623', "\uFEF7\uFEF8" }, { '\u0625', "\uFEF9\uFEFA" }, { '\u0627', "\uFEFB\uFEFC" }
		};

		private const char Lam = '\u0644';
		private const char Tatweel = '\u0640';
		private const string Mirrored = "()[]{}<>\u00AB\u00BB";
		private const int R = 0, L = 1, EN = 2, N = 3;

		private static readonly Dictionary<char, string> Forms = new Dictionary<char, string>();

		static ArabicFixer()
		{
			foreach (string row in Table)
			{
				Forms[row[0]] = row;
			}
		}

		// showTashkeel keeps the harakat (U+064B-U+065F, U+0670) after their letter, else they are
		// dropped; useHinduNumbers writes 0-9 as Arabic-Indic digits (U+0660-U+0669).
		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
		{
			if (string.IsNullOrEmpty(str))
			{
				return str;
			}
			string[] lines = str.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i];
				bool cr = line.EndsWith("\r");
				lines[i] = FixLine(cr ? line.Substring(0, line.Length - 1) : line, showTashkeel, useHinduNumbers) + (cr ? "\r" : "");
			}
			return string.Join("\n", lines);
		}

		private static bool IsTashkeel(char c)
		{
			return (c >= '\u064B' && c <= '\u065F') || c == '\u0670';
		}

		private static bool JoinsNext(char c)
		{
			string forms;
			return c == Tatweel || (Forms.TryGetValue(c, out forms) && forms[2] != '\0');
		}

		private static bool JoinsPrevious(char c)
		{
			string forms;
			return c == Tatweel || (Forms.TryGetValue(c, out forms) && forms[1] != '\0');
		}

		// The nearest index before/after i that is not a tashkeel mark, or -1.
		private static int Neighbour(string line, int i, int step)
		{
			for (i += step; i >= 0 && i < line.Length; i += step)
			{
				if (!IsTashkeel(line[i]))
				{
					return i;
				}
			}
			return -1;
		}

		private static bool IsRtl(char c)
		{
			return (c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
		}

		private static string FixLine(string line, bool showTashkeel, bool useHinduNumbers)
		{
			// Shaping, in logical order: one unit per letter (with its kept marks) and its bidi type.
			List<string> units = new List<string>();
			List<int> types = new List<int>();
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				string forms;
				if (IsTashkeel(c))
				{
					if (showTashkeel && units.Count > 0)
					{
						units[units.Count - 1] += c;
					}
					else if (showTashkeel)
					{
						units.Add(c.ToString());
						types.Add(R);
					}
					continue;
				}
				if (Forms.TryGetValue(c, out forms))
				{
					int prev = Neighbour(line, i, -1);
					int next = Neighbour(line, i, 1);
					bool joinPrev = prev >= 0 && JoinsNext(line[prev]) && forms[1] != '\0';
					string ligature;
					if (c == Lam && next >= 0 && LamAlef.TryGetValue(line[next], out ligature))
					{
						StringBuilder unit = new StringBuilder().Append(ligature[joinPrev ? 1 : 0]);
						for (int k = i + 1; k < next && showTashkeel; k++)
						{
							unit.Append(line[k]);
						}
						units.Add(unit.ToString());
						types.Add(R);
						i = next;
						continue;
					}
					bool joinNext = next >= 0 && JoinsPrevious(line[next]) && forms[2] != '\0';
					char shaped = c;
					if (joinPrev && joinNext && forms[3] != '\0')
					{
						shaped = forms[3];
					}
					else if (joinPrev)
					{
						shaped = forms[1];
					}
					else if (joinNext)
					{
						shaped = forms[2];
					}
					units.Add(shaped.ToString());
					types.Add(R);
				}
				else if (c >= '0' && c <= '9')
				{
					units.Add((useHinduNumbers ? (char)(c - '0' + '\u0660') : c).ToString());
					types.Add(EN);
				}
				else
				{
					units.Add(c.ToString());
					types.Add((c >= '\u0660' && c <= '\u0669') || (c >= '\u06F0' && c <= '\u06F9') ? EN : IsRtl(c) ? R : char.IsLetter(c) ? L : N);
				}
			}

			int n = units.Count;
			// A single separator between two digits belongs to the number ("1.5", "12:30").
			for (int i = 1; i < n - 1; i++)
			{
				if (types[i] == N && ".,:/+-".IndexOf(units[i][0]) >= 0 && types[i - 1] == EN && types[i + 1] == EN)
				{
					types[i] = EN;
				}
			}
			// A number after Latin text is Latin text; otherwise it is a left-to-right number inside
			// the right-to-left paragraph.
			int strong = R;
			for (int i = 0; i < n; i++)
			{
				if (types[i] == R || types[i] == L)
				{
					strong = types[i];
				}
				else if (types[i] == EN && strong == L)
				{
					types[i] = L;
				}
			}
			// Levels: right-to-left 1, left-to-right 2. Neutrals between left-to-right text take its
			// level, any others (numbers count as right-to-left here, the line ends too) the paragraph's.
			bool[] ltr = new bool[n];
			for (int i = 0; i < n; i++)
			{
				if (types[i] != N)
				{
					ltr[i] = types[i] != R;
					continue;
				}
				int end = i;
				while (end < n && types[end] == N)
				{
					end++;
				}
				bool between = i > 0 && types[i - 1] == L && end < n && types[end] == L;
				for (int k = i; k < end; k++)
				{
					ltr[k] = between;
				}
				i = end - 1;
			}

			// Visual order: the line reversed, then each left-to-right run reversed back; mirrored
			// brackets swap in right-to-left runs.
			StringBuilder result = new StringBuilder();
			for (int i = n - 1; i >= 0; i--)
			{
				if (!ltr[i])
				{
					int m = units[i].Length == 1 ? Mirrored.IndexOf(units[i][0]) : -1;
					result.Append(m >= 0 ? Mirrored[m ^ 1].ToString() : units[i]);
					continue;
				}
				int start = i;
				while (start > 0 && ltr[start - 1])
				{
					start--;
				}
				for (int k = start; k <= i; k++)
				{
					result.Append(units[k]);
				}
				i = start;
			}
			return result.ToString();
		}
	}
}
