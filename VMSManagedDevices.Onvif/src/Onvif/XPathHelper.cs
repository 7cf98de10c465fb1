/*
 * Decides whether a notification document meets a set of XPath expressions. Each expression is
 * evaluated against the whole document with the given namespace manager, and the result is turned
 * into a truth value, so any prefix a condition uses must be registered in that manager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace VMSManagedDevices.Onvif
{
    /// <summary>Tests a notification message against XPath conditions.</summary>
    internal class XPathHelper
    {
        private readonly XDocument _document;
        private readonly XmlNamespaceManager _namespaceManager;

        public XPathHelper(XDocument document, XmlNamespaceManager namespaceManager)
        {
            _document = document;
            _namespaceManager = namespaceManager;
        }

        /// <summary>Whether every condition holds: a true boolean, a non-zero number, a non-empty string or node set.</summary>
        public bool Match(IEnumerable<string> conditions)
        {
            // A null list gives false, but an empty list gives true, because All over no items
            // holds. Evaluation stops at the first condition that fails.
            return conditions?.All(Evaluate) == true;
        }

        private bool Evaluate(string condition)
        {
            switch (_document.XPathEvaluate(condition, _namespaceManager))
            {
                case bool value:
                    return value;
                case double value:
                    return value != 0 && !double.IsNaN(value);
                case string value:
                    return value.Length > 0;
                case IEnumerable nodes:
                    return nodes.Cast<object>().Any();
                default:
                    return false;
            }
        }
    }
}
