/*
 * Decides whether this add-in's release is the highest among the activated link add-ins loaded in
 * Inventor. It finds its own entry in Inventor's add-in list by class id and reads the release
 * from that entry's display name. It then compares the release, part by part, against every other
 * activated add-in whose display name matches the same pattern.
 */
using System;
using System.Text.RegularExpressions;
using Inventor;

namespace Rennetor.CadInterface
{
    /// <summary>
    /// Several releases of the link can be loaded at once; only the highest activated one adds
    /// its ribbon.
    /// </summary>
    public static class VersionHandler
    {
        /// <summary>
        /// Group 1 is the dotted number and group 3 an optional lowercase letter, so "LiveLink for
        /// RENNETOR (5.2a)" yields "5.2a".
        /// </summary>
        private const string DisplayNamePattern = @"^LiveLink for RENNETOR \((\d+(\.\d+)*)([a-z]?)\)$";

        /// <summary>
        /// True unless another activated link add-in has a higher release than this one's.
        /// </summary>
        public static bool IsHighestLiveLinkVersion(object addin, Inventor.Application inventorApplication)
        {
            ApplicationAddIn own = null;
            // Braces and upper case give the class-id string form; the match below ignores case
            // anyway.
            string clsid = "{" + addin.GetType().GUID.ToString().ToUpperInvariant() + "}";
            foreach (ApplicationAddIn appAddin in inventorApplication.ApplicationAddIns)
            {
                if (string.Equals(appAddin.ClassIdString, clsid, StringComparison.OrdinalIgnoreCase))
                {
                    own = appAddin;
                }
            }
            // An add-in missing from the list counts as highest.
            if (own == null)
            {
                return true;
            }
            string ownVersion = GetVersion(own.DisplayName);
            foreach (ApplicationAddIn appAddin in inventorApplication.ApplicationAddIns)
            {
                string version = GetVersion(appAddin.DisplayName);
                // Names not matching the pattern are skipped. If this add-in's own name fails to
                // match, ownVersion is null and any matching version ranks above it.
                if (appAddin != own && appAddin.Activated && version != null && CompareVersions(version, ownVersion) > 0)
                {
                    return false;
                }
            }
            return true;
        }

        private static string GetVersion(string displayName)
        {
            Match match = Regex.Match(displayName ?? "", DisplayNamePattern);
            return match.Success ? match.Groups[1].Value + match.Groups[3].Value : null;
        }

        /// <summary>
        /// Compares "5.2a" and "5.3" part by part; a letter counts after its number.
        /// </summary>
        private static int CompareVersions(string a, string b)
        {
            if (b == null)
            {
                return 1;
            }
            string[] pa = a.Split('.');
            string[] pb = b.Split('.');
            // Missing parts count as "0", so "5.3" equals "5.3.0".
            for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
            {
                string x = i < pa.Length ? pa[i] : "0";
                string y = i < pb.Length ? pb[i] : "0";
                int nx = int.Parse(Regex.Match(x, @"\d+").Value);
                int ny = int.Parse(Regex.Match(y, @"\d+").Value);
                if (nx != ny)
                {
                    return nx.CompareTo(ny);
                }
                // Equal numbers are then compared as text, so "2a" beats "2": 5.2a ranks above 5.2
                // but below 5.3.
                int c = string.CompareOrdinal(x, y);
                if (c != 0)
                {
                    return c;
                }
            }
            return 0;
        }
    }
}
