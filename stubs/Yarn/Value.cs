// Stand-in for Yarn Spinner's Yarn.Value and its function delegates (Yarn core library).
// Written for this project from the game's calls; not Yarn Spinner's code.
using System;
using System.Globalization;

namespace Yarn
{
    /// <summary>A function added to the dialogue that returns a value (a number, string, bool or null).</summary>
    public delegate object ReturningFunction(Value[] parameters);

    /// <summary>A function added to the dialogue that returns nothing.</summary>
    public delegate void Function(Value[] parameters);

    /// <summary>
    /// A value held by a Yarn variable: a number (kept as a float), a string, a bool or null.
    /// As a string, a number prints like 3 or 2.5, a bool as True or False, null as "null".
    /// </summary>
    public class Value
    {
        public enum Type { Number, String, Bool, Variable, Null }

        public static readonly Value NULL = new Value(null);

        readonly float number;
        readonly string text;
        readonly bool boolean;

        public Type type { get; }

        /// <summary>Takes null, a bool, a string, any number, or another Value (copied).</summary>
        public Value(object value)
        {
            switch (value)
            {
                case null:
                    type = Type.Null;
                    break;
                case Value other:
                    type = other.type;
                    number = other.number;
                    text = other.text;
                    boolean = other.boolean;
                    break;
                case string s:
                    type = Type.String;
                    text = s;
                    break;
                case bool b:
                    type = Type.Bool;
                    boolean = b;
                    break;
                default:
                    if (!IsNumber(value))
                        throw new ArgumentException("A Yarn value can't be made from a " + value.GetType().Name);
                    type = Type.Number;
                    number = Convert.ToSingle(value, CultureInfo.InvariantCulture);
                    break;
            }
        }

        static bool IsNumber(object value)
        {
            if (value.GetType().IsEnum) return false;
            switch (System.Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.SByte: case TypeCode.Byte:
                case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32:
                case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>A string that does not parse as a number gives 0; true gives 1; null gives 0.</summary>
        public float AsNumber
        {
            get
            {
                switch (type)
                {
                    case Type.Number: return number;
                    case Type.String:
                        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0f;
                    case Type.Bool: return boolean ? 1f : 0f;
                    default: return 0f;
                }
            }
        }

        public string AsString
        {
            get
            {
                switch (type)
                {
                    case Type.Number: return number.ToString(CultureInfo.InvariantCulture);
                    case Type.String: return text;
                    case Type.Bool: return boolean ? "True" : "False";
                    default: return "null";
                }
            }
        }

        /// <summary>A number is true unless 0 (or NaN), a string unless empty; null is false.</summary>
        public bool AsBool
        {
            get
            {
                switch (type)
                {
                    case Type.Number: return number != 0f && !float.IsNaN(number);
                    case Type.String: return !string.IsNullOrEmpty(text);
                    case Type.Bool: return boolean;
                    default: return false;
                }
            }
        }
    }
}
