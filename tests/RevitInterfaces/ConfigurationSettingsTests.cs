/*
 * Tests ConfigurationSettings: its defaults, CopySettings in deep and shallow form, and the
 * ToXml/FromXml round trip. Edited fills every list and nested section with non-default values, so
 * the copy and XML tests can notice anything that is dropped or shared.
 */
using System;
using RENNETOR.LiveLink.Revit.Interfaces;
using Xunit;

namespace Tests.RevitInterfaces
{
    public class ConfigurationSettingsTests
    {
        private static ConfigurationSettings Edited()
        {
            var settings = ConfigurationSettings.CreateDefaultSettings();
            settings.SelectedRooms.AddRange(new[] { "r1", "r2" });
            settings.SelectedLevels.Add(30);
            settings.SelectedCategories.Add(-2000011);
            settings.SelectedElements.Add("e7");
            settings.SelectedElementDetails.Add(Tuple.Create("e7", DetailLevel.BoundingBox));
            settings.CreateElementSelections.Add("e7");
            settings.MassSynchronization.Synchronize = true;
            // The second argument is the unique id that the round-trip test reads back.
            settings.MassSynchronization.MassElements.Add(new ConfigurationSettings.MassElementForExportImplementer("12", "u-12", "true"));
            // Defaults already hold exactly one selected view, so the entry is edited in place;
            // the copy test relies on it still being the only one.
            settings.ViewSynchronization.SelectedView[0].Name = "Level 1";
            settings.ViewSynchronization.SelectedView[0].UniqueId = "v-1";
            return settings;
        }

        [Fact]
        public void DefaultsSynchronizeElementsWithSelections()
        {
            var settings = ConfigurationSettings.CreateDefaultSettings();
            Assert.True(settings.SynchronizeElements && settings.SynchronizeRoomBoundingElements && settings.SynchronizeSurfaceOpenings);
            Assert.False(settings.SynchronizeSurfaceRoomBoundingElements || settings.InteriorWallsAsSurfaces);
            Assert.True(settings.ViewSynchronization.CreateSelections);
            Assert.False(settings.ViewSynchronization.SynchronizeView || settings.MassSynchronization.Synchronize);
        }

        [Fact]
        public void CopyOwnsItsListsUnlessShallow()
        {
            var settings = Edited();
            // The default copy is deep: adding a room to it and clearing its mass elements leave
            // the source's lists unchanged.
            var copy = ConfigurationSettings.CopySettings(settings);
            copy.SelectedRooms.Add("r3");
            copy.MassSynchronization.MassElements.Clear();
            Assert.Equal(new[] { "r1", "r2" }, settings.SelectedRooms);
            Assert.Single(settings.MassSynchronization.MassElements);
            Assert.Equal("v-1", Assert.Single(copy.ViewSynchronization.SelectedView).UniqueId);

            // With shallowCopy the lists are shared, so a room added to the copy shows up in the
            // source.
            var shallow = ConfigurationSettings.CopySettings(settings, shallowCopy: true);
            shallow.SelectedRooms.Add("r4");
            Assert.Contains("r4", settings.SelectedRooms);
        }

        [Fact]
        public void XmlRoundTripKeepsEverySetting()
        {
            var xml = Edited().ToXml();
            // FromXml loads into an existing object, here one starting from defaults, so every
            // checked value must come from the XML.
            var loaded = ConfigurationSettings.CreateDefaultSettings();
            loaded.FromXml(xml);

            Assert.Equal(new[] { "r1", "r2" }, loaded.SelectedRooms);
            Assert.Equal(new[] { 30 }, loaded.SelectedLevels);
            Assert.Equal(new[] { -2000011 }, loaded.SelectedCategories);
            Assert.Equal(Tuple.Create("e7", DetailLevel.BoundingBox), Assert.Single(loaded.SelectedElementDetails));
            Assert.Equal(new[] { "e7" }, loaded.CreateElementSelections);
            Assert.True(loaded.MassSynchronization.Synchronize);
            Assert.Equal("u-12", Assert.Single(loaded.MassSynchronization.MassElements).UniqueId);
            Assert.Equal("Level 1", Assert.Single(loaded.ViewSynchronization.SelectedView).Name);
            // Re-serializing the loaded object must give the same text, so nothing is lost, added
            // or reordered across the trip.
            Assert.Equal(xml.ToString(), loaded.ToXml().ToString());
        }
    }
}
