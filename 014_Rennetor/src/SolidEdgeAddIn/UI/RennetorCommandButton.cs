/*
 * Creates Solid Edge command-bar buttons and keeps them in one list so a single enabled flag
 * governs all of them. AddButton configures each new button and, for the known document types,
 * stores its event source and hands it with the click action to AddButtonEventHandlers. The
 * Enabled setter and buttonEvent_UpdateUI both push the current flag to every stored button, and
 * new buttons start with it too.
 */
using System;
using System.Collections.Generic;
using SolidEdgeFramework;

namespace SolidEdgeAddIn.UI
{
    public partial class RennetorCommandButton
    {
        /// <summary>
        /// One event source per document type; each holds the last button added for that type, so a
        /// second "Part" button replaces the first one's reference here.
        /// </summary>
        private DISECommandBarButtonEvents_Event _ButtonEventPart;
        private DISECommandBarButtonEvents_Event _ButtonEventDMPart;
        private DISECommandBarButtonEvents_Event _ButtonEventAssembly;
        private DISECommandBarButtonEvents_Event _ButtonEventSheetMetal;
        private DISECommandBarButtonEvents_Event _ButtonEventDMSheetMetal;

        private readonly Application _SolidedgeApplication;
        private readonly AddIn _Addin;
        private readonly List<ISECommandBarButton> _PopupButtons = new List<ISECommandBarButton>();
        /// <summary>
        /// Starts true, so buttons added before Enabled is ever set come up enabled.
        /// </summary>
        private bool _enabled = true;
        private readonly DISEApplicationEvents_Event _Events;

        public RennetorCommandButton(Application solidedgeApplication, AddIn addin, DISEApplicationEvents_Event events)
        {
            _SolidedgeApplication = solidedgeApplication;
            _Addin = addin;
            _Events = events;
        }

        /// <summary>
        /// Setting it updates every button already added, not only those added later.
        /// </summary>
        public bool Enabled {
            get { return _enabled; }
            set {
                _enabled = value;
                _PopupButtons.ForEach(b => b.Enabled = _enabled);
            }
        }

        /// <summary>
        /// Each button made is kept, so Enabled and UpdateUI act on all of them.
        /// </summary>
        internal void AddButton(CommandBar myCommandBars, string docType, string imagePath, Action ButtonClickAction, string tag, string caption, string descriptionText=null, string tooltipText=null, bool beginGroup=false)
        {
            var _PopupButton = (ISECommandBarButton)myCommandBars.Controls.Add(SeControlType.seControlTypeCommandBarButton, System.Type.Missing, System.Type.Missing, true);

            // A null result adds nothing to the list and attaches no handler.
            if (_PopupButton != null)
            {
                _PopupButtons.Add(_PopupButton);
                _PopupButton.Style = SeButtonStyle.seButtonCaptionAndImage;
                _PopupButton.State = SeButtonState.seButtonUp;
                _PopupButton.Caption = caption;
                // With no description or tooltip given, the caption is used for both.
                _PopupButton.DescriptionText = descriptionText??caption;
                _PopupButton.TooltipText = tooltipText??caption;
                _PopupButton.Tag = tag;
                _PopupButton.LoadFace(imagePath);
                _PopupButton.BuiltInFace = true;
                _PopupButton.Visible = true;
                _PopupButton.Enabled = _enabled;
                // BeginGroup is only set when true, so false leaves the control's default
                // untouched.
                if (beginGroup)
                    _PopupButton.BeginGroup = beginGroup;
                var CommandBarButtonEvents = _PopupButton.CommandBarButtonEvents;
                // The doc type string picks which field stores the events; any other value still
                // creates and tracks the button but attaches no click handler.
                switch (docType)
                {
                    case "Part":
                        {
                            _ButtonEventPart = (DISECommandBarButtonEvents_Event)CommandBarButtonEvents;
                            AddButtonEventHandlers(_ButtonEventPart, ButtonClickAction);
                        }
                        break;
                    case "DMPart":
                        {
                            _ButtonEventDMPart = (DISECommandBarButtonEvents_Event)CommandBarButtonEvents;
                            AddButtonEventHandlers(_ButtonEventDMPart, ButtonClickAction);
                        }
                        break;
                    case "Assembly":
                        {
                            _ButtonEventAssembly = (DISECommandBarButtonEvents_Event)CommandBarButtonEvents;
                            AddButtonEventHandlers(_ButtonEventAssembly, ButtonClickAction);
                            break;
                        }
                    case "SheetMetal":
                        {
                            _ButtonEventSheetMetal = (DISECommandBarButtonEvents_Event)CommandBarButtonEvents;
                            AddButtonEventHandlers(_ButtonEventSheetMetal, ButtonClickAction);
                            break;
                        }
                    case "DMSheetMetal":
                        {
                            _ButtonEventDMSheetMetal = (DISECommandBarButtonEvents_Event)CommandBarButtonEvents;
                            AddButtonEventHandlers(_ButtonEventDMSheetMetal, ButtonClickAction);
                            break;
                        }
                    default:
                        {
                        } break;
                }
            }
        }

        /// <summary>
        /// Reapplies the shared flag to every tracked button, so a button changed elsewhere is
        /// brought back in line with _enabled.
        /// </summary>
        void buttonEvent_UpdateUI()
        {
            //Update Enabled-/Disabled-State of the Button
            _PopupButtons.ForEach(b => b.Enabled = _enabled);
        }
    }
}
