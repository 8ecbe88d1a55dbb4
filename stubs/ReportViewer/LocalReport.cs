// Stand-in for the report viewer control's local report, written for running the program where
// the control is not to be had. It finds a layout, checks its data sources and writes the
// layout's plain text and data as plain text; nothing is laid out and no chart is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace Microsoft.Reporting.WinForms
{
    public class ReportDataSource
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class LocalReport
    {
        private string definition;
        private readonly Collection<ReportDataSource> dataSources = new Collection<ReportDataSource>();

        public string ReportEmbeddedResource { get; set; }

        public Collection<ReportDataSource> DataSources
        {
            get { return dataSources; }
        }

        public void LoadReportDefinition(TextReader reader)
        {
            definition = reader.ReadToEnd();
        }

        /// <summary>
        /// The body is empty here, whereas the real control moves report processing into a separate
        /// sandboxed application domain.
        /// </summary>
        public void ExecuteReportInSandboxAppDomain()
        {
        }

        // Returns null when there is no layout, else the text to show; ok is false when that text
        // is an error message.
        internal string Render(out bool ok)
        {
            ok = false;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                if (definition != null)
                {
                    doc.LoadXml(definition);
                }
                else if (String.IsNullOrEmpty(ReportEmbeddedResource))
                {
                    return null;
                }
                else
                {
                    using (Stream stream = typeof(LocalReport).Assembly.GetManifestResourceStream(ReportEmbeddedResource))
                    {
                        if (stream == null)
                        {
                            return "The report definition for report '" + ReportEmbeddedResource
                                + "' has not been specified.";
                        }
                        doc.Load(stream);
                    }
                }
            }
            catch (XmlException ex)
            {
                return "The report definition is not valid: " + ex.Message;
            }

            XmlNodeList dataSets = doc.GetElementsByTagName("DataSet", "*");
            foreach (XmlElement dataSet in dataSets)
            {
                if (Find(dataSet.GetAttribute("Name")) == null)
                {
                    return "A data source instance has not been supplied for the data source '"
                        + dataSet.GetAttribute("Name") + "'.";
                }
            }

            StringBuilder text = new StringBuilder();
            foreach (XmlElement textbox in doc.GetElementsByTagName("Textbox", "*"))
            {
                XmlNodeList values = textbox.GetElementsByTagName("Value", "*");
                // Expression values, those starting with '=', are skipped here, while the real
                // control evaluates them.
                if (values.Count > 0 && !values[0].InnerText.Trim().StartsWith("="))
                {
                    text.AppendLine(values[0].InnerText);
                }
            }
            foreach (XmlElement dataSet in dataSets)
            {
                text.AppendLine();
                text.AppendLine(dataSet.GetAttribute("Name"));
                StringBuilder names = new StringBuilder();
                List<string> columns = new List<string>();
                foreach (XmlElement field in dataSet.GetElementsByTagName("Field", "*"))
                {
                    XmlNodeList dataField = field.GetElementsByTagName("DataField", "*");
                    if (dataField.Count > 0)
                    {
                        names.Append(columns.Count == 0 ? "" : "\t").Append(field.GetAttribute("Name"));
                        columns.Add(dataField[0].InnerText);
                    }
                }
                text.AppendLine(names.ToString());
                // Only a DataTable value yields rows in this stub; the real control also reads
                // other data source values, such as an enumerable of business objects.
                DataTable table = Find(dataSet.GetAttribute("Name")).Value as DataTable;
                if (table == null)
                {
                    continue;
                }
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    StringBuilder line = new StringBuilder();
                    for (int i = 0; i < columns.Count; i++)
                    {
                        line.Append(i == 0 ? "" : "\t");
                        if (table.Columns.Contains(columns[i]))
                        {
                            line.Append(row[columns[i]].ToString());
                        }
                    }
                    text.AppendLine(line.ToString());
                }
            }
            ok = true;
            return text.ToString();
        }

        private ReportDataSource Find(string name)
        {
            foreach (ReportDataSource source in dataSources)
            {
                if (source.Name == name)
                {
                    return source;
                }
            }
            return null;
        }
    }
}
