/*
 * Writes the Bracket part and the Frame assembly into a folder and returns their file paths.
 * CreatePart fills a new part's definition and hands it to Save, which adds the document to the
 * application, saves it under the given file and closes it. CreateAssembly first calls CreatePart,
 * opens the resulting file to get its definition, places that definition twice and saves the
 * assembly the same way; the part stays open until the assembly file has been written.
 */
using System.IO;
using Inventor;

namespace InventorHost
{
    /// <summary>
    /// The sample documents the host opens: a part "Bracket.ipt" (two bodies, parameters, a
    /// material, a feature, an iPart table and design views) and an assembly "Frame.iam" that
    /// places it twice (an iAssembly table, design view, positional and level-of-detail
    /// representations).
    /// </summary>
    public static class SampleModels
    {
        public static string CreatePart(Application app, string folder)
        {
            var part = new PartDocument("Bracket");
            PartComponentDefinition def = part.ComponentDefinition;
            SurfaceBody plate = def.AddBody("Plate", 6, 12, 8);
            def.AddBody("Skin", 1, 4, 4, false);
            // The fillet is attached to the Plate body kept from the line above; Skin is not
            // referenced again.
            def.AddFeature("Fillet1", plate, 2, 3);
            def.Material = new Material("Steel", 4);
            def.Parameters.Add("d0", "10 mm", "mm");
            def.Parameters.Add("d1", "45 deg", "deg");
            def.Parameters.Add("holes", "4 ul", "ul");
            def.CreateFactory("Bracket-01", "Bracket-02");
            def.RepresentationsManager.DesignViewRepresentations.Add("Master");
            def.RepresentationsManager.DesignViewRepresentations.Add("Cut");
            return Save(app, part, Path.Combine(folder, "Bracket.ipt"));
        }

        public static string CreateAssembly(Application app, string folder)
        {
            string partFile = CreatePart(app, folder);
            var part = (PartDocument)app.Documents.Open(partFile, false);
            var assembly = new AssemblyDocument("Frame");
            AssemblyComponentDefinition def = assembly.ComponentDefinition;
            // The same definition is placed twice, giving two occurrences of Bracket in the
            // assembly.
            def.Occurrences.AddByComponentDefinition(part.ComponentDefinition);
            def.Occurrences.AddByComponentDefinition(part.ComponentDefinition);
            def.Parameters.Add("length", "200 mm", "mm");
            def.CreateFactory("Frame-A", "Frame-B");
            def.RepresentationsManager.DesignViewRepresentations.Add("Default");
            def.RepresentationsManager.PositionalRepresentations.Add("Master");
            def.RepresentationsManager.PositionalRepresentations.Add("Open");
            def.RepresentationsManager.LevelOfDetailRepresentations.Add("Master");
            string file = Save(app, assembly, Path.Combine(folder, "Frame.iam"));
            part.Close(true);
            return file;
        }

        private static string Save(Application app, Document doc, string file)
        {
            // The document is registered with the application before SaveAs and Close are called
            // on it.
            app.Documents.AddNew(doc, false);
            doc.SaveAs(file, false);
            doc.Close(true);
            return file;
        }
    }
}
