using System;
using System.Reflection;

/// <summary>
/// Reads the [StringValue] text attached to an enum member.
/// </summary>
public static class StringEnum
{
    /// <summary>
    /// Returns null when the member carries no StringValueAttribute.
    /// </summary>
    public static string GetStringValue(Enum value)
    {
        FieldInfo fieldInfo = value.GetType().GetField(value.ToString());
        if (fieldInfo == null)
            return null;

        var attributes = (StringValueAttribute[])fieldInfo.GetCustomAttributes(typeof(StringValueAttribute), false);
        return attributes.Length > 0 ? attributes[0].Value : null;
    }
}
