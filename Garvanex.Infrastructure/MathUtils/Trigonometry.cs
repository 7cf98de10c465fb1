using System;

namespace Garvanex.Infrastructure.MathUtils
{
    public static class Trigonometry
    {
        /// <summary>
        /// Функция Гудермана: gd(x) = atan(sinh(x)), результат в градусах.
        /// </summary>
        public static double Gudermannian(double value)
        {
            return ConvertoToDegree(Math.Atan(Math.Sinh(value)));
        }

        /// <summary>
        /// Обратная функция Гудермана от угла в градусах: gd⁻¹(φ) = ln(tan(φ) + sec(φ)).
        /// </summary>
        public static double GudermannianInv(double degree)
        {
            double radian = degree * Math.PI / 180;
            return Math.Log(Math.Tan(radian) + 1 / Math.Cos(radian));
        }

        public static double ConvertoToDegree(double radian)
        {
            return radian * (180 / Math.PI);
        }
    }
}
