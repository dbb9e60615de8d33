/*
 * Manages installed versions: it gives the current version, compares a release Version against it
 * with an int result, and checks host version and product support and whether the current one is
 * the highest installed. It also lists installed versions and keeps a selected version that can be
 * queried, set and cleared, exposing a logger and the version selection and manifest install
 * folders.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RENNETOR.LiveLink.Revit.Interfaces.VersionHandling
{
    public interface IVersionHandler
    {
        ILiveLinkVersion GetCurrentVersion();

        int
            CompareRennetorReleaseVersionAgainstCurrentVersion(
            Version compareVersion);

        ILogger Logger { get; }

        DirectoryInfo VersionSelectionFolder { get; }

        DirectoryInfo ManifestInstallDirectory { get; }

        string CurrentVersion { get; }

        bool IsRevitVersionSupported();
        bool IsRevitFamilyProductSupported();

        bool IsHighestInstalledVersion();

        IEnumerable<ILiveLinkVersion> GetInstalledVersions();

        bool HasSelectedVersion();

        ILiveLinkVersion GetSelectedVersion();

        void SetSelectedVersion(ILiveLinkVersion livelinkVersion);

        void ClearSelectedLiveLinkVersion();
    }
}
