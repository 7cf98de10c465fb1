/*
 * Tests the value formatters used through FormatWith, display-name lookup on enum members and the
 * license helpers. Each formatter turns one kind of value into text. GetDisplayName takes a name
 * from either of two Display attributes, falling back to the member name. The license tests check
 * which combinations of type, expiry date and subscription count as trial or subscription, and the
 * edition name built from them.
 */
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using CentralServer;
using Garvanex.Data;
using Garvanex.Data.Formatters;
using Garvanex.Data.Localization;
using Garvanex.Infrastructure.Utililities;
using Xunit;

namespace Garvanex.Tests.Data
{
    public class FormatterTests
    {
        /// <summary>
        /// One member has the DataAnnotations Display attribute, one the Clt.Localization one, and
        /// one has neither.
        /// </summary>
        private enum Shade
        {
            [Display(Name = "Light grey")] LightGrey,
            [Clt.Localization.Display("Deep blue")] DeepBlue,
            Plain
        }

        [Fact]
        public void EachFormatter_FormatsItsValue()
        {
            var when = new DateTime(2024, 1, 2, 3, 4, 5);
            // The general formatter matches the current culture's "G" pattern.
            Assert.Equal(when.ToString("G"), when.FormatWith(new GeneralDateTimeFormatter()));
            // 31 gives upper-case hex with a 0x prefix, "0x1F".
            Assert.Equal("0x1F", 31.FormatWith(new HexFormatter()));
            Assert.Equal("Map", ((int)CSObjectTypes.Map).FormatWith(new CsObjectTypeFormatter()));
            // A number that is not a CSObjectTypes value is written as "Unknown type(-5)".
            Assert.Equal("Unknown type(-5)", (-5).FormatWith(new CsObjectTypeFormatter()));
            Assert.Equal("LDAP", UserTypeManaged.Ldap.FormatWith(new EnumDisplayNameFormatter()));
            Assert.Equal("Camera", new IdTitlePair { Id = 3, Title = "Camera" }.FormatWith(new IdTitlePairFormatter()));
            Assert.Equal("Server error -5", (-5).FormatWith(new ResultFormatter()));
            // For a result of 1 the hex result formatter gives an empty string.
            Assert.Equal("", 1.FormatWith(new ResultFormatterHex()));
        }

        [Fact]
        public void GetDisplayName_ReadsEitherDisplayAttribute()
        {
            Assert.Equal("Light grey", Shade.LightGrey.GetDisplayName());
            Assert.Equal("Deep blue", Shade.DeepBlue.GetDisplayName());
            Assert.Equal("Plain", Shade.Plain.GetDisplayName());
            // ToLookupEntries keeps the given order and uses the same display names.
            Assert.Equal(new[] { "Light grey", "Plain" }, new[] { Shade.LightGrey, Shade.Plain }.ToLookupEntries().Select(x => x.Name));
        }

        [Fact]
        public void LicenseHelpers_EditionTrialSubscription()
        {
            // The trial license has an expiry date and no subscription. The subscription license
            // has both. The third uses an undefined type value 42, has no expiry date and has the
            // subscription flag set.
            var trial = new License { Type = LicenseTypes.Standalone, ExpirationDate = new DateTime(2030, 1, 1) };
            var subscription = new License { Type = LicenseTypes.Global, ExpirationDate = new DateTime(2030, 1, 1), IsSubscriptionEnabled = true };
            var permanent = new License { Type = (LicenseTypes)42, IsSubscriptionEnabled = true };

            Assert.True(trial.IsTrial());
            Assert.False(trial.IsSubscription());
            Assert.Equal("[LicenseTypesStandaloneName]", trial.GetLicenseEditionName());
            // The subscription edition name is the type's name followed by " Subscription".
            Assert.Equal("[LicenseTypesGlobalName] Subscription", subscription.GetLicenseEditionName());
            Assert.False(permanent.IsTrial() || permanent.IsSubscription());
            // An undefined license type is named "Unknown" and counts as neither trial nor
            // subscription.
            Assert.Equal("Unknown", permanent.GetLicenseEditionName());
        }
    }
}
