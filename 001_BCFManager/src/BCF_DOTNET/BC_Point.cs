/*
 * Plain immutable points: the constructor stores the 3D or 2D coordinates in readonly fields, and
 * the getters only read them back. No arithmetic, comparison or conversion is done here.
 */
namespace BCF_DOTNET
{
    internal class BC_3DPoint
    {
        private readonly double m_x, m_y, m_z;

        public BC_3DPoint(double x, double y, double z)
        {
            m_x = x;
            m_y = y;
            m_z = z;
        }

        public double GetX() => m_x;
        public double GetY() => m_y;
        public double GetZ() => m_z;
    }

    internal class BC_2DPoint
    {
        private readonly double m_x, m_y;

        public BC_2DPoint(double x, double y)
        {
            m_x = x;
            m_y = y;
        }

        public double GetX() => m_x;
        public double GetY() => m_y;
    }
}
