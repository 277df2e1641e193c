using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Web.Services;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// Service class whose [WebMethod] members are the operations clients can invoke. Members without
/// the attribute, including the public ReportMarketerFennotro and ReportAssistantRestaurant, are
/// not exposed as service operations and are reached only through other methods of the class.
/// </summary>
[System.Web.Services.WebServiceBindingAttribute(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Services.WebServiceAttribute(Namespace = "http://evrerel.com/")]
public class wsvc : System.Web.Services.WebService
{
    /// <summary>
    /// Decrypted map of customers, branches, report groups and reports, filled lazily by
    /// CheckDataMapLoaded. GetSyncCustomerBranch and GetSyncReport read it and assume it is already
    /// loaded, so any routing call must go through CheckDataMapLoaded first. It is an instance
    /// field, so each instance of the service holds its own copy.
    /// </summary>
    private localhost.ServerValidate _ServerValidate = null;
    /// <summary>
    /// Path of the encrypted map file that CheckDataMapLoaded decrypts into _ServerValidate.
    /// </summary>
    private string PathDataMap
    {
        get
        {
            // Server.MapPath(".") resolves against the current request's directory, so the
            // property needs a live HttpContext and the file is expected beside the service
            // endpoint.
            return HttpContext.Current.Server.MapPath(".") + @"/ServerValidate.map";
        }
    }

    /// <summary>
    /// Runs a dashboard report through GetDashboardReport and converts the service's ref and out
    /// values into one ViewResult: rows read from the returned XML stream go to Data, service
    /// messages to ListMessage, and computed column totals to DataSum. ArrColumnTotalOperation is
    /// passed by ref, so the totals read afterwards are the list the service returns, not the one
    /// the caller built. Callers pass their FiscalYear argument as salmali, and it goes both to
    /// ResetConstractor and to the report request. Totals are copied exactly as returned, including
    /// null values.
    /// </summary>
    private ViewResult ReportDashboardFennotro(string salmali, string strReportCode, List<ServiceReference1.clsSearchField> ArrSearchField, List<ServiceReference1.clsOrderby> ArrclsOrderby, int PageSize, int PageIndex, List<ServiceReference1.clsColumnTotalOperation> ArrColumnTotalOperation)
    {
        // Placeholder result that only survives on the faulted-client branch; the success and
        // catch paths each replace it with a new ViewResult.
        ViewResult retVal = new ViewResult() { };
        // A fresh WCF client is created for every call, so no channel state carries over from one
        // request to the next.
        ServiceReference1.TasksClient task = new ServiceReference1.TasksClient() { };
        try
        {
            // A client already in the Faulted state cannot carry calls, so the request is skipped
            // and only a fixed error message is added to the result.
            if (task.State != System.ServiceModel.CommunicationState.Faulted)
            {
                // Called on the same client before the report request, with the fiscal year as the
                // third argument; every service call in this class is preceded by a
                // ResetConstractor call in the same way.
                task.ResetConstractor("SEC00001", "", salmali);
                // Starts null and is expected to be set by the service through the ref parameter;
                // the stream carries the report rows serialized as DataTable XML.
                MemoryStream ParameterOut = null;

                List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage = null;

                // The last argument asks the service to compute a record count only for the first
                // page: PageIndex 1 sends WithCalculateRecCount, while PageIndex 2 or later sends
                // ResultOnly, so a client that needs the total must read it from its page 1
                // request.
                var Result = task.GetDashboardReport(ref ParameterOut, ref _ListViewDashboardMessage,
                    ref ArrColumnTotalOperation, salmali, strReportCode, ArrSearchField,

                    ArrclsOrderby, PageSize, PageIndex,
                    PageIndex == 1 ? ServiceReference1.EnSumData.WithCalculateRecCount : ServiceReference1.EnSumData.ResultOnly);

                // Rewinds the stream so ReadXml starts at its first byte; if the service left the
                // stream null, this line throws and the catch below turns it into a failed
                // ViewResult.
                ParameterOut.Seek(0, SeekOrigin.Begin);
                var DataTableResult = new DataTable("DataTableResult");
                ParameterOut.Position = 0L;
                // Rows are read only when the service reports success; otherwise Data is an empty
                // table named DataTableResult with no columns.
                if (Result)
                {
                    DataTableResult.ReadXml(ParameterOut);
                    // Marks every loaded row as Unchanged, so the table holds no pending inserts
                    // when it is returned.
                    DataTableResult.AcceptChanges();
                }

                var ListMessage = new List<ViewMessage>();
                // Copies each service message into the client-facing ViewMessage shape, keeping
                // ExpMessage and Message side by side; the service must have supplied a list, or
                // the foreach throws into the catch.
                foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
                {
                    ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
                }

                var AsAggregateResultList = new List<ResultColumnSum>();
                // The ref list can come back null from the service; DataSum is then an empty list
                // rather than null.
                if (ArrColumnTotalOperation != null)
                {
                    foreach (ServiceReference1.clsColumnTotalOperation Item in ArrColumnTotalOperation)
                    {
                        AsAggregateResultList.Add(new ResultColumnSum { ColumnName = Item._AsName, Value = Item._Value });
                    }
                }
                // Result is true when the service reported success or at least one row was read,
                // and Data holds the table even when it is empty.
                retVal = new ViewResult { Result = Result || DataTableResult.Rows.Count > 0, ListMessage = ListMessage, Data = DataTableResult, DataSum = AsAggregateResultList };
            }
            else
            {
                // Appends to the placeholder's existing message list, leaving Result and Data as
                // the ViewResult constructor set them.
                retVal.ListMessage.Add(new ViewMessage { ExpMessage = "", Message = "خطا در برقراری ارتباط با سرویس نرم افزار امین" });
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the client, the stream or XML parsing all end here: the exception
            // text goes into ExpMessage beside a fixed message, Result is false and Data is null.
            var _ListMessage = new List<ViewMessage>();
            _ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در برقراری ارتباط با سرویس نرم افزار امین" });
            retVal = new ViewResult { Result = false, ListMessage = _ListMessage, Data = null };
        }

        return retVal;
    }

    /// <summary>
    /// Same flow as ReportDashboardFennotro, but the request goes to GetVisitorReport. The one
    /// difference in output is that a total the service left null is reported as the text "0".
    /// Sync, total-record and test operations for the marketer client route through here.
    /// </summary>
    public ViewResult ReportMarketerFennotro(string salmali, string strReportCode, List<ServiceReference1.clsSearchField> ArrSearchField, List<ServiceReference1.clsOrderby> ArrclsOrderby, int PageSize, int PageIndex, List<ServiceReference1.clsColumnTotalOperation> ArrColumnTotalOperation)
    {
        ViewResult retVal = new ViewResult() { };
        ServiceReference1.TasksClient task = new ServiceReference1.TasksClient() { };
        try
        {
            if (task.State != System.ServiceModel.CommunicationState.Faulted)
            {
                // Same ordering rule as the other helpers: the context call comes before the
                // report request on this client.
                task.ResetConstractor("SEC00001", "", salmali);
                MemoryStream ParameterOut = null;

                List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage = null;

                // PageIndex 1 selects WithCalculateRecCount and any later page selects ResultOnly,
                // exactly as in the dashboard helper.
                var Result = task.GetVisitorReport(ref ParameterOut, ref _ListViewDashboardMessage,
                    ref ArrColumnTotalOperation, salmali, strReportCode, ArrSearchField,
                    ArrclsOrderby, PageSize, PageIndex,
                    PageIndex == 1 ? ServiceReference1.EnSumData.WithCalculateRecCount : ServiceReference1.EnSumData.ResultOnly);

                ParameterOut.Seek(0, SeekOrigin.Begin);
                var DataTableResult = new DataTable("DataTableResult");
                ParameterOut.Position = 0L;
                // Rows are loaded only when the visitor report call returns true; on false the
                // client still gets an empty table and the service's messages.
                if (Result)
                {
                    DataTableResult.ReadXml(ParameterOut);
                    DataTableResult.AcceptChanges();
                }

                var ListMessage = new List<ViewMessage>();
                foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
                {
                    ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
                }

                var AsAggregateResultList = new List<ResultColumnSum>();
                if (ArrColumnTotalOperation != null)
                {
                    foreach (ServiceReference1.clsColumnTotalOperation Item in ArrColumnTotalOperation)
                    {
                        // A null total becomes "0", so every DataSum value can be parsed as a
                        // number; for example a Count total named TotalRecord with no value
                        // reaches the client as TotalRecord = "0".
                        AsAggregateResultList.Add(new ResultColumnSum { ColumnName = Item._AsName, Value = Item._Value == null ? "0" : Item._Value });
                    }
                }
                retVal = new ViewResult { Result = Result || DataTableResult.Rows.Count > 0, ListMessage = ListMessage, Data = DataTableResult, DataSum = AsAggregateResultList };
            }
            else
            {
                retVal.ListMessage.Add(new ViewMessage { ExpMessage = "", Message = "خطا در برقراری ارتباط با سرویس نرم افزار امین" });
            }
        }
        catch (Exception ex)
        {
            var _ListMessage = new List<ViewMessage>();
            // The exception text is kept in ExpMessage so the client can show the fixed message
            // and still log the underlying cause.
            _ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در برقراری ارتباط با سرویس نرم افزار امین" });
            retVal = new ViewResult { Result = false, ListMessage = _ListMessage, Data = null };
        }

        return retVal;
    }

    /// <summary>
    /// Runs a sale-assistant report through GetSaleAssistantReport, passing IMEI as the last
    /// argument, and converts the reply to a ViewResult as the dashboard helper does. It disposes
    /// the stream once the rows are read, and null totals become "0". Every sale-assistant sync,
    /// total-record and routed report ends up here.
    /// </summary>
    private ViewResult ReportAssistantSale(string salmali, string strReportCode, List<ServiceReference1.clsSearchField> ArrSearchField, List<ServiceReference1.clsOrderby> ArrclsOrderby, int PageSize, int PageIndex, List<ServiceReference1.clsColumnTotalOperation> ArrColumnTotalOperation, string IMEI)
    {
        ViewResult retVal = new ViewResult() { };
        ServiceReference1.TasksClient task = new ServiceReference1.TasksClient() { };
        try
        {
            if (task.State != System.ServiceModel.CommunicationState.Faulted)
            {
                task.ResetConstractor("SEC00001", "", salmali);
                MemoryStream ParameterOut = null;

                List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage = null;

                // IMEI is forwarded unchanged as the final argument; the paging and record-count
                // choice are the same as in the other helpers.
                var Result = task.GetSaleAssistantReport(ref ParameterOut, ref _ListViewDashboardMessage,
                    ref ArrColumnTotalOperation, salmali, strReportCode, ArrSearchField,
                    ArrclsOrderby, PageSize, PageIndex,
                    PageIndex == 1 ? ServiceReference1.EnSumData.WithCalculateRecCount : ServiceReference1.EnSumData.ResultOnly, IMEI);

                ParameterOut.Seek(0, SeekOrigin.Begin);
                var DataTableResult = new DataTable("DataTableResult");
                ParameterOut.Position = 0L;
                // When the service returns false the table stays empty, but messages and totals
                // are still copied below.
                if (Result)
                {
                    DataTableResult.ReadXml(ParameterOut);
                    DataTableResult.AcceptChanges();
                }

                // The stream is not needed once its rows are in DataTableResult; any exception
                // from Dispose is swallowed so it cannot turn a successful read into a failure.
                try
                {
                    ParameterOut.Dispose();
                }
                catch
                {
                }

                var ListMessage = new List<ViewMessage>();
                foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
                {
                    ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
                }

                var AsAggregateResultList = new List<ResultColumnSum>();
                if (ArrColumnTotalOperation != null)
                {
                    foreach (ServiceReference1.clsColumnTotalOperation Item in ArrColumnTotalOperation)
                    {
                        // As in the marketer helper, a null total is reported as "0" rather than
                        // null.
                        AsAggregateResultList.Add(new ResultColumnSum { ColumnName = Item._AsName, Value = Item._Value == null ? "0" : Item._Value });
                    }
                }
                retVal = new ViewResult { Result = Result || DataTableResult.Rows.Count > 0, ListMessage = ListMessage, Data = DataTableResult, DataSum = AsAggregateResultList };
            }
            else
            {
                retVal.ListMessage.Add(new ViewMessage { ExpMessage = "", Message = "خطا در برقراری ارتباط با سرویس نرم افزار امین" });
            }
        }
        catch (Exception ex)
        {
            var _ListMessage = new List<ViewMessage>();
            _ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در برقراری ارتباط با سرویس نرم افزار امین" });
            retVal = new ViewResult { Result = false, ListMessage = _ListMessage, Data = null };
        }

        return retVal;
    }

    /// <summary>
    /// Runs a restaurant-assistant report through GetRestaurantAssistantReport with IMEI as the
    /// last argument. The conversion matches the dashboard helper, including copying totals
    /// unchanged, so a null total stays null in DataSum.
    /// </summary>
    public ViewResult ReportAssistantRestaurant(string salmali, string strReportCode, List<ServiceReference1.clsSearchField> ArrSearchField, List<ServiceReference1.clsOrderby> ArrclsOrderby, int PageSize, int PageIndex, List<ServiceReference1.clsColumnTotalOperation> ArrColumnTotalOperation, string IMEI)
    {
        ViewResult retVal = new ViewResult() { };
        ServiceReference1.TasksClient task = new ServiceReference1.TasksClient() { };
        try
        {
            if (task.State != System.ServiceModel.CommunicationState.Faulted)
            {
                task.ResetConstractor("SEC00001", "", salmali);
                MemoryStream ParameterOut = null;

                List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage = null;

                // PageIndex 1 asks for a record count along with the rows; any other page index
                // asks for rows only.
                var Result = task.GetRestaurantAssistantReport(ref ParameterOut, ref _ListViewDashboardMessage,
                    ref ArrColumnTotalOperation, salmali, strReportCode, ArrSearchField,
                    ArrclsOrderby, PageSize, PageIndex,
                    PageIndex == 1 ? ServiceReference1.EnSumData.WithCalculateRecCount : ServiceReference1.EnSumData.ResultOnly, IMEI);

                ParameterOut.Seek(0, SeekOrigin.Begin);
                var DataTableResult = new DataTable("DataTableResult");
                ParameterOut.Position = 0L;
                if (Result)
                {
                    DataTableResult.ReadXml(ParameterOut);
                    DataTableResult.AcceptChanges();
                }

                var ListMessage = new List<ViewMessage>();
                foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
                {
                    ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
                }

                var AsAggregateResultList = new List<ResultColumnSum>();
                if (ArrColumnTotalOperation != null)
                {
                    foreach (ServiceReference1.clsColumnTotalOperation Item in ArrColumnTotalOperation)
                    {
                        // Values are copied as returned, without the null-to-"0" substitution used
                        // by the sale and marketer helpers.
                        AsAggregateResultList.Add(new ResultColumnSum { ColumnName = Item._AsName, Value = Item._Value });
                    }
                }
                retVal = new ViewResult { Result = Result || DataTableResult.Rows.Count > 0, ListMessage = ListMessage, Data = DataTableResult, DataSum = AsAggregateResultList };
            }
            else
            {
                retVal.ListMessage.Add(new ViewMessage { ExpMessage = "", Message = "خطا در برقراری ارتباط با سرویس نرم افزار امین" });
            }
        }
        catch (Exception ex)
        {
            var _ListMessage = new List<ViewMessage>();
            _ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در برقراری ارتباط با سرویس نرم افزار امین" });
            retVal = new ViewResult { Result = false, ListMessage = _ListMessage, Data = null };
        }

        return retVal;
    }

    /// <summary>
    /// Runs a GPS report through GetGPSReport, with no IMEI, and converts the reply exactly as
    /// ReportDashboardFennotro does, including copying totals unchanged.
    /// </summary>
    private ViewResult ReportGPS(string salmali, string strReportCode, List<ServiceReference1.clsSearchField> ArrSearchField, List<ServiceReference1.clsOrderby> ArrclsOrderby, int PageSize, int PageIndex, List<ServiceReference1.clsColumnTotalOperation> ArrColumnTotalOperation)
    {
        ViewResult retVal = new ViewResult() { };
        ServiceReference1.TasksClient task = new ServiceReference1.TasksClient() { };
        try
        {
            if (task.State != System.ServiceModel.CommunicationState.Faulted)
            {
                task.ResetConstractor("SEC00001", "", salmali);
                MemoryStream ParameterOut = null;

                List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage = null;

                // Same argument order as the dashboard request; only the service operation
                // differs.
                var Result = task.GetGPSReport(ref ParameterOut, ref _ListViewDashboardMessage,
                    ref ArrColumnTotalOperation, salmali, strReportCode, ArrSearchField,
                    ArrclsOrderby, PageSize, PageIndex,
                    PageIndex == 1 ? ServiceReference1.EnSumData.WithCalculateRecCount : ServiceReference1.EnSumData.ResultOnly);

                ParameterOut.Seek(0, SeekOrigin.Begin);
                var DataTableResult = new DataTable("DataTableResult");
                ParameterOut.Position = 0L;
                if (Result)
                {
                    DataTableResult.ReadXml(ParameterOut);
                    DataTableResult.AcceptChanges();
                }

                var ListMessage = new List<ViewMessage>();
                foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
                {
                    ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
                }

                var AsAggregateResultList = new List<ResultColumnSum>();
                if (ArrColumnTotalOperation != null)
                {
                    foreach (ServiceReference1.clsColumnTotalOperation Item in ArrColumnTotalOperation)
                    {
                        AsAggregateResultList.Add(new ResultColumnSum { ColumnName = Item._AsName, Value = Item._Value });
                    }
                }
                retVal = new ViewResult { Result = Result || DataTableResult.Rows.Count > 0, ListMessage = ListMessage, Data = DataTableResult, DataSum = AsAggregateResultList };
            }
            else
            {
                retVal.ListMessage.Add(new ViewMessage { ExpMessage = "", Message = "خطا در برقراری ارتباط با سرویس نرم افزار امین" });
            }
        }
        catch (Exception ex)
        {
            var _ListMessage = new List<ViewMessage>();
            _ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در برقراری ارتباط با سرویس نرم افزار امین" });
            retVal = new ViewResult { Result = false, ListMessage = _ListMessage, Data = null };
        }

        return retVal;
    }

    /// <summary>
    /// Asks the service whether a serial is already recorded for an item and returns the answer as
    /// a one-row table with a single Duplicate column. Result only says that the call completed;
    /// the client must read the Duplicate cell to learn the answer. The one serial is wrapped in a
    /// list because the service parameter is a list of strings.
    /// </summary>
    [WebMethod]
    public ViewResult CheckDuplicateSaleAssistant(string FiscalYear, int ItemCode, string Serial, string IMEI)
    {
        ViewResult retVal = new ViewResult() { };
        ServiceReference1.TasksClient task = new ServiceReference1.TasksClient() { };
        try
        {
            if (task.State != System.ServiceModel.CommunicationState.Faulted)
            {
                // The fiscal year is set on the client context before the duplicate check,
                // following the same order as every other service call here.
                task.ResetConstractor("SEC00001", "", FiscalYear);

                List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;

                // The messages come back through an out parameter, so unlike the report helpers no
                // initial value is needed.
                bool Duplicate = task.CheckDuplicateSaleAssistant(out _ListViewDashboardMessage,
                    ItemCode, new List<String>() { Serial }, IMEI);

                // Builds a table with one untyped Duplicate column and one row holding the bool; a
                // serial already present comes back as a single row whose Duplicate value is True.
                var DataTableResult = new DataTable("DataTableResult");
                DataTableResult.Columns.Add("Duplicate");
                DataTableResult.Rows.Add(Duplicate);

                var ListMessage = new List<ViewMessage>();
                foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
                {
                    ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
                }

                // Result is true whenever the call returned, whether or not the serial is a
                // duplicate; DataSum is null because no totals are requested.
                retVal = new ViewResult { Result = true, ListMessage = ListMessage, Data = DataTableResult, DataSum = null };
            }
            else
            {
                retVal.ListMessage.Add(new ViewMessage { ExpMessage = "", Message = "خطا در برقراری ارتباط با سرویس نرم افزار امین" });
            }
        }
        catch (Exception ex)
        {
            var _ListMessage = new List<ViewMessage>();
            _ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در برقراری ارتباط با سرویس نرم افزار امین" });
            retVal = new ViewResult { Result = false, ListMessage = _ListMessage, Data = null };
        }

        return retVal;
    }

    /// <summary>
    /// Lists databases through dashboard report code 1020 with a single OnlyCurrentYear filter set
    /// to false, an empty fiscal year, no ordering, and up to 200 rows of page 1.
    /// GetCurrentDatabases makes the same call with the flag set to true.
    /// </summary>
    [WebMethod]
    public ViewResult GetDatabases()
    {
        List<ServiceReference1.clsColumnTotalOperation> ArrColumnTotalOperation = new List<ServiceReference1.clsColumnTotalOperation>() { };
        List<ServiceReference1.clsSearchField> ArrclsSearchField = new List<ServiceReference1.clsSearchField> { 
            new ServiceReference1.clsSearchField(){
                 // A Bit-typed Equal filter carries the boolean flag; the empty table name and
                 // header are passed as they are on every search field built here.
                 _TableName = "",_ColumnName = "OnlyCurrentYear",ColumnValuek__BackingField = new List<object>(){false},EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Bit ,EOperatork__BackingField = ServiceReference1.EnOperator.Equal, TextHeaderk__BackingField = ""
             }
        };
        // An empty string is used as the fiscal year for both ResetConstractor and the report
        // call, and page 1 means the record count is computed.
        return ReportDashboardFennotro("", "1020", ArrclsSearchField, null, 200, 1, ArrColumnTotalOperation);
    }

    /// <summary>
    /// Same request as GetDatabases, except that OnlyCurrentYear is true, so only the current-year
    /// entries are asked for.
    /// </summary>
    [WebMethod]
    public ViewResult GetCurrentDatabases()
    {
        List<ServiceReference1.clsColumnTotalOperation> ArrColumnTotalOperation = new List<ServiceReference1.clsColumnTotalOperation>() { };
        List<ServiceReference1.clsSearchField> ArrclsSearchField = new List<ServiceReference1.clsSearchField> { 
            new ServiceReference1.clsSearchField(){
                 // The only difference from GetDatabases is the true value in this filter.
                 _TableName = "",_ColumnName = "OnlyCurrentYear",ColumnValuek__BackingField = new List<object>(){true},EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Bit ,EOperatork__BackingField = ServiceReference1.EnOperator.Equal, TextHeaderk__BackingField = ""
             }
        };
        return ReportDashboardFennotro("", "1020", ArrclsSearchField, null, 200, 1, ArrColumnTotalOperation);
    }

    /// <summary>
    /// Fixed sample request against the restaurant report helper: a Mode filter and a ListGroupKala
    /// filter with two values, a literal report code and IMEI, and 100 rows of page 1. FiscalYear
    /// is the only input taken from the caller.
    /// </summary>
    [WebMethod]
    public ViewResult GetTestItemRestaurant(string FiscalYear)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        // Both filters use Equal with Int values; how Equal treats the two-value list in the
        // second filter is decided by the service.
        ListSearchFields.Add(new ServiceReference1.clsSearchField()
        {
            _TableName = "",
            _ColumnName = "Mode",
            ColumnValuek__BackingField = new List<object>() { 1 },
            EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
            EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
            TextHeaderk__BackingField = "کد گروه کالا"
        });

        ListSearchFields.Add(new ServiceReference1.clsSearchField()
        {
            _TableName = "",
            _ColumnName = "ListGroupKala",
            ColumnValuek__BackingField = new List<object>() { 10, 11 },
            EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
            EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
            TextHeaderk__BackingField = "کد گروه کالا"
        });

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        // Empty order and total lists are passed, so the service applies its own ordering and
        // returns no column totals.
        return ReportAssistantRestaurant(FiscalYear, "504321", ListSearchFields, ListOrderby, 100, 1, ArrclsColumnTotalOperations, "123456");
    }

    /// <summary>
    /// Generic restaurant-assistant table fetch: client search fields and order-bys are converted
    /// to the service types and sent to ReportAssistantRestaurant with the caller's report code,
    /// paging and IMEI. No column totals are requested. Null arrays simply produce empty lists.
    /// </summary>
    [WebMethod]
    public ViewResult GetDataTablesAssistantRestaurant(string FiscalYear, string ReportCode, int PageSize, int PageIndex, ClassSearchField[] SearchFields, ClassOrderby[] Orderbys, string IMEI)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        // A null SearchFields array is allowed and means no filters.
        if (SearchFields != null)
        {
            foreach (ClassSearchField item in SearchFields)
            {
                // Each client field is converted one to one: ColumnDataType codes go through
                // GetEnColumnDataType and Operation codes through GetEnOperator. ColumnValues must
                // be non-null, since ToList is called on it.
                ListSearchFields.Add(new ServiceReference1.clsSearchField()
                {
                    _TableName = "",
                    _ColumnName = item.ColumnName,
                    ColumnValuek__BackingField = item.ColumnValues.ToList(),
                    EColumnDataTypek__BackingField = GetEnColumnDataType(item.ColumnDataType),
                    EOperatork__BackingField = GetEnOperator(item.Operation),
                    TextHeaderk__BackingField = item.TextHeader
                });
            }
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        if (Orderbys != null)
        {
            foreach (ClassOrderby Item in Orderbys)
            {
                // The direction check is an exact, case-sensitive comparison: "ASC" gives
                // ascending, while "asc", "DESC" or an empty string all give DESC.
                ListOrderby.Add(new ServiceReference1.clsOrderby
                {
                    _TableName = "",
                    _ColumnName = Item.ColumnName,
                    EOrderDirectionk__BackingField = Item.OrderDirection == "ASC" ? ServiceReference1.EnOrderDirection.ASC : ServiceReference1.EnOrderDirection.DESC
                });
            }
        }

        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        // An empty totals list is sent; the helper still copies whatever totals the service
        // returns into DataSum.
        return ReportAssistantRestaurant(FiscalYear, ReportCode, ListSearchFields, ListOrderby, PageSize, PageIndex, ArrclsColumnTotalOperations, IMEI);
    }

    /// <summary>
    /// Sale-assistant counterpart of GetDataTablesAssistantRestaurant: the same conversion of
    /// search fields and order-bys, sent to ReportAssistantSale, which reports null totals as "0".
    /// </summary>
    [WebMethod]
    public ViewResult GetDataTablesAssistantSale(string FiscalYear, string ReportCode, int PageSize, int PageIndex, ClassSearchField[] SearchFields, ClassOrderby[] Orderbys, string IMEI)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        if (SearchFields != null)
        {
            foreach (ClassSearchField item in SearchFields)
            {
                ListSearchFields.Add(new ServiceReference1.clsSearchField()
                {
                    _TableName = "",
                    _ColumnName = item.ColumnName,
                    ColumnValuek__BackingField = item.ColumnValues.ToList(),
                    EColumnDataTypek__BackingField = GetEnColumnDataType(item.ColumnDataType),
                    EOperatork__BackingField = GetEnOperator(item.Operation),
                    TextHeaderk__BackingField = item.TextHeader
                });
            }
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        if (Orderbys != null)
        {
            foreach (ClassOrderby Item in Orderbys)
            {
                ListOrderby.Add(new ServiceReference1.clsOrderby
                {
                    _TableName = "",
                    _ColumnName = Item.ColumnName,
                    EOrderDirectionk__BackingField = Item.OrderDirection == "ASC" ? ServiceReference1.EnOrderDirection.ASC : ServiceReference1.EnOrderDirection.DESC
                });
            }
        }

        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        // The converted lists, paging and IMEI go through unchanged to the sale-assistant helper.
        return ReportAssistantSale(FiscalYear, ReportCode, ListSearchFields, ListOrderby, PageSize, PageIndex, ArrclsColumnTotalOperations, IMEI);
    }

    /// <summary>
    /// Fetches a restaurant order for one user and table number through a fixed report code,
    /// filtering with three Int Equal conditions on UserID, miz and kh_for, then asking for up to
    /// 200 rows of page 1.
    /// </summary>
    [WebMethod]
    public ViewResult GetOrderAssistantRestaurant(string FiscalYear, int UserID, int TableNumber, int OperationCode, string IMEI)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        // The three filters are ANDed or otherwise combined by the service; their headers are
        // display text only and do not affect matching.
        ListSearchFields.Add(new ServiceReference1.clsSearchField()
        {
            _TableName = "",
            _ColumnName = "UserID",
            ColumnValuek__BackingField = new List<object> { UserID },
            EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
            EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
            TextHeaderk__BackingField = "کد کاربر"
        });
        ListSearchFields.Add(new ServiceReference1.clsSearchField()
        {
            _TableName = "",
            _ColumnName = "miz",
            ColumnValuek__BackingField = new List<object> { TableNumber },
            EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
            EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
            TextHeaderk__BackingField = " شماره میز"
        });
        ListSearchFields.Add(new ServiceReference1.clsSearchField()
        {
            _TableName = "",
            _ColumnName = "kh_for",
            ColumnValuek__BackingField = new List<object> { OperationCode },
            EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
            EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
            TextHeaderk__BackingField = "کد عملیات"
        });

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        // Null is passed where an order-by list is expected, so the service decides the row order.
        return ReportAssistantRestaurant(FiscalYear, "504269", ListSearchFields, null, 200, 1, ArrclsColumnTotalOperations, IMEI);
    }


    /// <summary>
    /// Incremental marketer sync. A non-empty DateTraking adds a filter DateTraking &gt; value,
    /// typed as String, and ascending ordering on DateTraking, so each page ends with the highest
    /// DateTraking it contains. Client search fields are appended after that filter. DateTraking
    /// must not be null, since its Length is read; an empty string disables both the filter and the
    /// ordering.
    /// </summary>
    [WebMethod]
    public ViewResult SyncTablesMarketerFennotro(string FiscalYear, string ReportCode, int PageSize, int PageIndex, string DateTraking, ClassSearchField[] SearchFields)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        // The tracking filter is added first, so it precedes any client fields in the list sent to
        // the service.
        if (DateTraking.Length > 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "DateTraking",
                ColumnValuek__BackingField = new List<object>() { DateTraking },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.String,
                EOperatork__BackingField = ServiceReference1.EnOperator.Greater
            });
        }
        // Client fields are converted with the same operator and data-type mapping used by every
        // other conversion loop in the class.
        if (SearchFields != null)
        {
            foreach (ClassSearchField item in SearchFields)
            {
                ListSearchFields.Add(new ServiceReference1.clsSearchField()
                {
                    _TableName = "",
                    _ColumnName = item.ColumnName,
                    ColumnValuek__BackingField = item.ColumnValues.ToList(),
                    EColumnDataTypek__BackingField = GetEnColumnDataType(item.ColumnDataType),
                    EOperatork__BackingField = GetEnOperator(item.Operation),
                    TextHeaderk__BackingField = item.TextHeader
                });
            }
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        // Ordering is tied to the same non-empty test as the filter, so rows stay in tracking
        // order across pages only while a tracking value is supplied.
        if (DateTraking.Length > 0)
        {
            ListOrderby.Add(new ServiceReference1.clsOrderby
            {
                _TableName = "",
                _ColumnName = "DateTraking",
                EOrderDirectionk__BackingField = ServiceReference1.EnOrderDirection.ASC
            });
        }
        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        // No totals are requested; ReportMarketerFennotro still copies any totals the service
        // returns.
        return ReportMarketerFennotro(FiscalYear, ReportCode, ListSearchFields, ListOrderby, PageSize, PageIndex, ArrclsColumnTotalOperations);
    }

    /// <summary>
    /// Fixed-argument entry into SyncTablesNewMarketerFennotro with page size 50, no client fields
    /// and TrakingNumber 0. Because only -1 disables tracking, the filter TrakingNumber &gt; 0 and
    /// the record count stay active.
    /// </summary>
    [WebMethod]
    public ViewResult SyncTablesNewMarketerFennotroTest(string FiscalYear, string ReportCode, int Page)
    {
        return SyncTablesNewMarketerFennotro(FiscalYear, ReportCode, 50, Page, 0, null);
    }

    /// <summary>
    /// Tracking-number variant of the marketer sync. TrakingNumber -1 means no tracking: no filter,
    /// no ordering and no count. Any other value adds TrakingNumber &gt; value, ascending order on
    /// TrakingNumber, and a Count(*) total named TotalRecord. For example, TrakingNumber 500
    /// returns only rows above 500, lowest first, together with a TotalRecord total.
    /// </summary>
    [WebMethod]
    public ViewResult SyncTablesNewMarketerFennotro(string FiscalYear, string ReportCode, int PageSize, int PageIndex, long TrakingNumber, ClassSearchField[] SearchFields)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        // The sentinel is exactly -1; 0 is a real lower bound and still filters to rows above 0.
        if (TrakingNumber != -1)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "TrakingNumber",
                ColumnValuek__BackingField = new List<object>() { TrakingNumber },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Greater
            });
        }
        if (SearchFields != null)
        {
            foreach (ClassSearchField item in SearchFields)
            {
                ListSearchFields.Add(new ServiceReference1.clsSearchField()
                {
                    _TableName = "",
                    _ColumnName = item.ColumnName,
                    ColumnValuek__BackingField = item.ColumnValues.ToList(),
                    EColumnDataTypek__BackingField = GetEnColumnDataType(item.ColumnDataType),
                    EOperatork__BackingField = GetEnOperator(item.Operation),
                    TextHeaderk__BackingField = item.TextHeader
                });
            }
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        // Ascending order keeps paging stable, so the last row of a page carries the highest
        // tracking number seen so far.
        if (TrakingNumber != -1)
        {
            ListOrderby.Add(new ServiceReference1.clsOrderby
            {
                _TableName = "",
                _ColumnName = "TrakingNumber",
                EOrderDirectionk__BackingField = ServiceReference1.EnOrderDirection.ASC
            });
        }
        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        // The count is requested only in tracking mode, and the helper computes it only for
        // PageIndex 1, so the TotalRecord value comes with the first page.
        if (TrakingNumber != -1)
        {
            ArrclsColumnTotalOperations.Add(new ServiceReference1.clsColumnTotalOperation
            {
                _ColumnName = "*",
                _AsName = "TotalRecord",
                _Format = ServiceReference1.ColumnFormat.Int,
                _ColumnTotalOperation = ServiceReference1.EnColumnTotalOperation.Count
            });
        }
        // The totals list is passed by reference through the helper, and null values in the
        // service's reply become "0".
        return ReportMarketerFennotro(FiscalYear, ReportCode, ListSearchFields, ListOrderby, PageSize, PageIndex, ArrclsColumnTotalOperations);
    }

    /// <summary>
    /// Date-tracked sync for the sale assistant. It has the same DateTraking rule as
    /// SyncTablesMarketerFennotro, plus an optional UserID Equal filter that is added only when
    /// UserID is non-zero. Filters are sent in this order: tracking, client fields, then UserID.
    /// The call goes to ReportAssistantSale with the caller's IMEI.
    /// </summary>
    [WebMethod]
    public ViewResult SyncTablesAssistantSaleOffline(string FiscalYear, string ReportCode, int PageSize, int PageIndex,
        string DateTraking, ClassSearchField[] SearchFields, string IMEI, int UserID = 0)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        // DateTraking must be non-null; an empty string disables the tracking filter and its
        // ordering.
        if (DateTraking.Length > 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "DateTraking",
                ColumnValuek__BackingField = new List<object>() { DateTraking },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.String,
                EOperatork__BackingField = ServiceReference1.EnOperator.Greater
            });
        }
        if (SearchFields != null)
        {
            foreach (ClassSearchField item in SearchFields)
            {
                ListSearchFields.Add(new ServiceReference1.clsSearchField()
                {
                    _TableName = "",
                    _ColumnName = item.ColumnName,
                    ColumnValuek__BackingField = item.ColumnValues.ToList(),
                    EColumnDataTypek__BackingField = GetEnColumnDataType(item.ColumnDataType),
                    EOperatork__BackingField = GetEnOperator(item.Operation),
                    TextHeaderk__BackingField = item.TextHeader
                });
            }
        }

        // The default UserID of 0 means no user filter; for example, UserID 12 adds UserID = 12
        // after the client fields.
        if (UserID != 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "UserID",
                ColumnValuek__BackingField = new List<object>() { UserID },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
                TextHeaderk__BackingField = "UserID",
            });
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        if (DateTraking.Length > 0)
        {
            ListOrderby.Add(new ServiceReference1.clsOrderby
            {
                _TableName = "",
                _ColumnName = "DateTraking",
                EOrderDirectionk__BackingField = ServiceReference1.EnOrderDirection.ASC
            });
        }
        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        // Paging and IMEI go through unchanged; page 1 also makes the helper request a record
        // count.
        return ReportAssistantSale(FiscalYear, ReportCode, ListSearchFields, ListOrderby, PageSize, PageIndex, ArrclsColumnTotalOperations, IMEI);
    }

    /// <summary>
    /// Same filters as SyncTablesAssistantSaleOffline: optional DateTraking &gt; value with
    /// ascending order, client fields, and optional UserID. The request goes to the dashboard
    /// helper instead, so null totals are passed through unchanged.
    /// </summary>
    [WebMethod]
    public ViewResult SyncTablesCRMSMS(string FiscalYear, string ReportCode, int PageSize, int PageIndex,
        string DateTraking, ClassSearchField[] SearchFields, string IMEI, int UserID = 0)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        if (DateTraking.Length > 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "DateTraking",
                ColumnValuek__BackingField = new List<object>() { DateTraking },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.String,
                EOperatork__BackingField = ServiceReference1.EnOperator.Greater
            });
        }
        if (SearchFields != null)
        {
            foreach (ClassSearchField item in SearchFields)
            {
                ListSearchFields.Add(new ServiceReference1.clsSearchField()
                {
                    _TableName = "",
                    _ColumnName = item.ColumnName,
                    ColumnValuek__BackingField = item.ColumnValues.ToList(),
                    EColumnDataTypek__BackingField = GetEnColumnDataType(item.ColumnDataType),
                    EOperatork__BackingField = GetEnOperator(item.Operation),
                    TextHeaderk__BackingField = item.TextHeader
                });
            }
        }

        // UserID 0, the default, leaves the user filter out entirely.
        if (UserID != 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "UserID",
                ColumnValuek__BackingField = new List<object>() { UserID },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
                TextHeaderk__BackingField = "UserID",
            });
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        if (DateTraking.Length > 0)
        {
            ListOrderby.Add(new ServiceReference1.clsOrderby
            {
                _TableName = "",
                _ColumnName = "DateTraking",
                EOrderDirectionk__BackingField = ServiceReference1.EnOrderDirection.ASC
            });
        }
        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        // The dashboard helper receives the fiscal year, report code and paging as given.
        return ReportDashboardFennotro(FiscalYear, ReportCode, ListSearchFields, ListOrderby, PageSize, PageIndex, ArrclsColumnTotalOperations);
    }

    /// <summary>
    /// Tracking-number sync for the sale assistant. TrakingNumber -1 disables the TrakingNumber
    /// &gt; value filter and its ascending order. UserID 0 and Year 0 each disable their own Equal
    /// filter. For example, TrakingNumber 100, UserID 0 and Year 3 yields TrakingNumber &gt; 100
    /// AND Year = 3, ordered by TrakingNumber.
    /// </summary>
    [WebMethod]
    public ViewResult SyncTablesNewAssistantSaleOffline(string FiscalYear, string ReportCode, int PageSize, int PageIndex,
        long TrakingNumber, ClassSearchField[] SearchFields, string IMEI,
        int UserID = 0, int Year = 0)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        // Unlike the date-tracked variant, no count total is added here even in tracking mode.
        if (TrakingNumber != -1)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "TrakingNumber",
                ColumnValuek__BackingField = new List<object>() { TrakingNumber },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Greater
            });
        }

        if (SearchFields != null)
        {
            foreach (ClassSearchField item in SearchFields)
            {
                ListSearchFields.Add(new ServiceReference1.clsSearchField()
                {
                    _TableName = "",
                    _ColumnName = item.ColumnName,
                    ColumnValuek__BackingField = item.ColumnValues.ToList(),
                    EColumnDataTypek__BackingField = GetEnColumnDataType(item.ColumnDataType),
                    EOperatork__BackingField = GetEnOperator(item.Operation),
                    TextHeaderk__BackingField = item.TextHeader
                });
            }
        }

        if (UserID != 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "UserID",
                ColumnValuek__BackingField = new List<object>() { UserID },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
                TextHeaderk__BackingField = "UserID",
            });
        }

        // Year is sent as an Int Equal filter only when non-zero; it is appended after UserID.
        if (Year != 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "Year",
                ColumnValuek__BackingField = new List<object>() { Year },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
                TextHeaderk__BackingField = "Year",
            });
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        if (TrakingNumber != -1)
        {
            ListOrderby.Add(new ServiceReference1.clsOrderby
            {
                _TableName = "",
                _ColumnName = "TrakingNumber",
                EOrderDirectionk__BackingField = ServiceReference1.EnOrderDirection.ASC
            });
        }
        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        // IMEI goes to the sale-assistant report call; totals stay empty unless the service fills
        // them.
        return ReportAssistantSale(FiscalYear, ReportCode, ListSearchFields, ListOrderby, PageSize, PageIndex, ArrclsColumnTotalOperations, IMEI);
    }

    /// <summary>
    /// Tracking-number sync sent through the dashboard helper. The -1 sentinel for TrakingNumber
    /// and the 0 sentinel for UserID work as in SyncTablesNewAssistantSaleOffline, but there is no
    /// Year filter.
    /// </summary>
    [WebMethod]
    public ViewResult SyncTablesNewCRMSMS(string FiscalYear, string ReportCode, int PageSize, int PageIndex,
        long TrakingNumber, ClassSearchField[] SearchFields, string IMEI,
        int UserID = 0)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        // Any value other than -1, including 0 and negative numbers, becomes a TrakingNumber >
        // value filter.
        if (TrakingNumber != -1)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "TrakingNumber",
                ColumnValuek__BackingField = new List<object>() { TrakingNumber },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Greater
            });
        }

        if (SearchFields != null)
        {
            foreach (ClassSearchField item in SearchFields)
            {
                ListSearchFields.Add(new ServiceReference1.clsSearchField()
                {
                    _TableName = "",
                    _ColumnName = item.ColumnName,
                    ColumnValuek__BackingField = item.ColumnValues.ToList(),
                    EColumnDataTypek__BackingField = GetEnColumnDataType(item.ColumnDataType),
                    EOperatork__BackingField = GetEnOperator(item.Operation),
                    TextHeaderk__BackingField = item.TextHeader
                });
            }
        }

        if (UserID != 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "UserID",
                ColumnValuek__BackingField = new List<object>() { UserID },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
                TextHeaderk__BackingField = "UserID",
            });
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        if (TrakingNumber != -1)
        {
            ListOrderby.Add(new ServiceReference1.clsOrderby
            {
                _TableName = "",
                _ColumnName = "TrakingNumber",
                EOrderDirectionk__BackingField = ServiceReference1.EnOrderDirection.ASC
            });
        }
        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        // Paging and report code pass straight through to the dashboard helper.
        return ReportDashboardFennotro(FiscalYear, ReportCode, ListSearchFields, ListOrderby, PageSize, PageIndex, ArrclsColumnTotalOperations);
    }

    /// <summary>
    /// Count-only request for the sale-assistant sync. It applies the optional DateTraking &gt;
    /// value and UserID filters, asks for Count(ColumnName) as TotalRecord, and then discards the
    /// rows, so the client reads only DataSum. For example, ColumnName "*", DateTraking "" and
    /// UserID 7 returns TotalRecord for every row with UserID = 7.
    /// </summary>
    [WebMethod]
    public ViewResult SyncTotalRecordAssistantSaleOffline(string FiscalYear, string ReportCode, string ColumnName, string DateTraking, string IMEI, int UserID = 0)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        // DateTraking must be non-null; an empty string counts all rows.
        if (DateTraking.Length > 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "DateTraking",
                ColumnValuek__BackingField = new List<object>() { DateTraking },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.String,
                EOperatork__BackingField = ServiceReference1.EnOperator.Greater,
                TextHeaderk__BackingField = "DateTraking",
            });
        }

        if (UserID != 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "UserID",
                ColumnValuek__BackingField = new List<object>() { UserID },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
                TextHeaderk__BackingField = "UserID",
            });
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        // The total is named TotalRecord and formatted as Int; the counted column comes from the
        // caller, so "*" counts rows while a column name counts values in that column, as far as
        // the service follows SQL COUNT rules.
        ArrclsColumnTotalOperations.Add(new ServiceReference1.clsColumnTotalOperation
        {
            _ColumnName = ColumnName,
            _AsName = "TotalRecord",
            _Format = ServiceReference1.ColumnFormat.Int,
            _ColumnTotalOperation = ServiceReference1.EnColumnTotalOperation.Count
        });
        // PageSize 0 with PageIndex 1 makes the helper request WithCalculateRecCount, which is the
        // mode in which the count is produced.
        ViewResult retVal = ReportAssistantSale(FiscalYear, ReportCode, ListSearchFields, ListOrderby, 0, 1, ArrclsColumnTotalOperations, IMEI);
        // Rows are dropped so only messages and DataSum reach the client; on failure Data was
        // already null and the error message is kept.
        retVal.Data = null;
        return retVal;
    }

    /// <summary>
    /// Dashboard counterpart of SyncTotalRecordAssistantSaleOffline: the same optional DateTraking
    /// and UserID filters and the same TotalRecord count, with Data cleared before returning. Null
    /// totals are passed through unchanged by the dashboard helper.
    /// </summary>
    [WebMethod]
    public ViewResult SyncTotalRecordCRMSMS(string FiscalYear, string ReportCode, string ColumnName, string DateTraking, string IMEI, int UserID = 0)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        if (DateTraking.Length > 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "DateTraking",
                ColumnValuek__BackingField = new List<object>() { DateTraking },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.String,
                EOperatork__BackingField = ServiceReference1.EnOperator.Greater,
                TextHeaderk__BackingField = "DateTraking",
            });
        }

        if (UserID != 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "UserID",
                ColumnValuek__BackingField = new List<object>() { UserID },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
                TextHeaderk__BackingField = "UserID",
            });
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        ArrclsColumnTotalOperations.Add(new ServiceReference1.clsColumnTotalOperation
        {
            _ColumnName = ColumnName,
            _AsName = "TotalRecord",
            _Format = ServiceReference1.ColumnFormat.Int,
            _ColumnTotalOperation = ServiceReference1.EnColumnTotalOperation.Count
        });
        // Page index 1 is what makes the dashboard helper ask for the record count.
        ViewResult retVal = ReportDashboardFennotro(FiscalYear, ReportCode, ListSearchFields, ListOrderby, 0, 1, ArrclsColumnTotalOperations);
        retVal.Data = null;
        return retVal;
    }

    /// <summary>
    /// Tracking-number count for the sale assistant. TrakingNumber -1 counts every row, and any
    /// other value counts only rows above it. UserID 0 leaves out the user filter. Only DataSum is
    /// returned.
    /// </summary>
    [WebMethod]
    public ViewResult SyncTotalRecordNewAssistantSaleOffline(string FiscalYear, string ReportCode, string ColumnName,
        long TrakingNumber, string IMEI, int UserID = 0)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        // The -1 sentinel is checked here, unlike in SyncTotalRecordNewMarketerFennotro, which
        // always filters.
        if (TrakingNumber != -1)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "TrakingNumber",
                ColumnValuek__BackingField = new List<object>() { TrakingNumber },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Greater,
                TextHeaderk__BackingField = "TrakingNumber",
            });
        }

        if (UserID != 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "UserID",
                ColumnValuek__BackingField = new List<object>() { UserID },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
                TextHeaderk__BackingField = "UserID",
            });
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        ArrclsColumnTotalOperations.Add(new ServiceReference1.clsColumnTotalOperation
        {
            _ColumnName = ColumnName,
            _AsName = "TotalRecord",
            _Format = ServiceReference1.ColumnFormat.Int,
            _ColumnTotalOperation = ServiceReference1.EnColumnTotalOperation.Count
        });
        // The page size of 0 is forwarded as is; the count mode comes from PageIndex 1.
        ViewResult retVal = ReportAssistantSale(FiscalYear, ReportCode, ListSearchFields, ListOrderby, 0, 1, ArrclsColumnTotalOperations, IMEI);
        retVal.Data = null;
        return retVal;
    }

    /// <summary>
    /// Dashboard counterpart of SyncTotalRecordNewAssistantSaleOffline, with the same -1 and 0
    /// sentinels and the same TotalRecord count.
    /// </summary>
    [WebMethod]
    public ViewResult SyncTotalRecordNewCRMSMS(string FiscalYear, string ReportCode, string ColumnName,
        long TrakingNumber, string IMEI, int UserID = 0)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        if (TrakingNumber != -1)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "TrakingNumber",
                ColumnValuek__BackingField = new List<object>() { TrakingNumber },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Greater,
                TextHeaderk__BackingField = "TrakingNumber",
            });
        }

        if (UserID != 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "UserID",
                ColumnValuek__BackingField = new List<object>() { UserID },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
                TextHeaderk__BackingField = "UserID",
            });
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        ArrclsColumnTotalOperations.Add(new ServiceReference1.clsColumnTotalOperation
        {
            _ColumnName = ColumnName,
            _AsName = "TotalRecord",
            _Format = ServiceReference1.ColumnFormat.Int,
            _ColumnTotalOperation = ServiceReference1.EnColumnTotalOperation.Count
        });
        // Data is cleared after the call, so the result carries only the totals and messages.
        ViewResult retVal = ReportDashboardFennotro(FiscalYear, ReportCode, ListSearchFields, ListOrderby, 0, 1, ArrclsColumnTotalOperations);
        retVal.Data = null;
        return retVal;
    }

    /// <summary>
    /// Count-only request for the marketer sync with an optional DateTraking &gt; value filter and
    /// no user filter; rows are dropped and TotalRecord is returned in DataSum, with a null count
    /// reported as "0".
    /// </summary>
    [WebMethod]
    public ViewResult SyncTotalRecordMarketerFennotro(string FiscalYear, string ReportCode, string ColumnName, string DateTraking)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        if (DateTraking.Length > 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "DateTraking",
                ColumnValuek__BackingField = new List<object>() { DateTraking },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.String,
                EOperatork__BackingField = ServiceReference1.EnOperator.Greater,
                TextHeaderk__BackingField = "DateTraking",
            });
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        ArrclsColumnTotalOperations.Add(new ServiceReference1.clsColumnTotalOperation
        {
            _ColumnName = ColumnName,
            _AsName = "TotalRecord",
            _Format = ServiceReference1.ColumnFormat.Int,
            _ColumnTotalOperation = ServiceReference1.EnColumnTotalOperation.Count
        });
        // Page 1 with size 0 requests the record count from the visitor report call.
        var retVal = ReportMarketerFennotro(FiscalYear, ReportCode, ListSearchFields, ListOrderby, 0, 1, ArrclsColumnTotalOperations);
        retVal.Data = null;
        return retVal;
    }

    /// <summary>
    /// Fixed-argument entry into SyncTotalRecordNewMarketerFennotro: counts "*" above tracking
    /// number 0, with no client fields.
    /// </summary>
    [WebMethod]
    public ViewResult SyncTotalRecordNewMarketerFennotroTest(string FiscalYear, string ReportCode)
    {
        return SyncTotalRecordNewMarketerFennotro(FiscalYear, ReportCode, "*", 0, null);
    }

    /// <summary>
    /// Marketer count by tracking number. Unlike the other tracking variants it adds the
    /// TrakingNumber &gt; value filter unconditionally, so -1 becomes the filter TrakingNumber &gt;
    /// -1. Client fields are appended after it, and only TotalRecord reaches the client.
    /// </summary>
    [WebMethod]
    public ViewResult SyncTotalRecordNewMarketerFennotro(string FiscalYear, string ReportCode, string ColumnName, long TrakingNumber, ClassSearchField[] SearchFields)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();

        // No sentinel check here: every call filters on TrakingNumber.
        ListSearchFields.Add(new ServiceReference1.clsSearchField()
        {
            _TableName = "",
            _ColumnName = "TrakingNumber",
            ColumnValuek__BackingField = new List<object>() { TrakingNumber },
            EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
            EOperatork__BackingField = ServiceReference1.EnOperator.Greater,
            TextHeaderk__BackingField = "TrakingNumber"
        });

        if (SearchFields != null)
        {
            foreach (ClassSearchField item in SearchFields)
            {
                ListSearchFields.Add(new ServiceReference1.clsSearchField()
                {
                    _TableName = "",
                    _ColumnName = item.ColumnName,
                    ColumnValuek__BackingField = item.ColumnValues.ToList(),
                    EColumnDataTypek__BackingField = GetEnColumnDataType(item.ColumnDataType),
                    EOperatork__BackingField = GetEnOperator(item.Operation),
                    TextHeaderk__BackingField = item.TextHeader
                });
            }
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();

        var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
        ArrclsColumnTotalOperations.Add(new ServiceReference1.clsColumnTotalOperation
        {
            _ColumnName = ColumnName,
            _AsName = "TotalRecord",
            _Format = ServiceReference1.ColumnFormat.Int,
            _ColumnTotalOperation = ServiceReference1.EnColumnTotalOperation.Count
        });
        // This count call uses page size 50; page 1 still selects the record-count mode, and the
        // rows are discarded below.
        ViewResult retVal = ReportMarketerFennotro(FiscalYear, ReportCode, ListSearchFields, ListOrderby, 50, 1, ArrclsColumnTotalOperations);
        retVal.Data = null;
        return retVal;
    }

    /// <summary>
    /// Report routed by customer branch and report ID. When the map loads and the report's
    /// connection type is SQLServer, the query runs directly through GetResultSqlConnection.
    /// Otherwise the dashboard service runs the report's ReportCode with the converted lists. When
    /// CheckDataMapLoaded returns false the method returns null. Any exception raised here becomes
    /// a failed ViewResult with a short fixed message.
    /// </summary>
    [WebMethod]
    public ViewResult GetReportDashboardFennotro(Guid CustomerBranchID, string FiscalYear, string Year, Guid ReportID, int PageSize, int PageIndex,
    ClassSearchField[] SearchFields, ClassOrderby[] Orderbys, ColumnTotalOperation[] ClumnSums)
    {
        // Stays null unless the map loads, so a null return means the map could not be read.
        ViewResult retVal = null;

        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        try
        {
            if (SearchFields != null)
            {
                foreach (ClassSearchField item in SearchFields)
                {
                    ListSearchFields.Add(new ServiceReference1.clsSearchField()
                    {
                        _TableName = "",
                        _ColumnName = item.ColumnName,
                        ColumnValuek__BackingField = item.ColumnValues.ToList(),
                        EColumnDataTypek__BackingField = GetEnColumnDataType(item.ColumnDataType),
                        EOperatork__BackingField = GetEnOperator(item.Operation),
                        TextHeaderk__BackingField = item.TextHeader
                    });
                }
            }

            var ListOrderby = new List<ServiceReference1.clsOrderby>();
            if (Orderbys != null)
            {
                foreach (ClassOrderby Item in Orderbys)
                {
                    ListOrderby.Add(new ServiceReference1.clsOrderby
                    {
                        _TableName = "",
                        _ColumnName = Item.ColumnName,
                        EOrderDirectionk__BackingField = Item.OrderDirection == "ASC" ? ServiceReference1.EnOrderDirection.ASC : ServiceReference1.EnOrderDirection.DESC
                    });
                }
            }

            // Each client total keeps its column and alias; the operation code is mapped by
            // GetEnColumnTotalOperation, and no _Format is set.
            var ArrclsColumnTotalOperation = new List<ServiceReference1.clsColumnTotalOperation>();
            if (ClumnSums != null)
            {
                foreach (ColumnTotalOperation Item in ClumnSums)
                {
                    ArrclsColumnTotalOperation.Add(new ServiceReference1.clsColumnTotalOperation
                    {
                        _ColumnName = Item.ColumnName,
                        _AsName = Item.AsColumnName,
                        _ColumnTotalOperation = GetEnColumnTotalOperation(Item.Operation)
                    });
                }
            }

            // Loads or reloads the decrypted map before any lookup, because GetSyncReport reads
            // _ServerValidate.
            if (CheckDataMapLoaded())
            {
                // Looks the report up within the given branch only; the same ReportID under
                // another branch is not found.
                var _SyncReport = GetSyncReport(CustomerBranchID, ReportID);
                if (_SyncReport.TypeConnect == localhost.EnTypeConnect.SQLServer)
                {
                    // The SQL path is given the raw client arrays because it builds its own
                    // parameterized WHERE and ORDER BY; column totals are applied only on the
                    // service path.
                    retVal = GetResultSqlConnection(_SyncReport, CustomerBranchID, FiscalYear, Year, _SyncReport.ReportCode, PageSize, PageIndex, SearchFields, Orderbys);
                }
                else
                {
                    // The report code comes from the map entry, not from the client, so clients
                    // select reports only by ReportID.
                    retVal = ReportDashboardFennotro(FiscalYear, _SyncReport.ReportCode, ListSearchFields, ListOrderby, PageSize, PageIndex, ArrclsColumnTotalOperation);
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the conversions, the map load or the routing all end here; Data is
            // left unset.
            retVal = new ViewResult { Result = false, ListMessage = new List<ViewMessage> { new ViewMessage { Message = "خطا", ExpMessage = ex.Message } } };
        }

        return retVal;
    }

    /// <summary>
    /// Marketer version of the routed report. It converts the client arrays, loads the map, and
    /// returns null when the map is unavailable, an empty ViewResult when the branch or report is
    /// not found, a direct SQL result for SQLServer reports, and otherwise the
    /// ReportMarketerFennotro result for the report's code.
    /// </summary>
    [WebMethod]
    public ViewResult GetReportMarketerFennotro(Guid CustomerBranchID, string FiscalYear, string Year, Guid ReportID, int PageSize, int PageIndex,
        ClassSearchField[] SearchFields, ClassOrderby[] Orderbys, ColumnTotalOperation[] ClumnSums)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        if (SearchFields != null)
        {
            foreach (ClassSearchField item in SearchFields)
            {
                ListSearchFields.Add(new ServiceReference1.clsSearchField()
                {
                    _TableName = "",
                    _ColumnName = item.ColumnName,
                    ColumnValuek__BackingField = item.ColumnValues.ToList(),
                    EColumnDataTypek__BackingField = GetEnColumnDataType(item.ColumnDataType),
                    EOperatork__BackingField = GetEnOperator(item.Operation),
                    TextHeaderk__BackingField = item.TextHeader
                });
            }
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        if (Orderbys != null)
        {
            foreach (ClassOrderby Item in Orderbys)
            {
                ListOrderby.Add(new ServiceReference1.clsOrderby
                {
                    _TableName = "",
                    _ColumnName = Item.ColumnName,
                    EOrderDirectionk__BackingField = Item.OrderDirection == "ASC" ? ServiceReference1.EnOrderDirection.ASC : ServiceReference1.EnOrderDirection.DESC
                });
            }
        }

        var ArrclsColumnTotalOperation = new List<ServiceReference1.clsColumnTotalOperation>();
        if (ClumnSums != null)
        {
            foreach (ColumnTotalOperation Item in ClumnSums)
            {
                ArrclsColumnTotalOperation.Add(new ServiceReference1.clsColumnTotalOperation
                {
                    _ColumnName = Item.ColumnName,
                    _AsName = Item.AsColumnName,
                    _ColumnTotalOperation = GetEnColumnTotalOperation(Item.Operation)
                });
            }
        }

        // Null until the map check succeeds, so callers can tell an unloaded map (null) from an
        // unknown report (empty result).
        ViewResult retVal = null;
        if (CheckDataMapLoaded())
        {
            var _SyncReport = GetSyncReport(CustomerBranchID, ReportID);
            // No matching branch or report yields a default ViewResult rather than an error
            // message.
            if (_SyncReport == null)
            {
                retVal = new ViewResult();
            }
            else if (_SyncReport.TypeConnect == localhost.EnTypeConnect.SQLServer)
            {
                // Direct database path; search fields and order-bys are turned into SQL parameters
                // and quoted names there.
                retVal = GetResultSqlConnection(_SyncReport, CustomerBranchID, FiscalYear, Year, _SyncReport.ReportCode, PageSize, PageIndex, SearchFields, Orderbys);
            }
            else
            {
                retVal = ReportMarketerFennotro(FiscalYear, _SyncReport.ReportCode, ListSearchFields, ListOrderby, PageSize, PageIndex, ArrclsColumnTotalOperation);
            }
        }
        return retVal;
    }

    /// <summary>
    /// Restaurant-assistant version of the routed report: the same null, empty and SQL routing as
    /// GetReportMarketerFennotro, with the service path going through ReportAssistantRestaurant
    /// with the caller's IMEI.
    /// </summary>
    [WebMethod]
    public ViewResult GetReportAssistantRestaurant(Guid CustomerBranchID, string FiscalYear, string Year, Guid ReportID, int PageSize, int PageIndex,
        ClassSearchField[] SearchFields, ClassOrderby[] Orderbys, ColumnTotalOperation[] ClumnSums, string IMEI)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        if (SearchFields != null)
        {
            foreach (ClassSearchField item in SearchFields)
            {
                ListSearchFields.Add(new ServiceReference1.clsSearchField()
                {
                    _TableName = "",
                    _ColumnName = item.ColumnName,
                    ColumnValuek__BackingField = item.ColumnValues.ToList(),
                    EColumnDataTypek__BackingField = GetEnColumnDataType(item.ColumnDataType),
                    EOperatork__BackingField = GetEnOperator(item.Operation),
                    TextHeaderk__BackingField = item.TextHeader
                });
            }
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        if (Orderbys != null)
        {
            foreach (ClassOrderby Item in Orderbys)
            {
                ListOrderby.Add(new ServiceReference1.clsOrderby
                {
                    _TableName = "",
                    _ColumnName = Item.ColumnName,
                    EOrderDirectionk__BackingField = Item.OrderDirection == "ASC" ? ServiceReference1.EnOrderDirection.ASC : ServiceReference1.EnOrderDirection.DESC
                });
            }
        }

        var ArrclsColumnTotalOperation = new List<ServiceReference1.clsColumnTotalOperation>();
        if (ClumnSums != null)
        {
            foreach (ColumnTotalOperation Item in ClumnSums)
            {
                ArrclsColumnTotalOperation.Add(new ServiceReference1.clsColumnTotalOperation
                {
                    _ColumnName = Item.ColumnName,
                    _AsName = Item.AsColumnName,
                    _ColumnTotalOperation = GetEnColumnTotalOperation(Item.Operation)
                });
            }
        }

        ViewResult retVal = null;
        if (CheckDataMapLoaded())
        {
            var _SyncReport = GetSyncReport(CustomerBranchID, ReportID);
            if (_SyncReport == null)
            {
                retVal = new ViewResult();
            }
            else if (_SyncReport.TypeConnect == localhost.EnTypeConnect.SQLServer)
            {
                retVal = GetResultSqlConnection(_SyncReport, CustomerBranchID, FiscalYear, Year, _SyncReport.ReportCode, PageSize, PageIndex, SearchFields, Orderbys);
            }
            else
            {
                // The IMEI is used only on the service path; the SQL path does not take it.
                retVal = ReportAssistantRestaurant(FiscalYear, _SyncReport.ReportCode, ListSearchFields, ListOrderby, PageSize, PageIndex, ArrclsColumnTotalOperation, IMEI);
            }
        }
        return retVal;
    }

    /// <summary>
    /// Sale-assistant version of the routed report: the same routing rules, with the service path
    /// going through ReportAssistantSale, so null totals come back as "0".
    /// </summary>
    [WebMethod]
    public ViewResult GetReportAssistantSale(Guid CustomerBranchID, string FiscalYear, string Year, Guid ReportID, int PageSize, int PageIndex,
        ClassSearchField[] SearchFields, ClassOrderby[] Orderbys, ColumnTotalOperation[] ClumnSums, string IMEI)
    {
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        if (SearchFields != null)
        {
            foreach (ClassSearchField item in SearchFields)
            {
                ListSearchFields.Add(new ServiceReference1.clsSearchField()
                {
                    _TableName = "",
                    _ColumnName = item.ColumnName,
                    ColumnValuek__BackingField = item.ColumnValues.ToList(),
                    EColumnDataTypek__BackingField = GetEnColumnDataType(item.ColumnDataType),
                    EOperatork__BackingField = GetEnOperator(item.Operation),
                    TextHeaderk__BackingField = item.TextHeader
                });
            }
        }

        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        if (Orderbys != null)
        {
            foreach (ClassOrderby Item in Orderbys)
            {
                ListOrderby.Add(new ServiceReference1.clsOrderby
                {
                    _TableName = "",
                    _ColumnName = Item.ColumnName,
                    EOrderDirectionk__BackingField = Item.OrderDirection == "ASC" ? ServiceReference1.EnOrderDirection.ASC : ServiceReference1.EnOrderDirection.DESC
                });
            }
        }

        var ArrclsColumnTotalOperation = new List<ServiceReference1.clsColumnTotalOperation>();
        if (ClumnSums != null)
        {
            foreach (ColumnTotalOperation Item in ClumnSums)
            {
                ArrclsColumnTotalOperation.Add(new ServiceReference1.clsColumnTotalOperation
                {
                    _ColumnName = Item.ColumnName,
                    _AsName = Item.AsColumnName,
                    _ColumnTotalOperation = GetEnColumnTotalOperation(Item.Operation)
                });
            }
        }

        ViewResult retVal = null;
        if (CheckDataMapLoaded())
        {
            var _SyncReport = GetSyncReport(CustomerBranchID, ReportID);
            if (_SyncReport == null)
            {
                retVal = new ViewResult();
            }
            else if (_SyncReport.TypeConnect == localhost.EnTypeConnect.SQLServer)
            {
                retVal = GetResultSqlConnection(_SyncReport, CustomerBranchID, FiscalYear, Year, _SyncReport.ReportCode, PageSize, PageIndex, SearchFields, Orderbys);
            }
            else
            {
                // The report code from the map entry, the converted lists and the IMEI are passed
                // to the sale-assistant helper.
                retVal = ReportAssistantSale(FiscalYear, _SyncReport.ReportCode, ListSearchFields, ListOrderby, PageSize, PageIndex, ArrclsColumnTotalOperation, IMEI);
            }
        }
        return retVal;
    }

    /// <summary>
    /// Saves an offline sale-assistant order with its items, payments and cheques through
    /// SaveSaleAssistantFactor. The client order is mapped into a clsOrders graph whose collections
    /// are never null, and address and contact text fields are set to empty strings. The result
    /// carries Saved and the assigned Order_No. Parse failures on IDs or codes are caught and
    /// returned as a message.
    /// </summary>
    [WebMethod]
    public ViewResult SendOrderAssistantSaleOffline(string FiscalYearID, string MarketerCode, ClassOrder order,
        ClassOrderItem[] orderItems, ClassPay[] pays, ClassCheque[] cheques, string IMEI)
    {
        // Initial result returned when an exception occurs before the save completes.
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            // The context is set here and again just before the save; the save call follows the
            // second one.
            task.ResetConstractor("SEC00001", "", FiscalYearID);

            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;

            // TryParse leaves customer_code at 0 for a missing or non-numeric code, so "" or "abc"
            // becomes customer 0 instead of an error.
            Int64 customer_code = 0;
            Int64.TryParse(order.CustomerCode, out customer_code);

            // The marketer code is parsed strictly into iDUserr, so a non-numeric code throws into
            // the catch, while marketerCode itself is fixed at 0. StoreCode "" becomes a null
            // store and "12" becomes 12. Address and contact fields are given empty strings so
            // none of them is null.
            ServiceReference1.clsOrders factor = new ServiceReference1.clsOrders()
            {
                customerRecordID = Guid.Empty,
                order_No = 0,
                _RecordID = order.OrderID,
                customerCode = customer_code,
                customerName = "",
                marketerCode = 0,
                iDUserr = Int64.Parse(MarketerCode),
                storeCode = order.StoreCode.Length == 0 ? new Nullable<int>() : Int32.Parse(order.StoreCode),
                orderDate = order.OrderDate,
                orderDiscount = order.OrderDiscount,
                description = order.Description,
                operationCode = order.OperationCode,

                Mobilek__BackingField = "",
                Phonek__BackingField = "",
                Memk__BackingField = "",
                CodePostik__BackingField = "",
                DeliveryTimek__BackingField = "",
                DeliveryMessagek__BackingField = "",
                ZoneNamek__BackingField = "",
                CodeCityk__BackingField = "",
                FullNamek__BackingField = "",
                Locationk__BackingField = "",

                orderTime = ""
            };

            // A missing CustomerRecordID keeps Guid.Empty from the initializer.
            if (order.CustomerRecordID.HasValue)
            {
                factor.customerRecordID = order.CustomerRecordID.Value;
            }

            // The image arrives as an object array of small numbers and is packed into bytes by
            // ObjectToByteArray.
            if (order.OrderImage != null)
            {
                factor.orderImage = ObjectToByteArray(order.OrderImage);
            }

            // All child collections are created empty, so the service receives empty lists rather
            // than nulls when the client sends no payments, cheques or documents.
            factor._ListOrdersDoc = new List<ServiceReference1.clsOrdersDoc>();
            factor._ListCheque = new List<ServiceReference1.clsViewCheque>();
            factor._ListPay = new List<ServiceReference1.clsViewPay>();
            factor.ViewOrderAddressk__BackingField = new ServiceReference1.clsViewOrderAddress();

            if (pays != null)
            {
                foreach (ClassPay p in pays)
                {
                    // A non-numeric or missing AccountCode leaves CodeNaghd at 0 instead of
                    // failing the order.
                    decimal CodeNaghd = 0;
                    decimal.TryParse(p.AccountCode, out CodeNaghd);
                    // Each payment is tied to the parsed customer code, with marketer 0. Its
                    // OrderID must be a valid Guid string, and the price is cast to decimal and
                    // written to both Price and Mablag. A null description becomes "".
                    factor._ListPay.Add(new ServiceReference1.clsViewPay
                    {
                        PayID = p.PayID,
                        OrderID = Guid.Parse(p.OrderID),
                        CustomerCode = customer_code,
                        MarketerCode = 0,
                        DateReg = p.DateReg,
                        PayType = p.PayType,
                        Mablag = (decimal)p.Price,
                        Price = (decimal)p.Price,
                        Description = p.Description == null ? "" : p.Description,
                        CodeNaghd = CodeNaghd
                    });
                }
            }

            if (cheques != null)
            {
                foreach (ClassCheque ck in cheques)
                {
                    // Cheque numbers are parsed as decimals, with an empty string becoming 0;
                    // ChequeType is taken from the client. OrderID must parse as a Guid or the
                    // whole save fails through the catch.
                    factor._ListCheque.Add(new ServiceReference1.clsViewCheque
                    {
                        ChequeID = ck.ChequeID,
                        OrderID = Guid.Parse(ck.OrderID),
                        CustomerCode = customer_code,
                        MarketerCode = 0,
                        DateReg = ck.DateReg,
                        ChequeDate = ck.ChequeDate,
                        ChequeNumber = ck.ChequeNumber.Length == 0 ? 0 : decimal.Parse(ck.ChequeNumber),
                        AccountNo = ck.AccountNo,
                        Bank = ck.Bank,
                        ChequeType = ck.ChequeType,
                        Price = (decimal)ck.Price,
                        Description = ck.Description
                    });
                }
            }

            var ListOrderItem = new List<ServiceReference1.clsOrdersItem>();
            // orderItems must not be null; a null array throws here and the order is reported as
            // an error.
            foreach (ClassOrderItem Item in orderItems)
            {
                // Item IDs must be Guid strings and item codes integers; the price type code is
                // mapped by GetTypePrice. Dimensions and piece counts are copied, while stock,
                // approval and backup fields are zeroed and the serial list is empty.
                ListOrderItem.Add(new ServiceReference1.clsOrdersItem
                {
                    recordID = Guid.Parse(Item.OrderItemID),
                    description = Item.Description,
                    discount = Item.Discount,
                    discountPercent = Item.DiscountPercent,
                    dues = Item.Dues,
                    duesPercent = Item.DuesPercent,
                    itemCode = Int32.Parse(Item.ItemCode),
                    tax = Item.Tax,
                    taxPercent = Item.TaxPercent,
                    total = Item.Total,
                    unitPrice = Item.UnitPrice,
                    _ETypePrice = GetTypePrice(Item.TypePrice),
                    packet = Item.TotalBox,
                    length = Item.Length,
                    width = Item.Width,
                    diagonal = Item.Diagonal,
                    area = Item.Area,
                    piece = Item.Piece,
                    coefficientDiagonal = 0,
                    mojoudiKala = 0,
                    typeApproved = 0,
                    lstSerial = new List<ServiceReference1.clsSerial>(),
                    tedadBackup = 0,
                    ID_Level1 = Item.ID_Level1,
                    ID_Level2 = Item.ID_Level2,
                    ID_Level3 = Item.ID_Level3,
                    starsharh = string.Empty
                });
            }

            factor.lstOrdersItem = ListOrderItem;
            task.ResetConstractor("SEC00001", "", FiscalYearID);
            // The IMEI accompanies the save; messages come back through the out parameter.
            ServiceReference1.clsOrderOut Result = task.SaveSaleAssistantFactor(out _ListViewDashboardMessage, factor, FiscalYearID, IMEI);

            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }

            // Number carries the order number assigned by the service.
            res = new ViewResult { Result = Result.Saved, ListMessage = ListMessage, Number = Result.Order_No };
        }
        catch (Exception ex)
        {
            // The fixed message is paired with the exception text; the earlier default result
            // supplies the list it is added to.
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات سفارش سرویس نرم افزار امین" });
        }

        return res;
    }

    /// <summary>
    /// Saves a single payment as an otherwise empty factor through SaveSaleAssistantFactor, so the
    /// same save operation handles orders and standalone payments. A null pay still sends an empty
    /// factor to the service.
    /// </summary>
    [WebMethod]
    public ViewResult SendPayAssistantSaleOffline(string FiscalYearID, string MarketerCode, ClassPay pay, string IMEI)
    {
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;
            // The factor has no order fields set; only its collections are initialized, so the
            // payment is the only content.
            ServiceReference1.clsOrders factor = new ServiceReference1.clsOrders();
            factor.lstOrdersItem = new List<ServiceReference1.clsOrdersItem>();
            factor._ListCheque = new List<ServiceReference1.clsViewCheque>();
            factor._ListPay = new List<ServiceReference1.clsViewPay>();
            factor._ListOrdersDoc = new List<ServiceReference1.clsOrdersDoc>();
            // The customer code is parsed strictly, so a non-numeric code throws into the catch; a
            // non-numeric AccountCode only yields CodeNaghd 0.
            if (pay != null)
            {
                decimal CodeNaghd = 0;
                decimal.TryParse(pay.AccountCode, out CodeNaghd);
                factor._ListPay.Add(new ServiceReference1.clsViewPay
                {
                    PayID = pay.PayID,
                    CustomerCode = Int64.Parse(pay.CustomerCode),
                    MarketerCode = 0,
                    DateReg = pay.DateReg,
                    PayType = pay.PayType,
                    Price = (decimal)pay.Price,
                    Mablag = (decimal)pay.Price,
                    Description = pay.Description,
                    CodeNaghd = CodeNaghd
                });
            }

            task.ResetConstractor("SEC00001", "", FiscalYearID);
            // The result, order number and messages are read back the same way as for a full
            // order.
            ServiceReference1.clsOrderOut Result = task.SaveSaleAssistantFactor(out _ListViewDashboardMessage, factor, FiscalYearID, IMEI);

            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }
            res = new ViewResult { Result = Result.Saved, ListMessage = ListMessage, Number = Result.Order_No };
        }
        catch (Exception ex)
        {
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات سفارش سرویس نرم افزار امین" });
        }

        return res;
    }

    /// <summary>
    /// Saves a single cheque as an otherwise empty factor through SaveSaleAssistantFactor and,
    /// unlike the payment variant, also returns HasManualPrint and Fish_No from the service's
    /// reply.
    /// </summary>
    [WebMethod]
    public ViewResult SendChequeAssistantSaleOffline(string FiscalYearID, string MarketerCode, ClassCheque cheque, string IMEI)
    {
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;
            ServiceReference1.clsOrders factor = new ServiceReference1.clsOrders();
            factor.lstOrdersItem = new List<ServiceReference1.clsOrdersItem>();
            factor._ListCheque = new List<ServiceReference1.clsViewCheque>();
            factor._ListPay = new List<ServiceReference1.clsViewPay>();
            factor._ListOrdersDoc = new List<ServiceReference1.clsOrdersDoc>();
            if (cheque != null)
            {
                // The customer code must be numeric. An empty cheque number becomes 0, and
                // ChequeType comes from the client.
                factor._ListCheque.Add(new ServiceReference1.clsViewCheque
                {
                    ChequeID = cheque.ChequeID,
                    CustomerCode = Int64.Parse(cheque.CustomerCode),
                    MarketerCode = 0,
                    DateReg = cheque.DateReg,
                    ChequeDate = cheque.ChequeDate,
                    ChequeNumber = cheque.ChequeNumber.Length == 0 ? 0 : decimal.Parse(cheque.ChequeNumber),
                    AccountNo = cheque.AccountNo,
                    Bank = cheque.Bank,
                    ChequeType = cheque.ChequeType,
                    Price = (decimal)cheque.Price,
                    Description = cheque.Description
                });
            }

            task.ResetConstractor("SEC00001", "", FiscalYearID);
            ServiceReference1.clsOrderOut Result = task.SaveSaleAssistantFactor(out _ListViewDashboardMessage, factor, FiscalYearID, IMEI);


            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }
            // HasManualPrint and FishNo are copied from the save reply alongside the order number.
            res = new ViewResult { Result = Result.Saved, HasManualPrint = Result.HasManualPrint, FishNo = Result.Fish_No, ListMessage = ListMessage, Number = Result.Order_No };
        }
        catch (Exception ex)
        {
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات سفارش سرویس نرم افزار امین" });
        }

        return res;
    }

    /// <summary>
    /// Saves accounting vouchers as a single document attached to an otherwise empty factor. Every
    /// voucher adds one line to the same document, and the document's date and number are
    /// overwritten on each pass, so the last voucher's values win: vouchers numbered 5 then 6 give
    /// document 6 with two lines.
    /// </summary>
    [WebMethod]
    public ViewResult SendVoucherAssistantSaleOffline(string FiscalYearID, string MarketerCode, ClassVoucher[] vouchers, string IMEI)
    {
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;
            ServiceReference1.clsOrders factor = new ServiceReference1.clsOrders();
            factor.lstOrdersItem = new List<ServiceReference1.clsOrdersItem>();
            factor._ListCheque = new List<ServiceReference1.clsViewCheque>();
            factor._ListPay = new List<ServiceReference1.clsViewPay>();
            factor._ListOrdersDoc = new List<ServiceReference1.clsOrdersDoc>();
            if (vouchers != null)
            {
                // One document is shared by all vouchers in the array, so the lines of several
                // vouchers end up under a single header.
                ServiceReference1.clsOrdersDoc VoucherDoc = new ServiceReference1.clsOrdersDoc();
                foreach (ClassVoucher Item in vouchers)
                {
                    VoucherDoc._date = Item.Date;
                    VoucherDoc._docNo = Item.VoucherNo;
                    // The line list is created on first use.
                    if (VoucherDoc._ListOrdersDocItem == null)
                    {
                        VoucherDoc._ListOrdersDocItem = new List<ServiceReference1.clsOrdersDocItem>();
                    }
                    // Each line keeps its row index, record ID, description, account code and
                    // debit and credit amounts as sent.
                    VoucherDoc._ListOrdersDocItem.Add(new ServiceReference1.clsOrdersDocItem()
                    {
                        _radif = Item.VoucherIndex,
                        _RecordID = Item.RecordID,
                        _sharh = Item.Description,
                        _code = Item.AccountCode,
                        _bedeh = Item.Debtor,
                        _bestan = Item.Creditor
                    });
                }
                // The document is attached even for an empty array, in which case no lines were
                // added to it.
                factor._ListOrdersDoc.Add(VoucherDoc);
            }

            task.ResetConstractor("SEC00001", "", FiscalYearID);
            ServiceReference1.clsOrderOut Result = task.SaveSaleAssistantFactor(out _ListViewDashboardMessage, factor, FiscalYearID, IMEI);


            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }
            res = new ViewResult { Result = Result.Saved, HasManualPrint = Result.HasManualPrint, FishNo = Result.Fish_No, ListMessage = ListMessage, Number = Result.Order_No };
        }
        catch (Exception ex)
        {
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات سفارش سرویس نرم افزار امین" });
        }

        return res;
    }

    /// <summary>
    /// Test report for the marketer helper: when non-empty, ParentColumn1 gets a DateTime &gt;=
    /// ParentValue1 filter and ParentColumn2 a DateTime &lt;= ParentValue2 filter, forming a range.
    /// Up to 1000 rows of page 1 are requested. Both column names must be non-null.
    /// </summary>
    [WebMethod]
    public ViewResult GetReportTestMarketer(string FiscalYear, string ReportCode, string ParentColumn1, string ParentValue1, string ParentColumn2, string ParentValue2)
    {
        ViewResult retVal = null;
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        var ArrclsColumnTotalOperation = new List<ServiceReference1.clsColumnTotalOperation>();

        // An empty column name leaves that side of the range open.
        if (ParentColumn1.Length > 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = ParentColumn1,
                ColumnValuek__BackingField = new List<object>() { ParentValue1 },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.DateTime,
                EOperatork__BackingField = ServiceReference1.EnOperator.GreaterEqual,
                TextHeaderk__BackingField = ParentColumn1
            });
        }

        if (ParentColumn2.Length > 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = ParentColumn2,
                ColumnValuek__BackingField = new List<object>() { ParentValue2 },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.DateTime,
                EOperatork__BackingField = ServiceReference1.EnOperator.LessEqual,
                TextHeaderk__BackingField = ParentColumn2
            });
        }

        // Empty order and total lists are passed; the visitor report call decides the row order.
        retVal = ReportMarketerFennotro(FiscalYear, ReportCode, ListSearchFields, ListOrderby, 1000, 1, ArrclsColumnTotalOperation);

        return retVal;
    }

    /// <summary>
    /// Test report for the sale-assistant helper: always filters TrakingNumber &gt; 0, adds Int
    /// Equal filters for up to two parent columns, orders by TrakingNumber ascending, and uses a
    /// literal IMEI and up to 1000 rows.
    /// </summary>
    [WebMethod]
    public ViewResult GetReportTestAssistantSale(string FiscalYear, string ReportCode, string ParentColumn1, string ParentValue1, string ParentColumn2, string ParentValue2)
    {
        ViewResult retVal = null;
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        var ArrclsColumnTotalOperation = new List<ServiceReference1.clsColumnTotalOperation>();

        // This filter has no header; it is present on every call from this method.
        ListSearchFields.Add(new ServiceReference1.clsSearchField()
        {
            _TableName = "",
            _ColumnName = "TrakingNumber",
            ColumnValuek__BackingField = new List<object>() { 0 },
            EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
            EOperatork__BackingField = ServiceReference1.EnOperator.Greater,
        });

        if (ParentColumn1.Length > 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = ParentColumn1,
                ColumnValuek__BackingField = new List<object>() { ParentValue1 },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
                TextHeaderk__BackingField = ParentColumn1
            });
        }

        if (ParentColumn2.Length > 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = ParentColumn2,
                ColumnValuek__BackingField = new List<object>() { ParentValue2 },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
                TextHeaderk__BackingField = ParentColumn2
            });
        }

        ListOrderby.Add(new ServiceReference1.clsOrderby
        {
            _TableName = "",
            _ColumnName = "TrakingNumber",
            EOrderDirectionk__BackingField = ServiceReference1.EnOrderDirection.ASC
        });
        // The IMEI is a literal here, not a client value.
        retVal = ReportAssistantSale(FiscalYear, ReportCode, ListSearchFields, ListOrderby, 1000, 1, ArrclsColumnTotalOperation,
            "123456");

        return retVal;
    }

    /// <summary>
    /// Test report for the restaurant-assistant helper: an optional Like search on the name column
    /// plus a fixed Mode = 1 filter, with up to 50 rows of page 1 and a literal IMEI.
    /// </summary>
    [WebMethod]
    public ViewResult GetReportTestAssistantRestaurant(string FiscalYear, string ReportCode, string search)
    {
        ViewResult retVal = null;
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        var ArrclsColumnTotalOperation = new List<ServiceReference1.clsColumnTotalOperation>();

        // search must be non-null; an empty string skips the Like filter and returns every row
        // that passes the Mode filter.
        if (search.Length > 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = "name",
                ColumnValuek__BackingField = new List<object>() { search },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.String,
                EOperatork__BackingField = ServiceReference1.EnOperator.Like,
                TextHeaderk__BackingField = "name"
            });
        }
        ListSearchFields.Add(new ServiceReference1.clsSearchField()
        {
            _TableName = "",
            _ColumnName = "Mode",
            ColumnValuek__BackingField = new List<object> { 1 },
            EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
            EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
            TextHeaderk__BackingField = "Mode"
        });

        retVal = ReportAssistantRestaurant(FiscalYear, ReportCode, ListSearchFields, ListOrderby, 50, 1, ArrclsColumnTotalOperation, "123456");

        return retVal;
    }

    /// <summary>
    /// Test report for the dashboard helper, with Int Equal filters on up to two parent columns and
    /// up to 50 rows of page 1.
    /// </summary>
    [WebMethod]
    public ViewResult GetReportTestDashbaoard(string FiscalYear, string ReportCode, string ParentColumn1, string ParentValue1, string ParentColumn2, string ParentValue2)
    {
        ViewResult retVal = null;
        var ListSearchFields = new List<ServiceReference1.clsSearchField>();
        var ListOrderby = new List<ServiceReference1.clsOrderby>();
        var ArrclsColumnTotalOperation = new List<ServiceReference1.clsColumnTotalOperation>();

        if (ParentColumn1.Length > 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = ParentColumn1,
                ColumnValuek__BackingField = new List<object>() { ParentValue1 },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
                TextHeaderk__BackingField = ParentColumn1
            });
        }

        if (ParentColumn2.Length > 0)
        {
            ListSearchFields.Add(new ServiceReference1.clsSearchField()
            {
                _TableName = "",
                _ColumnName = ParentColumn2,
                ColumnValuek__BackingField = new List<object>() { ParentValue2 },
                EColumnDataTypek__BackingField = ServiceReference1.EnColumnDataType.Int,
                EOperatork__BackingField = ServiceReference1.EnOperator.Equal,
                TextHeaderk__BackingField = ParentColumn2
            });
        }

        // No ordering or totals are requested.
        retVal = ReportDashboardFennotro(FiscalYear, ReportCode, ListSearchFields, ListOrderby, 50, 1, ArrclsColumnTotalOperation);

        return retVal;
    }

    /// <summary>
    /// Packs an object array of small numbers into bytes. Each element goes through Convert.ToSByte
    /// and is then cast to byte, so in the default unchecked context -1 becomes 255 and 127 stays
    /// 127. A value outside the sbyte range or a non-numeric element throws; the catch sits outside
    /// the loop, so conversion stops there and the bytes gathered so far are returned. For example,
    /// {1, -1, 200, 5} returns {1, 255}.
    /// </summary>
    private byte[] ObjectToByteArray(object[] obj)
    {
        // A null input gives a null array, which leaves the image unset in the order.
        if (obj == null)
        {
            return null;
        }

        List<byte> retVal = new List<byte>();
        try
        {
            foreach (object item in obj)
            {
                retVal.Add((byte)Convert.ToSByte(item));
            }
        }
        catch (Exception)
        {
        }
        // Always an array once the input was non-null; it may be shorter than the input after a
        // failed conversion.
        return retVal.ToArray();
    }

    /// <summary>
    /// Saves a marketer (visitor) order through SaveVisitorFactor, without an IMEI. Customer and
    /// marketer codes are parsed strictly, so bad codes fail the whole call. The order type is
    /// Visitor and every address field is set to an empty value. Cheque types are fixed at 1, and
    /// item parent links are optional Guids.
    /// </summary>
    [WebMethod]
    public ViewResult SendOrderMarketerFennotro(string FiscalYearID, string MarketerCode, ClassOrder order, ClassOrderItem[] orderItems, ClassPay[] pays, ClassCheque[] cheques)
    {
        // Starting with Result false means the caught-exception path also reports failure.
        ViewResult res = new ViewResult { Result = false };

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;
            // A missing CustomerRecordID becomes Guid.Empty, and StoreCode "" becomes a null
            // store. A null image stays null through ObjectToByteArray. The address object is
            // filled with empty strings, zeros and Guid.Empty so the service receives no null
            // address fields.
            ServiceReference1.clsOrders factor = new ServiceReference1.clsOrders
            {
                customerRecordID = order.CustomerRecordID ?? Guid.Empty,
                _RecordID = order.OrderID,
                customerCode = Int64.Parse(order.CustomerCode),
                customerName = "",
                marketerCode = Int64.Parse(MarketerCode),
                storeCode = order.StoreCode.Length == 0 ? new Nullable<int>() : Int32.Parse(order.StoreCode),
                orderDate = order.OrderDate,
                orderDiscount = order.OrderDiscount,
                description = order.Description,
                orderImage = ObjectToByteArray(order.OrderImage),
                orderTime = string.Empty,
                EOrderTypek__BackingField = ServiceReference1.clsUTOrdersEnOrderType.Visitor,
                ViewOrderAddressk__BackingField = new ServiceReference1.clsViewOrderAddress
                {
                    AddressIDk__BackingField = Guid.Empty,
                    Addressk__BackingField = string.Empty,
                    CityIDk__BackingField = 0,
                    CodeCityk__BackingField = string.Empty,
                    DeliveryMessagek__BackingField = string.Empty,
                    DeliveryTimek__BackingField = string.Empty,
                    FullNamek__BackingField = string.Empty,
                    Locationk__BackingField = string.Empty,
                    Mobilek__BackingField = string.Empty,
                    OrderIDk__BackingField = Guid.Empty,
                    Phonek__BackingField = string.Empty,
                    PostalCodek__BackingField = string.Empty,
                    StateIDk__BackingField = 0,
                    ZoneIDk__BackingField = 0,
                    ZoneNamek__BackingField = string.Empty,
                }
            };
            // Payment and cheque lists exist even when the client sends none.
            factor._ListCheque = new List<ServiceReference1.clsViewCheque>();
            factor._ListPay = new List<ServiceReference1.clsViewPay>();

            if (pays != null)
            {
                foreach (ClassPay p in pays)
                {
                    decimal CodeNaghd = 0;
                    decimal.TryParse(p.AccountCode, out CodeNaghd);
                    // Each payment repeats the strict parse of the order's customer code and the
                    // marketer code; there is no account-code fallback beyond CodeNaghd 0.
                    factor._ListPay.Add(new ServiceReference1.clsViewPay
                    {
                        PayID = p.PayID,
                        OrderID = Guid.Parse(p.OrderID),
                        CustomerCode = Int64.Parse(order.CustomerCode),
                        MarketerCode = Int64.Parse(MarketerCode),
                        DateReg = p.DateReg,
                        PayType = p.PayType,
                        Price = (decimal)p.Price,
                        Mablag = (decimal)p.Price,
                        Description = p.Description,
                        CodeNaghd = CodeNaghd
                    });
                }
            }
            if (cheques != null)
            {
                foreach (ClassCheque ck in cheques)
                {
                    // Cheques are forced to type 1 whatever the client sent; an empty cheque
                    // number becomes 0.
                    factor._ListCheque.Add(new ServiceReference1.clsViewCheque
                    {
                        ChequeID = ck.ChequeID,
                        OrderID = Guid.Parse(ck.OrderID),
                        CustomerCode = Int64.Parse(order.CustomerCode),
                        MarketerCode = Int64.Parse(MarketerCode),
                        DateReg = ck.DateReg,
                        ChequeDate = ck.ChequeDate,
                        ChequeNumber = ck.ChequeNumber.Length == 0 ? 0 : decimal.Parse(ck.ChequeNumber),
                        AccountNo = ck.AccountNo,
                        Bank = ck.Bank,
                        ChequeType = 1,
                        Price = (decimal)ck.Price,
                        Description = ck.Description
                    });
                }
            }

            var ListOrderItem = new List<ServiceReference1.clsOrdersItem>();
            foreach (ClassOrderItem Item in orderItems)
            {
                // parent_recordID is null when RelatedOrderItemID is null or empty, and is
                // otherwise parsed as a Guid, linking the item to another item in the order.
                // Dimension, stock and backup fields are zeroed.
                ListOrderItem.Add(new ServiceReference1.clsOrdersItem
                {
                    recordID = Guid.Parse(Item.OrderItemID),
                    description = Item.Description,
                    discount = Item.Discount,
                    discountPercent = Item.DiscountPercent,
                    dues = Item.Dues,
                    duesPercent = Item.DuesPercent,
                    itemCode = Int32.Parse(Item.ItemCode),
                    tax = Item.Tax,
                    taxPercent = Item.TaxPercent,
                    total = Item.Total,
                    packet = Item.TotalBox,
                    unitPrice = Item.UnitPrice,
                    _ETypePrice = GetTypePrice(Item.TypePrice),
                    parent_recordID = Item.RelatedOrderItemID == null ? new Nullable<Guid>() : (Item.RelatedOrderItemID.Length == 0 ? new Nullable<Guid>() : Guid.Parse(Item.RelatedOrderItemID)),
                    piece = 0,
                    width = 0,
                    diagonal = 0,
                    area = 0,
                    coefficientDiagonal = 0,
                    length = 0,
                    typeApproved = 0,
                    mojoudiKala = 0,
                    lstSerial = new List<ServiceReference1.clsSerial>(),
                    tedadBackup = 0,
                });
            }

            factor.lstOrdersItem = ListOrderItem;
            // An empty point list is attached so the factor carries no null point collection.
            factor.ListViewOrdersPointk__BackingField = new List<ServiceReference1.clsViewOrdersPoint>();

            task.ResetConstractor("SEC00001", "", FiscalYearID);
            // The visitor save takes no IMEI; the reply supplies Saved and Order_No.
            ServiceReference1.clsOrderOut Result = task.SaveVisitorFactor(out _ListViewDashboardMessage, factor, FiscalYearID);

            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }
            res = new ViewResult { Result = Result.Saved, ListMessage = ListMessage, Number = Result.Order_No };
        }
        catch (Exception ex)
        {
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات سفارش سرویس نرم افزار امین" });
        }

        return res;
    }

    /// <summary>
    /// Saves marketer GPS points through SaveVisitorPoint. Each client point becomes a
    /// clsViewMarketerPoint stamped with the parsed marketer code. A null array sends an empty
    /// list, and a malformed marketer code or timestamp fails the call through the catch.
    /// </summary>
    [WebMethod]
    public ViewResult SendMarketerGPSPoint(string FiscalYearID, string MarketerCode, ClassGPSPoint[] gpsPoints)
    {
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            // The context is set before any conversion, and the save comes later on the same
            // client.
            task.ResetConstractor("SEC00001", "", FiscalYearID);
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;
            List<ServiceReference1.clsViewMarketerPoint> Points = new List<ServiceReference1.clsViewMarketerPoint>();
            if (gpsPoints != null)
            {
                foreach (ClassGPSPoint gp in gpsPoints)
                {
                    // MarketerCode is parsed once per point, and TimePoint is parsed with
                    // DateTime.Parse, which follows the server's current culture.
                    Points.Add(new ServiceReference1.clsViewMarketerPoint()
                    {
                        _MarketerCode = Int64.Parse(MarketerCode),
                        _Lat = gp.Latitude,
                        _Lan = gp.Longitude,
                        _Provider = gp.Provider,
                        _TimePint = DateTime.Parse(gp.TimePoint),
                        _Accuracy = gp.Accuracy,
                        _Distance = gp.Distance
                    });
                }
            }

            // The bool reply becomes Result, and service messages are copied after it.
            bool Result = task.SaveVisitorPoint(out _ListViewDashboardMessage, Points, FiscalYearID);
            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }
            res = new ViewResult { Result = Result, ListMessage = ListMessage };

        }
        catch (Exception ex)
        {
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات نقاط سرویس نرم افزار امین" });
        }

        return res;
    }


    /// <summary>
    /// Saves customer accounts for the sale assistant through SaveSaleAccountDetail. Only record
    /// ID, name, address, phone and mobile come from the client; every other field is sent as an
    /// empty string or zero, and ID_Level1 is 0. A null array sends an empty list.
    /// </summary>
    [WebMethod]
    public ViewResult SendCustomerAssistantSaleOffline(string FiscalYearID, ClassAccountDetail[] accountDetails)
    {
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            task.ResetConstractor("SEC00001", "", FiscalYearID);
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;
            List<ServiceReference1.clsViewAccountDetail> accounts = new List<ServiceReference1.clsViewAccountDetail>();
            if (accountDetails != null)
            {
                foreach (ClassAccountDetail account in accountDetails)
                {
                    // Empty strings and zeros fill the birth dates, location and contact fields so
                    // none reaches the service as null.
                    accounts.Add(new ServiceReference1.clsViewAccountDetail()
                    {
                        _RecordID = account.RecordID,
                        _onvan = account.CustomerName,
                        _codeMeli = string.Empty,
                        _Email = string.Empty,
                        webSitek__BackingField = string.Empty,
                        _Postcode = string.Empty,
                        _Address = account.Address,
                        _CityCode = string.Empty,
                        _Phone = account.Phone,
                        _Mobile = account.Mobile,
                        ID_Level1k__BackingField = 0,
                        Bairn1BirthDatek__BackingField = string.Empty,
                        Bairn2BirthDatek__BackingField = string.Empty,
                        Bairn3BirthDatek__BackingField = string.Empty,
                        Bairn4BirthDatek__BackingField = string.Empty,
                        Bairn5BirthDatek__BackingField = string.Empty,
                        Bairn6BirthDatek__BackingField = string.Empty,
                        BirthDatek__BackingField = string.Empty,
                        SpouseBirthDatek__BackingField = string.Empty,
                        MarriageDatek__BackingField = string.Empty,
                        Latk__BackingField = 0,
                        Lank__BackingField = 0,
                        DatePintk__BackingField = string.Empty,
                        TimePintk__BackingField = string.Empty,
                        Providerk__BackingField = string.Empty,
                        Distancek__BackingField = 0,
                        Accuracyk__BackingField = 0,
                        Speedk__BackingField = 0
                    });
                }
            }

            // Success is whatever the service returns; messages are copied even when it returns
            // false.
            bool Result = task.SaveSaleAccountDetail(out _ListViewDashboardMessage, accounts, FiscalYearID);
            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }
            res = new ViewResult { Result = Result, ListMessage = ListMessage };

        }
        catch (Exception ex)
        {
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات مشترک سرویس نرم افزار امین" });
        }

        return res;
    }

    /// <summary>
    /// Saves marketer customer accounts through SaveVisitorAccountDetail. The mapping matches
    /// SendCustomerAssistantSaleOffline, except that ID_Level1 holds the parsed marketer code. A
    /// non-numeric code throws when the first account is mapped, so an empty array never checks it.
    /// </summary>
    [WebMethod]
    public ViewResult SendMarketerAccountDetail(string FiscalYearID, string MarketerCode, ClassAccountDetail[] accountDetails)
    {
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            task.ResetConstractor("SEC00001", "", FiscalYearID);
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;
            List<ServiceReference1.clsViewAccountDetail> accounts = new List<ServiceReference1.clsViewAccountDetail>();
            if (accountDetails != null)
            {
                foreach (ClassAccountDetail account in accountDetails)
                {
                    // The marketer code is parsed once per account and stored as ID_Level1; all
                    // other non-client fields are empty or zero.
                    accounts.Add(new ServiceReference1.clsViewAccountDetail()
                    {
                        _RecordID = account.RecordID,
                        _onvan = account.CustomerName,
                        _codeMeli = string.Empty,
                        _Email = string.Empty,
                        webSitek__BackingField = string.Empty,
                        _Postcode = string.Empty,
                        _Address = account.Address,
                        _CityCode = string.Empty,
                        _Phone = account.Phone,
                        _Mobile = account.Mobile,
                        ID_Level1k__BackingField = Int64.Parse(MarketerCode),
                        Bairn1BirthDatek__BackingField = string.Empty,
                        Bairn2BirthDatek__BackingField = string.Empty,
                        Bairn3BirthDatek__BackingField = string.Empty,
                        Bairn4BirthDatek__BackingField = string.Empty,
                        Bairn5BirthDatek__BackingField = string.Empty,
                        Bairn6BirthDatek__BackingField = string.Empty,
                        BirthDatek__BackingField = string.Empty,
                        SpouseBirthDatek__BackingField = string.Empty,
                        MarriageDatek__BackingField = string.Empty,
                        Latk__BackingField = 0,
                        Lank__BackingField = 0,
                        DatePintk__BackingField = string.Empty,
                        TimePintk__BackingField = string.Empty,
                        Providerk__BackingField = string.Empty,
                        Distancek__BackingField = 0,
                        Accuracyk__BackingField = 0,
                        Speedk__BackingField = 0
                    });
                }
            }

            // The result and messages are taken from the visitor account save.
            bool Result = task.SaveVisitorAccountDetail(out _ListViewDashboardMessage, accounts, FiscalYearID);
            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }
            res = new ViewResult { Result = Result, ListMessage = ListMessage };

        }
        catch (Exception ex)
        {
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات مشترک سرویس نرم افزار امین" });
        }

        return res;
    }

    /// <summary>
    /// Saves marketer visits through SaveVisitorVisitVisitor. Each visit keeps its date, time,
    /// customer code, description record ID and description, and carries the parsed marketer code;
    /// a null array sends an empty list.
    /// </summary>
    [WebMethod]
    public ViewResult SendSaleVisitVisitor(string FiscalYearID, string MarketerCode, ClassVisitMarketer[] VisitMarketers)
    {
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            task.ResetConstractor("SEC00001", "", FiscalYearID);
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;
            List<ServiceReference1.clsViewSaveVisitVisitor> visits = new List<ServiceReference1.clsViewSaveVisitVisitor>();
            if (VisitMarketers != null)
            {
                foreach (ClassVisitMarketer visit in VisitMarketers)
                {
                    // The marketer code is parsed per visit, so a bad code fails only when at
                    // least one visit is present.
                    visits.Add(new ServiceReference1.clsViewSaveVisitVisitor()
                    {
                        VisitDatek__BackingField = visit.VisitDate,
                        VisitTimek__BackingField = visit.VisitTime,
                        IDLevelAfloatk__BackingField = Int64.Parse(MarketerCode),
                        CodeHesabk__BackingField = visit.CustomerCode,
                        Ssharh_RecordIDk__BackingField = visit.VisitDescriptionRecordID,
                        Descriptionk__BackingField = visit.Description
                    });
                }
            }

            // The bool reply becomes Result directly.
            bool Result = task.SaveVisitorVisitVisitor(out _ListViewDashboardMessage, visits, FiscalYearID);
            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }
            res = new ViewResult { Result = Result, ListMessage = ListMessage };

        }
        catch (Exception ex)
        {
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات مشترک سرویس نرم افزار امین" });
        }

        return res;
    }

    /// <summary>
    /// Same point conversion as SendMarketerGPSPoint, but the points are saved through
    /// saveGPSPoint.
    /// </summary>
    [WebMethod]
    public ViewResult SendGPSPoint(string FiscalYearID, string MarketerCode, ClassGPSPoint[] gpsPoints)
    {
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            task.ResetConstractor("SEC00001", "", FiscalYearID);
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;
            List<ServiceReference1.clsViewMarketerPoint> Points = new List<ServiceReference1.clsViewMarketerPoint>();
            if (gpsPoints != null)
            {
                foreach (ClassGPSPoint gp in gpsPoints)
                {
                    Points.Add(new ServiceReference1.clsViewMarketerPoint()
                    {
                        _MarketerCode = Int64.Parse(MarketerCode),
                        _Lat = gp.Latitude,
                        _Lan = gp.Longitude,
                        _Provider = gp.Provider,
                        _TimePint = DateTime.Parse(gp.TimePoint),
                        _Accuracy = gp.Accuracy,
                        _Distance = gp.Distance
                    });
                }
            }

            // The reply and messages are handled exactly as in the marketer point save.
            bool Result = task.saveGPSPoint(out _ListViewDashboardMessage, Points, FiscalYearID);
            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }
            res = new ViewResult { Result = Result, ListMessage = ListMessage };

        }
        catch (Exception ex)
        {
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات سفارش سرویس نرم افزار امین" });
        }

        return res;
    }

    /// <summary>
    /// Builds a fixed one-item restaurant order for the given table and IMEI and sends it through
    /// SendOrderAssistantRestaurant with literal fiscal-year, user, operation and factor-number
    /// values, so the save path can be exercised without a client.
    /// </summary>
    [WebMethod]
    public ViewResult TestOrderRestaurant(int TableNumber, string IMEI)
    {
        ClassOrder factor = new ClassOrder()
        {
            CustomerCode = "0",
            CustomerName = "",
            OrderDate = "1395/11/20",
            OperationCode = 10,
            OrderDiscount = 0,
            OrderID = Guid.NewGuid(),
            PrintManual = false,
            StoreCode = "0",
            Description = "",
        };

        List<ClassOrderItem> ListItem = new List<ClassOrderItem>
        {
            new ClassOrderItem
            {
                // The single item has quantity 1, one box and a unit price of 12000, with no
                // discounts, dues or tax.
                RecIndex = 0,
                Radif = 1,
                Description = "",
                Discount = 0,
                DiscountPercent = 0,
                Dues = 0,
                DuesPercent = 0,
                ItemCode = "1011",
                Tax = 0,
                TaxPercent = 0,
                Total = 1,
                TotalBox = 1,
                UnitPrice = 12000,
            }
        };

        // IsEdit false and factor number 0 are sent as literals with the fixed order and item.
        return SendOrderAssistantRestaurant("951597510058", 1, TableNumber,
            false, 10, 0, factor, ListItem.ToArray(), IMEI);
    }

    /// <summary>
    /// Saves a restaurant-assistant order through SaveRestaurantAssistantFactor. The user, table
    /// number (miz), edit flag, operation code and factor number are set on the factor. Items keep
    /// their index, row number, amounts and price, while dimensions and stock are zeroed. The reply
    /// gives Saved and Order_No.
    /// </summary>
    [WebMethod]
    public ViewResult SendOrderAssistantRestaurant(string FiscalYearID, long UserID, int TableNumber, bool IsEdit, int OperationCode, int FactorNO,
        ClassOrder order, ClassOrderItem[] orderItems, string IMEI)
    {
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;

            // TryParse makes a missing or non-numeric customer code 0 instead of an error.
            int customer_code = 0;
            int.TryParse(order.CustomerCode, out customer_code);

            // StoreCode "" gives a null store, while a non-numeric store code throws into the
            // catch; the customer name comes from the client.
            ServiceReference1.clsOrders factor = new ServiceReference1.clsOrders
            {
                _RecordID = order.OrderID,
                customerCode = customer_code,
                customerName = order.CustomerName,
                printManual = order.PrintManual,
                factor_No = FactorNO,
                storeCode = order.StoreCode.Length == 0 ? new Nullable<int>() : int.Parse(order.StoreCode),
                orderDate = order.OrderDate,
                orderDiscount = order.OrderDiscount,
                description = order.Description,
            };

            factor._ListCheque = new List<ServiceReference1.clsViewCheque>();
            factor._ListPay = new List<ServiceReference1.clsViewPay>();

            factor.iDUserr = UserID;
            // The table number and edit flag are set after construction, and the save call below
            // reads them from the factor.
            factor.miz = TableNumber;
            factor.isEdit = IsEdit;
            factor.operationCode = OperationCode;
            factor.ZoneNamek__BackingField = string.Empty;

            var ListOrderItem = new List<ServiceReference1.clsOrdersItem>();
            foreach (ClassOrderItem Item in orderItems)
            {
                // ItemCode must be an integer string; dimension, stock and backup fields are
                // zeroed and the serial list is empty.
                ListOrderItem.Add(new ServiceReference1.clsOrdersItem
                {
                    recIndex = Item.RecIndex,
                    radif = Item.Radif,
                    description = Item.Description,
                    discount = Item.Discount,
                    discountPercent = Item.DiscountPercent,
                    dues = Item.Dues,
                    duesPercent = Item.DuesPercent,
                    itemCode = int.Parse(Item.ItemCode),
                    tax = Item.Tax,
                    taxPercent = Item.TaxPercent,
                    total = Item.Total,
                    packet = Item.TotalBox,
                    unitPrice = Item.UnitPrice,
                    area = 0,
                    coefficientDiagonal = 0,
                    diagonal = 0,
                    length = 0,
                    width = 0,
                    piece = 0,
                    mojoudiKala = 0,
                    lstSerial = new List<ServiceReference1.clsSerial>(),
                    tedadBackup = 0
                });
            }
            factor.lstOrdersItem = ListOrderItem;
            task.ResetConstractor("SEC00001", "", FiscalYearID);
            // The IMEI is passed with the restaurant save; messages come back through the out
            // parameter.
            ServiceReference1.clsOrderOut Result = task.SaveRestaurantAssistantFactor(out _ListViewDashboardMessage, factor, FiscalYearID, IMEI);

            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }

            res = new ViewResult { Result = Result.Saved, ListMessage = ListMessage, Number = Result.Order_No };
        }
        catch (Exception ex)
        {
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات سفارش سرویس نرم افزار امین" });
        }

        return res;
    }

    /// <summary>
    /// Saves an online sale-assistant order through SaveSaleAssistantFactor. Each item's serials
    /// become clsSerial entries with new Guids, the price type is fixed to Standard, and dimensions
    /// are copied from the client. Any failure sets Result false explicitly before the message is
    /// added.
    /// </summary>
    [WebMethod]
    public ViewResult SendOrderAssistantSale(string FiscalYearID, long UserID, bool IsEdit, int OperationCode, int FactorNO,
        ClassOrder order, ClassOrderItem[] orderItems, string IMEI)
    {
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;

            int customer_code = 0;
            // A non-numeric customer code becomes 0 instead of failing the save.
            int.TryParse(order.CustomerCode, out customer_code);
            ServiceReference1.clsOrders factor = new ServiceReference1.clsOrders
            {
                _RecordID = order.OrderID,
                customerCode = customer_code,
                customerName = "",
                printManual = order.PrintManual,
                factor_No = FactorNO,
                storeCode = order.StoreCode.Length == 0 ? new Nullable<int>() : int.Parse(order.StoreCode),
                orderDate = order.OrderDate,
                orderDiscount = order.OrderDiscount,
                description = order.Description,
            };
            factor._ListCheque = new List<ServiceReference1.clsViewCheque>();
            factor._ListPay = new List<ServiceReference1.clsViewPay>();

            factor.iDUserr = UserID;
            factor.isEdit = IsEdit;
            factor.operationCode = OperationCode;
            var ListOrderItem = new List<ServiceReference1.clsOrdersItem>();
            foreach (ClassOrderItem Item in orderItems)
            {
                // Serials must be non-null for every item; each value is converted with ToString
                // and given a fresh RecordID, so re-sending an order produces new serial IDs.
                List<ServiceReference1.clsSerial> ListSerials = new List<ServiceReference1.clsSerial>();
                foreach (var sr in Item.Serials.ToList())
                {
                    ListSerials.Add(new ServiceReference1.clsSerial { RecordID = Guid.NewGuid(), Serial = sr.ToString() });
                }

                // The item's own OrderItemID must parse as a Guid; the price type is always
                // Standard regardless of the client's TypePrice.
                ListOrderItem.Add(new ServiceReference1.clsOrdersItem
                {
                    recordID = Guid.Parse(Item.OrderItemID),
                    recIndex = Item.RecIndex,
                    radif = Item.Radif,
                    description = Item.Description,
                    discount = Item.Discount,
                    discountPercent = Item.DiscountPercent,
                    dues = Item.Dues,
                    duesPercent = Item.DuesPercent,
                    itemCode = int.Parse(Item.ItemCode),
                    tax = Item.Tax,
                    taxPercent = Item.TaxPercent,
                    total = Item.Total,
                    packet = Item.TotalBox,
                    unitPrice = Item.UnitPrice,
                    area = Item.Area,
                    coefficientDiagonal = Item.CoefficientDiagonal,
                    diagonal = Item.Diagonal,
                    length = Item.Length,
                    width = Item.Width,
                    _ETypePrice = ServiceReference1.EnTypeReval.Standard,
                    mojoudiKala = 0,
                    lstSerial = ListSerials,
                    piece = Item.Piece,
                    tedadBackup = 0,
                });
            }
            factor.lstOrdersItem = ListOrderItem;
            task.ResetConstractor("SEC00001", "", FiscalYearID);
            ServiceReference1.clsOrderOut Result = task.SaveSaleAssistantFactor(out _ListViewDashboardMessage, factor, FiscalYearID, IMEI);

            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }

            res = new ViewResult { Result = Result.Saved, ListMessage = ListMessage, Number = Result.Order_No };
        }
        catch (Exception ex)
        {
            // Explicitly false so the error result is unambiguous even if the default result's
            // Result differs.
            res.Result = false;
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات سفارش سرویس نرم افزار امین" });
        }

        return res;
    }

    /// <summary>
    /// Runs SyncMarketerFactor with an empty tracking list, so no per-code tracking numbers are
    /// sent.
    /// </summary>
    [WebMethod]
    public ViewResult SyncMarketerFactorTest(string FiscalYear, string MarketerCode, int PageSize, int PageIndex)
    {
        return SyncMarketerFactor(FiscalYear, MarketerCode, PageSize, PageIndex, new List<ClassParameterTrack>().ToArray());

    }

    /// <summary>
    /// Pulls a marketer's order items for sync through GetFactorItemsForVisitorAssistant. Each
    /// ClassParameterTrack becomes a code and tracking number pair. The returned XML stream fills
    /// Data only when it is non-empty, and a Count(*) total named TotalRecord is requested, with a
    /// null value reported as "0". Result is true whenever the call completes.
    /// </summary>
    [WebMethod]
    public ViewResult SyncMarketerFactor(string FiscalYear, string MarketerCode, int PageSize, int PageIndex, ClassParameterTrack[] ParameterTracks)
    {
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage = null;
            List<ServiceReference1.WCFserviceclsCodeTraking> _ListCodeTraking = new List<ServiceReference1.WCFserviceclsCodeTraking>();
            if (ParameterTracks != null)
            {
                foreach (ClassParameterTrack item in ParameterTracks)
                {
                    // Codes must be decimal strings; one bad code fails the whole sync through the
                    // catch.
                    _ListCodeTraking.Add(new ServiceReference1.WCFserviceclsCodeTraking
                    {
                        Code = decimal.Parse(item.Code),
                        TrakingNO = item.TrackingNumber
                    });
                }
            }

            MemoryStream Factors = null;

            var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
            // The count total is requested on every page, unlike the report helpers, which tie the
            // count mode to page 1.
            ArrclsColumnTotalOperations.Add(new ServiceReference1.clsColumnTotalOperation
            {
                _ColumnName = "*",
                _AsName = "TotalRecord",
                _Format = ServiceReference1.ColumnFormat.Int,
                _ColumnTotalOperation = ServiceReference1.EnColumnTotalOperation.Count
            });


            task.ResetConstractor("SEC00001", "", FiscalYear);
            // The stream, messages and totals all come back by reference; MarketerCode must be
            // numeric.
            task.GetFactorItemsForVisitorAssistant(ref Factors, ref _ListViewDashboardMessage, Int64.Parse(MarketerCode), _ListCodeTraking,
                FiscalYear, PageIndex, PageSize, ref ArrclsColumnTotalOperations);

            // The stream must have been set by the service; a null stream throws here and is
            // reported through the catch.
            Factors.Seek(0, SeekOrigin.Begin);
            var DataTableResult = new DataTable("DataTableResult");
            Factors.Position = 0L;
            // An empty stream leaves an empty table instead of letting ReadXml fail on a document
            // with no root element.
            if (Factors.Length > 0)
            {
                DataTableResult.ReadXml(Factors);
                DataTableResult.AcceptChanges();
            }

            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }
            var AsAggregateResultList = new List<ResultColumnSum>();
            // Totals come from the list the service returned through the ref parameter, not from
            // the one built above.
            if (ArrclsColumnTotalOperations != null)
            {
                foreach (ServiceReference1.clsColumnTotalOperation Item in ArrclsColumnTotalOperations)
                {
                    AsAggregateResultList.Add(new ResultColumnSum { ColumnName = Item._AsName, Value = Item._Value == null ? "0" : Item._Value });
                }
            }
            // Result is true even when no rows came back; the client checks Data and DataSum.
            res = new ViewResult { Result = true, ListMessage = ListMessage, Data = DataTableResult, DataSum = AsAggregateResultList };
        }
        catch (Exception ex)
        {
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات سفارش سرویس نرم افزار امین" });
        }
        return res;
    }

    /// <summary>
    /// Runs SyncMarketerVoucher with an empty tracking list.
    /// </summary>
    [WebMethod]
    public ViewResult SyncMarketerVoucherTest(string FiscalYear, string MarketerCode, int PageSize, int PageIndex)
    {
        return SyncMarketerVoucher(FiscalYear, MarketerCode, PageSize, PageIndex, new List<ClassParameterTrack>().ToArray());
    }

    /// <summary>
    /// Voucher counterpart of SyncMarketerFactor: the same tracking conversion, TotalRecord count,
    /// empty-stream check and total handling, with the data fetched through GetVisitorReportSanad.
    /// </summary>
    [WebMethod]
    public ViewResult SyncMarketerVoucher(string FiscalYear, string MarketerCode, int PageSize, int PageIndex, ClassParameterTrack[] ParameterTracks)
    {
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage = null;
            List<ServiceReference1.WCFserviceclsCodeTraking> _ListCodeTraking = new List<ServiceReference1.WCFserviceclsCodeTraking>();
            if (ParameterTracks != null)
            {
                foreach (ClassParameterTrack item in ParameterTracks)
                {
                    _ListCodeTraking.Add(new ServiceReference1.WCFserviceclsCodeTraking
                    {
                        Code = decimal.Parse(item.Code),
                        TrakingNO = item.TrackingNumber
                    });
                }
            }

            MemoryStream Vouchers = null;

            var ArrclsColumnTotalOperations = new List<ServiceReference1.clsColumnTotalOperation>();
            ArrclsColumnTotalOperations.Add(new ServiceReference1.clsColumnTotalOperation
            {
                _ColumnName = "*",
                _AsName = "TotalRecord",
                _Format = ServiceReference1.ColumnFormat.Int,
                _ColumnTotalOperation = ServiceReference1.EnColumnTotalOperation.Count
            });

            task.ResetConstractor("SEC00001", "", FiscalYear);
            // Page index and size are passed in that order, and the totals list is returned by
            // reference.
            task.GetVisitorReportSanad(ref Vouchers, ref _ListViewDashboardMessage, Int64.Parse(MarketerCode), _ListCodeTraking,
                FiscalYear, PageIndex, PageSize, ref ArrclsColumnTotalOperations);

            Vouchers.Seek(0, SeekOrigin.Begin);
            var DataTableResult = new DataTable("DataTableResult");
            Vouchers.Position = 0L;
            // An empty stream leaves an empty table, as in the factor sync.
            if (Vouchers.Length > 0)
            {
                DataTableResult.ReadXml(Vouchers);
                DataTableResult.AcceptChanges();
            }

            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }
            var AsAggregateResultList = new List<ResultColumnSum>();
            if (ArrclsColumnTotalOperations != null)
            {
                foreach (ServiceReference1.clsColumnTotalOperation Item in ArrclsColumnTotalOperations)
                {
                    AsAggregateResultList.Add(new ResultColumnSum { ColumnName = Item._AsName, Value = Item._Value == null ? "0" : Item._Value });
                }
            }
            res = new ViewResult { Result = true, ListMessage = ListMessage, Data = DataTableResult, DataSum = AsAggregateResultList };
        }
        catch (Exception ex)
        {
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات سفارش سرویس نرم افزار امین" });
        }
        return res;
    }

    /// <summary>
    /// Saves a single marketer payment as an otherwise empty factor through SaveVisitorFactor, then
    /// appends the payment's own fields to the message list as name/value pairs so the client can
    /// check what was sent.
    /// </summary>
    [WebMethod]
    public ViewResult SendPayMarketerFennotro(string FiscalYearID, string MarketerCode, ClassPay pay)
    {
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;
            ServiceReference1.clsOrders factor = new ServiceReference1.clsOrders();
            factor.lstOrdersItem = new List<ServiceReference1.clsOrdersItem>();
            factor._ListCheque = new List<ServiceReference1.clsViewCheque>();
            factor._ListPay = new List<ServiceReference1.clsViewPay>();
            if (pay != null)
            {
                // The payment type is fixed at 1 here, and only Price is set; both codes are
                // parsed strictly.
                factor._ListPay.Add(new ServiceReference1.clsViewPay
                {
                    PayID = pay.PayID,
                    CustomerCode = Int64.Parse(pay.CustomerCode),
                    MarketerCode = Int64.Parse(MarketerCode),
                    DateReg = pay.DateReg,
                    PayType = 1,
                    Price = (decimal)pay.Price,
                    Description = pay.Description
                });
            }

            task.ResetConstractor("SEC00001", "", FiscalYearID);
            ServiceReference1.clsOrderOut Result = task.SaveVisitorFactor(out _ListViewDashboardMessage, factor, FiscalYearID);

            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }
            if (pay != null)
            {
                // Each echo message holds the field name in ExpMessage and its value in Message,
                // for example ExpMessage "PayID" with the payment's ID as text.
                ListMessage.Add(new ViewMessage { ExpMessage = "PayID", Message = pay.PayID.ToString() });
                ListMessage.Add(new ViewMessage { ExpMessage = "CustomerCode", Message = pay.CustomerCode });
                ListMessage.Add(new ViewMessage { ExpMessage = "MarketerCode", Message = MarketerCode });
                ListMessage.Add(new ViewMessage { ExpMessage = "DateReg", Message = pay.DateReg });
                ListMessage.Add(new ViewMessage { ExpMessage = "Price", Message = pay.Price.ToString() });
                ListMessage.Add(new ViewMessage { ExpMessage = "Description", Message = pay.Description });
            }

            res = new ViewResult { Result = Result.Saved, ListMessage = ListMessage, Number = Result.Order_No };
        }
        catch (Exception ex)
        {
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات سفارش سرویس نرم افزار امین" });
        }

        return res;
    }

    /// <summary>
    /// Saves a single marketer cheque as an otherwise empty factor through SaveVisitorFactor,
    /// returning HasManualPrint and Fish_No with the order number.
    /// </summary>
    [WebMethod]
    public ViewResult SendChequeMarketerFennotro(string FiscalYearID, string MarketerCode, ClassCheque cheque)
    {
        ViewResult res = new ViewResult();

        try
        {
            ServiceReference1.TasksClient task = new ServiceReference1.TasksClient();
            List<ServiceReference1.ViewDashboardMessage> _ListViewDashboardMessage;
            ServiceReference1.clsOrders factor = new ServiceReference1.clsOrders();
            factor.lstOrdersItem = new List<ServiceReference1.clsOrdersItem>();
            factor._ListCheque = new List<ServiceReference1.clsViewCheque>();
            factor._ListPay = new List<ServiceReference1.clsViewPay>();
            if (cheque != null)
            {
                // ChequeType is fixed at 1; an empty cheque number becomes 0, and both codes must
                // be numeric.
                factor._ListCheque.Add(new ServiceReference1.clsViewCheque
                {
                    ChequeID = cheque.ChequeID,
                    CustomerCode = Int64.Parse(cheque.CustomerCode),
                    MarketerCode = Int64.Parse(MarketerCode),
                    DateReg = cheque.DateReg,
                    ChequeDate = cheque.ChequeDate,
                    ChequeNumber = cheque.ChequeNumber.Length == 0 ? 0 : decimal.Parse(cheque.ChequeNumber),
                    AccountNo = cheque.AccountNo,
                    Bank = cheque.Bank,
                    ChequeType = 1,
                    Price = (decimal)cheque.Price,
                    Description = cheque.Description
                });
            }

            task.ResetConstractor("SEC00001", "", FiscalYearID);
            ServiceReference1.clsOrderOut Result = task.SaveVisitorFactor(out _ListViewDashboardMessage, factor, FiscalYearID);

            var ListMessage = new List<ViewMessage>();
            foreach (ServiceReference1.ViewDashboardMessage Item in _ListViewDashboardMessage)
            {
                ListMessage.Add(new ViewMessage { ExpMessage = Item.ExpMessagek__BackingField, Message = Item.Messagek__BackingField });
            }
            // The manual-print flag and slip number come from the save reply.
            res = new ViewResult { Result = Result.Saved, HasManualPrint = Result.HasManualPrint, FishNo = Result.Fish_No, ListMessage = ListMessage, Number = Result.Order_No };
        }
        catch (Exception ex)
        {
            res.ListMessage.Add(new ViewMessage { ExpMessage = ex.Message, Message = "خطا در ذخیره اطلاعات سفارش سرویس نرم افزار امین" });
        }

        return res;
    }


    /// <summary>
    /// Builds and runs a paged query for a report whose source is a SQL Server database. Client
    /// filters become parameterized conditions wrapped around the report's stored Query, client
    /// order-bys become bracket-quoted column names, and FiscalYear and Year are always bound as
    /// parameters. Paging uses nested TOP queries for a branch reporting "SQL Server 2000" and
    /// ROW_NUMBER otherwise. ResultQuery runs the query on the branch's connection.
    /// </summary>
    private ViewResult GetResultSqlConnection(localhost.SyncReport _SyncReport, Guid CustomerBranchID, string FiscalYear, string Year, string ReportCode, int PageSize,
        int PageIndex, ClassSearchField[] SearchFields, ClassOrderby[] Orderbys)
    {

        ViewResult retVal = new ViewResult();
        // Callers reach this only after GetSyncReport found the report under this branch, so the
        // branch lookup succeeds here.
        localhost.SyncCustomerBranch _SyncCustomerBranch = GetSyncCustomerBranch(CustomerBranchID);

        List<SqlParameter> ListParameter = new List<SqlParameter>();
        List<string> ListOperator = new List<string>();
        if (SearchFields != null)
        {
            foreach (ClassSearchField item in SearchFields)
            {
                // Several values for one field are ORed: Name with Like and values "a" and "b"
                // becomes ([Name] LIKE '%' + @SearchValue0 + '%' OR [Name] LIKE '%' +
                // @SearchValue1 + '%').
                if (item.ColumnValues.Count() > 1)
                {
                    List<string> LstOperator = new List<string>();
                    foreach (var _value in item.ColumnValues)
                    {
                        // Each value gets its own parameter, numbered from the current length of
                        // ListParameter, so names never repeat within one query.
                        LstOperator.Add(GetEnOperatorSQL(item.ColumnName, item.Operation, _value.ToString(), ListParameter));
                    }
                    ListOperator.Add("(" + string.Join(" OR ", LstOperator.ToArray()) + ")");
                }
                else
                {
                    // A field with no values passes null, which is bound as DBNull.
                    ListOperator.Add("(" + GetEnOperatorSQL(item.ColumnName, item.Operation, item.ColumnValues.Select(v => v.ToString()).FirstOrDefault(), ListParameter) + ")");
                }
            }
        }

        // Field groups are ANDed; with the example above plus Code = 5 the clause is (...OR...)
        // AND ([Code] = @SearchValue2). No fields gives an empty clause and no WHERE.
        var whereClause = ListOperator.Count == 0 ? "" : string.Join(" AND ", ListOperator.ToArray());

        var ListOrderby = new List<string>();
        if (Orderbys != null)
        {
            foreach (ClassOrderby Item in Orderbys)
            {
                // Column names are bracket-quoted, and the direction is DESC only for a
                // case-insensitive "desc"; any other text, such as "down", gives ASC.
                ListOrderby.Add(string.Format("{0} {1}", QuoteColumnName(Item.ColumnName),
                    string.Equals(Item.OrderDirection, "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC"));
            }
        }

        // Without client order-bys, the report's stored OrderBy is used as it is.
        var orderby = ListOrderby.Count == 0 ? _SyncReport.OrderBy : string.Join(",", ListOrderby.ToArray());

        var query = _SyncReport.Query;
        // Both parameters are always bound, so the stored report query may refer to @FiscalYear
        // and @Year; null inputs are bound as empty strings.
        ListParameter.Add(new SqlParameter("@FiscalYear", FiscalYear ?? string.Empty));
        ListParameter.Add(new SqlParameter("@Year", Year ?? string.Empty));
        var sql = string.Empty;

        // An exact string match on the version reported for the branch connection selects the
        // TOP-based paging.
        if (_SyncCustomerBranch.Connection.ServerVersion == "SQL Server 2000")
        {
            var _order = orderby;
            // Lowercases the ORDER BY and swaps asc and desc, so "[Name] ASC" becomes "[name]
            // DESC" and "[Date] DESC" becomes "[date] ASC", giving the reverse order used by the
            // middle query.
            var _orderdest = orderby.ToLower().Replace("asc", "DESC").Replace("desc", "ASC");

            // For PageIndex 3 and PageSize 10: the inner query takes the first 30 rows in order,
            // the middle query takes the last 10 of those by reversing the order, and the outer
            // query restores the order, returning rows 21 to 30.
            sql = "SELECT * FROM  (SELECT TOP " + PageSize + " * FROM   (SELECT TOP " + (PageIndex * PageSize) +
                   " * FROM (" + query + ") AS TBLInner " +
                   (whereClause.Length > 0 ? " WHERE " + whereClause : "") + " ORDER BY " + _order + ") AS T1  ORDER BY " + _orderdest + ") AS T2"
                   + "  ORDER BY " + _order;
            return ResultQuery(_SyncCustomerBranch.Connection, sql, ListParameter);
        }
        else
        {
            // Numbers rows with ROW_NUMBER over the ORDER BY and keeps rows
            // (PageIndex-1)*PageSize+1 through PageIndex*PageSize; PageIndex 2 with PageSize 25
            // returns rows 26 to 50. Without any ordering, the constant RecordNumber column is
            // used, so the numbering follows whatever order the server produces. The result
            // includes the RecordNumber and RowNumber columns.
            sql = "WITH mytable AS " +
                " (  SELECT *, " +
                " ROW_NUMBER() OVER (order by " + (orderby.Length == 0 ? "RecordNumber" : orderby) + ") AS 'RowNumber'" +
                " FROM (SELECT 0 as RecordNumber,* FROM " +
                " (SELECT * FROM (" + query + ") AS InTemp" + (whereClause.Length > 0 ? " WHERE " + whereClause : "") + ")" +
                " as view_temp) t  ) " +
                " SELECT *  FROM myTable  WHERE RowNumber BETWEEN " + ((PageIndex - 1) * PageSize + 1) + " AND " + (PageIndex * PageSize) + " order by RowNumber ";
            return ResultQuery(_SyncCustomerBranch.Connection, sql, ListParameter);
        }
    }

    /// <summary>
    /// Runs one SELECT against a branch database and returns its rows as Data with Result true; any
    /// connection or query error returns Result false, Data null and a fixed message with the
    /// exception text.
    /// </summary>
    private ViewResult ResultQuery(localhost.DBConnection connection, string query, List<SqlParameter> ListParameter)
    {
        var retVal = new ViewResult();
        try
        {
            DataTable DtResult = new DataTable("Result");

            // Integrated Windows authentication is the default; a connection flagged
            // PersistSecurity switches to a SQL login using the stored user name and password.
            string connectionString = string.Format("Data Source={0};Initial Catalog={1};Integrated Security=True", connection.IP, connection.DatabaseName);
            if (connection.PersistSecurity)
            {
                connectionString = string.Format("Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};Password={3}",
                connection.IP, connection.DatabaseName, connection.UserName, connection.Password);
            }

            SqlConnection cnn = new SqlConnection(connectionString);
            // The adapter opens the connection for Fill and closes it again when Fill started from
            // a closed connection.
            var dataAdapter = new SqlDataAdapter(query, cnn);
            dataAdapter.SelectCommand.Parameters.AddRange(ListParameter.ToArray());
            // Every parameter collected by GetResultSqlConnection is attached before filling,
            // including ones that the generated text does not reference.
            dataAdapter.Fill(DtResult);

            retVal.Data = DtResult;
            retVal.Result = true;
        }
        catch (Exception ex)
        {
            retVal.Data = null;
            retVal.Result = false;
            retVal.ListMessage.Add(new ViewMessage { Message = "خطا در ارتباط با پایگاه داده", ExpMessage = ex.Message });
        }
        return retVal;
    }

    /// <summary>
    /// Linear search of the loaded map for the first branch with this ID; returns null when none
    /// matches. It needs _ServerValidate to be loaded beforehand.
    /// </summary>
    private localhost.SyncCustomerBranch GetSyncCustomerBranch(Guid CustomerBranchID)
    {
        return (from localhost.SyncCustomerBranch T in _ServerValidate.Customer.ListCustomerBranch
                where T.CustomerBranchID == CustomerBranchID
                select T).FirstOrDefault();
    }

    /// <summary>
    /// Finds the report with ReportID among all report groups of the given branch, returning null
    /// when the branch or the report is not found.
    /// </summary>
    private localhost.SyncReport GetSyncReport(Guid CustomerBranchID, Guid ReportID)
    {
        localhost.SyncReport retVal = null;
        var _SyncCustomerBranch = GetSyncCustomerBranch(CustomerBranchID);
        if (_SyncCustomerBranch != null)
        {
            foreach (localhost.SyncReportGroup groups in _SyncCustomerBranch.ListReportGroup)
            {
                foreach (localhost.SyncReport Item in groups.ListReport)
                {
                    if (Item.ReportID.Equals(ReportID))
                    {
                        retVal = Item;
                        break;
                    }
                }
            }
        }
        return retVal;
    }

    /// <summary>
    /// Converts a list to a DataTable. Value types and strings produce a single Value column with
    /// one row per element. Other types produce one column per property, with a nullable property
    /// typed by its underlying type, so int? gives an int column. A null property value, or a
    /// getter that throws, becomes DBNull in that cell.
    /// </summary>
    public static DataTable ListToDataTable<T>(IList<T> data)
    {
        DataTable table = new DataTable();
        // Strings are handled like value types, so a list of strings gives one Value column rather
        // than a column for each string property.
        if (typeof(T).IsValueType || typeof(T).Equals(typeof(string)))
        {
            DataColumn column = new DataColumn("Value");
            table.Columns.Add(column);

            foreach (T item in data)
            {
                DataRow row = table.NewRow();
                row[0] = item;
                table.Rows.Add(row);
            }
        }
        else
        {
            // TypeDescriptor supplies the property set once, and it is reused for every row, so
            // all rows share the same column order.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(T));
            foreach (PropertyDescriptor prop in properties)
            {
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }

            foreach (T item in data)
            {
                DataRow row = table.NewRow();
                foreach (PropertyDescriptor prop in properties)
                {
                    try
                    {
                        // DBNull stands in for null because DataRow cells do not store null for
                        // typed columns.
                        row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                    }
                    catch (Exception)
                    {
                        row[prop.Name] = DBNull.Value;
                    }
                }
                table.Rows.Add(row);
            }
        }
        return table;
    }

    /// <summary>
    /// Maps client price-type codes 1 to 7 onto the service's EnTypeReval members; any other code,
    /// including 0, returns the enum's zero value through default().
    /// </summary>
    private ServiceReference1.EnTypeReval GetTypePrice(int typePrice)
    {
        ServiceReference1.EnTypeReval retVal = default(ServiceReference1.EnTypeReval);
        switch (typePrice)
        {
            case 1: retVal = ServiceReference1.EnTypeReval.Standard; break;
            case 2: retVal = ServiceReference1.EnTypeReval.ListPrice; break;
            case 3: retVal = ServiceReference1.EnTypeReval.BackCost; break;
            case 4: retVal = ServiceReference1.EnTypeReval.LastPurchasePrice; break;
            case 5: retVal = ServiceReference1.EnTypeReval.AveragePurchasePrice; break;
            case 6: retVal = ServiceReference1.EnTypeReval.LastBackCost; break;
            case 7: retVal = ServiceReference1.EnTypeReval.AverageBackCost; break;
        }
        return retVal;
    }

    /// <summary>
    /// Maps client data-type codes to the service enum: 1 String, 2 DateTime, 3 Bit, 5 Int. Any
    /// other code, such as 4 or 0, falls back to Int.
    /// </summary>
    private ServiceReference1.EnColumnDataType GetEnColumnDataType(int ColumnDataType)
    {
        ServiceReference1.EnColumnDataType retVal = ServiceReference1.EnColumnDataType.Int;
        switch (ColumnDataType)
        {
            case 5: retVal = ServiceReference1.EnColumnDataType.Int; break;
            case 1: retVal = ServiceReference1.EnColumnDataType.String; break;
            case 2: retVal = ServiceReference1.EnColumnDataType.DateTime; break;
            case 3: retVal = ServiceReference1.EnColumnDataType.Bit; break;
        }
        return retVal;
    }

    /// <summary>
    /// Maps client operator codes 0 to 9 to the service enum in the same order that
    /// GetEnOperatorSQL uses for SQL text; any code outside that range falls back to Like.
    /// </summary>
    private ServiceReference1.EnOperator GetEnOperator(int Operator)
    {
        ServiceReference1.EnOperator retVal = ServiceReference1.EnOperator.Like;
        switch (Operator)
        {
            case 0: retVal = ServiceReference1.EnOperator.Like; break;
            case 1: retVal = ServiceReference1.EnOperator.NotLike; break;
            case 2: retVal = ServiceReference1.EnOperator.Equal; break;
            case 3: retVal = ServiceReference1.EnOperator.GreaterEqual; break;
            case 4: retVal = ServiceReference1.EnOperator.LessEqual; break;
            case 5: retVal = ServiceReference1.EnOperator.Greater; break;
            case 6: retVal = ServiceReference1.EnOperator.Less; break;
            case 7: retVal = ServiceReference1.EnOperator.NotEqual; break;
            case 8: retVal = ServiceReference1.EnOperator.IsNull; break;
            case 9: retVal = ServiceReference1.EnOperator.IsNotNull; break;
        }
        return retVal;
    }

    /// <summary>
    /// Wraps a column name in brackets, doubling any closing bracket so the name stays one
    /// identifier: "a]b" becomes "[a]]b]" and null becomes "[]".
    /// </summary>
    private string QuoteColumnName(string columnName)
    {
        return "[" + (columnName ?? string.Empty).Replace("]", "]]") + "]";
    }

    /// <summary>
    /// Produces one SQL condition for a column and operator code and adds the value to
    /// ListParameter as a numbered parameter. Codes 0 and 1 build contains or not-contains LIKE
    /// patterns around the parameter. Codes 2 to 7 are comparisons, and 8 and 9 are null tests that
    /// ignore the value. Any other code gives an equality test.
    /// </summary>
    private string GetEnOperatorSQL(string columnName, int Operator, string value, List<SqlParameter> ListParameter)
    {
        // The suffix is the current parameter count, so with two parameters already present the
        // new one is @SearchValue2; a null value is bound as DBNull.
        string parameterName = "@SearchValue" + ListParameter.Count;
        ListParameter.Add(new SqlParameter(parameterName, (object)value ?? DBNull.Value));
        columnName = QuoteColumnName(columnName);

        // Equality is the result for any code the switch does not list.
        string retVal = columnName + " = " + parameterName;
        switch (Operator)
        {
            case 0: retVal = columnName + " LIKE '%' + " + parameterName + " + '%'"; break;
            case 1: retVal = columnName + " NOT LIKE '%' + " + parameterName + " + '%'"; break;
            case 2: retVal = columnName + " = " + parameterName; break;
            case 3: retVal = columnName + " >= " + parameterName; break;
            case 4: retVal = columnName + " <= " + parameterName; break;
            case 5: retVal = columnName + " > " + parameterName; break;
            case 6: retVal = columnName + " < " + parameterName; break;
            case 7: retVal = columnName + " <> " + parameterName; break;
            // IS NULL and IS NOT NULL do not reference the parameter, although one was still added
            // above.
            case 8: retVal = columnName + " IS NULL"; break;
            case 9: retVal = columnName + " IS NOT NULL"; break;
        }
        return retVal;
    }

    /// <summary>
    /// Maps client total codes to the service enum: 1 Sum, 2 Max, 3 Count; any other code falls
    /// back to Sum.
    /// </summary>
    private ServiceReference1.EnColumnTotalOperation GetEnColumnTotalOperation(int Operation)
    {
        ServiceReference1.EnColumnTotalOperation retVal = ServiceReference1.EnColumnTotalOperation.Sum;
        switch (Operation)
        {
            case 1: retVal = ServiceReference1.EnColumnTotalOperation.Sum; break;
            case 2: retVal = ServiceReference1.EnColumnTotalOperation.Max; break;
            case 3: retVal = ServiceReference1.EnColumnTotalOperation.Count; break;
        }
        return retVal;
    }

    /// <summary>
    /// Ensures _ServerValidate holds the decrypted map and reports whether it does. The file is
    /// read when the field is empty or when the application-wide DataMapChanged flag is true, and
    /// the flag is reset before reading. Callers treat false as having no map to route with.
    /// </summary>
    private bool CheckDataMapLoaded()
    {
        // Application state is shared across the whole web application. When the field is already
        // set, the flag must hold text that bool.Parse accepts, "True" or "False"; when the field
        // is null, the flag is not read.
        if (_ServerValidate == null || bool.Parse(Application["DataMapChanged"].ToString()))
        {
            // Clearing the flag before decrypting means a single change notice causes one reload.
            Application["DataMapChanged"] = false;
            // The decryptor is given the file path, the type to deserialize into, and the numeric
            // argument exactly as written.
            _ServerValidate = (localhost.ServerValidate)Encription.CreateDecriptFile(PathDataMap, typeof(localhost.ServerValidate), 123456);
        }

        // False when decryption produced no object; routed report calls then return null.
        return _ServerValidate != null;
    }


}
