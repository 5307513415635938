// Stand-in for Swensen.BigInt: a thin wrapper over System.Numerics.BigInteger.
using System.Numerics;

namespace Swensen
{
    public struct BigInt : System.IComparable<BigInt>, System.IEquatable<BigInt>
    {
        private readonly BigInteger value;

        public BigInt(BigInteger value) { this.value = value; }

        public static BigInt Parse(string s) => new BigInt(BigInteger.Parse(s));
        public static BigInt Pow(BigInt b, uint exponent) => new BigInt(BigInteger.Pow(b.value, (int)exponent));

        public static implicit operator BigInt(int v) => new BigInt(v);
        public static implicit operator BigInt(long v) => new BigInt(v);
        public static explicit operator int(BigInt v) => (int)v.value;
        public static explicit operator long(BigInt v) => (long)v.value;

        public static BigInt operator +(BigInt a, BigInt b) => new BigInt(a.value + b.value);
        public static BigInt operator -(BigInt a, BigInt b) => new BigInt(a.value - b.value);
        public static BigInt operator -(BigInt a) => new BigInt(-a.value);
        public static BigInt operator *(BigInt a, BigInt b) => new BigInt(a.value * b.value);
        public static BigInt operator /(BigInt a, BigInt b) => new BigInt(a.value / b.value);
        public static BigInt operator %(BigInt a, BigInt b) => new BigInt(a.value % b.value);
        public static bool operator ==(BigInt a, BigInt b) => a.value == b.value;
        public static bool operator !=(BigInt a, BigInt b) => a.value != b.value;
        public static bool operator <(BigInt a, BigInt b) => a.value < b.value;
        public static bool operator >(BigInt a, BigInt b) => a.value > b.value;
        public static bool operator <=(BigInt a, BigInt b) => a.value <= b.value;
        public static bool operator >=(BigInt a, BigInt b) => a.value >= b.value;

        public int CompareTo(BigInt other) => value.CompareTo(other.value);
        public bool Equals(BigInt other) => value == other.value;
        public override bool Equals(object obj) => obj is BigInt b && Equals(b);
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }
}
