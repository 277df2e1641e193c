/*
 * Sends SOAP 1.1 requests and turns each XML reply into an Answer, and also builds the small XML
 * fragments used in request bodies. Call wraps the body in an envelope whose operation element
 * sits in the service namespace and posts it synchronously. It then reads the <method>Result
 * element, where Result and Number must be present and messages, DataTable rows and column sums
 * are optional. The builders join text with no escaping, so values must hold no XML special
 * characters.
 */
using System.Text;
using System.Xml.Linq;

/// <summary>
/// What a job answers: the ViewResult, with the rows of its DataTable and its totals by name.
/// </summary>
public class Answer
{
    /// <summary>
    /// The service's own success flag, which is separate from the HTTP status.
    /// </summary>
    public bool Result;
    /// <summary>
    /// The number the call returns, such as a saved order's number.
    /// </summary>
    public long Number;
    public List<string> Messages = new List<string>();
    /// <summary>
    /// One dictionary per DataTable row, from column local name to text. It stays empty when the
    /// reply carries no table.
    /// </summary>
    public List<Dictionary<string, string>> Rows = new List<Dictionary<string, string>>();
    /// <summary>
    /// Keyed by ColumnName, such as TotalRecord in the sync calls.
    /// </summary>
    public Dictionary<string, string> Sums = new Dictionary<string, string>();

    /// <summary>
    /// Keeps the row order. It throws KeyNotFoundException if any row lacks the column.
    /// </summary>
    public List<string> Column(string name) => Rows.Select(r => r[name]).ToList();
}

/// <summary>
/// Posts SOAP 1.1 envelopes to the started service (WSVC_URL, default http://127.0.0.1:8080/wsvc.asmx), as a field app does.
/// </summary>
public static class Soap
{
    /// <summary>
    /// Sent as FiscalYear or FiscalYearID in every request.
    /// </summary>
    public const string Db = "951597510058";
    /// <summary>
    /// A single client that every call shares.
    /// </summary>
    static readonly HttpClient Client = new HttpClient();
    static readonly XNamespace Ns = "http://evrerel.com/";
    /// <summary>
    /// WSVC_URL, when set, overrides the default address.
    /// </summary>
    static readonly string Url = Environment.GetEnvironmentVariable("WSVC_URL") ?? "http://127.0.0.1:8080/wsvc.asmx";

    public static Answer Call(string method, string body)
    {
        var envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" "
            + "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>"
            + $"<{method} xmlns=\"http://evrerel.com/\">{body}</{method}></soap:Body></soap:Envelope>";
        var request = new HttpRequestMessage(HttpMethod.Post, Url) { Content = new StringContent(envelope, Encoding.UTF8, "text/xml") };
        // The SOAPAction value is quoted and made of the namespace followed by the method name.
        request.Headers.Add("SOAPAction", $"\"http://evrerel.com/{method}\"");
        // Blocks until the whole reply is read. The HTTP status is not checked, so an error reply
        // is parsed like any other.
        var text = Client.Send(request).Content.ReadAsStringAsync().Result;
        // If there is no <method>Result element, as in a SOAP fault, the raw reply becomes the
        // exception message so that a failing test shows it. SingleOrDefault also throws if there
        // are several.
        var result = XDocument.Parse(text).Descendants(Ns + method + "Result").SingleOrDefault()
            ?? throw new Exception(text);
        // The explicit casts throw if Result or Number is missing.
        var answer = new Answer
        {
            Result = (bool)result.Element(Ns + "Result"),
            Number = (long)result.Element(Ns + "Number"),
            Messages = result.Descendants(Ns + "Message").Select(m => m.Value).ToList()
        };
        // The rows sit under DocumentElement, which has no namespace, inside Data. Each child is a
        // row, and each grandchild is a column.
        var table = result.Element(Ns + "Data")?.Descendants("DocumentElement").SingleOrDefault();
        if (table != null)
        {
            // ToDictionary throws if one row repeats a column name.
            answer.Rows = table.Elements().Select(r => r.Elements().ToDictionary(c => c.Name.LocalName, c => c.Value)).ToList();
        }
        foreach (var sum in result.Descendants(Ns + "ResultColumnSum"))
        {
            // If a column name appears twice, the later value replaces the earlier one.
            answer.Sums[(string)sum.Element(Ns + "ColumnName")] = (string)sum.Element(Ns + "Value");
        }
        return answer;
    }

    /// <summary>
    /// Elements from name, value pairs: E("PageSize", 10, "PageIndex", 1).
    /// </summary>
    public static string E(params object[] pairs) =>
        string.Concat(pairs.Chunk(2).Select(p => $"<{p[0]}>{p[1]}</{p[0]}>"));

    /// <summary>
    /// A ClassSearchField: Operation 0 Like, 2 Equal, 5 Greater; ColumnDataType 1 String, 5 Int.
    /// </summary>
    public static string Field(string column, int operation, params string[] values) =>
        "<ClassSearchField>" + E("ColumnName", column, "Operation", operation) + "<ColumnValues>"
        + string.Concat(values.Select(v => $"<anyType xsi:type=\"xsd:string\">{v}</anyType>")) + "</ColumnValues>" + E("ColumnDataType", 1) + "</ClassSearchField>";

    /// <summary>
    /// Holds the text "ASC" or "DESC" as the tests send it. SaveTests has its own Order, which
    /// hides this one there.
    /// </summary>
    public static string Order(string column, string direction) =>
        "<ClassOrderby>" + E("ColumnName", column, "OrderDirection", direction) + "</ClassOrderby>";
}
