namespace UnityCommon
{
    public static class StringExtensions
    {
        // The part after the last occurrence of value ("Assets/Scenes/Main.unity".GetAfter("/") is "Main.unity");
        // the whole string when value does not occur.
        public static string GetAfter(this string text, string value)
        {
            var index = text.LastIndexOf(value, System.StringComparison.Ordinal);
            return index < 0 ? text : text.Substring(index + value.Length);
        }

        // The part before the last occurrence of value ("Main.unity".GetBefore(".") is "Main"); the whole string
        // when value does not occur.
        public static string GetBefore(this string text, string value)
        {
            var index = text.LastIndexOf(value, System.StringComparison.Ordinal);
            return index < 0 ? text : text.Substring(0, index);
        }
    }
}
