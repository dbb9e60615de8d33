/*
 * Shows help by forwarding each label into a separate AppDomain rooted at the installation path.
 * The constructor builds that domain, loads this same assembly there and unwraps a proxy, which
 * ShowHelp then calls across the domain boundary.
 */
using System;
using System.Reflection;

namespace Rennetor.LiveLink.Excel.Core.Util
{
    public class DocumentationResolver : IDocumentationResolver
    {
        private ICommunicationDocumentationResolver _CommunicationDocumentationResolver;
        private AppDomain _communicationDomain;

        public DocumentationResolver(string rennetorRootpath)
        {
            // PrivateBinPath lists folders, relative to ApplicationBase, that the new domain
            // probes for assemblies as well as the base folder itself.
            var setup = new AppDomainSetup()
            {
                ShadowCopyFiles = "false",
                ApplicationBase = rennetorRootpath,
                DisallowApplicationBaseProbing = false,
                PrivateBinPath = "bin;bin/win64;lib;lib/win64"
            };

            AppDomain evalDomain = AppDomain.CreateDomain("CommunicationDomain", null, setup);
            _communicationDomain = evalDomain;

            // The as-cast leaves the field null if the created object does not implement
            // ICommunicationDocumentationResolver.
            _CommunicationDocumentationResolver = _communicationDomain.CreateInstanceFromAndUnwrap(
                Assembly.GetAssembly(this.GetType()).Location,
                "Rennetor.LiveLink.Excel.Core.Util.CommunicationDocumentationResolver") as ICommunicationDocumentationResolver;
        }

        public void ShowHelp(string label)
        {
            _CommunicationDocumentationResolver.ShowHelp(label);
        }
    }
}
