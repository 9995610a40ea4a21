/// <summary>
/// Attribute that carries one string, fixed at construction and read through Value.
/// </summary>
public class StringValueAttribute : System.Attribute
{
    private string _value;

    public StringValueAttribute(string value)
    {
        _value = value;
    }

    public string Value
    {
        get { return _value; }
    }
}
