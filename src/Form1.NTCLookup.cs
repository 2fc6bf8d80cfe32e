/*
 * Maps a raw ADC reading to a fractional index into an NTC lookup table, using a binary search
 * followed by linear interpolation between the two neighbouring entries.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Resources;

namespace DriveDemo
{
    public partial class Form1 : Form
    {
        public enum IFModes { none, USB, BlueTooth, ECAT, WiFi, RS485 }

        #region Excitation UI functions

        /// <summary>
        /// Calculate the NTC temperature using a lookup table and atable with linear interpolation
        /// https://forum.arduino.cc/t/look-up-table-and-linear-interpolation/139495/4
        /// </summary>
        public decimal CalcNTCTempLUT(ushort[] NTC_LUT, ushort ADC_value)
        {
            bool bGoout = false;
            int middle = NTC_LUT.Length / 2;
            int uperBound = NTC_LUT.Length;
            int lowerBound = 0;
            while (!bGoout)
            {
                // A reading above this entry lies at lower indices, so the upper bound moves down;
                // otherwise the lower bound moves up.
                if (NTC_LUT[middle] < ADC_value)
                    uperBound = middle;
                else
                    lowerBound = middle;

                middle = lowerBound + (uperBound - lowerBound) / 2;
                // The search stops once the bounds are adjacent or equal, which leaves the reading
                // between entries lowerBound and uperBound.
                if (uperBound - lowerBound <= 1) bGoout = true;
            }
            // If uperBound never moved, the reading is at or below every entry, and middle equals
            // lowerBound (the last index). With {100,80,60,40} and reading 30, the result is 3.
            if (uperBound == NTC_LUT.Length) uperBound = middle;

            decimal Tempresult;
            if (uperBound != lowerBound)
                Tempresult = lowerBound + System.Math.Abs(((decimal)(ADC_value - NTC_LUT[lowerBound]) / (decimal)(NTC_LUT[uperBound] - NTC_LUT[lowerBound])));
            else
                Tempresult = uperBound;

            return Tempresult;
        }

        #endregion
    }
}
