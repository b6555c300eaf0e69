// Stand-in for the Navisworks host (see README): typed property values.
using System;

namespace Autodesk.Navisworks.Api
{
    public enum VariantDataType
    {
        None,
        Boolean,
        DateTime,
        DisplayString,
        Double,
        DoubleAngle,
        DoubleArea,
        DoubleLength,
        DoubleVolume,
        IdentifierString,
        Int32,
        NamedConstant,
        Point2D,
        Point3D
    }

    public class NamedConstant
    {
        public NamedConstant(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }
    }

    /// <summary>
    /// A value and its type; a reader of another type throws InvalidCastException.
    /// </summary>
    public sealed class VariantData : IEquatable<VariantData>
    {
        private readonly object _value;

        private VariantData(VariantDataType dataType, object value)
        {
            DataType = dataType;
            _value = value;
        }

        public VariantDataType DataType { get; }

        public static VariantData FromBoolean(bool value) => new VariantData(VariantDataType.Boolean, value);

        public static VariantData FromDisplayString(string value) => new VariantData(VariantDataType.DisplayString, value);

        public static VariantData FromInt32(int value) => new VariantData(VariantDataType.Int32, value);

        public static VariantData FromDouble(double value) => new VariantData(VariantDataType.Double, value);

        public static VariantData FromDoubleLength(double value) => new VariantData(VariantDataType.DoubleLength, value);

        public static VariantData FromDateTime(DateTime value) => new VariantData(VariantDataType.DateTime, value);

        internal static VariantData FromDouble(VariantDataType dataType, double value) => new VariantData(dataType, value);

        /// <summary>
        /// The value a COM property holds, typed by its runtime type.
        /// </summary>
        internal static VariantData FromObject(object value)
        {
            switch (value)
            {
                case null:
                    return new VariantData(VariantDataType.None, null);
                case VariantData data:
                    return data;
                case bool b:
                    return FromBoolean(b);
                case int i:
                    return FromInt32(i);
                case double d:
                    return FromDouble(d);
                case float f:
                    return FromDouble(f);
                case DateTime t:
                    return FromDateTime(t);
                default:
                    return FromDisplayString(value.ToString());
            }
        }

        internal object ToObject() => _value;

        public bool ToBoolean() => (bool)_value;

        public DateTime ToDateTime() => (DateTime)_value;

        public string ToDisplayString() => (string)(DataType == VariantDataType.DisplayString ? _value : throw new InvalidCastException());

        public string ToIdentifierString() => (string)(DataType == VariantDataType.IdentifierString ? _value : throw new InvalidCastException());

        public int ToInt32() => (int)_value;

        /// <summary>
        /// The number of any of the double types.
        /// </summary>
        public double ToAnyDouble() => (double)_value;

        public double ToDoubleAngle() => (double)(DataType == VariantDataType.DoubleAngle ? _value : throw new InvalidCastException());

        public NamedConstant ToNamedConstant() => (NamedConstant)_value;

        public Point2D ToPoint2D() => (Point2D)_value;

        public Point3D ToPoint3D() => (Point3D)_value;

        public bool Equals(VariantData other) => other != null && DataType == other.DataType && Equals(_value, other._value);

        public override bool Equals(object obj) => Equals(obj as VariantData);

        public override int GetHashCode() => (_value?.GetHashCode() ?? 0) ^ (int)DataType;
    }
}
