/*
 * Exercises the synchronization settings dialog's view models without any window. It covers the
 * configurations list, with its activation and rename callbacks and its commands gated by
 * CanExecute. It also covers the settings editor, which loads a configuration against model data
 * and then either writes its edits back or drops them. The last test opens a session whose
 * document already holds stored configurations, and checks that the storage handler finds, reads
 * and clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiveLinkForRevitUtils;
using RENNETOR.LiveLink.Revit.Interfaces;
using RENNETOR.LiveLink.Revit.Utils.ExtensibleStorageHandling;
using RENNETOR.LiveLink.Revit.WPF.ViewModels;
using Xunit;

namespace Tests.Revit
{
    /// <summary>
    /// The "Synchronization Settings" dialog without its WPF windows: the configurations list and
    /// the configuration editor as the dialog drives them, and the configurations it stores in
    /// the document on OK.
    /// </summary>
    public class SynchronizationSettingsTests
    {
        [Fact]
        public void OneConfigurationIsActiveAndRenamesAreReported()
        {
            var list = new ConfigurationsViewModelBase();
            var activated = new List<string>();
            var renamed = new List<string>();
            list.OnConfigurationSetActive = c => activated.Add(c.Id);
            // The rename callback is static, so it belongs to the class rather than to this list,
            // and whichever test assigns it last replaces the others.
            ConfigurationsViewModelBase.OnConfigurationNameChangedAction = c => renamed.Add(c.Name);
            var first = list.AddConfiguration("Configuration 1", "a", true);
            var second = list.AddConfiguration("Configuration 2", "b", false);

            // Activating the second configuration turns the first off. Only the newly active one
            // reaches OnConfigurationSetActive: adding the first configuration as active did not
            // fire it, even though the callback was already assigned.
            second.Active = true;
            second.Name = "Offices";

            Assert.False(first.Active);
            Assert.Equal(new[] { "b" }, activated);
            Assert.Equal(new[] { "Offices" }, renamed);
        }

        [Fact]
        public void CommandsWaitForTheModelData()
        {
            var list = new ConfigurationsViewModelBase();
            Configuration deleted = null;
            list.OnDeleteConfiguration = c => deleted = c;
            var configuration = list.AddConfiguration("Configuration 1", "a", true);

            // While CanExecute is still false, executing DeleteCommand never reaches the delete
            // callback.
            list.DeleteCommand.Execute(null);
            Assert.Null(deleted);
            list.CanExecute = true;
            // Once CanExecute is on, the same null-parameter call hands the list's only
            // configuration to OnDeleteConfiguration.
            list.DeleteCommand.Execute(null);
            Assert.Same(configuration, deleted);
        }

        [Fact]
        public void TheEditorAppliesOrDiscardsItsEdits()
        {
            // Both rooms sit on level 7. The window is filed under room r2 in the element map
            // below, and its category id 50 is the Windows entry in the category map.
            var rooms = new[] { new RoomInfo { Name = "Office 1", UniqueId = "r1", LevelId = 7 }, new RoomInfo { Name = "Office 2", UniqueId = "r2", LevelId = 7 } };
            var window = new Element("w1", 50);
            var modelData = new ModelData(new List<SpatialElementItem>(), new List<LevelInfo> { new LevelInfo { LevelId = 7, Name = "Level 1", Rooms = new System.Collections.ObjectModel.ObservableCollection<RoomInfo>(rooms) } },
                new Dictionary<string, List<IElementInfo>> { { "r2", new List<IElementInfo> { window } } },
                new Dictionary<int, CategoryInfo> { { 50, new CategoryInfo { CategoryId = 50, Name = "Windows" } } });
            // The stored selection is level 7 plus room r1 only, so r2 starts unselected in the
            // editor.
            var settings = ConfigurationSettings.CreateDefaultSettings();
            settings.SelectedLevels.Add(7);
            settings.SelectedRooms.Add("r1");
            var configuration = new Configuration { Id = "a", Name = "Offices", ConfigurationSettings = settings };
            var editor = new ConfigurationSettingsViewModel();
            bool editCancelled = false;
            editor.CancelEditAction = () => editCancelled = true;
            editor.LoadData(modelData, configuration);

            Assert.Equal(new[] { true, false }, editor.Levels[0].Rooms.Select(r => r.Selected));
            editor.Levels[0].Rooms[1].Selected = true;
            editor.Categories[0].Enabled = true;
            // Discarding fires CancelEditAction and puts the room flags back to the loaded
            // selection, so the edits made before it do not carry into the apply below.
            editor.DiscardChanges();
            Assert.True(editCancelled);
            Assert.False(editor.Levels[0].Rooms[1].Selected);

            editor.Levels[0].Rooms[1].Selected = true;
            editor.Categories[0].Enabled = true;
            // Applying writes the edits to the configuration: room r2 is added, and the window
            // filed under r2 now shows among the selected elements.
            editor.ApplyChanges();
            Assert.Equal(new[] { "r1", "r2" }, configuration.ConfigurationSettings.SelectedRooms);
            Assert.Equal(new[] { "w1" }, configuration.ConfigurationSettings.SelectedElements);
            // The settings object passed to LoadData still holds only r1. The applied selection
            // therefore lives in a separate settings instance, now held by the configuration.
            Assert.Equal(new[] { "r1" }, settings.SelectedRooms);
        }

        [Fact]
        public void OkStoresTheConfigurationsInTheDocumentAndClearingRemovesThem()
        {
            // The session's document is expected to already carry configurations of the current
            // format, with exactly one Name element, "Offices".
            using (var session = new RevitSession())
            {
                var document = session.Document;
                Assert.True(ExtensibleStorageHandler.DocumentContainsConfigurations(document, false));
                Assert.False(ExtensibleStorageHandler.DocumentContainsFutureVersionConfigurations(document, false));
                Assert.Equal("Offices", ExtensibleStorageHandler.LoadSynchronizationSettings(document).Descendants("Name").Single().Value);
                ExtensibleStorageHandler.ClearSynchronizationSettings(document, true);
                Assert.False(ExtensibleStorageHandler.DocumentContainsConfigurations(document, false));
            }
        }

        /// <summary>
        /// Minimal IElementInfo for the editor test: its name and type name repeat its unique id,
        /// its category name is fixed to Windows, and it has no from or to room.
        /// </summary>
        private class Element : IElementInfo
        {
            public Element(string uniqueId, int categoryId) { UniqueId = uniqueId; CategoryId = categoryId; }
            public string Name => UniqueId;
            public string ElementTypeName => UniqueId;
            public string UniqueId { get; }
            public int CategoryId { get; }
            public string CategoryName => "Windows";
            public string FromRoom => string.Empty;
            public string ToRoom => string.Empty;
        }
    }
}
