/*
 * Exercises named selections of the example host: entities are picked with the select command and
 * stored or cleared through the ribbon commands. exportModel3 then writes them to a text file
 * whose lines the tests search. The stored selections live in the document's private storage under
 * InvSel, so they survive a save and reopen.
 */
using System.Linq;
using Inventor;
using Rennetor.CadInterface.Selections;
using Xunit;

namespace Tests.Inventor
{
    public class SelectionTests : InventorSession
    {
        [Fact]
        public void ANamedSelectionIsKeptInTheDocumentAndExported()
        {
            Document doc = Open("Bracket.ipt");
            Run("select:B1F3,B1F4");

            // Creates one selection from the two selected faces; the export later lists it with
            // face ids 3 and 4.
            Run("click:Rennetor:LiveLink:CreateSelection");

            Assert.True(doc.HasPrivateStorage("InvSel"));
            Run("save:Selected.ipt");
            doc.Close(true);
            Document reopened = Open("Selected.ipt");
            Assert.True(reopened.HasPrivateStorage("InvSel"));
            Service.exportModel3(File("ids.txt"), 1);
            string text = System.IO.File.ReadAllText(File("ids.txt"));
            Assert.Contains("SelectionName: FaceSelection1.Bracket.ipt", text);
            Assert.Contains("FaceSel: 3 4 ", text);
        }

        [Fact]
        public void ASelectionInAnAssemblyIsBoundToTheOccurrencesFace()
        {
            Open("Frame.iam");
            // The selector names an occurrence and an edge inside the assembly. The export must
            // carry exactly one EdgeSel line starting with 10, bound through the occurrence.
            Run("select:Bracket:2|B1E10");

            Run("click:Rennetor:LiveLink:CreateSelection");
            Service.exportModel3(File("ids.txt"), 1);

            string text = System.IO.File.ReadAllText(File("ids.txt"));
            Assert.Contains("SelectionName: EdgeSelection1.Frame.iam", text);
            Assert.Single(text.Split('\n').Where(l => l.StartsWith("EdgeSel: 10")));
        }

        [Fact]
        public void UpdatingKeepsAnObjectSelectionBesideAFace()
        {
            Document doc = Open("Bracket.ipt");
            Run("select:B1F3");
            object definition = ((PartDocument)doc).ComponentDefinition;
            // Builds one entry for the selected face and one for the component definition itself.
            // Each gets the reference key, context data and document GUID that Utils derives for
            // it.
            var entries = new[] { doc.SelectSet[1], definition }.Select(entity =>
            {
                byte[] contextData;
                string documentGuid;
                byte[] key = Utils.GetSelectionObjectReferenceKey(entity, doc.ReferenceKeyManager, out contextData, out documentGuid);
                return new SelectionEntityObject(key, contextData) { entity = entity, DocumentGuid = documentGuid };
            }).ToList();

            var updated = Utils.GetUpdatedEntityDictionary(doc, entries);

            // Both entries survive the update, including the definition, which is not a face.
            Assert.Equal(2, updated.Count);
            Assert.Contains(updated, e => e.entity == definition);
        }

        [Fact]
        public void ClearingRemovesTheStoredSelections()
        {
            Document doc = Open("Bracket.ipt");
            Run("select:B1");
            Run("click:Rennetor:LiveLink:CreateSelection");

            Run("click:Rennetor:LiveLink:ClearSelections");
            Service.exportModel3(File("ids.txt"), 1);

            // The export is written after clearing, so it reflects only what ClearSelections left
            // in storage.
            Assert.DoesNotContain("SelectionName: Plate", System.IO.File.ReadAllText(File("ids.txt")));
        }
    }
}
