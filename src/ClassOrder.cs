/*
 * Serializable data holders for an order and its lines: ClassOrder carries header fields and a
 * list of ClassOrderItem, and each line holds amounts, prices, amount and percent pairs and level
 * IDs. Neither type has logic, so the code does not keep totals and percentages consistent.
 */
using System;
using System.Collections.Generic;
using System.Web;

/// <summary>
/// Summary description for ClassOrder
/// </summary>
[Serializable]
public class ClassOrder
{
    /// <summary>
    /// OrderID is a Guid here but a string on ClassOrderItem, so linking a line to its order needs
    /// a conversion such as ToString.
    /// </summary>
    public Guid OrderID { get; set; }
    public string CustomerCode { get; set; }
    /// <summary>
    /// Nullable, so it is null when no record ID is set.
    /// </summary>
    public Guid? CustomerRecordID { get; set; }
    public string CustomerName { get; set; }
    public string DateReg { get; set; }
    public string OrderDate { get; set; }
    public string Description { get; set; }
    public string StoreCode { get; set; }
    public double OrderDiscount { get; set; }
    public bool PrintManual { get; set; }
    /// <summary>
    /// Not initialised, so it stays null until assigned and needs a null check before iterating.
    /// </summary>
    public List<ClassOrderItem> OrderItems { get; set; }
    public decimal OperationCode { get; set; }
    /// <summary>
    /// Typed as object[], so this class does not fix the element types.
    /// </summary>
    public object[] OrderImage { get; set; }
}

[Serializable]
public class ClassOrderItem
{
    public int RecIndex { get; set; }
    public int Radif { get; set; }
    public string OrderID { get; set; }
    public string OrderItemID { get; set; }
    public string ItemCode { get; set; }
    public double Total { get; set; }
    public int TotalBox { get; set; }
    public int TypePrice { get; set; }
    public double UnitPrice { get; set; }
    /// <summary>
    /// Each amount has a matching percent property, and nothing here derives one from the other, so
    /// both must be set together.
    /// </summary>
    public double Discount { get; set; }
    public double DiscountPercent { get; set; }
    public double Tax { get; set; }
    public double TaxPercent { get; set; }
    public double Dues { get; set; }
    public double DuesPercent { get; set; }
    public string Description { get; set; }
    public double Area { get; set; }
    public double Width { get; set; }
    public double Length { get; set; }
    public double Diagonal { get; set; }
    public double CoefficientDiagonal { get; set; }
    public string RelatedOrderItemID { get; set; }
    public double Piece { get; set; }
    public object[] Serials { get; set; }
    public string SortOrderID { get; set; }
    public long ID_Level1 { get; set; }
    public long ID_Level2 { get; set; }
    public long ID_Level3 { get; set; }
}
