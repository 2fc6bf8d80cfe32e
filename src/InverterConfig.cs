/*
 * Holds nine byte-wide settings as independent read-write properties that start at zero, with no
 * checks on their values or links between them.
 */
namespace DriveDemo
{
    public class InverterConfig
    {
        public byte PolePairs { set; get; }
        public byte V_per_Hz_Factor { set; get; }
        public byte V_offset { set; get; }
        public byte U_slewrate { set; get; }
        public byte V_slewrate { set; get; }
        public byte W_slewrate { set; get; }
        public byte ManualMode { set; get; }
        public byte AutoStart { set; get; }
        public byte IGBT_OT_shutdown { set; get; }
    }
}
