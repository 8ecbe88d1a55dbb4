/*
 * Reads an embedded report XML resource, swaps the product wording in one named textbox's value
 * for a caller-supplied title, and returns the edited XML as a reader.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using System.IO;

namespace Report1
{
    public class ReportUtility
    {
        public static TextReader ModifyTitle(String title, String reportName)
        {
            return ModifyTitle(title, "textbox1", reportName);
        }

        public static TextReader ModifyTitle(String title, String nodeName, String reportName)
        {
            // Load report XML
            Stream stream = typeof(ReportUtility).Assembly.GetManifestResourceStream(reportName);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(stream);
            stream.Close();

            XmlNamespaceManager nsMgr = new XmlNamespaceManager(xmlDoc.NameTable);
            // The x prefix is bound to the root element's namespace so the XPath can match
            // elements in a default namespace.
            nsMgr.AddNamespace("x", xmlDoc.DocumentElement.NamespaceURI);

            // Get the node holding the title
            XmlNode titleNode = xmlDoc.SelectSingleNode(String.Format(
                        "//x:Textbox[@Name='{0}']/x:Value", nodeName), nsMgr);

            // If no matching textbox is found, the XML is returned unchanged.
            if (titleNode != null)
            {
                // Dollar signs are doubled so the title goes in literally, e.g. "PC Link Report"
                // with title "Q$1" becomes "Q$1 Report".
                titleNode.InnerText = Regex.Replace(titleNode.InnerText, @"(?:PC|W-iot)(?: Link)?", title.Replace("$", "$$"));
            }

            // Output the modified XML
            return new StringReader(xmlDoc.OuterXml);
        }
    }
}
