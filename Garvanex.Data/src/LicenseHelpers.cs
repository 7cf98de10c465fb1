/*
 * Extension methods on License that build a display edition name from the license type and sort a
 * license with an expiration date into trial or subscription using IsSubscriptionEnabled.
 */
using System;
using CentralServer;
using Garvanex.Data.Local;

namespace Garvanex.Data
{
    public static class LicenseHelpers
    {
        public static string GetLicenseEditionName(this License license)
        {
            var licenseName = "";
            // Unknown and any type without its own case both fall back to the Unknown resource
            // string, so an unmapped type still gets a name.
            switch (license.Type)
            {
                case LicenseTypes.Unknown:
                    licenseName = Properties.Resources.LicenseTypes_Unknown;
                    break;
                case LicenseTypes.Free:
                    licenseName = "[LicenseTypesFreeName]";
                    break;
                case LicenseTypes.Standalone:
                    licenseName = "[LicenseTypesStandaloneName]";
                    break;
                case LicenseTypes.Global:
                    licenseName = "[LicenseTypesGlobalName]";
                    break;
                default:
                    licenseName = Properties.Resources.LicenseTypes_Unknown;
                    break;
            }

            // For example, a Global license that has an expiration date and subscription enabled
            // yields "[LicenseTypesGlobalName] Subscription", while a trial keeps the bare name.
            if (!license.IsSubscription())
            {
                return licenseName;
            }

            return $"{licenseName} Subscription";
        }

        /// <summary> Determines whether the license is a trial license (vs a subscription license) </summary>
        public static bool IsTrial(this License license)
        { 
            // A license with no ExpirationDate is neither trial nor subscription, and the two
            // checks can never both be true.
            return license.ExpirationDate.HasValue && !license.IsSubscriptionEnabled;     
        }

        /// <summary> Determines whether the license is a subscription license (vs a trial license) </summary>
        public static bool IsSubscription(this License license)
        {
            return license.ExpirationDate.HasValue && license.IsSubscriptionEnabled;
        }
    }
}
