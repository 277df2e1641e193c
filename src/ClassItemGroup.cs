using System;
using System.Web;

/// <summary>
/// Summary description for ClassItemGroup
/// </summary>
[Serializable]
public class ClassItemGroup
{
    /// <summary>
    /// Public get and set are required by XmlSerializer.
    /// </summary>
    public string ItemGroupCode { get; set; }
    public string ItemGroupName { get; set; }
}
