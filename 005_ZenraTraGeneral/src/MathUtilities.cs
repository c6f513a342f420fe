/*
 * Numeric helpers: the normal density, the logistic sigmoid, relative-tolerance equality for
 * double and float, and float wrappers for roots, powers, logarithms and exponentials that compute
 * in double.
 */
using System;
using CSUtil = ZenraTra.General;

namespace ZenraTra.General
{
    static public class MathUtilities
    {
        static public double NormalDist(double rX, double rMean, double rSD)
        {
            // Normal probability density. At rX = rMean with rSD = 1 it gives 1/sqrt(2π), about
            // 0.3989.
            double rPart1 = 1.0/ (rSD * Math.Sqrt(2 * Math.PI));
            double rPart2a = (rX - rMean) / (rSD);
            double rPart2 = rPart2a * rPart2a / -2.0;
            rPart2 = Math.Exp(rPart2);
            return (rPart1 * rPart2);
        }

        static public double Sigmoid(double dVal)
        {
            return 1.0/(1 + Math.Exp(-dVal));
        }

        static public bool Equal(double d1, double d2)
        {
            return Equal(d1, d2, 0.000001);
        }
        static public bool Equal(double d1, double d2, double dMinDiff)
        {
            if (d1 == d2)
                return true;

            // Dividing the smaller magnitude by the larger makes the tolerance relative. For
            // example, 1.0 against 1.0000001 gives a ratio near 0.9999999 and a difference of
            // 1e-7, which passes the default 1e-6. Opposite signs or a single zero operand give a
            // ratio of 0 or below, so they fail under any tolerance up to 1.
            double dClose = (Math.Abs(d1) < Math.Abs(d2)) ? d1 / d2 : d2 / d1;
            double dDiff = 1 - dClose;
            return (dDiff < dMinDiff);
        }

        static public bool Equal(float f1, float f2)
        {
            return Equal(f1, f2, 0.000001);
        }

        static public bool Equal(float f1, float f2, double dMinDiff)
        {
            if (f1 == f2)
                return true;

            float fClose = (Math.Abs(f1) < Math.Abs(f2)) ? f1 / f2 : f2 / f1;
            double dDiff = 1 - fClose;
            return (dDiff < dMinDiff);
        }

        static public float NthRoot(float fValue, float fPwr)
        {
            // Computes exp(ln x / p), so NthRoot(27, 3) is 3; zero gives 0 and a negative input
            // gives NaN.
            double dLog = Math.Log(fValue);
            dLog /= fPwr;

            float fRet = (float)(Math.Exp(dLog));
            return fRet;
        }

        static public float ToPower(float fValue, float fPwr)
        {
            return (float)(Math.Pow((double)fValue, (double)fPwr));
        }

        static public float ToLogDirect(float fValue, float fPwr)
        {
            // Uses a change of base to get the log of fValue in base fPwr, so (8, 2) gives 3.
            double dBase = Math.Log(fPwr);
            double dPwr = Math.Log(fValue);

            double dRet = dPwr / dBase;
            return (float)(dRet);
 }

        static public float ToLog(float fValue, float fPwr)
        {
            return (float)(Math.Log(fValue, fPwr));
        }

        static public float ToExp(float fValue, float fPwr)
        {
            // Raises fPwr to fValue through exp(ln(fPwr) · fValue), so ToExp(3, 2) is 8.
            double dBase = Math.Log(fPwr);

            return (float)(Math.Exp(dBase * fValue));
        }
 
    }
}
