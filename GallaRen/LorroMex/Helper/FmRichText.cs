/*
 * Builds an RTF document by appending control words and escaped text to one string, then wraps
 * that string in a header and footer when ToString is called. The header is rebuilt on each
 * ToString from FontFamily, FontSize and Colors, so those properties can be set before or after
 * text is added. Color arguments are zero-based indices into Colors, shifted by one because the
 * color table starts with an empty entry. Every Add, Start and End method returns the same
 * instance, so calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LorroMex.Helper
{
    public class FmRichText
    {
        /// <summary>
        /// Closes the last paragraph and the outer group that the header opens with "{\rtf1".
        /// </summary>
        private const string RtfFooter = "\\par }";
        private const string RtfBoldStart = "\\b ";
        private const string RtfBoldEnd = "\\b0 ";
        private const string RtfNewline = "\\par ";
        /// <summary>
        /// \cf1 is the first entry of Colors, so ending a color goes back to Colors[0], not to an
        /// automatic color.
        /// </summary>
        private const string RtfDefaultColor = "\\cf1 ";
        /// <summary>
        /// Highlight index 0 is the empty table entry, which means no highlighting.
        /// </summary>
        private const string RtfDefaultBackColor = "\\highlight0 ";
        private const string RtfUnderlineStart = "\\ul ";
        private const string RtfUnderlineEnd = "\\ul0 ";
        private const string RtfLinksbündig = "\\ql ";
        private const string RtfRechtsbündig = "\\qr ";
        private const string RtfZentriert = "\\qc ";

        /// <summary>
        /// Caller index 0 maps to table index 1, because the table begins with ";", whose empty
        /// slot 0 is the automatic color.
        /// </summary>
        private const int ColorTableOffset = 1;
        private string rtfText = string.Empty;
        private string fontFamily = "Microsoft Sans Serif";
        private int fontSize;
        private List<Color> colors = new List<Color>();

        public string FontFamily
        {
            get
            {
                return fontFamily;
            }
            set
            {
                fontFamily = value;
            }
        }

        public int FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                fontSize = value;
            }
        }

        public List<Color> Colors
        {
            get
            {
                return colors;
            }
            set
            {
                colors = value;
            }
        }

        /// <summary>
        /// Any appended markup makes this false, including a bare StartBold with no text.
        /// </summary>
        public bool IsEmpty{get{return rtfText == string.Empty;}}

        public FmRichText AddText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return this;

            // TranslateText escapes backslashes and braces, so the text cannot change the RTF markup.
            rtfText += TranslateText(text);
            return this;
        }

        public FmRichText AddText(bool bold, string text)
        {
            if (string.IsNullOrEmpty(text))
                return this;

            if (bold)
                return AddBoldText(text);

            return AddText(text);
        }

        public FmRichText AddText(int fontSize, string text)
        {
            if (string.IsNullOrEmpty(text))
                return this;

            // No group is opened around this, so the size stays in effect for everything appended
            // after it. \fs counts half-points, so a value of 20 gives 10-point text.
            rtfText += string.Format("\\f0\\fs{0} {1}", fontSize, TranslateText(text));
            return this;
        }

        public FmRichText AddUnderlinedText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return this;
            
            rtfText += string.Format("{0}{1}{2}", RtfUnderlineStart, TranslateText(text), RtfUnderlineEnd);
            return this;
        }

        public FmRichText AddBoldText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return this;
            rtfText += string.Format("{0}{1}{2}", RtfBoldStart, TranslateText(text), RtfBoldEnd);
            return this;
        }

        /// <summary>
        /// Start and End calls are not paired or tracked, so a style that is started and never
        /// ended runs on to the end of the document.
        /// </summary>
        public FmRichText StartBold()
        {
            rtfText += RtfBoldStart;
            return this;
        }

        public FmRichText Linksbündig()
        {
            rtfText += RtfLinksbündig;
            return this;
        }

        public FmRichText Rechtsbündig()
        {
            rtfText += RtfRechtsbündig;
            return this;
        }

        public FmRichText Zentriert()
        {
            rtfText += RtfZentriert;
            return this;
        }

        public FmRichText EndBold()
        {
            rtfText += RtfBoldEnd;
            return this;
        }

        public FmRichText StartUnderline()
        {
            rtfText += RtfUnderlineStart;
            return this;
        }

        public FmRichText EndUnderline()
        {
            rtfText += RtfUnderlineEnd;
            return this;
        }

        public FmRichText StartColor(int idx)
        {
            // The trailing space ends the control word, so following text cannot merge with it.
            rtfText += string.Format("\\cf{0} ", idx + ColorTableOffset);
            return this;
        }

        public FmRichText EndColor()
        {
            rtfText += RtfDefaultColor;
            return this;
        }

        public FmRichText StartBackColor(int idx)
        {
            rtfText += string.Format("\\highlight{0} ", idx + ColorTableOffset);
            return this;
        }

        public FmRichText EndBackColor()
        {
            rtfText += RtfDefaultBackColor;
            return this;
        }

        public FmRichText AddColoredText(int colIdx, string text)
        {
            if (string.IsNullOrEmpty(text))
                return this;
            // The color is reset to \cf1 right after the text, so the next text appears in the
            // default color again.
            rtfText += string.Format("\\cf{0} {1}{2}", colIdx + ColorTableOffset, TranslateText(text), RtfDefaultColor);
            return this;
        }

        public FmRichText AddColoredText(int foreColorIdx, int backColorIdx, string text)
        {
            if (string.IsNullOrEmpty(text))
                return this;

            // Wraps the text in a background highlight and a foreground color, and resets both
            // afterwards.
            StartBackColor(backColorIdx);
            AddColoredText(foreColorIdx, text);
            EndBackColor();
            return this;
        }

        public override string ToString()
        {
            return String.Format("{0}{1}{2}", BuildHeader(), rtfText, RtfFooter);
        }

        private string TranslateText(string text)
        {
            // Backslashes and braces are escaped before any markup is added. Line endings are
            // normalized to \n first so that "\r\n" produces one \par and not two.
            text = text.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
            text = text.Replace("\r\n", "\n");
            text = text.Replace("\r", "\n");
            text = text.Replace("\n", RtfNewline);
            return text;
        }

        private string BuildColorTable()
        {
            string colText = "{\\colortbl ;";

            // With no colors, a single black entry is written, so \cf1, which the header and
            // EndColor use, still refers to a real color.
            if (Colors == null || Colors.Count == 0)
            {
                colText += GetColorText(Color.FromArgb(0, 0, 0, 0));
            }
            else
            {
                foreach (Color col in Colors)
                    colText += GetColorText(col);
            }

            colText += "}";
            return colText;
        }

        
        private string GetColorText(Color color)
        {
            // Alpha is dropped, because RTF color tables store only red, green and blue.
            return string.Format("\\red{0}\\green{1}\\blue{2};", color.R, color.G, color.B);
        }

        private string BuildHeader()
        {
            // The placeholders are filled with string.Replace, not string.Format, because the
            // template contains literal RTF braces. {0} takes the font name, {1} the color table
            // and {2} the optional default size.
            const string DefaultRtfHeader = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 {0};}}{1}" +
                                      "\\viewkind4\\uc1\\pard\\sa200\\sl276\\slmult1\\lang7\\f0{2}\\cf1 ";

            string fSize = string.Empty;
            // A FontSize of 0 leaves the size out, so the reader's default size applies.
            if (FontSize != 0)
                fSize = string.Format("\\fs{0}", fontSize);
            return DefaultRtfHeader.Replace("{0}", FontFamily).Replace("{1}", BuildColorTable()).Replace("{2}", fSize);
        }
    }
}
