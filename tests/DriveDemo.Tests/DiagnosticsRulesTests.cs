/*
 * Feeds hand-built binary frames straight to Main.DataReceivedDelegate, with no link, and checks
 * the labels and tile colors Form1 shows, plus Form1's NTC table lookup and NTC_CalcHelper. Frame
 * packs a command byte and typed fields. HVFrame fixes every field except one temperature reading
 * and the two status words, so tests vary only those. The assertions follow each call directly, so
 * the tests rely on the labels being set within it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace DriveDemo.Tests
{
    /// The rules Form1's display rests on: board frames decoded by Main into Form1's setters, NTC conversions,
    /// fault tiles and output power.
    public class DiagnosticsRulesTests : IDisposable
    {
        readonly Main main = Ui.StartMain();
        /// <summary>
        /// Taken once Main is up: the first open Form1.
        /// </summary>
        readonly Form1 diagnostics = Ui.Diagnostics();

        public void Dispose()
        {
            Ui.Close(main);
        }

        /// <summary>
        /// Bytes are appended in argument order, and each field's boxed type picks its width: byte
        /// 1, ushort and short 2, and anything else is unboxed as uint for 4, so a plain int
        /// argument throws InvalidCastException. Multi-byte fields use BitConverter's machine byte
        /// order.
        /// </summary>
        static byte[] Frame(byte command, params object[] fields)
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte(command);
            foreach (object f in fields)
            {
                byte[] bytes = f is byte ? new[] { (byte)f } : f is ushort ? BitConverter.GetBytes((ushort)f)
                    : f is short ? BitConverter.GetBytes((short)f) : BitConverter.GetBytes((uint)f);
                ms.Write(bytes, 0, bytes.Length);
            }
            return ms.ToArray();
        }

        string Text(string label)
        {
            return Ui.Find<Label>(diagnostics, label).Text;
        }

        int Color(string label)
        {
            // Compared as ARGB, because Color equality also compares whether the color is a named
            // one.
            return Ui.Find<Label>(diagnostics, label).BackColor.ToArgb();
        }

        /// <summary>
        /// 1 command byte, 14 ushorts (28), 4 bytes, the two uint status words (8) and 4 more bytes
        /// make 45, which the HV test checks.
        /// </summary>
        byte[] HVFrame(ushort tsense1, uint boardStat, uint latchStat)
        {
            return Frame(0x0B, (ushort)996, (ushort)1407, (ushort)2885, (ushort)2880, (ushort)3103, (ushort)2048, (ushort)2046,
                tsense1, (ushort)2540, (ushort)2839, (ushort)2600, (ushort)2602, (ushort)2560, (ushort)3199,
                (byte)0, (byte)1, (byte)0, (byte)1, boardStat, latchStat, (byte)0, (byte)1, (byte)0, (byte)0);
        }

        [Fact]
        public void LVFrameFillsTheLVLabels()
        {
            // 1 command byte, 10 ushorts (20), 5 bytes, ushort 1234 (2), 4 bytes and one uint (4)
            // make 36.
            byte[] lv = Frame(0x0A, (ushort)2952, (ushort)1476, (ushort)2479, (ushort)2922, (ushort)3103, (ushort)3100,
                (ushort)3105, (ushort)3101, (ushort)3041, (ushort)2094, (byte)33, (byte)2, (byte)1, (byte)3, (byte)45,
                (ushort)1234, (byte)1, (byte)0, (byte)4, (byte)7, (uint)0x000001);
            Assert.Equal(36, lv.Length);
            main.DataReceivedDelegate(lv);

            Assert.Equal("24V", Text("lb_VLV_24V"));
            Assert.Equal("12V", Text("lb_VLV_24V_STO"));
            Assert.Equal("6V", Text("lb_VLV_6V"));
            Assert.Equal("3.3V", Text("lb_VLV_3V3uC"));
            Assert.Equal("025.0 °C", Text("lb_TLV_Cooler"));
            Assert.Equal("BT", Text("lb_IFMode"));
            Assert.Equal("ON", Text("lb_IFStat_Display"));
            Assert.Equal("45%", Text("lb_FanMain_DC"));
            Assert.Equal("1234", Text("lb_FanMain_speed"));
            Assert.Equal("On", Text("lb_FanAux_stat"));
            Assert.Equal("ok", Text("lb_Fault_LV_stat"));
            Assert.Equal("Timeout", Text("lb_UART_stat_LV"));
            Assert.Equal("ReSync: 7", Text("lb_ReSync_cntr"));
            // Only bit 0 of the final uint is set, so tile b00 is OrangeRed and b01 is LawnGreen.
            Assert.Equal(System.Drawing.Color.OrangeRed.ToArgb(), Color("lbl_errSELV_current_b00"));
            Assert.Equal(System.Drawing.Color.LawnGreen.ToArgb(), Color("lbl_errSELV_current_b01"));
        }

        [Fact]
        public void HVFrameFillsTheHVLabelsAndFaultTiles()
        {
            // Board status 0x80000001 sets bits 31 and 0, and the latch word sets only bit 29; the
            // tile asserts below check each set bit and one clear bit.
            byte[] hv = HVFrame(2544, 0x80000001, 1u << 29);
            Assert.Equal(45, hv.Length);
            main.DataReceivedDelegate(hv);

            Assert.Equal("230V", Text("lb_VHV_ACR"));
            Assert.Equal("324.9V", Text("lb_VHV_DCL"));
            Assert.Equal("15.0V", Text("lb_VHV_15V"));
            Assert.Equal("025.0 °C", Text("lb_THV_Tsense1"));
            Assert.Equal("020.0 °C", Text("lb_THV_T_board"));
            Assert.Equal("025.0 °C", Text("lb_THV_TIGBT"));
            Assert.Equal("Active", Text("lb_OCD1_Latch"));
            Assert.Equal("ok", Text("lb_OCD2"));
            Assert.Equal("Error", Text("lb_Fault_out_HV"));
            Assert.Equal("Timeout", Text("lb_UART_stat_HV"));
            // The 32 bits print most significant first, in groups of four, with two spaces between
            // bytes.
            Assert.Equal("Status HV: 1000 0000  0000 0000  0000 0000  0000 0001", Text("lb_BoardStat_HV"));
            Assert.Equal(System.Drawing.Color.OrangeRed.ToArgb(), Color("lbl_errHV_current_b00"));
            Assert.Equal(System.Drawing.Color.OrangeRed.ToArgb(), Color("lbl_errHV_current_b31"));
            Assert.Equal(System.Drawing.Color.LawnGreen.ToArgb(), Color("lbl_errHV_current_b29"));
            Assert.Equal(System.Drawing.Color.OrangeRed.ToArgb(), Color("lbl_errHV_latch_b29"));
            Assert.Equal(System.Drawing.Color.LawnGreen.ToArgb(), Color("lbl_errHV_latch_b00"));
        }

        [Fact]
        public void TemperatureOutOfTheTableShowsDashes()
        {
            // 3723 gives no temperature, while 2544 gives 025.0 °C in the other tests.
            main.DataReceivedDelegate(HVFrame(3723, 0, 0));
            Assert.Equal("---", Text("lb_THV_Tsense1"));
        }

        [Fact]
        public void OutputPowerUsesTheStoredPhaseCurrents()
        {
            // The 0x06 frame carries no voltage, so the expected power comes from its currents and
            // the DC link stored from this earlier HV frame; the order of the two calls matters.
            main.DataReceivedDelegate(HVFrame(2544, 0, 0));   // DC link 324.9 V
            main.DataReceivedDelegate(Frame(0x06, (ushort)10, (ushort)10, (ushort)10, (ushort)100, (short)0, (ushort)43, (byte)50));

            Assert.Equal("10.0A", Text("lb_IHV_U_rms"));
            Assert.Equal("1.00", Text("lb_PHV_phase"));
            Assert.Equal("2298VA", Text("lb_PHV_SOUT"));
            Assert.Equal("2298W", Text("lb_PHV_POUT"));
        }

        [Fact]
        public void NTCTableInterpolatesBetweenEntries()
        {
            // Both results are exact decimals: 3460 reads 10 °C, and 2809 reads the interpolated
            // 20.5 °C.
            Assert.Equal(10m, diagnostics.CalcNTCTempLUT(diagnostics.NTC_Board_LUT, 3460));
            Assert.Equal(20.5m, diagnostics.CalcNTCTempLUT(diagnostics.NTC_Board_LUT, 2809));
        }

        [Fact]
        public void NTCHelperConvertsBothWays()
        {
            NTC_CalcHelper igbt = new NTC_CalcHelper(5000, 5.0M, 4700, 3433, 3.3M, 4096);
            // 25 °C maps to ADC 3199. Converting back is checked only within a band, because the
            // ADC value is a rounded integer: ±0.05 at 25 °C and ±0.5 at 80 °C.
            Assert.Equal(3199, igbt.GetADCValueFromTemp(25m));
            Assert.InRange(igbt.GetTempFromADCReading(3199), 24.95m, 25.05m);
            Assert.InRange(igbt.GetTempFromADCReading(igbt.GetADCValueFromTemp(80m)), 79.5m, 80.5m);
        }
    }
}
