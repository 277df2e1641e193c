using System;
using System.Collections.Generic;
using System.Data;
using System.Web;


/// <summary>
/// Summary description for ViewResult
/// </summary>
public class ViewResult
{
    /// <summary>
    /// Starts as a failed result with no table and an empty message list, so callers can add
    /// messages without a null check.
    /// </summary>
    public ViewResult()
    {
        Result = false;
        Data = null;
        // Only the message list is created here; DataSum stays null until a total is asked for.
        ListMessage = new List<ViewMessage>();
    }

    public bool Result { get; set; }
    public bool HasManualPrint { get; set; }

    //برای تغییرات شماره سند که درخیلی ازفرم ها استفاده میشود
    public long Number { get; set; }
    //// برای تغییرات شماره فاکتور که در فرم ثبت فاکتوربرای بازسازی دفتر مور استفاده میشود
    public int FishNo { get; set; }


    public List<ViewMessage> ListMessage { get; set; }
    public DataTable Data { get; set; }
    /// <summary>
    /// One entry per requested ColumnTotalOperation, with the value carried as text whatever the
    /// column type.
    /// </summary>
    public List<ResultColumnSum> DataSum { get; set; }
}

/// <summary>
/// One filter condition sent by the field app; Operation picks the comparison and ColumnValues
/// holds its operands.
/// </summary>
public class ClassSearchField
{

    public string TextHeader { get; set; }
    public string ColumnName { get; set; }

    /// <summary>
    /// 0 = Equal , 1 = NotEqual , 2 = Bottom , 3 = Top , 4 = Between , 5 = Like , 6 = StartWith , 7 = EndWith , 8 = Is Null , 9 = Is Not Null ,10 = In
    /// </summary>
    public int Operation { get; set; }

    /// <summary>
    /// Between => i0 , 5Like => i0 ,9StartWith =>i0 , 7EndWith => i0 , 4In => i0,i1,i2,...,in  
    /// </summary>
    public object[] ColumnValues { get; set; }

    /// <summary>
    /// Byte=1, Char=2,DateTime=3,Decimal=4,Double=5,Int=6,
    /// Real=7,SmallDateTime=8,SmallInt=9,UniqueIdentifier=10,VarChar=11
    /// </summary>
    public int ColumnDataType { get; set; }
}

/// <summary>
/// Asks for one total over a column, returned under AsColumnName in ViewResult.DataSum.
/// </summary>
public class ColumnTotalOperation
{
    /// <summary>
    /// نام ستون نتیجه 
    /// </summary>
    public string AsColumnName { get; set; }
    
    /// <summary>
    /// نام ستوان مبنا 
    /// </summary>
    public string ColumnName { get; set; }
    
    /// <summary>
    /// عملیات آماری ستون  SUM = 0 ,MIN =1 ,MAX =2 , DATECOUNT =3 ,COUNT =4
    /// </summary>
    public int Operation { get; set; }
}

public class ResultColumnSum
{
    public string ColumnName { get; set; }
    public string Value { get; set; }
}

public class ClassOrderby
{
    /// <summary>
    /// نام ستون مرتب سازی
    /// </summary>
    public string ColumnName { get; set; }
 
    /// <summary>
    /// جهت مرتب سازی ASC , DESC
    /// </summary>
    public string OrderDirection { get; set; }
}

/// <summary>
/// Message is the text for the user and ExpMessage carries the exception text, if any.
/// </summary>
public class ViewMessage
{
    public string ExpMessage { get; set; }


    public string Message { get; set; }
}
