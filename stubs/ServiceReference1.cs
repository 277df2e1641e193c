// Stand-in for the back office's Tasks service (a WCF service of another program, reached through
// the service reference ServiceReference1), which can't be had here. It holds the proxy's types and
// a TasksClient with only the members wsvc.cs calls, doing the work in-process: each fiscal-year
// database is one DataSet, read from TasksData/<database>.xml on first use and kept in memory.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;

namespace ServiceReference1
{
    public enum EnColumnDataType { Int, String, DateTime, Bit }
    public enum EnOperator { Equal, NotEqual, Greater, GreaterEqual, Less, LessEqual, Like, NotLike, IsNull, IsNotNull }
    public enum EnOrderDirection { ASC, DESC }
    public enum EnColumnTotalOperation { Sum, Max, Count }
    public enum ColumnFormat { Int }
    public enum EnSumData { WithCalculateRecCount, ResultOnly }
    public enum EnTypeReval { Standard, ListPrice, BackCost, LastPurchasePrice, AveragePurchasePrice, LastBackCost, AverageBackCost }
    public enum clsUTOrdersEnOrderType { Visitor }

    public class ViewDashboardMessage
    {
        public string ExpMessagek__BackingField;
        public string Messagek__BackingField;
    }

    public class clsSearchField
    {
        public string _TableName;
        public string _ColumnName;
        public List<object> ColumnValuek__BackingField;
        public EnColumnDataType EColumnDataTypek__BackingField;
        public EnOperator EOperatork__BackingField;
        public string TextHeaderk__BackingField;
    }

    public class clsOrderby
    {
        public string _TableName;
        public string _ColumnName;
        public EnOrderDirection EOrderDirectionk__BackingField;
    }

    public class clsColumnTotalOperation
    {
        public string _ColumnName;
        public string _AsName;
        public ColumnFormat _Format;
        public EnColumnTotalOperation _ColumnTotalOperation;
        public string _Value;
    }

    public class WCFserviceclsCodeTraking
    {
        public decimal Code;
        public long TrakingNO;
    }

    public class clsOrderOut
    {
        public bool Saved;
        public long Order_No;
        public int Fish_No;
        public bool HasManualPrint;
    }

    public class clsOrders
    {
        public Guid _RecordID;
        public long order_No;
        public int factor_No;
        public Guid customerRecordID;
        public long customerCode;
        public string customerName;
        public long marketerCode;
        public long iDUserr;
        public int? storeCode;
        public string orderDate;
        public string orderTime;
        public double orderDiscount;
        public string description;
        public decimal operationCode;
        public bool printManual;
        public bool isEdit;
        public int miz;
        public byte[] orderImage;
        public string Mobilek__BackingField;
        public string Phonek__BackingField;
        public string Memk__BackingField;
        public string CodePostik__BackingField;
        public string DeliveryTimek__BackingField;
        public string DeliveryMessagek__BackingField;
        public string ZoneNamek__BackingField;
        public string CodeCityk__BackingField;
        public string FullNamek__BackingField;
        public string Locationk__BackingField;
        public clsUTOrdersEnOrderType EOrderTypek__BackingField;
        public clsViewOrderAddress ViewOrderAddressk__BackingField;
        public List<clsOrdersItem> lstOrdersItem;
        public List<clsViewPay> _ListPay;
        public List<clsViewCheque> _ListCheque;
        public List<clsOrdersDoc> _ListOrdersDoc;
        public List<clsViewOrdersPoint> ListViewOrdersPointk__BackingField;
    }

    public class clsOrdersItem
    {
        public Guid recordID;
        public Guid? parent_recordID;
        public int recIndex;
        public int radif;
        public int itemCode;
        public string description;
        public double total;
        public int packet;
        public double unitPrice;
        public EnTypeReval _ETypePrice;
        public double discount;
        public double discountPercent;
        public double tax;
        public double taxPercent;
        public double dues;
        public double duesPercent;
        public double area;
        public double width;
        public double length;
        public double diagonal;
        public double coefficientDiagonal;
        public double piece;
        public double mojoudiKala;
        public int typeApproved;
        public double tedadBackup;
        public long ID_Level1;
        public long ID_Level2;
        public long ID_Level3;
        public string starsharh;
        public List<clsSerial> lstSerial;
    }

    public class clsSerial
    {
        public Guid RecordID;
        public string Serial;
    }

    public class clsViewPay
    {
        public Guid PayID;
        public Guid OrderID;
        public long CustomerCode;
        public long MarketerCode;
        public string DateReg;
        public byte PayType;
        public decimal Price;
        public decimal Mablag;
        public string Description;
        public decimal CodeNaghd;
    }

    public class clsViewCheque
    {
        public Guid ChequeID;
        public Guid OrderID;
        public decimal CustomerCode;
        public long MarketerCode;
        public string DateReg;
        public string ChequeDate;
        public decimal ChequeNumber;
        public string AccountNo;
        public string Bank;
        public byte ChequeType;
        public decimal Price;
        public string Description;
    }

    public class clsOrdersDoc
    {
        public string _date;
        public decimal _docNo;
        public List<clsOrdersDocItem> _ListOrdersDocItem;
    }

    public class clsOrdersDocItem
    {
        public int _radif;
        public Guid _RecordID;
        public decimal _code;
        public decimal _bedeh;
        public decimal _bestan;
        public string _sharh;
    }

    public class clsViewOrderAddress
    {
        public Guid AddressIDk__BackingField;
        public Guid OrderIDk__BackingField;
        public string Addressk__BackingField;
        public int StateIDk__BackingField;
        public int CityIDk__BackingField;
        public string CodeCityk__BackingField;
        public int ZoneIDk__BackingField;
        public string ZoneNamek__BackingField;
        public string FullNamek__BackingField;
        public string Mobilek__BackingField;
        public string Phonek__BackingField;
        public string PostalCodek__BackingField;
        public string Locationk__BackingField;
        public string DeliveryTimek__BackingField;
        public string DeliveryMessagek__BackingField;
    }

    public class clsViewOrdersPoint
    {
    }

    public class clsViewMarketerPoint
    {
        public long _MarketerCode;
        public double _Lat;
        public double _Lan;
        public string _Provider;
        public DateTime _TimePint;
        public double _Accuracy;
        public double _Distance;
    }

    public class clsViewAccountDetail
    {
        public Guid _RecordID;
        public string _onvan;
        public string _codeMeli;
        public string _Email;
        public string webSitek__BackingField;
        public string _Postcode;
        public string _Address;
        public string _CityCode;
        public string _Phone;
        public string _Mobile;
        public long ID_Level1k__BackingField;
        public string BirthDatek__BackingField;
        public string SpouseBirthDatek__BackingField;
        public string MarriageDatek__BackingField;
        public string Bairn1BirthDatek__BackingField;
        public string Bairn2BirthDatek__BackingField;
        public string Bairn3BirthDatek__BackingField;
        public string Bairn4BirthDatek__BackingField;
        public string Bairn5BirthDatek__BackingField;
        public string Bairn6BirthDatek__BackingField;
        public double Latk__BackingField;
        public double Lank__BackingField;
        public string DatePintk__BackingField;
        public string TimePintk__BackingField;
        public string Providerk__BackingField;
        public double Distancek__BackingField;
        public double Accuracyk__BackingField;
        public double Speedk__BackingField;
    }

    public class clsViewSaveVisitVisitor
    {
        public string VisitDatek__BackingField;
        public string VisitTimek__BackingField;
        public long IDLevelAfloatk__BackingField;
        public decimal CodeHesabk__BackingField;
        public Guid Ssharh_RecordIDk__BackingField;
        public string Descriptionk__BackingField;
    }

    /// <summary>
    /// The Tasks service's client: ResetConstractor picks the fiscal-year database that the next calls use.
    /// </summary>
    public class TasksClient
    {
        private static readonly Dictionary<string, DataSet> Databases = new Dictionary<string, DataSet>();
        private static readonly object Sync = new object();
        private DataSet _Database;

        private static string DataFolder
        {
            get { return Path.Combine(System.Web.HttpRuntime.BinDirectory, "TasksData"); }
        }

        /// <summary>
        /// State always reports Opened in this stub, whereas a WCF ClientBase proxy's State follows
        /// its channel: Created until it is opened, Faulted after a channel fault, and Closed after
        /// Close or Abort, so code that checks for a faulted proxy never sees one here.
        /// </summary>
        public CommunicationState State
        {
            get { return CommunicationState.Opened; }
        }

        public void ResetConstractor(string code, string password, string fiscalYear)
        {
            _Database = LoadDatabase(fiscalYear);
        }

        public bool GetDashboardReport(ref MemoryStream output, ref List<ViewDashboardMessage> messages, ref List<clsColumnTotalOperation> totals,
            string fiscalYear, string reportCode, List<clsSearchField> searchFields, List<clsOrderby> orderbys, int pageSize, int pageIndex, EnSumData sumData)
        {
            return Report(ref output, ref messages, totals, reportCode, searchFields, orderbys, pageSize, pageIndex, sumData);
        }

        public bool GetVisitorReport(ref MemoryStream output, ref List<ViewDashboardMessage> messages, ref List<clsColumnTotalOperation> totals,
            string fiscalYear, string reportCode, List<clsSearchField> searchFields, List<clsOrderby> orderbys, int pageSize, int pageIndex, EnSumData sumData)
        {
            return Report(ref output, ref messages, totals, reportCode, searchFields, orderbys, pageSize, pageIndex, sumData);
        }

        public bool GetGPSReport(ref MemoryStream output, ref List<ViewDashboardMessage> messages, ref List<clsColumnTotalOperation> totals,
            string fiscalYear, string reportCode, List<clsSearchField> searchFields, List<clsOrderby> orderbys, int pageSize, int pageIndex, EnSumData sumData)
        {
            return Report(ref output, ref messages, totals, reportCode, searchFields, orderbys, pageSize, pageIndex, sumData);
        }

        public bool GetSaleAssistantReport(ref MemoryStream output, ref List<ViewDashboardMessage> messages, ref List<clsColumnTotalOperation> totals,
            string fiscalYear, string reportCode, List<clsSearchField> searchFields, List<clsOrderby> orderbys, int pageSize, int pageIndex, EnSumData sumData, string IMEI)
        {
            return Report(ref output, ref messages, totals, reportCode, searchFields, orderbys, pageSize, pageIndex, sumData);
        }

        public bool GetRestaurantAssistantReport(ref MemoryStream output, ref List<ViewDashboardMessage> messages, ref List<clsColumnTotalOperation> totals,
            string fiscalYear, string reportCode, List<clsSearchField> searchFields, List<clsOrderby> orderbys, int pageSize, int pageIndex, EnSumData sumData, string IMEI)
        {
            return Report(ref output, ref messages, totals, reportCode, searchFields, orderbys, pageSize, pageIndex, sumData);
        }

        /// <summary>
        /// Invoice lines of a marketer: for a customer code in the list only those past its tracking number.
        /// </summary>
        public void GetFactorItemsForVisitorAssistant(ref MemoryStream output, ref List<ViewDashboardMessage> messages, long marketerCode,
            List<WCFserviceclsCodeTraking> codeTrakings, string fiscalYear, int pageIndex, int pageSize, ref List<clsColumnTotalOperation> totals)
        {
            SyncLines(ref output, ref messages, "FactorItems", "CustomerCode", marketerCode, codeTrakings, pageIndex, pageSize, totals);
        }

        /// <summary>
        /// Voucher lines of a marketer, keyed by CodeHesab, as GetFactorItemsForVisitorAssistant.
        /// </summary>
        public void GetVisitorReportSanad(ref MemoryStream output, ref List<ViewDashboardMessage> messages, long marketerCode,
            List<WCFserviceclsCodeTraking> codeTrakings, string fiscalYear, int pageIndex, int pageSize, ref List<clsColumnTotalOperation> totals)
        {
            SyncLines(ref output, ref messages, "VoucherItems", "CodeHesab", marketerCode, codeTrakings, pageIndex, pageSize, totals);
        }

        public clsOrderOut SaveVisitorFactor(out List<ViewDashboardMessage> messages, clsOrders factor, string fiscalYear)
        {
            return SaveFactor(out messages, factor);
        }

        public clsOrderOut SaveSaleAssistantFactor(out List<ViewDashboardMessage> messages, clsOrders factor, string fiscalYear, string IMEI)
        {
            return SaveFactor(out messages, factor);
        }

        public clsOrderOut SaveRestaurantAssistantFactor(out List<ViewDashboardMessage> messages, clsOrders factor, string fiscalYear, string IMEI)
        {
            return SaveFactor(out messages, factor);
        }

        public bool SaveVisitorPoint(out List<ViewDashboardMessage> messages, List<clsViewMarketerPoint> points, string fiscalYear)
        {
            return SaveRows(out messages, "VisitorPoints", points);
        }

        public bool saveGPSPoint(out List<ViewDashboardMessage> messages, List<clsViewMarketerPoint> points, string fiscalYear)
        {
            return SaveRows(out messages, "GPSPoints", points);
        }

        public bool SaveSaleAccountDetail(out List<ViewDashboardMessage> messages, List<clsViewAccountDetail> accounts, string fiscalYear)
        {
            return SaveRows(out messages, "SaleAccountDetails", accounts);
        }

        public bool SaveVisitorAccountDetail(out List<ViewDashboardMessage> messages, List<clsViewAccountDetail> accounts, string fiscalYear)
        {
            return SaveRows(out messages, "VisitorAccountDetails", accounts);
        }

        public bool SaveVisitorVisitVisitor(out List<ViewDashboardMessage> messages, List<clsViewSaveVisitVisitor> visits, string fiscalYear)
        {
            return SaveRows(out messages, "VisitVisitors", visits);
        }

        /// <summary>
        /// True when one of the serials is already stored for the item code.
        /// </summary>
        public bool CheckDuplicateSaleAssistant(out List<ViewDashboardMessage> messages, int itemCode, List<string> serials, string IMEI)
        {
            messages = new List<ViewDashboardMessage>();
            lock (Sync)
            {
                DataTable table = HasDatabase(messages) ? _Database.Tables["Serials"] : null;
                return table != null && table.Rows.Cast<DataRow>().Any(r =>
                    Compare(r["ItemCode"], itemCode) == 0 && serials.Any(s => Compare(r["Serial"], s) == 0));
            }
        }

        /// <summary>
        /// Rows of the report's table filtered by the search fields whose column the table has (any value
        /// of a field matches), sorted, paged, with the totals taken over all filtered rows.
        /// </summary>
        private bool Report(ref MemoryStream output, ref List<ViewDashboardMessage> messages, List<clsColumnTotalOperation> totals,
            string reportCode, List<clsSearchField> searchFields, List<clsOrderby> orderbys, int pageSize, int pageIndex, EnSumData sumData)
        {
            messages = new List<ViewDashboardMessage>();
            output = new MemoryStream();
            lock (Sync)
            {
                var fields = searchFields ?? new List<clsSearchField>();
                DataTable table = reportCode == "1020" ? ListDatabases(fields) : FindTable(reportCode, messages);
                if (table == null)
                {
                    return false;
                }

                IEnumerable<DataRow> rows = table.Rows.Cast<DataRow>()
                    .Where(r => fields.All(f => !table.Columns.Contains(f._ColumnName) || Matches(r[f._ColumnName], f)));
                var sorted = rows.OrderBy(r => 0);
                foreach (clsOrderby order in (orderbys ?? new List<clsOrderby>()).Where(o => table.Columns.Contains(o._ColumnName)))
                {
                    sorted = order.EOrderDirectionk__BackingField == EnOrderDirection.DESC
                        ? sorted.ThenByDescending(r => r[order._ColumnName], ValueComparer)
                        : sorted.ThenBy(r => r[order._ColumnName], ValueComparer);
                }

                return Answer(output, table, sorted.ToList(), pageSize, pageIndex, sumData == EnSumData.WithCalculateRecCount ? totals : null);
            }
        }

        private void SyncLines(ref MemoryStream output, ref List<ViewDashboardMessage> messages, string tableName, string codeColumn, long marketerCode,
            List<WCFserviceclsCodeTraking> codeTrakings, int pageIndex, int pageSize, List<clsColumnTotalOperation> totals)
        {
            messages = new List<ViewDashboardMessage>();
            output = new MemoryStream();
            lock (Sync)
            {
                DataTable table = FindTable(tableName, messages);
                if (table != null)
                {
                    var rows = table.Rows.Cast<DataRow>().Where(r => Compare(r["ID_Level1"], marketerCode) == 0
                        && (codeTrakings ?? new List<WCFserviceclsCodeTraking>()).All(t => Compare(r[codeColumn], t.Code) != 0 || Compare(r["TrakingNumber"], t.TrakingNO) > 0))
                        .OrderBy(r => r["TrakingNumber"], ValueComparer).ToList();
                    Answer(output, table, rows, pageSize, pageIndex, totals);
                }
            }
        }

        /// <summary>
        /// Computes the totals over all rows, writes the page as DataTable XML with its schema; true when the page has rows.
        /// </summary>
        private static bool Answer(MemoryStream output, DataTable table, List<DataRow> rows, int pageSize, int pageIndex, List<clsColumnTotalOperation> totals)
        {
            foreach (clsColumnTotalOperation total in totals ?? new List<clsColumnTotalOperation>())
            {
                bool hasColumn = table.Columns.Contains(total._ColumnName);
                var values = rows.Select(r => hasColumn ? r[total._ColumnName] : null)
                    .Where(v => total._ColumnName == "*" || !hasColumn || !IsNull(v)).ToList();
                switch (total._ColumnTotalOperation)
                {
                    case EnColumnTotalOperation.Count: total._Value = values.Count.ToString(CultureInfo.InvariantCulture); break;
                    case EnColumnTotalOperation.Sum: total._Value = values.Sum(v => ToDecimal(v)).ToString(CultureInfo.InvariantCulture); break;
                    case EnColumnTotalOperation.Max: total._Value = values.Count == 0 ? null : Text(values.OrderBy(v => v, ValueComparer).Last()); break;
                }
            }

            DataTable page = table.Clone();
            page.TableName = "DataTableResult";
            foreach (DataRow row in pageSize > 0 ? rows.Skip((pageIndex - 1) * pageSize).Take(pageSize) : rows)
            {
                page.ImportRow(row);
            }
            if (page.Rows.Count > 0)
            {
                page.WriteXml(output, XmlWriteMode.WriteSchema);
                output.Position = 0;
            }
            return page.Rows.Count > 0;
        }

        /// <summary>
        /// Report 1020: one row for each fiscal-year database; OnlyCurrentYear true keeps the current one.
        /// </summary>
        private static DataTable ListDatabases(List<clsSearchField> fields)
        {
            bool onlyCurrent = fields.Any(f => f._ColumnName == "OnlyCurrentYear" && f.ColumnValuek__BackingField.Any(v => Compare(v, true) == 0));
            var list = new DataTable("FiscalYear");
            foreach (string file in Directory.GetFiles(DataFolder, "*.xml").OrderBy(f => f))
            {
                DataTable year = LoadDatabase(Path.GetFileNameWithoutExtension(file)).Tables["FiscalYear"];
                list.Merge(year);
            }
            if (onlyCurrent)
            {
                foreach (DataRow row in list.Select().Where(r => Compare(r["IsCurrent"], true) != 0))
                {
                    list.Rows.Remove(row);
                }
            }
            return list;
        }

        /// <summary>
        /// Stores the order, its items and their serials, pays, cheques and voucher lines under the next order and invoice numbers.
        /// </summary>
        private clsOrderOut SaveFactor(out List<ViewDashboardMessage> messages, clsOrders factor)
        {
            messages = new List<ViewDashboardMessage>();
            var items = factor.lstOrdersItem ?? new List<clsOrdersItem>();
            var pays = factor._ListPay ?? new List<clsViewPay>();
            var cheques = factor._ListCheque ?? new List<clsViewCheque>();
            var docs = factor._ListOrdersDoc ?? new List<clsOrdersDoc>();
            var result = new clsOrderOut { Saved = false, HasManualPrint = factor.printManual };
            lock (Sync)
            {
                if (!HasDatabase(messages))
                {
                    return result;
                }
                if (items.Count + pays.Count + cheques.Count + docs.Count == 0)
                {
                    messages.Add(Message("سفارش خالی است و ذخیره نشد"));
                    return result;
                }

                result.Order_No = (long)NextNumber("order_No");
                result.Fish_No = (int)NextNumber("Fish_No");
                factor.order_No = result.Order_No;
                AddRow("Orders", factor, new { Fish_No = result.Fish_No });
                foreach (clsOrdersItem item in items)
                {
                    AddRow("OrderItems", item, new { OrderID = factor._RecordID });
                    foreach (clsSerial serial in item.lstSerial ?? new List<clsSerial>())
                    {
                        AddRow("Serials", serial, new { ItemCode = item.itemCode, OrderID = factor._RecordID });
                    }
                }
                pays.ForEach(p => AddRow("Pays", p));
                cheques.ForEach(c => AddRow("Cheques", c));
                foreach (clsOrdersDoc doc in docs)
                {
                    foreach (clsOrdersDocItem line in doc._ListOrdersDocItem ?? new List<clsOrdersDocItem>())
                    {
                        AddRow("VoucherDocs", line, new { doc._date, doc._docNo });
                    }
                }
                result.Saved = true;
            }
            return result;
        }

        private bool SaveRows<T>(out List<ViewDashboardMessage> messages, string tableName, List<T> rows)
        {
            messages = new List<ViewDashboardMessage>();
            lock (Sync)
            {
                if (!HasDatabase(messages))
                {
                    return false;
                }
                rows.ForEach(r => AddRow(tableName, r));
                return true;
            }
        }

        private decimal NextNumber(string column)
        {
            DataTable orders = _Database.Tables["Orders"];
            return orders == null || !orders.Columns.Contains(column) ? 1 : orders.Rows.Cast<DataRow>().Select(r => ToDecimal(r[column])).DefaultIfEmpty(0).Max() + 1;
        }

        /// <summary>
        /// Adds one row of the scalar fields and properties of the parts, named without "k__BackingField",
        /// making the table and its columns as needed.
        /// </summary>
        private void AddRow(string tableName, params object[] parts)
        {
            DataTable table = _Database.Tables[tableName] ?? _Database.Tables.Add(tableName);
            DataRow row = table.NewRow();
            foreach (object part in parts)
            {
                var members = part.GetType().GetFields().Select(f => new { f.Name, Type = f.FieldType, Value = f.GetValue(part) })
                    .Concat(part.GetType().GetProperties().Select(p => new { p.Name, Type = p.PropertyType, Value = p.GetValue(part, null) }));
                foreach (var member in members.Where(m => m.Type.IsValueType || m.Type == typeof(string)))
                {
                    string name = member.Name.Replace("k__BackingField", "");
                    if (!table.Columns.Contains(name))
                    {
                        table.Columns.Add(name, typeof(string));
                    }
                    row[name] = member.Value == null ? (object)DBNull.Value : Text(member.Value);
                }
            }
            table.Rows.Add(row);
        }

        private DataTable FindTable(string tableName, List<ViewDashboardMessage> messages)
        {
            if (!HasDatabase(messages))
            {
                return null;
            }
            DataTable table = _Database.Tables[tableName];
            if (table == null)
            {
                messages.Add(Message("گزارش " + tableName + " یافت نشد"));
            }
            return table;
        }

        private bool HasDatabase(List<ViewDashboardMessage> messages)
        {
            if (_Database == null)
            {
                messages.Add(Message("سال مالی یافت نشد"));
            }
            return _Database != null;
        }

        private static DataSet LoadDatabase(string fiscalYear)
        {
            lock (Sync)
            {
                DataSet database;
                string file = Path.Combine(DataFolder, fiscalYear + ".xml");
                if (!Databases.TryGetValue(fiscalYear, out database) && fiscalYear.Length > 0 && File.Exists(file))
                {
                    database = new DataSet();
                    database.ReadXml(file);
                    Databases[fiscalYear] = database;
                }
                return database;
            }
        }

        private static bool Matches(object value, clsSearchField field)
        {
            var values = field.ColumnValuek__BackingField ?? new List<object>();
            switch (field.EOperatork__BackingField)
            {
                case EnOperator.IsNull: return IsNull(value);
                case EnOperator.IsNotNull: return !IsNull(value);
            }
            return values.Any(v =>
            {
                int compare = Compare(value, v);
                switch (field.EOperatork__BackingField)
                {
                    case EnOperator.NotEqual: return compare != 0;
                    case EnOperator.Greater: return compare > 0;
                    case EnOperator.GreaterEqual: return compare >= 0;
                    case EnOperator.Less: return compare < 0;
                    case EnOperator.LessEqual: return compare <= 0;
                    case EnOperator.Like: return Text(value).IndexOf(Text(v), StringComparison.OrdinalIgnoreCase) >= 0;
                    case EnOperator.NotLike: return Text(value).IndexOf(Text(v), StringComparison.OrdinalIgnoreCase) < 0;
                    default: return compare == 0;
                }
            });
        }

        private static readonly IComparer<object> ValueComparer = Comparer<object>.Create(Compare);

        /// <summary>
        /// Numbers compare as numbers, true and false as booleans, the rest as text.
        /// </summary>
        private static int Compare(object left, object right)
        {
            string a = Text(left), b = Text(right);
            decimal x, y;
            bool p, q;
            if (decimal.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out x) && decimal.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            {
                return x.CompareTo(y);
            }
            if (bool.TryParse(a, out p) && bool.TryParse(b, out q))
            {
                return p.CompareTo(q);
            }
            return string.CompareOrdinal(a, b);
        }

        private static bool IsNull(object value)
        {
            return value == null || value == DBNull.Value;
        }

        private static string Text(object value)
        {
            return IsNull(value) ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static decimal ToDecimal(object value)
        {
            decimal number;
            decimal.TryParse(Text(value), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            return number;
        }

        private static ViewDashboardMessage Message(string text)
        {
            return new ViewDashboardMessage { ExpMessagek__BackingField = "", Messagek__BackingField = text };
        }
    }
}
