/*
 * Computes a running checksum over characters: Clear seeds the mixing state, Add or AddEx feeds
 * values in, and Get returns the total, so Clear must run before each new sum.
 */
namespace BCF_Manager
{
    class Checksum
    {
        private ushort r;
        private ushort c1;
        private ushort c2;
        private ulong sum;

        public void Clear()
        {
            this.sum = 0L;
            this.r = 44554;
            this.c1 = 41734;
            this.c2 = 11609;
        }

        public void Add(char value)
        {
            // Example right after Clear: r>>8 is 174, so 'A' (65) becomes 65^174 = 239, and 239 is
            // added to sum.
            char ch = (char)((int)value ^ (int)this.r >> 8);
            this.r = (ushort)(((int)ch + (int)this.r) * (int)this.c1 + (int)this.c2);
            this.sum += (ulong)ch;
        }

        /// <summary>
        /// length counts characters and only every second byte is read, so b must hold at least
        /// 2*length bytes.
        /// </summary>
        public void Add(byte[] b, int length)
        {
            for (int i = 0; i < length; i++)
            {
                Add((char)b[i * 2]);
            }
        }

        public void AddEx(byte[] b, int length)
        {
            for (int i = 0; i < length; i++)
            {
                Add((char)b[i]);
            }
        }

        public ulong Get()
        {
            return this.sum;
        }
    }
}
