/*
 * Holds a serializable list of item groups with display settings; the constructor gives an empty
 * non-null list, a TimeShow of 15 and both flags false.
 */
using System;
using System.Collections.Generic;
using System.Web;

/// <summary>
/// Summary description for CollectionItemGroup
/// </summary>
[Serializable]
public class CollectionItemGroup
{
    public CollectionItemGroup()
    {
        ListIG = new List<ClassItemGroup>();
        TimeShow = 15;
        OnlyHasTedad = false;
        ShowHasTedad = false;
    }
    public List<ClassItemGroup> ListIG { get; set; }
    public int TimeShow { get; set; }
    public bool OnlyHasTedad { get; set; }
    public bool ShowHasTedad { get; set; }
}
