/*
 * Carries one item's name, price, group code and name, page and address. The constructor sets
 * IsGroup to 0, and the other members keep their defaults.
 */
using System.Web;

/// <summary>
/// Summary description for JsonItem
/// </summary>
public class JsonItem
{
    public JsonItem()
    {
        IsGroup = 0;
    }

    public string ItemName { get; set; }
    public string HasTedad { get; set; }
    public double Price { get; set; }
    public string ItemGroupCode { get; set; }
    public string ItemGroupName { get; set; }
    public int IsGroup { get; set; }
    public int Page { get; set; }
    public string Address { get; set; }
}
