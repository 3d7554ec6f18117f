// Stand-in for TextMesh Pro (not here): texts that keep their content and measure it plainly.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
        public float fontSize { get; set; } = 36f;
        public FontStyles fontStyle { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.Left;

        public Vector2 GetPreferredValues(string text) => GetPreferredValues(text, float.PositiveInfinity, float.PositiveInfinity);

        /// <summary>
        /// Unlike TextMesh Pro, which measures the font's glyphs, this treats each character as
        /// half the font size wide and each line as one font size tall.
        /// </summary>
        public Vector2 GetPreferredValues(string text, float width, float height)
        {
            float char_width = fontSize * 0.5f;
            int per_line = width >= float.MaxValue ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt(width / char_width));
            int longest = 0;
            int lines = 0;
            foreach (string line in text.Split('\n'))
            {
                longest = Mathf.Max(longest, System.Math.Min(line.Length, per_line));
                lines += line.Length == 0 ? 1 : (line.Length - 1) / per_line + 1;
            }
            return new Vector2(longest * char_width, lines * fontSize);
        }
    }

    public enum FontStyles
    {
        Normal = 0,
        Bold = 1
    }

    public enum TextAlignmentOptions
    {
        Left = 513,
        Center = 514,
        Right = 516
    }
}
