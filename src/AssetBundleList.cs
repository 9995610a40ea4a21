/*
 * Serializable bundle catalogue: the list of bundle entries plus a version number, which the
 * manager compares to detect a newer list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AssetBundleList
{
    public List<BundleItem> bundles = new List<BundleItem>();
    public int version = 1;

    public override string ToString()
    {
        string contents = "Bundles:";
        foreach (var bundle in bundles)
        {
            contents += "\n" + bundle.ToString();
        }
        return contents;
    }
}
