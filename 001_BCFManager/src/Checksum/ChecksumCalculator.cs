/*
 * Sums characters after XOR-mixing each with a rolling 16-bit state advanced on every update;
 * Reset seeds that state and clears the sum.
 */
namespace Checksum
{
    /// <summary>
    /// Computes a running checksum over characters or bytes
    /// </summary>
    internal class ChecksumCalculator
    {
        private ushort r;
        private ushort c1;
        private ushort c2;
        private ulong sum;

        public void Reset()
        {
            sum = 0ul;
            r = 44554;
            c1 = 41734;
            c2 = 11609;
        }

        public void Update(char value)
        {
            // Precedence makes this value ^ (r >> 8), so only the state's high byte is mixed in.
            char mixed = (char)(value ^ r >> 8);
            r = (ushort)((mixed + r) * c1 + c2);
            sum += mixed;
        }

        public void UpdateFromEvenBytes(byte[] data, int length)
        {
            for (int i = 0; i < length; i++)
            {
                // Reads indices 0, 2, 4 and onward, so data must hold at least 2 * length - 1
                // bytes.
                Update((char)data[i * 2]);
            }
        }

        public void UpdateFromBytes(byte[] data, int length)
        {
            for (int i = 0; i < length; i++)
            {
                Update((char)data[i]);
            }
        }

        public ulong GetSum()
        {
            return sum;
        }
    }
}
