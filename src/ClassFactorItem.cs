/*
 * Serializable data holder for one item line, with codes, dimensions, money amounts and three
 * level IDs, and no logic of its own.
 */
using System;
using System.Web;

/// <summary>
/// Summary description for ClassFactorItem
/// </summary>
[Serializable]
public class ClassFactorItem
{

    /// <summary>
    /// Codes and money fields here are decimal, while the measurements and Price, Total and Area
    /// are double, so arithmetic that mixes them needs explicit casts.
    /// </summary>
    public decimal StoreCode { get; set; }
    public double Width { get; set; }
    public decimal Dues { get; set; }
    public decimal Baste { get; set; }
    public decimal ItemCode { get; set; }
    public decimal CustomerCode { get; set; }
    public string ItemCode2 { get; set; }
    public string Date { get; set; }
    public decimal Factor { get; set; }
    public double Gatee { get; set; }
    public double Gotr { get; set; }
    /// <summary>
    /// These three long IDs match the same-named fields on ClassOrderItem.
    /// </summary>
    public long ID_Level1 { get; set; }
    public long ID_Level2 { get; set; }
    public long ID_Level3 { get; set; }
    /// <summary>
    /// IsVorod, OrderID and Total_Tedad are nullable, so they can be null when unset and need a
    /// check before use.
    /// </summary>
    public int? IsVorod { get; set; }
    public decimal Kh_for { get; set; }
    public decimal Tax { get; set; }
    public double Area { get; set; }
    public Guid? OrderID { get; set; }
    public double Price { get; set; }
    public decimal Radif { get; set; }
    public Guid RecordID { get; set; }
    public string sh_san_f { get; set; }
    public decimal Discount { get; set; }
    public decimal DiscountOrder { get; set; }
    public double Total { get; set; }
    public double? Total_Tedad { get; set; }
    public long TrakingNumber { get; set; }
    public double Length { get; set; }
    public double ZaribGotr { get; set; }

}
