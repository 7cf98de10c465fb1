using System.Threading;
using System.Xml.Serialization;

namespace VMSManagedDevices.Wcf.MessageContracts.Onvif.Ver20.Analytics
{
    [XmlRoot("GetSupportedRules", Namespace = Namespaces.Analytics)]
    public class GetSupportedRulesRequest
    {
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
        [XmlElement("Rule")] public Config[] Rule { get; set; }
    }

    /// <summary>The rule engine port of the analytics service, as ONVIF 1.0 devices name its actions.</summary>
    public class RuleEngineServiceClient10
        : ServiceClient
    {
        protected virtual string Action => Namespaces.Analytics + "/";

        public GetSupportedRulesResponse GetSupportedRules(GetSupportedRulesRequest request, CancellationToken cancellationToken) =>
            Invoke<GetSupportedRulesResponse>(Action + "GetSupportedRules", request, cancellationToken);

        public GetRulesResponse GetRules(GetRulesRequest request, CancellationToken cancellationToken) =>
            Invoke<GetRulesResponse>(Action + "GetRules", request, cancellationToken);
    }

    /// <summary>The rule engine port of the analytics service (ONVIF 2.0 WSDL: RuleEnginePort actions).</summary>
    public class RuleEngineServiceClient20
        : RuleEngineServiceClient10
    {
        protected override string Action => Namespaces.Analytics + "/RuleEnginePort/";
    }
}
