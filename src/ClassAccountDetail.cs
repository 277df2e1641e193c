/*
 * Plain serializable record of one account's contact details, keyed by a Guid, with no behaviour
 * of its own.
 */
using System;
using System.Web;

/// <summary>
/// Summary description for ClassAccountDetail
/// </summary>
[Serializable]
public class ClassAccountDetail
{
    public Guid RecordID { get; set; }
    public string CustomerName { get; set; }
    public string Address { get; set; }
    public string Mobile { get; set; }
    public string Phone { get; set; }
}
