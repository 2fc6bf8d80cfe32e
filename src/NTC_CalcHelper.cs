/*
 * Converts between analog-to-digital readings and °C for a thermistor on the lower leg of a
 * pull-up divider. It uses the beta equation, whose constant 0.00335401643… equals 1/298.15; the
 * two public methods are inverses of each other.
 */
using System;

namespace DriveDemo
{
    class NTC_CalcHelper
    {
        private decimal R25C;
        private decimal Vpu;
        private decimal Rpu;
        private decimal beta;
        private decimal ADC_Vref;
        private decimal ADC_Res;

        public NTC_CalcHelper(decimal R25C_, decimal Vpu_, decimal Rpu_, decimal beta_, decimal ADC_Vref_, decimal ADC_Res_)
        {
            R25C = R25C_;
            Vpu = Vpu_;
            Rpu = Rpu_;
            beta = beta_;
            ADC_Vref = ADC_Vref_;
            ADC_Res = ADC_Res_;
        }

        public decimal GetTempFromADCReading(int ADCReading)
        {
            decimal TempInK;
            TempInK = 0;
            try
            {
                // Divider voltage V = reading·Vref/Res, and the resistance is Rpu·V/(Vpu−V).
                // TempInK then holds the log ratio, then 1/T, then °C. Example: V = Vpu/2 with Rpu
                // = R25C gives ln 1 = 0 and 1/298.15, so 25 °C.
                TempInK = (Rpu * (ADCReading * ADC_Vref / (ADC_Res))) / (Vpu - (ADCReading * ADC_Vref / ADC_Res));
                TempInK = (decimal)Math.Log((double)TempInK/(double)R25C);
                TempInK = (TempInK / beta + 0.0033540164346805299345966795m);
                TempInK = 1 / TempInK - 273.15m;
            }
            catch {
                // A zero divisor lands here, and so does a log of a non-positive ratio, whose NaN
                // or infinity fails the decimal cast. Both return 0.
                TempInK = 0;
            }
            return TempInK;
        }

        public int GetADCValueFromTemp(decimal temp)
        {
            int ADCVal;
            double rxx =  Math.Exp((double)((1 / (temp + 273.15m) - 0.0033540164346805299345966795m) * beta)) *(double)R25C;  
            // R = R25C·e^(beta·(1/T − 1/298.15)), which is then turned into a voltage and divided
            // by the step size; the int cast truncates toward zero.
            ADCVal = (int)(Vpu * (decimal)rxx / (Rpu + (decimal)rxx) / (ADC_Vref / ADC_Res));
            return ADCVal;
        }
    }
}
