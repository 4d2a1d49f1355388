// Stand-in for ShareSDK's MiniJSON encoder (plain values, lists and tables to JSON text), written
// for this project. Table keys are written in ordinal order so the output is repeatable.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;

namespace cn.sharesdk.unity3d
{
    public class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            var sb = new StringBuilder();
            Write(sb, json);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object value)
        {
            switch (value)
            {
                case null:
                    sb.Append("null");
                    break;
                case string s:
                    sb.Append(JSONObject.Quote(s));
                    break;
                case bool b:
                    sb.Append(b ? "true" : "false");
                    break;
                case IDictionary table:
                    sb.Append('{');
                    bool first = true;
                    // Keys are written sorted in ordinal order here, whereas ShareSDK's MiniJSON
                    // writes them in the order the table enumerates them. So key order in this
                    // output does not show what the real encoder would produce.
                    foreach (DictionaryEntry e in table.Cast<DictionaryEntry>().OrderBy(e => e.Key.ToString(), StringComparer.Ordinal))
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        sb.Append(JSONObject.Quote(e.Key.ToString())).Append(':');
                        Write(sb, e.Value);
                    }
                    sb.Append('}');
                    break;
                case IList items:
                    sb.Append('[');
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        Write(sb, items[i]);
                    }
                    sb.Append(']');
                    break;
                case char c:
                    sb.Append(JSONObject.Quote(c.ToString()));
                    break;
                case IConvertible number when !(value is Enum):
                    sb.Append(Convert.ToString(number, CultureInfo.InvariantCulture));
                    break;
                default:
                    sb.Append(JSONObject.Quote(value.ToString()));
                    break;
            }
        }
    }
}
