/*
 * Converts a list of formatted text pieces into WPF inline elements, plus one flag that tells
 * whether any piece asked for centering. Each piece may first add a line break. If the piece has
 * text, it then becomes a Run whose baseline, size and font are set first. The Run is wrapped in
 * Bold and Italic as needed, and colours go on the outermost element.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Media;
using Rennetor.NData;
using System;
using System.Windows;
using Communication.Util;
using IxteTia.Controls;
using Color = System.Windows.Media.Color;

namespace IxteTia.Util
{
    public class HTMLTextBlockData
    {
        private List<Inline> inlines;
        private bool isCentered;

        public List<Inline> InLines { get; protected set; }
        public bool IsCenter { get; protected set; }

        public HTMLTextBlockData(List<Inline> inlines, bool isCenter)
        {
            this.InLines = inlines;
            this.IsCenter = isCenter;
        }
    }

    public class HtmlUtil
    {
        public static HTMLTextBlockData HTMLTextFormatToWPFInlineElements(MainWindow mainWindow, List<NHTMLTextFormat> textFormats)
        {
            // its should be possible to add other elements also
            var inlineControls = new List<Inline>();
            bool isCenter = false;
            foreach (NHTMLTextFormat format in textFormats)
            {
                // The break is added before the piece's text, so a piece with both Br and text
                // starts on a new line. A piece with only Br adds just the break.
                if (format.Br)
                {
                    inlineControls.Add(new LineBreak());
                }
                if (format.Text != null && format.Text.Length > 0)
                {                    
                    Run run = new Run(format.Text);
                    if (format.Sup)
                    {
                        run.BaselineAlignment = BaselineAlignment.Superscript;
                        // Superscript and subscript each shrink the run to 80% of its current
                        // size, floored and kept at 2 or more; for example, 12 becomes 9. With
                        // both flags set, subscript wins the alignment and the size shrinks twice,
                        // 12 to 9 to 7.
                        run.FontSize = Math.Max(2, Math.Floor(run.FontSize * 0.8));
                    }
                    if (format.Sub)
                    {
                        run.BaselineAlignment = BaselineAlignment.Subscript;
                        run.FontSize = Math.Max(2, Math.Floor(run.FontSize * 0.8));
                    }
                    if (format.Symb)
                    {
                        run.FontFamily = new FontFamily("Symbol");
                    }
                    Inline inlineElement = run;
                    if (format.Bold)
                    {
                        inlineElement = new Bold(run);
                    }
                    if (format.Italic)
                    {
                        // Italic wraps whatever Bold produced, which gives Italic(Bold(Run)) when
                        // both flags are set.
                        inlineElement = new Italic(inlineElement);
                    }
                    if (format.Center)
                    {
                        // Centering is reported once for the whole block, not per run, so a single
                        // centered piece with text makes IsCenter true.
                        isCenter = true; // Does not work to align to center as it breaks when span several lines
                    }

                    // The colours go on the outermost wrapper, so they cover the bold and italic
                    // text. A null colour leaves the inherited brush.
                    if (format.BgColor != null)
                    {
                        inlineElement.Background = NWidgetToWpf.GetColorBrush(mainWindow, format.BgColor);
                    }
                    if (format.Color != null)
                    {
                        inlineElement.Foreground = NWidgetToWpf.GetColorBrush(mainWindow, format.Color);
                    }
                    inlineControls.Add(inlineElement);
                }
            }

            return new HTMLTextBlockData(inlineControls, isCenter);
        }

    }

}
