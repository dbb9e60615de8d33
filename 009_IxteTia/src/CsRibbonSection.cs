/*
 * Collects, into a list the caller supplies, the direct items of this ribbon group whose own
 * BlockWithGUI flag is set. Only the four custom button types tested in the loop are considered.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Ribbon;

namespace IxteTia
{
    public class CsRibbonSection : RibbonGroup
    {
        /// <summary>
        /// Set to true by the constructor. GetBlockingRibbonElements does not read it; it reads
        /// only each item's own flag.
        /// </summary>
        public bool BlockWithGUI { get; set; }

        public CsRibbonSection()
            : base()
        {
            BlockWithGUI = true;
        }

        /// <summary>
        /// Appends to the list without clearing it, so one list can gather items from several
        /// sections. Items of other types are skipped, and nested items are not searched.
        /// </summary>
        internal void GetBlockingRibbonElements(List<FrameworkElement> elements)
        {
            foreach (var element in Items.OfType<FrameworkElement>())
            {
                if (element is CsRibbonButton)
                {
                    var buttonElement = (element as CsRibbonButton);
                    if (buttonElement.BlockWithGUI)
                    {
                        elements.Add(buttonElement);
                    }
                }
                else if (element is CsRibbonToggleButton)
                {
                    var buttonElement = (element as CsRibbonToggleButton);
                    if (buttonElement.BlockWithGUI)
                    {
                        elements.Add(buttonElement);
                    }
                }
                else if (element is CsRibbonMenuButton)
                {
                    var buttonElement = (element as CsRibbonMenuButton);
                    if (buttonElement.BlockWithGUI)
                    {
                        elements.Add(buttonElement);
                    }
                }
                else if (element is CsRibbonSplitButton)
                {
                    var buttonElement = (element as CsRibbonSplitButton);
                    if (buttonElement.BlockWithGUI)
                    {
                        elements.Add(buttonElement);
                    }
                }
            }
        }
    }
}
