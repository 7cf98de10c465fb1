/*
 * Defines the GetSupportedRules and GetRules bodies of the analytics rule engine, plus two clients
 * that send identical bodies with different SOAP actions. Both operations build their action
 * through GetAction, so RuleEngineServiceClient20 changes only the action string by overriding it.
 * For GetRules, the base class gives Namespaces.Analytics + "/GetRules" and the override gives
 * Namespaces.Analytics + "/RuleEngine/GetRulesRequest".
 */
using System.Threading;
using System.Xml.Serialization;

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver20.Analytics
{
    [XmlRoot("GetSupportedRules", Namespace = Namespaces.Analytics)]
    public class GetSupportedRulesRequest
    {
        /// <summary>
        /// XmlSerializer uses this parameterless constructor; the other constructor fills in the
        /// token in one step.
        /// </summary>
        public GetSupportedRulesRequest()
        {
        }

        public GetSupportedRulesRequest(string configurationToken)
        {
            ConfigurationToken = configurationToken;
        }

        public string ConfigurationToken { get; set; }
    }

    [XmlRoot("GetSupportedRulesResponse", Namespace = Namespaces.Analytics)]
    public class GetSupportedRulesResponse
    {
        public SupportedRules SupportedRules { get; set; }
    }

    [XmlRoot("GetRules", Namespace = Namespaces.Analytics)]
    public class GetRulesRequest
    {
        public GetRulesRequest()
        {
        }

        public GetRulesRequest(string configurationToken)
        {
            ConfigurationToken = configurationToken;
        }

        public string ConfigurationToken { get; set; }
    }

    [XmlRoot("GetRulesResponse", Namespace = Namespaces.Analytics)]
    public class GetRulesResponse
    {
        /// <summary>
        /// Rules arrive as repeated Rule elements directly under the response, one array item each.
        /// </summary>
        [XmlElement("Rule")] public Config[] Rule { get; set; }
    }

    /// <summary>The rule engine of the analytics service, with the SOAP actions of the WSDL binding.</summary>
    public class RuleEngineServiceClient10
        : ServiceClient
    {
        /// <summary>
        /// Virtual so that a subclass can change the action naming while GetSupportedRules and
        /// GetRules stay shared.
        /// </summary>
        protected virtual string GetAction(string operation) => Namespaces.Analytics + "/" + operation;

        public GetSupportedRulesResponse GetSupportedRules(GetSupportedRulesRequest request, CancellationToken cancellationToken) =>
            Invoke<GetSupportedRulesResponse>(GetAction("GetSupportedRules"), request, cancellationToken);

        public GetRulesResponse GetRules(GetRulesRequest request, CancellationToken cancellationToken) =>
            Invoke<GetRulesResponse>(GetAction("GetRules"), request, cancellationToken);
    }

    /// <summary>The rule engine of the analytics service, with the WS-Addressing actions of its port type (RuleEngine).</summary>
    public class RuleEngineServiceClient20
        : RuleEngineServiceClient10
    {
        /// <summary>
        /// Inserts the RuleEngine port type segment after the namespace and appends Request to the
        /// operation name.
        /// </summary>
        protected override string GetAction(string operation) => Namespaces.Analytics + "/RuleEngine/" + operation + "Request";
    }
}
