/*
 * Converts marked-up text into a complete RTF document in one pass. The regex finds each tag; the
 * text between tags is escaped and appended, and each tag becomes an RTF control word. The font
 * and colour tables are written after the body, because each valid colour tag adds a colour-table
 * entry while the body is built. The static font names are read on every call, so changing them
 * affects later output.
 */
namespace Crossfire.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Turns server message text with its markup ([b], [i], [ul], [fixed], [arcane], [hand],
    /// [strange], [print], [color=...] and their closing tags) into RTF.
    /// </summary>
    public static class TextFormat
    {
        public static string FontFixed { get; set; } = "Courier New";
        public static string FontArcane { get; set; } = "Gabriola";
        public static string FontHandwriting { get; set; } = "Segoe Script";
        public static string FontStrange { get; set; } = "Microsoft PhagsPa";

        /// <summary>
        /// Group 1 is the slash of a closing tag, group 2 the tag name, and group 3 the optional
        /// value after '='. Unlisted tags are not matched, so they stay in the text and are
        /// escaped.
        /// </summary>
        private static readonly Regex _Markup = new Regex(@"\[(/?)(b|i|ul|fixed|arcane|hand|strange|print|color)(?:=([^\]]*))?\]", RegexOptions.IgnoreCase);

        public static string FormatToRtf(this string text, Color colour, string fontName)
        {
            // Colour-table entry 1 is the default colour. Each accepted colour adds the next
            // entry, so the n-th accepted colour is written as \cf(n+1). A repeated colour is
            // added again rather than reused.
            var colours = new List<Color> { colour };
            var body = new StringBuilder();
            int pos = 0;

            foreach (Match m in _Markup.Matches(text))
            {
                // Text between the previous tag and this one is copied escaped, and pos then moves
                // past the tag.
                AppendEscaped(body, text.Substring(pos, m.Index - pos));
                pos = m.Index + m.Length;

                bool close = m.Groups[1].Length > 0;
                switch (m.Groups[2].Value.ToLowerInvariant())
                {
                    case "b": body.Append(close ? @"\b0 " : @"\b "); break;
                    case "i": body.Append(close ? @"\i0 " : @"\i "); break;
                    case "ul": body.Append(close ? @"\ulnone " : @"\ul "); break;
                    // Every closing font tag returns to f0, the base font, not to the font that
                    // was open before. Nested font tags are not stacked.
                    case "fixed": body.Append(close ? @"\f0 " : @"\f1 "); break;
                    case "arcane": body.Append(close ? @"\f0 " : @"\f2 "); break;
                    case "hand": body.Append(close ? @"\f0 " : @"\f3 "); break;
                    case "strange": body.Append(close ? @"\f0 " : @"\f4 "); break;
                    // [print] and [/print] both select the base font.
                    case "print": body.Append(@"\f0 "); break;
                    case "color":
                        // A closing tag or an unparseable value resets to \cf1, the default
                        // colour. Example: [color=#ff0000] with one colour already in the list
                        // makes the list two long and writes \cf2.
                        if (close || !TryParseColour(m.Groups[3].Value, out var c))
                        {
                            body.Append(@"\cf1 ");
                            break;
                        }
                        colours.Add(c);
                        body.Append(@"\cf").Append(colours.Count).Append(' ');
                        break;
                }
            }
            AppendEscaped(body, text.Substring(pos));

            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl");
            // The array index is the \f number: 0 is the caller's font or the system default, and
            // fixed, arcane, handwriting and strange follow as f1 to f4, matching the tag cases
            // above.
            var fonts = new[] { fontName ?? SystemFonts.DefaultFont.Name, FontFixed, FontArcane, FontHandwriting, FontStrange };
            for (int i = 0; i < fonts.Length; i++)
                rtf.Append(@"{\f").Append(i).Append(' ').Append(fonts[i]).Append(";}");
            // The leading ';' is the empty entry 0 of the RTF colour table, which is why the first
            // real colour is \cf1.
            rtf.Append(@"}{\colortbl ;");
            foreach (var c in colours)
                rtf.Append(@"\red").Append(c.R).Append(@"\green").Append(c.G).Append(@"\blue").Append(c.B).Append(';');
            rtf.Append(@"}\f0\cf1 ").Append(body).Append('}');
            return rtf.ToString();
        }

        private static bool TryParseColour(string value, out Color colour)
        {
            try
            {
                // Any exception from FromHtml is treated as no colour, and an empty result is
                // rejected too.
                colour = ColorTranslator.FromHtml(value.Trim());
                return !colour.IsEmpty;
            }
            catch (Exception)
            {
                colour = Color.Empty;
                return false;
            }
        }

        /// <summary>
        /// Backslash and braces are RTF syntax, so they are escaped. '\r' is dropped so that "\r\n"
        /// yields a single \par.
        /// </summary>
        private static void AppendEscaped(StringBuilder sb, string text)
        {
            foreach (char ch in text)
            {
                switch (ch)
                {
                    case '\\': sb.Append(@"\\"); break;
                    case '{': sb.Append(@"\{"); break;
                    case '}': sb.Append(@"\}"); break;
                    case '\r': break;
                    case '\n': sb.Append(@"\par "); break;
                    default:
                        if (ch > 127)
                            sb.Append(@"\u").Append((short)ch).Append('?');
                        else
                            sb.Append(ch);
                        break;
                }
            }
        }
    }
}
