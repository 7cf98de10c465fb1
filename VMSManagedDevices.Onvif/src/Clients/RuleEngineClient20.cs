/*
 * Implements IRuleEngineClient for the version 2.0 rule engine service, with the same behaviour as
 * the 1.0 client. Supported rules and configured rules are read through the Context cache, keyed
 * per configuration token and passed with the device cache id. A null token or context throws
 * before any request is made.
 */
using System;

using VMSManagedDevices.Wcf.MessageContracts.Onvif;
using VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver20.Analytics;

namespace VMSManagedDevices.Onvif.Clients
{
    internal class RuleEngineClient20
        : Client<RuleEngineServiceClient20>
        , IRuleEngineClient
    {
        #region Public members

        /// <summary>
        /// Cached per configuration token, so repeated calls with the same token in one context
        /// make a single request to the device.
        /// </summary>
        public SupportedRules GetSupportedRules(string configurationToken, Context context)
        {
            if (configurationToken == null)
            {
                throw new ArgumentNullException(nameof(configurationToken));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var cacheKey = CacheId.GetSupportedRules(configurationToken);
            return context.GetOrCreate(cacheKey, () => Execute(channel =>
                    channel.GetSupportedRules(new GetSupportedRulesRequest(configurationToken), context.CancellationToken).SupportedRules),
                DeviceOnvif.CacheId.Device());
        }

        public Config[] GetRules(string configurationToken, Context context)
        {
            if (configurationToken == null)
            {
                throw new ArgumentNullException(nameof(configurationToken));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var cacheKey = CacheId.GetRules(configurationToken);
            // The rules array is cached as returned, so whatever the device sent, including no
            // rules, is reused for that token.
            return context.GetOrCreate(cacheKey, () =>
                Execute(channel =>
                    channel.GetRules(new GetRulesRequest(configurationToken), context.CancellationToken).Rule),
                DeviceOnvif.CacheId.Device());
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Keys start with RuleEngineClient20. For example, token C1 gives
        /// RuleEngineClient20.GetRules(C1), so the 1.0 and 2.0 clients never read each other's
        /// entries.
        /// </summary>
        public static class CacheId
        {
            public static readonly Func<string, string> GetSupportedRules = configurationToken =>
                $"RuleEngineClient20.GetSupportedRules({configurationToken})";

            public static readonly Func<string, string> GetRules = configurationToken =>
                $"RuleEngineClient20.GetRules({configurationToken})";
        }

        #endregion
    }
}
