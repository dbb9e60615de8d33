/*
 * Runs inside the localisation domain and wraps each RallaVik.FlLocale call in a try block. On an
 * exception it writes to the debug output and returns a fallback instead of throwing.
 * Debug.WriteLine is compiled only into debug builds, so release builds give no trace of the
 * failure.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using RallaVik;

namespace Rennetor.LiveLink.Excel.Core.Util
{
    public class UtilLocalisationResolver : MarshalByRefObject, IUtilLocalisationResolver
    {
        /// <summary>
        /// Returning null gives the remoting lease no expiry, so the proxy held in the other domain
        /// does not disconnect after idle time.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public string DetermineRennetorLanguage(CultureInfo LocalCulture)
        {

            try
            {
                return RallaVik.FlLocale.DetermineRennetorLanguage(LocalCulture);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }

            // Fallback when FlLocale throws, so the caller gets a code instead of an exception.
            return "en-US";

        }

        public void SetLocale(string rennetorLanguage)
        {
            try
            {
                RallaVik.FlLocale.setLocale(rennetorLanguage);
            }
            catch (Exception e)
            {
                // The exception is swallowed, so a failed SetLocale never reaches the caller.
                Debug.WriteLine(e);
            }
        }



        public string Localize(string resourceID)
        {

            try
            {
                return RallaVik.FlLocale.getString(resourceID);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }

            // The fallback turns the resource id into readable text; for example, file_not_found
            // becomes file not found.
            return resourceID.Replace("_", " ");
        }


        public string LocalizeAndCapitalize(string resourceID, bool ignoreNoCapWordList = false)
        {
            try
            {
                return RallaVik.FlLocale.getString(resourceID, true);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }
            
            return resourceID.Replace("_", " ");
        }


        public string LocalizeAndCapitalizeAll(string resourceID)
        {
            try
            {
                return RallaVik.FlLocale.getString(resourceID, true, true);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }
            
            return resourceID.Replace("_", " ");
        }



        /// <summary>
        /// Uses the same FlLocale call and the same fallback as Localize.
        /// </summary>
        public string LocalizeError(string resourceID)
        {
            try
            {
                return RallaVik.FlLocale.getString(resourceID);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }
            
            return resourceID.Replace("_", " ");
        }

    }
}
