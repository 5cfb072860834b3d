using System;

namespace Tools
{
    /// <summary>
    /// HalfByte : Stores two 4 bit variables in one byte
    /// </summary>
    public struct HalfByte
    {
        /// <summary>
        /// The maximum value each 4 bit variable can store
        /// </summary>
        public const int MaxValue = 15;

        private byte val;

        /// <summary>
        /// Gets or sets the lower value of this byte
        /// </summary>
        public byte One
        {
            // The lower 4 bits hold One; the upper 4 bits hold Two.
            get => (byte)(val & MaxValue);
            set
            {
                if (value > MaxValue)
                    throw new ArgumentOutOfRangeException();
                // Clears the lower nibble and keeps Two before the new value is merged in.
                val &= 0xF0;
                val |= value;
            }
        }
        /// <summary>
        /// Gets or sets the upper value of this byte
        /// </summary>
        public byte Two
        {
            get => (byte)(val >> 4 & MaxValue);
            set
            {
                if (value > MaxValue)
                    throw new ArgumentOutOfRangeException();
                // Keeps One and clears the upper nibble; with val 0x3A, setting Two to 5 gives
                // 0x5A.
                val &= MaxValue;
                val |= (byte)(value << 4);
            }
        }

        /// <summary>
        /// Defines this struct to be interchangeable with a byte
        /// </summary>
        /// <param name="hb"></param>
        /// <returns></returns>
        public static implicit operator byte(HalfByte hb)
        {
            return hb.val;
        }
        /// <summary>
        /// Defines a byte to be interchangeable with this struct
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static implicit operator HalfByte(byte b)
        {
            // Any byte is accepted, and its two nibbles become One and Two as they are.
            return new HalfByte() { val = b };
        }
    }
}
