// Working replacement of Boo.Lang.Runtime.RuntimeServices: only the members the game calls.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>Converts a value to the given type, or casts it when it already is one.</summary>
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType))
                return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
            throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
        }

        public static bool EqualityOperator(object left, object right)
        {
            return Equals(left, right);
        }

        public static float UnboxSingle(object value)
        {
            return Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }

        public static string op_Addition(string left, object right)
        {
            return left + Convert.ToString(right, CultureInfo.InvariantCulture);
        }

        public static string op_Addition(string left, string right)
        {
            return left + right;
        }
    }
}
