namespace Garvanex.D2D
{
    /// <summary>
    /// Состояние элемента системы контроля доступа: набор битов <see cref="AccessControlStatusBitIndexes"/>.
    /// </summary>
    public class AccessControlItemStatusValue
    {
        public long Value { get; set; }

        public bool IsBitSet(AccessControlStatusBitIndexes bitIndex)
        {
            // 1L makes the shift 64-bit, so bits above 31 can be tested. With an int 1, the shift
            // count would wrap modulo 32.
            return (Value & (1L << (int)bitIndex)) != 0;
        }
    }
}
