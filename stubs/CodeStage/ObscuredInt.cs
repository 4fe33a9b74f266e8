// Stand-in for the Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes.ObscuredInt (a plain int here, no obfuscation).
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        private int value;

        public ObscuredInt(int value) { this.value = value; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.value; }

        /// <summary>
        /// Only decrement exists here; the real type has full arithmetic.
        /// </summary>
        public static ObscuredInt operator --(ObscuredInt a) { return new ObscuredInt(a.value - 1); }

        public override string ToString() { return value.ToString(); }
    }
}
