/*
 * Turns raw status codes and measurement counts into label text, label colours and chart samples
 * for the form. Each write-only property takes one value and sets one label. It either picks a
 * fixed text with a switch, or builds the text from the value's bits or from a scaled number. Many
 * of the properties also pass a sample to LogWindow.RealtimeChartAddPoint under a fixed series
 * name. The current-rms setters store I_U_rms, I_V_rms and I_W_rms, and PHV_phase stores cos_phi;
 * UpdateOutputPower reads these, so run those setters first to get power from the latest values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DriveDemo
{
    /// <summary>
    /// BELSADEX User Interface: Form1 - Implementation of the BELSADEX User Interface
    /// </summary>
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Write-only: the value is only shown, never kept. 0 and 1 each have their own text, while
        /// 2 and any other value share one text.
        /// </summary>
        public byte Display_Status
        {
            set
            {
                switch (value)
                {
                    case 0:
                        this.lb_IFStat_Display.Text = "\x4F\x46\x46";
                        break;
                    case 1:
                        this.lb_IFStat_Display.Text = "\x4F\x4E";
                        break;
                    case 2:
                        this.lb_IFStat_Display.Text = "\x45\x52\x52\x4F\x52";
                        break;
                    default:
                        this.lb_IFStat_Display.Text = "\x45\x52\x52\x4F\x52";
                        break;
                }
            }
        }

        /// <summary>
        /// Fills the two main fan labels from a status code. Only status 0x0003 shows the DC and
        /// RPM numbers and sends them to the MainFanDuty and MainFanRPM chart series. Every other
        /// status shows a fixed text with "----" for speed and records nothing.
        /// </summary>
        public void Show_MainFan(ushort Status, ushort DC, ushort RPM)
        {
            switch (Status)
            {
                case 0x0002: // Low Temp

                    this.lb_FanMain_DC.Text = "LowTemp";
                    this.lb_FanMain_speed.Text = "----";
                    break;
                case 0x0000: // Startup

                    this.lb_FanMain_DC.Text = "Startup";
                    this.lb_FanMain_speed.Text = "----";
                    break;
                case 0x0001: //On

                    this.lb_FanMain_DC.Text = "\x4F\x6E";
                    this.lb_FanMain_speed.Text = "----";
                    break;
                case 0x0003: //Running
                    // DC is a ushort, so "##0.#" never prints a fraction: DC 45 gives "45%". The
                    // final 0 in "###0" makes RPM 0 print as "0" rather than an empty string.
                    this.lb_FanMain_DC.Text = DC.ToString("##0.#") + "%";
                    this.lb_FanMain_speed.Text = RPM.ToString("###0");

                    LogWindow.RealtimeChartAddPoint("MainFanDuty", DC);
                    LogWindow.RealtimeChartAddPoint("MainFanRPM", RPM);

                    break;
                default:
                    this.lb_FanMain_DC.Text = "\x45\x52\x52\x4F\x52";
                    this.lb_FanMain_speed.Text = "----";
                    break;
            }

        }


        /// <summary>
        /// Only 0 and 1 have their own texts; any other value falls to the default text.
        /// </summary>
        public byte FanAux_Stat
        {
            set
            {
                switch (value)
                {
                    case 0:
                        this.lb_FanAux_stat.Text = "\x4F\x66\x66";
                        break;
                    case 1:
                        this.lb_FanAux_stat.Text = "\x4F\x6E";
                        break;
                    default:
                        this.lb_FanAux_stat.Text = "\x45\x72\x72\x6F\x72";
                        break;
                }

            }
        }

        /// <summary>
        /// 1 and every other nonzero value give the same text. After the switch, the raw value is
        /// charted as SELV_Fault whichever case ran.
        /// </summary>
        public byte Fault_LV_stat
        {
            set
            {
                switch (value)
                {
                    case 1:
                        this.lb_Fault_LV_stat.Text = "\x45\x72\x72\x6F\x72";
                        break;
                    case 0:
                        this.lb_Fault_LV_stat.Text = "\x6F\x6B";
                        break;
                    default:
                        this.lb_Fault_LV_stat.Text = "\x45\x72\x72\x6F\x72";
                        break;
                }

                LogWindow.RealtimeChartAddPoint("SELV_Fault", value);
            }
        }

        /// <summary>
        /// Any nonzero value takes the default text, and nothing is charted here, unlike
        /// Fault_HV_stat.
        /// </summary>
        public byte Fault_HV_stat_in
        {

            set
            {
                switch (value)
                {
                    case 0:
                        this.lb_Fault_in_HV.Text = "\x6F\x6B";
                        break;
                    default:
                        this.lb_Fault_in_HV.Text = "\x45\x72\x72\x6F\x72";
                        break;
                }
            }
        }

        /// <summary>
        /// The chart sample is the inverse of the input: 0 records One, and any nonzero latch value
        /// records Zero in the OCD1 series.
        /// </summary>
        public byte OCD1_latch_display
        {

            set
            {
                switch (value)
                {
                    case 0:
                        this.lb_OCD1_Latch.Text = "\x6F\x6B";
                        LogWindow.RealtimeChartAddPoint("OCD1", decimal.One);
                        break;
                    default:
                        this.lb_OCD1_Latch.Text = "\x41\x63\x74\x69\x76\x65";
                        LogWindow.RealtimeChartAddPoint("OCD1", decimal.Zero);
                        break;
                }
            }
        }

        /// <summary>
        /// Same mapping as OCD1_latch_display, applied to the lb_OCD2 label and the OCD2 series.
        /// </summary>
        public byte OCD2_latch_display
        {

            set
            {
                switch (value)
                {
                    case 0:
                        this.lb_OCD2.Text = "\x6F\x6B";
                        LogWindow.RealtimeChartAddPoint("OCD2", decimal.One);
                        break;
                    default:
                        this.lb_OCD2.Text = "\x41\x63\x74\x69\x76\x65";
                        LogWindow.RealtimeChartAddPoint("OCD2", decimal.Zero);
                        break;
                }
            }
        }


        public byte Fault_HV_stat_out
        {
            set
            {
                switch (value)
                {
                    case 0:
                        this.lb_Fault_out_HV.Text = "\x6F\x6B";
                        break;
                    default:
                        this.lb_Fault_out_HV.Text = "\x45\x72\x72\x6F\x72";
                        break;
                }
            }
        }

        /// <summary>
        /// The text shows all 32 bits as eight binary nibbles, most significant first, with one
        /// space inside each byte and two between bytes. For example, 0x80000001 gives "1000 0000
        /// 0000 0000  0000 0000  0000 0001".
        /// </summary>
        public uint Board_Stat_HV
        {

            set
            {
                // Convert.ToString(..., 2) drops leading zeros, so PadLeft restores them: nibble
                // 0x1 becomes "0001" rather than "1".
                lb_BoardStat_HV.Text = "Status HV: "
                + Convert.ToString((value >> 28) & 0x0f, 2).PadLeft(4, '0') + " "
                + Convert.ToString((value >> 24) & 0x0f, 2).PadLeft(4, '0') + "  "
                + Convert.ToString((value >> 20) & 0x0f, 2).PadLeft(4, '0') + " "
                + Convert.ToString((value >> 16) & 0x0f, 2).PadLeft(4, '0') + "  "
                + Convert.ToString((value >> 12) & 0x0f, 2).PadLeft(4, '0') + " "
                + Convert.ToString((value >> 8) & 0x0f, 2).PadLeft(4, '0') + "  "
                + Convert.ToString((value >> 4) & 0x0f, 2).PadLeft(4, '0') + " "
                + Convert.ToString((value & 0x0f), 2).PadLeft(4, '0');

                // Bit n colours errHV_labels_curr[n], so that array needs at least 32 entries. For
                // n = 31 the int mask is negative, but uint & int is evaluated as long, and the
                // result still isolates bit 31 alone.
                for (byte n = 0; n < 32; n++) // Update all labels
                {
                    if ((value & (0x00000001 << n)) != 0)	// Fault has occured
                        errHV_labels_curr[n].BackColor = Color.OrangeRed;
                    else									// No Fault
                        errHV_labels_curr[n].BackColor = Color.LawnGreen;
                }
            }
        }

        /// <summary>
        /// Same binary text layout and per-bit colouring as Board_Stat_HV, applied to the latch
        /// label and errHV_labels_latch.
        /// </summary>
        public uint Latch_Stat_HV
        {

            set
            {
                lb_LatchStat_HV.Text = "Latch HV: "
                + Convert.ToString((value >> 28) & 0x0f, 2).PadLeft(4, '0') + " "
                + Convert.ToString((value >> 24) & 0x0f, 2).PadLeft(4, '0') + "  "
                + Convert.ToString((value >> 20) & 0x0f, 2).PadLeft(4, '0') + " "
                + Convert.ToString((value >> 16) & 0x0f, 2).PadLeft(4, '0') + "  "
                + Convert.ToString((value >> 12) & 0x0f, 2).PadLeft(4, '0') + " "
                + Convert.ToString((value >> 8) & 0x0f, 2).PadLeft(4, '0') + "  "
                + Convert.ToString((value >> 4) & 0x0f, 2).PadLeft(4, '0') + " "
                + Convert.ToString((value & 0x0f), 2).PadLeft(4, '0');


                for (byte n = 0; n < 32; n++) // Update all labels
                {
                    if ((value & (0x00000001 << n)) != 0)	// Fault has occured
                        errHV_labels_latch[n].BackColor = Color.OrangeRed;
                    else									// No Fault
                        errHV_labels_latch[n].BackColor = Color.LawnGreen;
                }

            }
        }


        /// <summary>
        /// Works like Fault_LV_stat: 0 gives one text, while 1 and any other value give another.
        /// The raw value is charted as HV_Fault.
        /// </summary>
        public byte Fault_HV_stat
        {

            set
            {
                switch (value)
                {
                    case 1:
                        this.lb_Fault_HV_stat.Text = "\x45\x72\x72\x6F\x72";
                        break;
                    case 0:
                        this.lb_Fault_HV_stat.Text = "\x6F\x6B";
                        break;
                    default:
                        this.lb_Fault_HV_stat.Text = "\x45\x72\x72\x6F\x72";
                        break;
                }

                LogWindow.RealtimeChartAddPoint("HV_Fault", value);
            }
        }

        /// <summary>
        /// Any nonzero value shows the same text.
        /// </summary>
        public byte UART_stat_HV
        {
            set
            {
                switch (value)
                {
                    case 0:
                        this.lb_UART_stat_HV.Text = "\x6F\x6B";
                        break;
                    default:
                        this.lb_UART_stat_HV.Text = "\x54\x69\x6D\x65\x6F\x75\x74";
                        break;
                }
            }
        }


        /// <summary>
        /// Codes 0x01 to 0x05 each have their own text; 0x00 and anything above 0x05 fall to the
        /// default.
        /// </summary>
        public byte UART_stat
        {
            set
            {

                switch (value)
                {
                    case 0x05:
                        this.lb_UART_stat_LV.Text = "\x50\x61\x72\x61\x6D\x53\x79\x6E\x63";
                        break;
                    case 0x04:
                        this.lb_UART_stat_LV.Text = "\x54\x69\x6D\x65\x6F\x75\x74";
                        break;
                    case 0x03:
                        this.lb_UART_stat_LV.Text = "\x52\x65\x53\x79\x6E\x63\x68";
                        break;
                    case 0x02:
                        this.lb_UART_stat_LV.Text = "\x41\x63\x74\x69\x76\x65";
                        break;
                    case 0x01:
                        this.lb_UART_stat_LV.Text = "\x49\x6E\x69\x74";
                        break;
                    default:
                        this.lb_UART_stat_LV.Text = "\x45\x72\x72\x6F\x72";
                        break;
                }

            }
        }

        public byte UART_ReSyncCntr
        {
            set
            {
                // "##0" still prints 0 as "0", and a byte never exceeds 255, so the count always
                // fits without grouping.
                lb_ReSync_cntr.Text = "ReSync: " + (value).ToString("##0");
                LogWindow.RealtimeChartAddPoint("ReSyncCount", value);
            }

        }


        /// <summary>
        /// Builds the same binary text as Board_Stat_HV, but the loop colours only bits 0 to 23
        /// into errSELV_labels_curr. Bits 24 to 31 appear in the text but colour no label, so that
        /// array needs only 24 entries.
        /// </summary>
        public uint Board_Stat_LV
        {

            set
            {
                lb_BoardStat_LV.Text = "BoardStat LV: "
                + Convert.ToString((value >> 28) & 0x0f, 2).PadLeft(4, '0') + " "
                + Convert.ToString((value >> 24) & 0x0f, 2).PadLeft(4, '0') + "  "
                + Convert.ToString((value >> 20) & 0x0f, 2).PadLeft(4, '0') + " "
                + Convert.ToString((value >> 16) & 0x0f, 2).PadLeft(4, '0') + "  "
                + Convert.ToString((value >> 12) & 0x0f, 2).PadLeft(4, '0') + " "
                + Convert.ToString((value >> 8) & 0x0f, 2).PadLeft(4, '0') + "  "
                + Convert.ToString((value >> 4) & 0x0f, 2).PadLeft(4, '0') + " "
                + Convert.ToString((value & 0x0f), 2).PadLeft(4, '0');

                for (byte n = 0; n < 24; n++) // Update all labels
                {
                    if ((value & (0x00000001 << n)) != 0)	// Fault has occured
                        errSELV_labels_curr[n].BackColor = Color.OrangeRed;
                    else									// No Fault
                        errSELV_labels_curr[n].BackColor = Color.LawnGreen;
                }
            }
        }


        /// <summary>
        /// Scales the raw count by 1.001 and keeps it as a double in I_U_rms for UpdateOutputPower.
        /// Raw 5 gives 5.005 and "05.0A". Raw 100 gives "100.1A", because "00.0" sets only the
        /// minimum number of digits.
        /// </summary>
        public ushort IHV_U_rms
        {
            set
            {
                decimal iu_rms = value * 1.001m;
                I_U_rms = (double)iu_rms;
                lb_IHV_U_rms.Text = iu_rms.ToString("00.0") + "A";
                LogWindow.RealtimeChartAddPoint("I_rms_U", iu_rms);
            }
        }

        /// <summary>
        /// Same scaling and formatting as IHV_U_rms, with the result stored in I_V_rms.
        /// </summary>
        public ushort IHV_V_rms
        {
            set
            {
                decimal iv_rms = value * 1.001m;
                I_V_rms = (double)iv_rms;
                lb_IHV_V_rms.Text = iv_rms.ToString("00.0") + "A";
                LogWindow.RealtimeChartAddPoint("I_rms_V", iv_rms);
            }
        }

        /// <summary>
        /// Same scaling and formatting as IHV_U_rms, with the result stored in I_W_rms.
        /// </summary>
        public ushort IHV_W_rms
        {
            set
            {
                decimal iw_rms = value * 1.001m;
                I_W_rms = (double)iw_rms;
                lb_IHV_W_rms.Text = iw_rms.ToString("00.0") + "A";
                LogWindow.RealtimeChartAddPoint("I_rms_W", iw_rms);
            }
        }

        /// <summary>
        /// Scaled by 0.080566 and, unlike the phase currents, not stored for UpdateOutputPower. Raw
        /// 1000 gives 80.566, shown as "80.6A" and charted as I_avg_DCLink.
        /// </summary>
        public ushort IHV_IDC_rms
        {
            set
            {
                decimal idc_rms = value * 0.080566m;

                lb_IHV_IDC_rms.Text = idc_rms.ToString("00.0") + "A";
                LogWindow.RealtimeChartAddPoint("I_avg_DCLink", idc_rms);
            }
        }

        /// <summary>
        /// Treats value / 32767 as a fraction of a full turn and stores its cosine in cos_phi. 0
        /// gives 1.00, and 8192 is about a quarter turn, giving 0.00. Because cosine is even, -8192
        /// gives the same result as 8192.
        /// </summary>
        public short PHV_phase
        {
            set
            {
                cos_phi = Math.Cos((value / 32767.0d) * 2.0d * Math.PI);
                lb_PHV_phase.Text = cos_phi.ToString("0.00");
                LogWindow.RealtimeChartAddPoint("cos_phi", (decimal)cos_phi);
            }
        }

        /// <summary>
        /// Scaled by 0.23092: raw 1000 gives 230.92, shown as "230.9V".
        /// </summary>
        public ushort VHV_ACR_ripple
        {
            set
            {
                decimal v_acr_ripple = value * 0.23092m;

                lb_VHV_ACR_ripple.Text = v_acr_ripple.ToString("##0.#") + "V";
                LogWindow.RealtimeChartAddPoint("V_ACR_ripple", v_acr_ripple);
            }
        }

        /// <summary>
        /// Reads V_DCLink and DutyCycle together with the stored rms currents and cos_phi, so the
        /// result follows whichever values were written last.
        /// </summary>
        public void UpdateOutputPower()
        {
            // Example: V_DCLink 400 and DutyCycle 0.5 give 200 / √2 ≈ 141.4, and times 1.154 ≈
            // 163.2. With 10 on each phase, the root-sum-square is √300 ≈ 17.32, so S_OUT ≈ 2827
            // and the label shows "2827VA".
            double S_OUT = ((V_DCLink * DutyCycle) / Math.Sqrt(2.0d)) * 1.154d * Math.Sqrt(I_U_rms * I_U_rms + I_V_rms * I_V_rms + I_W_rms * I_W_rms);
            // With cos_phi 0.9, the example gives P_OUT ≈ 2544, shown as "2544W". A negative
            // cos_phi makes P_OUT negative.
            double P_OUT = S_OUT * cos_phi;

            lb_PHV_SOUT.Text = S_OUT.ToString("0") + "VA";
            LogWindow.RealtimeChartAddPoint("S_OUT", (decimal)S_OUT);

            lb_PHV_POUT.Text = P_OUT.ToString("0") + "W";
            LogWindow.RealtimeChartAddPoint("P_OUT", (decimal)P_OUT);
        }

        /// <summary>
        /// Releases the resources used by the form
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only Dispose(true) releases the components container, and a null container is
            // skipped. base.Dispose runs in both cases, so the Form base class always does its own
            // cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
