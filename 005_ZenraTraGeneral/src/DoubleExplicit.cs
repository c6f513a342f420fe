/*
 * Holds a double as a decimal mantissa times a power of ten, with the mantissa split into a whole
 * part and a fraction so callers can round the mantissa to fixed steps. Split and PowerOf10
 * normalize the mantissa toward the range 1 up to below 10. Join and Value rebuild the number, and
 * implicit conversions let the struct stand in for double, float and long. The rounding methods
 * edit Integer and Fraction directly, and only RoundEven renormalizes afterward, through
 * Reconvert.
 */
using System;
using System.Diagnostics;
using CSUtil = ZenraTra.General;

namespace ZenraTra.General
{
    public struct DoubleExplicit
    {
        private double dinteger;
        private double dfraction;
        private int ipwr10;

        public DoubleExplicit(double dint, double dfract, int ipwr)
        {
            dinteger = dint;
            dfraction = dfract;
            ipwr10 = ipwr;
        }

        public DoubleExplicit(double dbl)
        {
            // Example: 1234.5 gives power 3, Integer 1 and Fraction 0.2345. A negative input keeps
            // its sign on both parts, so -1234.5 gives -1 and -0.2345.
            Split(dbl, out dinteger, out dfraction, out ipwr10);
            Debug.Assert(CSUtil.MathUtilities.Equal(dbl, this.Value, 0.0000001));
        }

        static public implicit operator DoubleExplicit(double dbl)
        {
            return (new DoubleExplicit(dbl));
        }

        static public implicit operator DoubleExplicit(float f)
        {
            return (new DoubleExplicit((double) f));
        }

        static public implicit operator long(DoubleExplicit dblx)
        {
            // Convert.ToInt64 rounds to the nearest whole number, sends halves to the even
            // neighbor, and throws OverflowException outside the long range.
            return (Convert.ToInt64(dblx.Value));
        }

        static public implicit operator double(DoubleExplicit dblx)
        {
            return (dblx.Value);
        }

        static public implicit operator float(DoubleExplicit dblx)
        {
            return (Convert.ToSingle(dblx.Value));
        }

        static public void Split(double din, out double dint, out double dfract, out int ipwr10)
        {
            double d= din;
            ipwr10= PowerOf10(d);
            d /= Exponentiate(ipwr10);
            
            // The cast truncates toward zero, which is why a negative mantissa yields a negative
            // fraction.
            dint = (int) d;
            dfract = d - dint;
        }

        static public double Join(double dint, double dfract, int ipwr10)
        {
            double d = dint + dfract;
            d *= Exponentiate(ipwr10);

            return (d);
        }

        public void Reconvert()
        {
            Reconvert(Value);
        }

        public void Reconvert(double dvalue)
        {
            Split(dvalue, out dinteger, out dfraction, out ipwr10);
        }

        static public int PowerOf10(double d)
        {
            d = Math.Abs(d);
            // Magnitudes below 1e-19, including zero, return -20 so that the multiply loop below
            // never spins on zero; 0 then splits into 0 and 0.
            if (d < 0.0000000000000000001)
                return (-20); 

            int iResult = 0;
            while (d >= 10)
            {
                d /= 10;
                ++iResult;
            }

            while (d < 1)
            {
                d *= 10;
                --iResult;
            }

            return (iResult);
        }

        public bool IsInteger
        {
            // This reads the normalized mantissa's fraction, so 1500 (stored as 1 + 0.5 at power
            // 3) gives false.
            get { return (dfraction == 0.0);}
        }

        public double Integer
        {
            get { return (dinteger); }
            set { dinteger = value; }
        }

        public double Fraction
        {
            get { return (dfraction); }
            set { dfraction = value; }
        }

        public double Mantissa
        {
            get { return (dinteger + dfraction); }
            set 
            {
                // Accepts only magnitudes from 1 up to below 10, where PowerOf10 gives 0; anything
                // else, zero included, throws.
                DoubleExplicit dexx = (DoubleExplicit) value;
                if (dexx.Exponent != 0)
                    throw new Exception("DoubleExplicit Mantissa out of range");
                this.Integer = dexx.Integer;
                this.Fraction = dexx.Fraction;
            }
        }

        public int Exponent
        {
            get { return (ipwr10); }
            set { ipwr10 = value; }
        }

        static public double Exponentiate(int iPower10)
        {
            return (Math.Pow(10.0, (double) iPower10));
        }

        public double ExponentMultiplier
        {
            get { return (Exponentiate(ipwr10)); }
        }

        public double Value
        {
            get { return (Mantissa * ExponentMultiplier); }
            set { Reconvert(value); }
        }

        // rounds up regardless of decimal portion if bForce is true
        public void Round(int cUnityParts, bool bForce)
        {
            // Example: Fraction 0.3 with 4 parts gives a step of 0.25, iRaw 1 and a candidate of
            // 0.25. The distance 0.05 is under the half step 0.125, so the result stays 0.25,
            // while bForce moves it up to 0.5.
            double rPart = 1.0 / cUnityParts;
            int iRaw = (int)(this.Fraction / rPart);
            double rIncrement = rPart * iRaw;

            double rTest = Math.Abs(this.Fraction - rIncrement);
            double rHalfPart = rPart * 0.5;
            // The step takes the fraction's sign, so -0.2 goes to -0.25.
            if( (bForce)?(rTest > 0.0):(rTest >= rHalfPart))
                rIncrement += Math.Sign(this.Fraction) * rPart;

            // A fraction that rounds up to a whole step carries into Integer. No renormalization
            // follows, so Integer may reach 10; Value stays correct because it multiplies the
            // whole mantissa.
            if (rIncrement >= 1)
            {
                this.Integer += 1.0;
                --rIncrement;
            }
            this.Fraction = rIncrement;
        }
        public void RoundEven()
        {
            // Example: mantissa 2.7 becomes 3, which is odd, so it becomes 4. Mantissa 1.5 becomes
            // 2 and stays 2. Reconvert then renormalizes in case Integer reached 10.
            if (Fraction >= 0.5)
                ++Integer;

            Fraction = 0;
            if ((((long)Integer) & 1) > 0)
                ++Integer;
            this.Reconvert();
        }

        public void Round10(int cUnityParts, bool bForce)
        {
            if (Mantissa == 0)
                return;

            // preVal is kept only to log a trace line when rounding changed the value.
            double preVal = Value;
            double preInt = Integer;
            Integer = 1;
            Round(cUnityParts, bForce);
            // Keeps the carry Round added to the stand-in 1.
            Integer += preInt - 1;
            if (preVal != Value)
                Trace.WriteLine(String.Format("TimeHelper.Round10: in {0}, out {1}", preVal, Value));
        }

        public override string ToString()
        {
            return (Value.ToString());
        }

    }
}
