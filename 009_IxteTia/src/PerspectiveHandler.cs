using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MineLia;
using MineLia.Controls;
using Rennetor.NData;
using RallaVik;

namespace IxteTia
{
    /// <summary>
    /// The perspectives of a main window view: their definitions (from the server, by type), the
    /// shown perspective and the one before it. Each window type keeps its open views in its own
    /// file under the settings folder (mainwindow.xml for MAINWINDOW), read when a window of that
    /// type opens.
    /// </summary>
    public class PerspectiveHandler : IPerspectiveDefinitionContainer
    {
        private readonly Dictionary<PerspectiveUtil.PerspectiveType, Perspective> perspectives = new Dictionary<PerspectiveUtil.PerspectiveType, Perspective>();

        public PerspectiveHandler()
        {
            PerspectiveDefinition = new Dictionary<PerspectiveUtil.PerspectiveType, PerspectiveDefinition>();
        }

        public Dictionary<PerspectiveUtil.PerspectiveType, PerspectiveDefinition> PerspectiveDefinition { get; private set; }

        public Perspective CurrentPerspective { get; private set; }

        public PerspectiveUtil.PerspectiveType? LastPerspective { get; private set; }

        /// <summary>
        /// Makes sure every perspective the server names has a definition; known ones keep theirs.
        /// </summary>
        public void InitPerspectives(IEnumerable<NPerspective> nPerspectives)
        {
            foreach (NPerspective nPerspective in nPerspectives)
            {
                PerspectiveUtil.PerspectiveType type = PerspectiveUtil.String2Type(nPerspective.PerspectiveID);
                if (!PerspectiveDefinition.ContainsKey(type))
                {
                    PerspectiveDefinition.Add(type, IxteTia.ControlsImpl.PerspectiveFactory.createPerspectiveDefinition(nPerspective));
                }
            }
        }

        /// <summary>
        /// The application perspective is the one the server may redefine: its definition is
        /// replaced, and a shown application perspective is rebuilt on next showing.
        /// </summary>
        public void UpdateApplicationPerspective(NPerspective nPerspective)
        {
            PerspectiveDefinition[PerspectiveUtil.PerspectiveType.APPLICATION] = IxteTia.ControlsImpl.PerspectiveFactory.createPerspectiveDefinition(nPerspective);
            if (CurrentPerspective == null || CurrentPerspective.Type != PerspectiveUtil.PerspectiveType.APPLICATION)
            {
                perspectives.Remove(PerspectiveUtil.PerspectiveType.APPLICATION);
            }
        }

        /// <summary>
        /// Makes the perspective of the type current (created on first use, with a default
        /// definition when the server gave none) and returns it.
        /// </summary>
        public Perspective SetPerspective(PerspectiveUtil.PerspectiveType type)
        {
            if (CurrentPerspective != null && CurrentPerspective.Type == type)
            {
                return CurrentPerspective;
            }
            if (!PerspectiveDefinition.ContainsKey(type))
            {
                PerspectiveDefinition.Add(type, new PerspectiveDefinition { Type = type });
            }
            Perspective perspective;
            if (!perspectives.TryGetValue(type, out perspective))
            {
                perspective = new Perspective(type);
                perspectives.Add(type, perspective);
            }
            if (CurrentPerspective != null)
            {
                LastPerspective = CurrentPerspective.Type;
            }
            CurrentPerspective = perspective;
            return perspective;
        }

        /// <summary>
        /// Drops the layout of the perspective, so it is built anew when shown.
        /// </summary>
        public void ResetPerspective(PerspectiveUtil.PerspectiveType type)
        {
            perspectives.Remove(type);
            if (CurrentPerspective != null && CurrentPerspective.Type == type)
            {
                CurrentPerspective = null;
            }
        }

        public static string GetDesktopPrefsFile(string windowType)
        {
            return Path.Combine(SystemUtil.getSettingsDirName(), windowType.ToLowerInvariant() + ".xml");
        }

        /// <returns>the views saved as open in the file; empty when there is none</returns>
        public static List<string> GetOpenViews(string prefsFile)
        {
            List<string> views = new List<string>();
            try
            {
                if (File.Exists(prefsFile))
                {
                    foreach (XElement view in XDocument.Load(prefsFile).Root.Elements("view"))
                    {
                        XAttribute id = view.Attribute("id");
                        if (id != null)
                        {
                            views.Add(id.Value);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Rennetor.Logging.Logger.Log("Could not read " + prefsFile + ": " + e.Message);
            }
            return views;
        }

        /// <summary>
        /// Saves the open views, unless saving settings is blocked (after a revert to factory
        /// settings).
        /// </summary>
        public static void SaveOpenViews(string prefsFile, IEnumerable<string> openViews)
        {
            if (MainWindow.BlockSettingsSave)
            {
                return;
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(prefsFile));
                new XDocument(new XElement("desktop", openViews.Select(v => new XElement("view", new XAttribute("id", v))))).Save(prefsFile);
            }
            catch (Exception e)
            {
                Rennetor.Logging.Logger.Log("Could not save " + prefsFile + ": " + e.Message);
            }
        }
    }
}
