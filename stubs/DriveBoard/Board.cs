// STAND-IN: the XMC motor-drive inverter demo board (LV and HV boards), not the project's own code.
// One model of the board's state that computes every answer from it; used in process behind
// stubs/WinUSBNet (USB) and by the console host (Host.cs) behind the serial links.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DriveBoard
{
    public class Board
    {
        readonly bool serialLink;   // answers over the serial link: Comm_Mode 2, status texts end with 0x08
        bool running, led;
        float speed;
        ushort amplitude;
        byte[] config = { 2, 10, 5, 0x15, 120 };
        byte[] flash;
        readonly short[] parameters = new short[512];
        readonly string[] names = new string[512];
        uint latch;                 // HV latch register; bit 29 = OCD1
        byte scopeState;            // 0 idle, 1 armed, 2 data ready
        ushort prescaler = 1;
        readonly byte[] scopeChannels = new byte[2];
        int tick;

        public Board(bool serialLink)
        {
            this.serialLink = serialLink;
            string[] preset = { "POLEPAIR", "SPEEDMAX", "ACCEL", "KP_SPEED", "KI_SPEED", "FAN_MIN" };
            short[] values = { 2, 3000, 500, 120, 15, 20 };
            for (int i = 0; i < preset.Length; i++) { names[i] = preset[i]; parameters[i] = values[i]; }
            flash = (byte[])config.Clone();
        }

        /// Carries out one command frame and returns the board's answer (empty when it has none).
        public byte[] Execute(byte[] frame)
        {
            switch (frame[0])
            {
                case 0x02: return new byte[] { 0x02, 1, 4, 2 };
                case 0x03: led = !led; return Status(led ? "LED on" : "LED off");
                case 0x04: running = true; return Status("Motor started");
                case 0x05: running = false; return Status("Motor stopped");
                case 0x06: return Frame(0x06, U16("IHV_U_rms"), U16("IHV_V_rms"), U16("IHV_W_rms"), U16("IHV_IDC_rms"),
                    U16("PHV_phase"), U16("VHV_ACR_ripple"), U8("Duty"));
                case 0x07:
                    speed = BitConverter.ToSingle(frame, 1);
                    return Status("Speed set to " + speed.ToString(System.Globalization.CultureInfo.InvariantCulture));
                case 0x0A: return Frame(0x0A, U16("VLV_V24"), U16("VLV_V24_STO"), U16("VLV_V6"), U16("VLV_V9"),
                    U16("VLV_V5GPHSSI"), U16("VLV_V5CAN"), U16("VLV_Vsense"), U16("VLV_Vdisp"), U16("VLV_Vusb"),
                    U16("TLV_Tcoolair"), U8("VLV_V33"), U8("IFMode"), U8("Display"), U8("FanMain_stat"), U8("FanMain_dc"),
                    U16("FanMain_speed"), U8("FanAux_ctrl"), U8("Fault_LV"), U8("UART_stat_In"), U8("Resync_cntr"),
                    U32("Status_SELV"));
                case 0x0B: return Frame(0x0B, U16("VHV_ACR"), U16("VHV_DCL"), U16("VHV_V15"), U16("VHV_V_GD_SUP"),
                    U16("VHV_V5"), U16("VHV_V3V3uC"), U16("VHV_V3V3Sense"), U16("THV_T_Sense1"), U16("THV_T_Sense2"),
                    U16("THV_T_Board"), U16("THV_T_cool"), U16("THV_T_ambiant"), U16("THV_T_sense_out"),
                    U16("THV_T_IGBT_NTC"), U8("Fault_in"), U8("OCD1"), U8("OCD2"), U8("Fault_out"), U32("Status_HV"),
                    U32("Latch_HV"), U8("Fault_HV"), U8("UART_stat_Out"), new byte[2]);
                case 0x0C: latch = 0; return Status("HV error reset");
                case 0x0D:
                case 0x0E:
                    if (serialLink) return Status("Parameters are read over USB");
                    byte[] block = new byte[1 + 5120];
                    block[0] = 0x0D;
                    for (int i = 0; i < 512; i++)
                    {
                        if (names[i] != null) Encoding.ASCII.GetBytes(names[i], 0, names[i].Length, block, 1 + i * 10);
                        BitConverter.GetBytes(parameters[i]).CopyTo(block, 1 + i * 10 + 8);
                    }
                    return block;
                case 0x0F:
                    uint id = BitConverter.ToUInt32(frame, 1);
                    float value = BitConverter.ToSingle(frame, 5);
                    if (id >= 512) return Status("Parameter " + id + " does not exist");
                    parameters[id] = (short)value;
                    if (names[id] == null) names[id] = "PAR" + id;
                    return Status("Parameter " + id + " set to " + parameters[id]);
                case 0x10:
                    amplitude = (ushort)((frame[1] << 8) | frame[2]);
                    return Status("Amplitude set to " + amplitude);
                case 0x11:
                    byte state = scopeState;
                    if (scopeState == 1) scopeState = 2;  // the capture ends after the trigger
                    return new byte[] { 0x11, state };
                case 0x12:
                    prescaler = (ushort)Math.Max(1, (frame[1] << 8) | frame[2]);
                    scopeChannels[0] = frame[3];
                    scopeChannels[1] = frame[4];
                    scopeState = 1;
                    return Status("Scope armed: prescaler " + prescaler + ", channels " + frame[3] + "/" + frame[4]);
                case 0x13: return ScopeBlock(frame[3], (ushort)((frame[1] << 8) | frame[2]));
                case 0x14:
                    config = new byte[] { frame[1], frame[2], frame[3], frame[4], frame[5] };
                    return Status("Inverter config set");
                case 0x15: return Frame(0x15, config);
                case 0x16: flash = (byte[])config.Clone(); return new byte[] { 0x16, 0 };
                case 0x17:
                    latch |= 1u << 29;
                    return Status("SC pulse fired: " + ((frame[1] << 8) | frame[2]) + " us on channel " + frame[3]);
                case 0x18: return new byte[] { 0x18, 2, 1, 0 };
                default: return Status("Unknown command " + frame[0]);
            }
        }

        /// Every measurement by the name the HSSI demo asks for, as raw ADC integers, at this data refresh.
        public Dictionary<string, int> Values()
        {
            int wobble = (tick++ % 7) - 3;          // a live reading moves a little from refresh to refresh
            int current = running ? amplitude / 100 : 0;
            int heat = running ? amplitude / 200 : 0;
            int duty = running ? Math.Min(100, 20 + amplitude / 20) : 0;
            int dcl = 1407 + wobble;                 // 325 V
            double s = dcl * 0.23092 * duty / 100.0 / Math.Sqrt(2.0) * 1.154 * Math.Sqrt(3.0) * current;
            var v = new Dictionary<string, int>
            {
                { "IHV_U_rms", current }, { "IHV_V_rms", current }, { "IHV_W_rms", current },
                { "IHV_IDC_rms", (int)(0.8 * current / 0.080566) }, { "PHV_phase", running ? 3000 : 0 },
                { "VHV_ACR_ripple", 43 + wobble }, { "Duty", duty },
                { "VLV_V24", 2952 + wobble }, { "VLV_V24_STO", 2950 }, { "VLV_V6", 2479 }, { "VLV_V9", 2922 },
                { "VLV_V5GPHSSI", 3103 }, { "VLV_V5CAN", 3100 }, { "VLV_Vsense", 3105 }, { "VLV_Vdisp", 3101 },
                { "VLV_Vusb", 3041 }, { "TLV_Tcoolair", 2100 - 40 * heat + wobble }, { "VLV_V33", 33 },
                { "IFMode", serialLink ? 2 : 1 }, { "Display", 1 }, { "FanMain_stat", running ? 3 : 1 },
                { "FanMain_dc", running ? Math.Min(100, 30 + heat * 5) : 0 }, { "FanMain_speed", running ? 900 + heat * 150 : 0 },
                { "FanAux_ctrl", running ? 1 : 0 }, { "Fault_LV", 0 }, { "UART_stat_In", 2 }, { "Resync_cntr", 0 },
                { "Status_SELV", 0 },
                { "VHV_ACR", 996 + wobble }, { "VHV_DCL", dcl }, { "VHV_V15", 2885 }, { "VHV_V_GD_SUP", 2880 },
                { "VHV_V5", 3103 }, { "VHV_V3V3uC", 2048 }, { "VHV_V3V3Sense", 2046 },
                { "THV_T_Sense1", 2544 - 56 * heat + wobble }, { "THV_T_Sense2", 2540 - 56 * heat },
                { "THV_T_Board", 2490 - 30 * heat }, { "THV_T_cool", 2600 - 40 * heat }, { "THV_T_ambiant", 2602 },
                { "THV_T_sense_out", 2560 - 50 * heat }, { "THV_T_IGBT_NTC", 3239 - 55 * heat + wobble },
                { "Fault_in", 0 }, { "OCD1", (int)(latch >> 29) & 1 }, { "OCD2", 0 }, { "Fault_out", 0 },
                { "Status_HV", (int)latch }, { "Latch_HV", (int)latch }, { "Fault_HV", latch != 0 ? 1 : 0 },
                { "UART_stat_Out", 0 }, { "PHV_SOUT", (int)s }, { "PHV_POUT", (int)(s * Math.Cos(3000 / 32767.0 * 2 * Math.PI)) },
                { "Errors_SELV", 0 }, { "Status_H_HV_Current", (int)latch }
            };
            return v;
        }

        Dictionary<string, int> snapshot;
        byte[] U8(string name) { return new[] { (byte)Snap(name) }; }
        byte[] U16(string name) { return BitConverter.GetBytes((ushort)Snap(name)); }
        byte[] U32(string name) { return BitConverter.GetBytes((uint)Snap(name)); }
        int Snap(string name)
        {
            if (snapshot == null) snapshot = Values();   // one data refresh for all fields of a frame
            return snapshot[name];
        }

        byte[] Frame(byte command, params byte[][] parts)
        {
            var ms = new MemoryStream();
            ms.WriteByte(command);
            foreach (byte[] p in parts) ms.Write(p, 0, p.Length);
            snapshot = null;
            return ms.ToArray();
        }

        byte[] ScopeBlock(byte channel, ushort block)
        {
            byte[] answer = new byte[1 + 3 + 1024];
            answer[0] = 0x13;
            answer[1] = channel;
            BitConverter.GetBytes(block).CopyTo(answer, 2);
            double shift = scopeChannels[channel & 1] * 2.0 * Math.PI / 3.0;
            int peak = running ? Math.Min((int)short.MaxValue, (int)amplitude) : 0;
            for (int k = 0; k < 512; k++)
            {
                double phase = 2.0 * Math.PI * (block * 512 + k) / (64.0 * prescaler) + shift;
                BitConverter.GetBytes((short)(peak * Math.Sin(phase))).CopyTo(answer, 4 + 2 * k);
            }
            return answer;
        }

        byte[] Status(string text)
        {
            byte[] answer = new byte[text.Length + 2];
            answer[0] = 0x01;
            Encoding.ASCII.GetBytes(text, 0, text.Length, answer, 1);
            answer[answer.Length - 1] = (byte)(serialLink ? 0x08 : 0x0A);
            return answer;
        }
    }
}
