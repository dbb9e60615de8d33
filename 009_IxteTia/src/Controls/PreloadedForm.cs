/*
 * Renders every section expanded, waits until each Section child has raised Loaded, then
 * optionally locks the panel's current width or height as its minimum and collapses the sections
 * the form data marks as not expanded. Preload must run after the children are added, because it
 * counts only the Section children present at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RallaVik;
using Rennetor.NData;

namespace IxteTia.Controls {
    class PreloadedForm : StackPanel {
        /// <summary>
        /// Widget names of sections the form data says start collapsed, later matched against each
        /// Section's Name.
        /// </summary>
        List<String> toCollapse = new List<String>();
        /// <summary>
        /// Sections whose Loaded event has not fired yet; reaching zero triggers the sizing and
        /// collapsing.
        /// </summary>
        int nSectionsToLoad;
        bool setMinWidth;
        bool setMinHeight;

        internal void Preload(NForm nform) {
            // "BOTH" enables both minimum-size locks, "HORIZONTAL" or "VERTICAL" enables one, and
            // any other value enables neither.
            setMinWidth = (nform.Preload == "BOTH" || nform.Preload == "HORIZONTAL");
            setMinHeight = (nform.Preload == "BOTH" || nform.Preload == "VERTICAL");
            foreach (NSection section in nform.Sections) {
                if (!section.Expanded) {
                    toCollapse.Add(WidgetUtil.GetWidgetName(section.Tag));
                }
            }

            nSectionsToLoad = 0;
            foreach (UIElement child in this.Children) {
                Section section = child as Section;
                if (section != null) {
                    ++nSectionsToLoad;
                    section.Loaded += section_Loaded;
                }
            }
        }

        void section_Loaded(object sender, RoutedEventArgs e) {
            Section section = sender as Section;
            if (section != null) {
                // Detached so that a later reload of the same section cannot decrement the counter
                // again.
                section.Loaded -= section_Loaded;
                --nSectionsToLoad;
            }

            if (nSectionsToLoad == 0) {
                if (setMinWidth) {
                    // Measured while every section is still expanded, so the minimum is large
                    // enough for the expanded content.
                    this.MinWidth = this.ActualWidth;
                }
                if (setMinHeight) {
                    this.MinHeight = this.ActualHeight;
                }
                foreach (UIElement child in this.Children) {
                    Section expandedSection = child as Section;
                    if (expandedSection != null && toCollapse.Contains(expandedSection.Name)) {
                        // The section is flagged as preloading while it is collapsed, and finally
                        // clears the flag even if setting IsExpanded throws.
                        expandedSection.IsPreloading = true;
                        try {
                            expandedSection.SectionExpander.IsExpanded = false;
                        } finally {
                            expandedSection.IsPreloading = false;
                        }
                    }
                }
            }
        }
    }
}
