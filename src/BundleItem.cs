/*
 * One catalogue entry: name keys the bundle in the manager and builds its file and URL paths,
 * while descName and price feed the list view.
 */
using System;

[Serializable]
public class BundleItem
{
    public string name;
    public string descName;
    public int price;

    public BundleItem()
    { }

    public BundleItem(string bundleName, string description, int bundlePrice)
    {
        name = bundleName;
        descName = description;
        price = bundlePrice;
    }
    public override String ToString()
    {
        return "Name: [" + name + "], desc [" + descName + "], price: [" + price + "]";
    }
}
