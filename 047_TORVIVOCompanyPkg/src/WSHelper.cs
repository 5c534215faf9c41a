/*
 * Downloads the service's WSDL, finds the named operation under portType and its soapAction under
 * binding, then reads the parameter names and body namespace from the input message. It builds the
 * envelope text by hand, POSTs it, and reads the reply even when the server answers with an HTTP
 * error. It then parses the first child of soap:Body. The WSDL is downloaded again on every call,
 * and classname appears only in error messages.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// Calls a method of a trading platform's SOAP web service (the company-library download services of the region
    /// modules). The service's WSDL (url?wsdl) gives the method's parameter names, namespace, SOAP action and result
    /// type; the call is a SOAP 1.1 POST to url with the arguments in order. The result is the text of the method's
    /// result element, as byte[] when the WSDL types it base64Binary; a SOAP fault is thrown as an exception.
    /// </summary>
    public static class WSHelper
    {
        const string WsdlNs = "http://schemas.xmlsoap.org/wsdl/";
        const string XsdNs = "http://www.w3.org/2001/XMLSchema";
        const string SoapNs = "http://schemas.xmlsoap.org/wsdl/soap/";
        const string EnvNs = "http://schemas.xmlsoap.org/soap/envelope/";

        public static object InvokeWebService(string url, string classname, string methodname, object[] args)
        {
            // Drops everything from the first '?', so a URL that already ends in ?wsdl still
            // yields the bare endpoint used for both the WSDL download and the POST.
            var address = url.Split('?')[0];
            var wsdl = new XmlDocument();
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
                wsdl.LoadXml(client.DownloadString(address + "?wsdl"));
            var nsm = new XmlNamespaceManager(wsdl.NameTable);
            nsm.AddNamespace("w", WsdlNs);
            nsm.AddNamespace("xs", XsdNs);
            nsm.AddNamespace("soap", SoapNs);
            // Kept as the body namespace when the input message names no schema element.
            var tns = wsdl.DocumentElement.GetAttribute("targetNamespace");

            // Takes the first portType operation with this name; none found is reported using
            // classname and methodname.
            var operation = wsdl.SelectSingleNode(string.Format("/w:definitions/w:portType/w:operation[@name='{0}']", methodname), nsm) as XmlElement;
            if (operation == null) throw new Exception(string.Format("服务[{0}]没有方法[{1}]", classname, methodname));
            // A missing binding operation gives an empty soapAction, which is still sent, as "".
            var action = (wsdl.SelectSingleNode(string.Format("/w:definitions/w:binding/w:operation[@name='{0}']/soap:operation", methodname), nsm) as XmlElement)?.GetAttribute("soapAction") ?? "";

            // Document/literal (wrapped): the input message's element lists the parameters; rpc: the message's parts.
            string[] names;
            string bodyNs = tns;
            bool qualified = false;
            var input = Part(wsdl, nsm, operation, "input");
            if (input != null && input.HasAttribute("element"))
            {
                // The element attribute is a QName; only its local part is matched against
                // top-level schema elements.
                var element = SchemaElement(wsdl, nsm, input.GetAttribute("element"));
                var schema = element?.ParentNode as XmlElement;
                // The wrapper uses its schema's namespace. A schema without targetNamespace gives
                // an empty namespace, because GetAttribute returns an empty string rather than
                // null. qualified means the parameter elements must carry the m prefix too.
                bodyNs = schema?.GetAttribute("targetNamespace") ?? tns;
                qualified = schema?.GetAttribute("elementFormDefault") == "qualified";
                // Names are taken in sequence order, which is the order args must follow.
                names = element == null ? new string[0] : element.SelectNodes(".//xs:sequence/xs:element", nsm).Cast<XmlElement>().Select(p => p.GetAttribute("name")).ToArray();
            }
            else
            {
                var message = input?.ParentNode as XmlElement;
                // Part returned the message's first part, so its parent is the message, and all of
                // its parts become parameter names in order.
                names = message == null ? new string[0] : message.SelectNodes("w:part", nsm).Cast<XmlElement>().Select(p => p.GetAttribute("name")).ToArray();
            }

            var sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            // bodyNs is escaped because it sits inside an attribute value.
            sb.AppendFormat("<soap:Envelope xmlns:soap=\"{0}\"><soap:Body><m:{1} xmlns:m=\"{2}\">", EnvNs, methodname, SecurityElementEscape(bodyNs));
            for (int i = 0; i < (args?.Length ?? 0); i++)
            {
                // Arguments beyond the known names get positional tags: with two names, the third
                // argument is sent as arg2.
                var name = i < names.Length ? names[i] : "arg" + i;
                var tag = qualified ? "m:" + name : name;
                // Values are converted by Text and then XML-escaped, so an & in a string is sent
                // as &amp;.
                sb.AppendFormat("<{0}>{1}</{0}>", tag, SecurityElementEscape(Text(args[i])));
            }
            sb.AppendFormat("</m:{0}></soap:Body></soap:Envelope>", methodname);

            var request = (HttpWebRequest)WebRequest.Create(address);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            // SOAP 1.1 sends the action in double quotes, giving "" when none was found.
            request.Headers.Add("SOAPAction", "\"" + action + "\"");
            var body = Encoding.UTF8.GetBytes(sb.ToString());
            using (var stream = request.GetRequestStream()) stream.Write(body, 0, body.Length);

            string reply;
            // A WebException that carries a response, such as an HTTP 500 holding a SOAP fault, is
            // read like a normal reply so the fault text can be thrown below. Without a response
            // the exception propagates.
            try
            {
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    reply = reader.ReadToEnd();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                using (var reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                    reply = reader.ReadToEnd();
            }

            var doc = new XmlDocument();
            doc.LoadXml(reply);
            var env = new XmlNamespaceManager(doc.NameTable);
            env.AddNamespace("soap", EnvNs);
            // The first element under Body is either the fault or the method's response wrapper.
            var first = doc.SelectSingleNode("/soap:Envelope/soap:Body/*", env) as XmlElement;
            if (first == null) throw new Exception(string.Format("服务[{0}]的方法[{1}]没有返回内容", classname, methodname));
            if (first.LocalName == "Fault" && first.NamespaceURI == EnvNs)
                throw new Exception(first.SelectSingleNode("faultstring")?.InnerText ?? first.InnerText);
            // Only the first element inside the response wrapper is read; any further elements are
            // ignored.
            var result = first.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            if (result == null) return null;
            // An xsi:nil result gives null, the same as an empty wrapper.
            if (result.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance") == "true") return null;
            // Any other result comes back as a string, even when the WSDL types it as a number or
            // boolean.
            return IsBase64Result(wsdl, nsm, operation) ? (object)Convert.FromBase64String(result.InnerText) : result.InnerText;
        }

        /// <summary>
        /// Resolves an operation's input or output to the first part of its message, matched by the
        /// message's local name. Returns null when the operation has no such direction or its
        /// message is not found.
        /// </summary>
        static XmlElement Part(XmlDocument wsdl, XmlNamespaceManager nsm, XmlElement operation, string io)
        {
            var msg = (operation.SelectSingleNode("w:" + io, nsm) as XmlElement)?.GetAttribute("message");
            if (string.IsNullOrEmpty(msg)) return null;
            return wsdl.SelectSingleNode(string.Format("/w:definitions/w:message[@name='{0}']/w:part", LocalName(msg)), nsm) as XmlElement;
        }

        static XmlElement SchemaElement(XmlDocument wsdl, XmlNamespaceManager nsm, string qname)
        {
            // Only top-level elements of schemas placed directly under types are searched.
            return wsdl.SelectSingleNode(string.Format("/w:definitions/w:types/xs:schema/xs:element[@name='{0}']", LocalName(qname)), nsm) as XmlElement;
        }

        /// <summary>
        /// Reads the type of the first sequence element of a wrapped output, or the part's own type
        /// in rpc style. Only the local name is compared, so any prefix before base64Binary
        /// matches.
        /// </summary>
        static bool IsBase64Result(XmlDocument wsdl, XmlNamespaceManager nsm, XmlElement operation)
        {
            var output = Part(wsdl, nsm, operation, "output");
            if (output == null) return false;
            string type;
            if (output.HasAttribute("element"))
            {
                var element = SchemaElement(wsdl, nsm, output.GetAttribute("element"));
                var result = element?.SelectSingleNode(".//xs:sequence/xs:element", nsm) as XmlElement;
                type = result?.GetAttribute("type");
            }
            else
                type = output.GetAttribute("type");
            return LocalName(type ?? "") == "base64Binary";
        }

        /// <summary>
        /// Strips a prefix: "tns:GetData" gives "GetData", and a name without ':' is returned
        /// unchanged.
        /// </summary>
        static string LocalName(string qname)
        {
            var i = qname.IndexOf(':');
            return i < 0 ? qname : qname.Substring(i + 1);
        }

        /// <summary>
        /// Converts an argument to its wire text. Null becomes empty, byte[] becomes base64, and
        /// bool becomes lowercase because bool.ToString gives "True". IFormattable values use the
        /// invariant culture, so 1.5 keeps '.' as its decimal point.
        /// </summary>
        static string Text(object value)
        {
            if (value == null) return "";
            var bytes = value as byte[];
            if (bytes != null) return Convert.ToBase64String(bytes);
            if (value is bool) return (bool)value ? "true" : "false";
            var formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }

        static string SecurityElementEscape(string text)
        {
            // Turns null into empty text and replaces <, >, &, quotes and apostrophes with entity
            // references.
            return System.Security.SecurityElement.Escape(text ?? "");
        }
    }
}
