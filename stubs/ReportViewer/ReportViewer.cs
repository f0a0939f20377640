// Stand-in for the Microsoft.Reporting.WinForms report viewer (not served): it keeps the report path,
// data sources and parameters, fails like the real one when the report file is missing, and renders
// them as a plain document (a PDF when asked for PDF, else text) that the viewer control shows.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportDataSource
    {
        public ReportDataSource(string name, DataTable value) { Name = name; Value = value; }
        public string Name { get; }
        public object Value { get; }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource> { }

    public class ReportParameter
    {
        /// <summary>
        /// The visible argument is dropped here, while the library's ReportParameter keeps it in
        /// its Visible property.
        /// </summary>
        public ReportParameter(string name, string value, bool visible) { Name = name; Value = value; }
        public string Name { get; }
        public string Value { get; }
    }

    public class Warning { }

    public class SubreportProcessingEventArgs : EventArgs
    {
        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();
    }

    public delegate void SubreportProcessingEventHandler(object sender, SubreportProcessingEventArgs e);

    public class LocalReport
    {
        readonly Dictionary<string, string> parameters = new Dictionary<string, string>();
        public string ReportPath { get; set; }
        public bool EnableExternalImages { get; set; }
        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();
        public event SubreportProcessingEventHandler SubreportProcessing;

        /// <summary>
        /// Any name is accepted here; the library's SetParameters throws for a parameter the report
        /// definition does not declare.
        /// </summary>
        public void SetParameters(IEnumerable<ReportParameter> values)
        {
            foreach (ReportParameter p in values)
                if (p != null) parameters[p.Name] = p.Value;
        }

        /// <summary>The report as lines of text: parameters, then every row of every data source.</summary>
        internal List<string> Lines()
        {
            // Only the report file's existence is checked and its layout is never read, so the
            // output is the parameters and tables in plain form whatever the .rdlc holds.
            if (string.IsNullOrEmpty(ReportPath))
                throw new InvalidOperationException("The report definition for report '' has not been specified.");
            if (!File.Exists(ReportPath))
                throw new InvalidOperationException("An error occurred during local report processing. Could not find file '" + ReportPath + "'.");
            var lines = new List<string> { Path.GetFileNameWithoutExtension(ReportPath) };
            lines.AddRange(parameters.Select(p => p.Key + ": " + p.Value));
            var sources = new List<ReportDataSource>(DataSources);
            var sub = new SubreportProcessingEventArgs();
            // The event fires once per call with empty arguments, while the library raises it for
            // each subreport instance with that subreport's path and parameters.
            SubreportProcessing?.Invoke(this, sub);
            sources.AddRange(sub.DataSources);
            foreach (ReportDataSource source in sources)
            {
                var table = (DataTable)source.Value;
                lines.Add(source.Name);
                lines.Add(string.Join(" | ", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                lines.AddRange(table.Rows.Cast<DataRow>().Select(r => string.Join(" | ", r.ItemArray)));
            }
            return lines;
        }

        /// <summary>
        /// deviceInfo is ignored and any format but PDF gives UTF-8 text, where the library renders
        /// its own formats such as Excel, Word or Image from the layout.
        /// </summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding,
            out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            List<string> lines = Lines();
            encoding = "utf-8";
            streams = new string[0];
            warnings = new Warning[0];
            if (format == "PDF")
            {
                mimeType = "application/pdf";
                fileNameExtension = "pdf";
                return Pdf(lines);
            }
            mimeType = "text/plain";
            fileNameExtension = "txt";
            return Encoding.UTF8.GetBytes(string.Join(Environment.NewLine, lines));
        }

        /// <summary>A PDF of the lines in Helvetica, 60 lines a page.</summary>
        static byte[] Pdf(List<string> lines)
        {
            var pages = new List<string>();
            for (int start = 0; start == 0 || start < lines.Count; start += 60)
            {
                var text = new StringBuilder("BT /F1 9 Tf 40 800 Td 12 TL\n");
                foreach (string line in lines.Skip(start).Take(60))
                    text.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")
                        .Replace("\r", " ").Replace("\n", " ")).Append(") Tj T*\n");
                pages.Add(text.Append("ET").ToString());
            }
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            var kids = new List<string>();
            foreach (string content in pages)
            {
                objects.Add("<< /Length " + Encoding.GetEncoding(1252).GetByteCount(content) + " >>\nstream\n" + content + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objects.Count + " 0 R >>");
                kids.Add(objects.Count + " 0 R");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(Encoding.GetEncoding(1252).GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = Encoding.GetEncoding(1252).GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets) pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.GetEncoding(1252).GetBytes(pdf.ToString());
        }
    }

    /// <summary>The viewer control: shows the refreshed report as text, or the processing error.</summary>
    public class ReportViewer : UserControl
    {
        readonly TextBox page = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };

        public ReportViewer() { Controls.Add(page); }

        public LocalReport LocalReport { get; } = new LocalReport();

        /// <summary>
        /// The library's viewer renders in the background and draws the report page; here the
        /// lines, or the exception message, go straight into a TextBox.
        /// </summary>
        public void RefreshReport()
        {
            try { page.Lines = LocalReport.Lines().ToArray(); }
            catch (Exception ex) { page.Text = ex.Message; }
        }
    }
}
