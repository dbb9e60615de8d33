/*
 * Indexes an assembly's leaf occurrences in two ways: by the document that defines each
 * occurrence, and by each surface body to the occurrence that holds it. Both maps are built once
 * in the constructor and only read afterwards. For a null or non-assembly document they stay null,
 * and both lookups return null.
 */
using System.Collections.Generic;
using Inventor;

namespace Rennetor.CadInterface.Selections
{
    // Mapping between currently open / loaded assembly components and the contained bodies.
    public class ComponentBodyHandler
    {
        /// <summary>
        /// One source document maps to several occurrences when the same part is placed more than
        /// once.
        /// </summary>
        private readonly Dictionary<Document, List<ComponentOccurrence>> _OriginDocumentCurrentComponents;

        /// <summary>
        /// A body met in more than one occurrence keeps the first occurrence found.
        /// </summary>
        private readonly Dictionary<SurfaceBody, ComponentOccurrence> _CurrentBodyCurrentComponent;


        public ComponentBodyHandler(Document document)
        {
            if (document == null || document.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
                return;

            _CurrentBodyCurrentComponent = new Dictionary<SurfaceBody, ComponentOccurrence>();

            _OriginDocumentCurrentComponents = new Dictionary<Document, List<ComponentOccurrence>>();

            // AllLeafOccurrences flattens subassemblies, so only occurrences at the bottom of the
            // tree are indexed.
            foreach (ComponentOccurrence componentOccurrence in
                ((AssemblyDocument) document).ComponentDefinition.Occurrences.
                    AllLeafOccurrences)
            {
                

                // Occurrences whose definition document does not cast to Document are skipped
                // entirely, their bodies included.
                Document originDocument = componentOccurrence.Definition.Document as Document;

                if (originDocument != null)
                {
                    if (!_OriginDocumentCurrentComponents.ContainsKey(originDocument))
                    {
                        _OriginDocumentCurrentComponents.Add(originDocument,
                            new List<ComponentOccurrence>{ componentOccurrence });
                    }
                    else
                    {
                        _OriginDocumentCurrentComponents[originDocument].Add(componentOccurrence);
                    }

                    foreach (SurfaceBody sb in componentOccurrence.SurfaceBodies)
                    {
                        if (!_CurrentBodyCurrentComponent.ContainsKey(sb))
                        {
                            _CurrentBodyCurrentComponent.Add(sb, componentOccurrence);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null both when the handler was built without an assembly and when the document
        /// has no occurrence in it.
        /// </summary>
        public List<ComponentOccurrence> OriginDocumentCurrentComponents(Document document)
        {
            if (_OriginDocumentCurrentComponents == null || !_OriginDocumentCurrentComponents.ContainsKey(document))
                return null;

            return _OriginDocumentCurrentComponents[document];
        }

        public ComponentOccurrence GetCurrentComponentFromSurfaceBody(SurfaceBody surfaceBody)
        {
            if (_CurrentBodyCurrentComponent != null && _CurrentBodyCurrentComponent.ContainsKey(surfaceBody))
            {
                return _CurrentBodyCurrentComponent[surfaceBody];
            }

            return null;
        }
    }
}
