// Stand-in for the PlistCS plug-in's PlistCS.Plist: reads a property list file (XML, binary or ASCII) into
// plain .NET objects. Parsing is handed on to the NuGet package plist-cil (Claunia.PropertyList); the result
// is converted as PlistCS gives it: dict -> Dictionary<string, object>, array and set -> List<object>,
// string -> string, integer -> int (long when it does not fit), real -> double, boolean -> bool,
// date -> DateTime, data -> byte[]. An Android shared-preferences file (a <map> of typed entries, where the
// engine keeps PlayerPrefs on that platform) is read as the dictionary it holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Claunia.PropertyList;

namespace PlistCS
{
    public static class Plist
    {
        public static object readPlist(string path)
        {
            string text = File.ReadAllText(path);
            if (text.Contains("<map"))
            {
                return ReadSharedPrefs(XDocument.Parse(text).Root);
            }

            return ToPlain(PropertyListParser.Parse(new FileInfo(path)));
        }

        private static Dictionary<string, object> ReadSharedPrefs(XElement map)
        {
            var result = new Dictionary<string, object>();
            foreach (XElement entry in map.Elements())
            {
                string value = (string)entry.Attribute("value") ?? entry.Value;
                object plain = value;
                switch (entry.Name.LocalName)
                {
                    case "int": plain = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "long": plain = long.Parse(value, CultureInfo.InvariantCulture); break;
                    case "float": plain = float.Parse(value, CultureInfo.InvariantCulture); break;
                    case "boolean": plain = bool.Parse(value); break;
                }

                result.Add((string)entry.Attribute("name"), plain);
            }

            return result;
        }

        private static object ToPlain(NSObject value)
        {
            if (value is NSDictionary dictionary)
            {
                var result = new Dictionary<string, object>();
                foreach (var pair in dictionary)
                {
                    result.Add(pair.Key, ToPlain(pair.Value));
                }

                return result;
            }

            if (value is NSArray array)
            {
                var result = new List<object>();
                foreach (var item in array)
                {
                    result.Add(ToPlain(item));
                }

                return result;
            }

            if (value is NSSet set)
            {
                var result = new List<object>();
                foreach (NSObject item in set)
                {
                    result.Add(ToPlain(item));
                }

                return result;
            }

            if (value is NSString text)
            {
                return text.Content;
            }

            if (value is NSNumber number)
            {
                if (number.isBoolean())
                {
                    return number.ToBool();
                }

                if (number.isInteger())
                {
                    long whole = number.ToLong();
                    if (whole >= int.MinValue && whole <= int.MaxValue)
                    {
                        return (int)whole;
                    }

                    return whole;
                }

                return number.ToDouble();
            }

            if (value is NSDate date)
            {
                return date.Date;
            }

            if (value is NSData data)
            {
                return data.Bytes;
            }

            throw new NotSupportedException("Property list value not supported: " + value.GetType().Name);
        }
    }
}
