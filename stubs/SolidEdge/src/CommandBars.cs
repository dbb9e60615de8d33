// Stand-in for the Solid Edge API (not the real one): command bars, their buttons and the
// button events. The host clicks a button with PerformClick and refreshes it with PerformUpdateUI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace SolidEdgeFramework
{
    public enum SeControlType { seControlTypeCommandBarButton }

    public enum SeButtonStyle { seButtonAutomatic, seButtonCaption, seButtonImage, seButtonCaptionAndImage }

    public enum SeButtonState { seButtonUp, seButtonDown }

    public delegate void DISECommandBarButtonEvents_ClickEventHandler();

    public delegate void DISECommandBarButtonEvents_UpdateUIEventHandler();

    /// <summary>The events of a command-bar button.</summary>
    public interface DISECommandBarButtonEvents_Event
    {
        event DISECommandBarButtonEvents_ClickEventHandler Click;
        event DISECommandBarButtonEvents_UpdateUIEventHandler UpdateUI;
    }

    public interface ISECommandBarButton
    {
        SeButtonStyle Style { get; set; }
        SeButtonState State { get; set; }
        string Caption { get; set; }
        string DescriptionText { get; set; }
        string TooltipText { get; set; }
        string Tag { get; set; }
        bool BuiltInFace { get; set; }
        bool Visible { get; set; }
        bool Enabled { get; set; }
        bool BeginGroup { get; set; }
        object CommandBarButtonEvents { get; }
        void LoadFace(string fileName);
    }

    public class CommandBarButton : ISECommandBarButton, DISECommandBarButtonEvents_Event
    {
        public SeButtonStyle Style { get; set; }
        public SeButtonState State { get; set; }
        public string Caption { get; set; }
        public string DescriptionText { get; set; }
        public string TooltipText { get; set; }
        public string Tag { get; set; }
        public bool BuiltInFace { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
        public bool BeginGroup { get; set; }
        /// <summary>The image file the face was loaded from.</summary>
        public string Face { get; private set; }

        public object CommandBarButtonEvents
        {
            get { return this; }
        }

        public event DISECommandBarButtonEvents_ClickEventHandler Click;
        public event DISECommandBarButtonEvents_UpdateUIEventHandler UpdateUI;

        public void LoadFace(string fileName)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("No image file", fileName);
            Face = fileName;
        }

        /// <summary>What Solid Edge does when the user clicks an enabled button.</summary>
        public void PerformClick()
        {
            if (Enabled && Click != null)
                Click();
        }

        /// <summary>What Solid Edge does when it refreshes its user interface.</summary>
        public void PerformUpdateUI()
        {
            if (UpdateUI != null)
                UpdateUI();
        }
    }

    public class CommandBarControls : IEnumerable
    {
        private readonly List<CommandBarButton> _buttons = new List<CommandBarButton>();

        public int Count
        {
            get { return _buttons.Count; }
        }

        /// <summary>Adds a control at the end (Before missing) or before the index given.</summary>
        public object Add(SeControlType type, object id, object before, bool temporary)
        {
            var button = new CommandBarButton();
            if (before is int)
                _buttons.Insert((int)before, button);
            else
                _buttons.Add(button);
            return button;
        }

        public IEnumerator GetEnumerator()
        {
            return _buttons.GetEnumerator();
        }
    }

    public class CommandBar
    {
        public CommandBar(string environment, string name)
        {
            Environment = environment;
            Name = name;
            Controls = new CommandBarControls();
        }

        public string Environment { get; private set; }
        public string Name { get; private set; }
        public CommandBarControls Controls { get; private set; }
    }
}
