// Stand-in for Microsoft.Reporting.NETCore, the RDLC report viewer, which no registry serves here.
// It has only the members the program calls. Render lays the rows of the data it was given out as a
// plain document: a one-font PDF for "PDF", a SpreadsheetML sheet for "Excel". The report definition
// supplies the title (its Description) and the names of the data sets it needs.
using System.Collections;
using System.Globalization;
using System.Security;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Reporting.NETCore;

public class ReportDataSource
{
    public ReportDataSource(string name, object value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; }
    public object Value { get; }
}

public class ReportParameter
{
    public string Name { get; set; } = "";
    public List<string> Values { get; set; } = new();
}

public class LocalReport
{
    private string _title = "";
    private List<string> _dataSets = new();
    private List<ReportParameter> _parameters = new();

    public List<ReportDataSource> DataSources { get; } = new();

    public void LoadReportDefinition(Stream definition)
    {
        var report = XDocument.Load(definition).Root!;
        _title = report.Elements().FirstOrDefault(e => e.Name.LocalName == "Description")?.Value ?? "";
        _dataSets = report.Descendants().Where(e => e.Name.LocalName == "DataSet")
                          .Select(e => (string?)e.Attribute("Name") ?? "").ToList();
    }

    /// <summary>
    /// This stub keeps any parameter list as given; the library rejects a parameter name the report
    /// definition does not declare.
    /// </summary>
    public void SetParameters(IEnumerable<ReportParameter> parameters) => _parameters = parameters.ToList();

    public byte[] Render(string format)
    {
        var missing = _dataSets.FirstOrDefault(name => DataSources.All(d => d.Name != name));
        if (missing != null)
            throw new InvalidOperationException($"A data source instance has not been supplied for the data source '{missing}'.");
        // Every supplied source is printed here, including names the definition does not list; the
        // library renders only the data sets its definition uses.
        var tables = DataSources.Select(d => (d.Name, Rows: Rows(d.Value))).ToList();
        // Both names yield SpreadsheetML XML here, while the library renders a binary .xls for
        // "Excel" and an .xlsx package for "EXCELOPENXML".
        return format switch
        {
            "PDF" => Pdf(tables),
            "Excel" or "EXCELOPENXML" => Sheet(tables),
            _ => throw new NotSupportedException($"The rendering extension '{format}' is not supported."),
        };
    }

    /// <summary>
    /// The rows of a data source: the items of a list, or of the first list-valued property of an
    /// object, or else the object itself.
    /// </summary>
    private static List<object> Rows(object value)
    {
        if (value is IEnumerable items and not string)
            return items.Cast<object>().ToList();
        var list = value.GetType().GetProperties().Select(p => p.GetValue(value)).OfType<IEnumerable>().FirstOrDefault(v => v is not string);
        return list != null ? list.Cast<object>().ToList() : new List<object> { value };
    }

    private static List<string> Columns(List<object> rows)
        => rows.FirstOrDefault()?.GetType().GetProperties().Select(p => p.Name).ToList() ?? new List<string>();

    private static string Cell(object row, string column)
    {
        var value = row.GetType().GetProperty(column)?.GetValue(row);
        return value switch
        {
            null => "",
            string text => text,
            IEnumerable many => "[" + string.Join("; ", many.Cast<object>().Select(item => string.Join(", ",
                                    item.GetType().GetProperties().Select(p => Convert.ToString(p.GetValue(item), CultureInfo.InvariantCulture))))) + "]",
            _ => Convert.ToString(value, CultureInfo.InvariantCulture) ?? "",
        };
    }

    private List<string> TextLines(List<(string Name, List<object> Rows)> tables)
    {
        var lines = new List<string> { _title };
        lines.AddRange(_parameters.Select(p => $"{p.Name}: {string.Join(", ", p.Values)}"));
        foreach (var (name, rows) in tables)
        {
            var columns = Columns(rows);
            lines.Add("");
            lines.Add($"{name} ({rows.Count})");
            lines.Add(string.Join(" | ", columns));
            lines.AddRange(rows.Select(row => string.Join(" | ", columns.Select(c => Cell(row, c)))));
        }
        return lines;
    }

    private byte[] Pdf(List<(string Name, List<object> Rows)> tables)
    {
        const int perLine = 100, perPage = 60;
        var lines = TextLines(tables).SelectMany(l => l.Length <= perLine ? new[] { l } : l.Chunk(perLine).Select(c => new string(c))).ToList();
        var pages = lines.Chunk(perPage).ToList();
        if (pages.Count == 0)
            pages.Add(Array.Empty<string>());

        var objects = new List<string>
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((_, i) => $"{4 + 2 * i} 0 R")) + $"] /Count {pages.Count} >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
        };
        foreach (var page in pages)
        {
            var content = new StringBuilder("BT /F1 9 Tf 12 TL 40 800 Td\n");
            foreach (var line in page)
                content.Append('(').Append(PdfText(line)).Append(") Tj T*\n");
            content.Append("ET");
            objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {objects.Count + 2} 0 R >>");
            objects.Add($"<< /Length {Latin1(content.ToString()).Length} >>\nstream\n{content}\nendstream");
        }

        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (var i = 0; i < objects.Count; i++)
        {
            offsets.Add(Latin1(pdf.ToString()).Length);
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        var xref = Latin1(pdf.ToString()).Length;
        pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
        foreach (var offset in offsets)
            pdf.Append($"{offset:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Latin1(pdf.ToString());
    }

    /// <summary>
    /// A PDF string literal in the font's Latin-1 range; other characters are written as \uXXXX.
    /// </summary>
    private static string PdfText(string text)
    {
        var result = new StringBuilder();
        foreach (var c in text)
        {
            if (c is '\\' or '(' or ')')
                result.Append('\\').Append(c);
            else if (c < 256)
                result.Append(c);
            else
                result.Append($"\\\\u{(int)c:X4}");
        }
        return result.ToString();
    }

    private static byte[] Latin1(string text) => Encoding.Latin1.GetBytes(text);

    private byte[] Sheet(List<(string Name, List<object> Rows)> tables)
    {
        static string Row(IEnumerable<string> cells)
            => "<Row>" + string.Concat(cells.Select(c => $"<Cell><Data ss:Type=\"String\">{SecurityElement.Escape(c)}</Data></Cell>")) + "</Row>";

        var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<?mso-application progid=\"Excel.Sheet\"?>\n")
            .Append("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\n");
        foreach (var (name, rows) in tables)
        {
            var columns = Columns(rows);
            xml.Append($"<Worksheet ss:Name=\"{SecurityElement.Escape(name)}\"><Table>")
               .Append(Row(new[] { _title }))
               .Append(string.Concat(_parameters.Select(p => Row(new[] { p.Name }.Concat(p.Values)))))
               .Append(Row(columns))
               .Append(string.Concat(rows.Select(row => Row(columns.Select(c => Cell(row, c))))))
               .Append("</Table></Worksheet>\n");
        }
        xml.Append("</Workbook>\n");
        return Encoding.UTF8.GetBytes(xml.ToString());
    }
}
