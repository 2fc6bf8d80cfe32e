/*
 * Shows live board telemetry in a WinForms window. Raw counts and a mode byte written to
 * write-only setters are turned into volts, degrees Celsius or text, printed into labels, and most
 * are also pushed as named points into the logger window's realtime chart. Voltages use a fixed
 * multiplier per channel. Temperatures go through CalcNTCTempLUT with one of the descending lookup
 * tables, and the IGBT channel also goes through an NTC_CalcHelper. Form1_Load must run before the
 * setters are used, because it builds that helper, fills the bit-indexed error label arrays and,
 * when no logger window was given, starts the communication thread.
 */
using System;
using System.Windows.Forms;
using System.Runtime;
using System.Runtime.Remoting.Messaging;
using System.Threading;



namespace DriveDemo
{
    public partial class Form1 : Form
    {
        //========================================================================= 
        //                               PRIVATE VARIABLES
        //========================================================================= 
        float converter;

        /// <summary>
        /// Logger window received in the constructor; every measurement setter below calls
        /// RealtimeChartAddPoint on it, so it is shared state for the whole display.
        /// </summary>
        LoggerWindow LogWindow;
        /// <summary>
        /// Created in Form1_Load, not in the constructor, so VHV_Tsense_IGBT must not be set before
        /// the form has loaded.
        /// </summary>
        NTC_CalcHelper IGBT_NTC;

        double I_U_rms;
        double I_V_rms;
        double I_W_rms;
        double cos_phi;
        /// <summary>
        /// Last DC link voltage in volts, written by VHV_DCL_display as a double copy of the same
        /// decimal value it prints and charts.
        /// </summary>
        double V_DCLink;
        public double DutyCycle;

        //========================================================================= 
        //                               CONTROLS
        //=========================================================================
        private PictureBox pictureBox1;
        private Label lb_VLV_24V;
        private Label lb_VLV_6V;
        private Label lb_VLV_9VSpeed;
        private Label lb_VLV_V5GPHSSI;
        private Label lb_VLV_V5CAN;
        private Label lb_VLV_V5Sense;
        private Label lb_VLV_V5Display;
        private Label lb_VLV_3V3uC;
        private Label lb_VLV_VUSBin;
        private Label lb_IFMode;
        private Label lb_FanMain_DC;
        private Label lb_FanMain_speed;
        private Label lb_TLV_Cooler;
        private Label lb_FanAux_stat;
        private Label lb_VHV_15V;
        private Label lb_VHV_5V;
        private Label lb_VHV_3V3uC;
        private Label lb_VHV_3V3Sense;
        private Label lb_THV_Tsense1;
        private Label lb_THV_Tsense2;
        private Label lb_THV_T_board;
        private Label lb_THV_T_cool;
        private Label lb_THV_T_ambiant;
        private Label lb_THV_Tsense_out;
        private Label lb_THV_TIGBT;
        private Label lb_IFStat_Display;
        private Label lb_OCD1_Latch;
        private Label lb_OCD2;
        private Label lb_VHV_ACR;
        private Label lb_Fault_HV_stat;
        private Label lb_Fault_LV_stat;
        private Label lb_UART_stat_LV;
        private Label lb_BoardStat_LV;
        private Label lb_BoardStat_HV;
        private Label lb_ReSync_cntr;
        private Label lb_LatchStat_HV;
        private Label lb_Fault_out_HV;
        private Label lb_Fault_in_HV;
        private Label lb_UART_stat_HV;
        private Label lb_VHV_DCL;
        private Label lbl_errHV_current_b31;
        private Label lbl_errHV_current_b30;
        private Label lbl_errHV_current_b29;
        private Label lbl_errHV_current_b28;
        private Label lbl_errHV_current_b24;
        private Label lbl_errHV_current_b23;
        private Label lbl_errHV_current_b22;
        private Label lbl_errHV_current_b21;
        private Label lbl_errHV_current_b20;
        private Label lbl_errHV_current_b16;
        private Label lbl_errHV_current_b19;
        private Label lbl_errHV_current_b15;
        private Label lbl_errHV_current_b18;
        private Label lbl_errHV_current_b14;
        private Label lbl_errHV_current_b17;
        private Label lbl_errHV_current_b13;
        private Label lbl_errHV_current_b07;
        private Label lbl_errHV_current_b11;
        private Label lbl_errHV_current_b03;
        private Label lbl_errHV_current_b06;
        private Label lbl_errHV_current_b10;
        private Label lbl_errHV_current_b02;
        private Label lbl_errHV_current_b05;
        private Label lbl_errHV_current_b09;
        private Label lbl_errHV_current_b01;
        private Label lbl_errHV_current_b12;
        private Label lbl_errHV_current_b04;
        private Label lbl_errHV_current_b08;
        private Label lbl_errHV_current_b00;
        private Label lbl_errHV_current_b25;
        private Label lbl_errHV_current_b26;
        private Label lbl_errHV_current_b27;
        private Label lbl_errSELV_current_b20;
        private Label lbl_errSELV_current_b07;
        private Label lbl_errSELV_current_b16;
        private Label lbl_errSELV_current_b11;
        private Label lbl_errSELV_current_b03;
        private Label lbl_errSELV_current_b19;
        private Label lbl_errSELV_current_b23;
        private Label lbl_errSELV_current_b06;
        private Label lbl_errSELV_current_b15;
        private Label lbl_errSELV_current_b10;
        private Label lbl_errSELV_current_b02;
        private Label lbl_errSELV_current_b18;
        private Label lbl_errSELV_current_b22;
        private Label lbl_errSELV_current_b05;
        private Label lbl_errSELV_current_b14;
        private Label lbl_errSELV_current_b09;
        private Label lbl_errSELV_current_b01;
        private Label lbl_errSELV_current_b17;
        private Label lbl_errSELV_current_b12;
        private Label lbl_errSELV_current_b21;
        private Label lbl_errSELV_current_b04;
        private Label lbl_errSELV_current_b13;
        private Label lbl_errSELV_current_b08;
        private Label lbl_errSELV_current_b00;
        private GroupBox groupBox1;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private ToolTip toolTip1;
        private Label lbl_errHV_latch_b31;
        private Label lbl_errHV_latch_b20;
        private Label lbl_errHV_latch_b00;
        private Label lbl_errHV_latch_b24;
        private Label lbl_errHV_latch_b08;
        private Label lbl_errHV_latch_b25;
        private Label lbl_errHV_latch_b13;
        private Label lbl_errHV_latch_b26;
        private Label lbl_errHV_latch_b04;
        private Label lbl_errHV_latch_b27;
        private Label lbl_errHV_latch_b21;
        private Label lbl_errHV_latch_b07;
        private Label lbl_errHV_latch_b12;
        private Label lbl_errHV_latch_b16;
        private Label lbl_errHV_latch_b17;
        private Label lbl_errHV_latch_b11;
        private Label lbl_errHV_latch_b01;
        private Label lbl_errHV_latch_b30;
        private Label lbl_errHV_latch_b28;
        private Label lbl_errHV_latch_b03;
        private Label lbl_errHV_latch_b09;
        private Label lbl_errHV_latch_b19;
        private Label lbl_errHV_latch_b14;
        private Label lbl_errHV_latch_b23;
        private Label lbl_errHV_latch_b05;
        private Label lbl_errHV_latch_b06;
        private Label lbl_errHV_latch_b22;
        private Label lbl_errHV_latch_b15;
        private Label lbl_errHV_latch_b18;
        private Label lbl_errHV_latch_b10;
        private Label lbl_errHV_latch_b02;
        private Label lbl_errHV_latch_b29;
        private Label lb_VLV_24V_STO;
        private Label lb_VHV_GD_SUP;
        private Label lb_THV_TIGBT_LUT;
        private GroupBox groupBox2;
        private Label label1;
        private Label lb_IHV_W_rms;
        private Label label6;
        private Label lb_IHV_V_rms;
        private Label label4;
        private Label lb_IHV_IDC_rms;
        private Label label9;
        private Label lb_IHV_U_rms;
        private Label label2;
        private Label label8;
        private Label lb_PHV_phase;
        private Label label12;
        private Label label11;
        private Label label14;
        private Label lb_VHV_ACR_ripple;
        private GroupBox groupBox3;
        private Label lb_PHV_POUT;
        private Label lb_PHV_SOUT;
        private Label label7;
        private Label label5;

        /// <summary>
        /// Bit-indexed label tables: element i is the label whose name ends in bit number i, so a
        /// bit position can be used directly as an index. Every element is null until Form1_Load
        /// fills it.
        /// </summary>
        private Label[] errHV_labels_curr = new Label[32];
        /// <summary>
        /// Same layout as errHV_labels_curr (32 entries, index = bit number), but holding the latch
        /// labels.
        /// </summary>
        private Label[] errHV_labels_latch = new Label[32];
        /// <summary>
        /// SELV current-error labels: 24 entries, bits 0 to 23, filled in Form1_Load.
        /// </summary>
        private Label[] errSELV_labels_curr = new Label[24];

        private System.ComponentModel.IContainer components = null;

        //========================================================================= 
        //                               CONSTANTS
        //=========================================================================
        // These Tables are copies from the µC FW.
        public UInt16[] NTC_Board_LUT = new UInt16[]{4090 ,4028 ,3966 ,3903 ,3840 ,3777 ,3714 ,3650 ,3587 ,3523 ,3460 ,3397 ,3333 ,3270 ,3208 ,3145 ,3083 ,3021 ,2960 ,2899 ,
            2839 ,2779 ,2720 ,2662 ,2604 ,2546 ,2490 ,2434 ,2379 ,2325 ,2272 ,2219 ,2168 ,2117 ,2067 ,2018 ,1969 ,1922 ,1875 ,1830 ,1785 ,1741 ,1698 ,1656 ,1615 ,1575 ,1536 ,1497 ,
            1460 ,1423 ,1387 ,1352 ,1318 ,1284 ,1252 ,1220 ,1189 ,1158 ,1129 ,1100 ,1072 ,1044 ,1018 ,992  ,966  ,942  ,918  ,894  ,872  ,849  ,828  ,807  ,786  ,766  ,747  ,728  ,
            710  ,692  ,674  ,657  ,641  ,625  ,609  ,594  ,579  ,565  ,551  ,537  ,524  ,511  ,499  ,487  ,475  ,463  ,452  ,441  ,431  ,420  ,410  ,400  ,391  ,382  ,372  ,364  ,
            355  ,347  ,339  ,331  ,323  ,316  ,308  ,301  ,294  ,288  ,281  ,275  ,269  ,263  ,257  ,251  ,245  ,240  ,235  ,229  ,224  ,219  ,215  ,210  ,205  ,201  ,197  ,193  ,
            188  ,184  ,181  ,177  ,173  ,169  ,166  ,162  ,159  ,156  ,153  ,149  ,146  ,143  ,141  ,138  ,135  ,132  ,130 };
        /// <summary>
        /// Lookup table read by VLV_Tsense_display. Like the other tables, its values fall steadily
        /// from the first entry to the last, so larger raw values belong to earlier positions in
        /// the table.
        /// </summary>
        public ushort[] NTC_Heatsink_LUT = new ushort[] { 3896, 3820,3744,3668,3591,3514,3438,3361,3285,3209,3134,3058,2984,2910,2836,2764,2692,2621,2552,2483,2415,2349,2283,2219,2156,2094,2034,1974,1916,1860,1804,1750,1697,1646,1596,1547,1499,1453,1408,1364,1322,1280,1240,1201,1163,1126,1091,1056,1023, 990,959,929,899,871,843,816,790,765,741,718,695,673,652,632,612,593,574,556,539,522,506,491,475,461,447,433,420,407,395,383,372,361,350,340,329,320,310,301,292,284,276,268,260,253,245,238,232,225,219,213,207,201,195,190,185,180,175,170,165,161,157,152,148,144,141,137,133,130,126,123,120,117,114,111,108,106 };
        /// <summary>
        /// Lookup table shared by the Tsense1, Tsense2, T_cool, T_ambiant and Tsense_out setters,
        /// always behind their value &lt; 3723 check.
        /// </summary>
        public UInt16[] NTC_ExtSmall_LUT = new UInt16[]{4121,4058,3994,3930,3866,3802,3737,3672,3607,3542,3477,3412,3348,3283,3219,3155,3092,3028,2966,2904,
            2842,2781,2721,2661,2602,2544,2486,2429,2374,2318,2264,2211,2158,2107,2056,2006,1957,1909,1862,1816,1771,1727,1684,1641,1600,1559,1520,1481,1443,1406,1370,1335,1301,
            1267,1235,1203,1172,1141,1112,1083,1055,1028,1001,975,950,925,902,878,856,834,812,791,771,751,732,713,695,678,660,644,627,612,596,581,567,553,539,525,512,500,487,475,
            464,452,441,431,420,410,400,391,381,372,363,355,346,338,330,323,315,308,301,294,287,280,274,268,262,256,250,245,239,234,229,224,219,214,209,205,200,196,192,188,184,
            180,176,172,169,165,162,158,155,152,149,146,143,140,137,134,132,129,126,124,121,119,117,114,112,110,108,106,104,102,100,98,96,94,93,91,89,88,86,84,83,81,80,78,77,76,
            74,73,72};
        /// <summary>
        /// Lookup table read by VHV_Tsense_IGBT for the second, LUT-based IGBT temperature label.
        /// The first temperature comes from the NTC_CalcHelper instead.
        /// </summary>
        public UInt16[] NTC_IGBT_LUT = new UInt16[]{4680,4633,4582,4529,4472,4412,4361,4308,4251,4191,4128,4075,4019,3961,3899,3834,3779,3723,3663,3601,3536,3481,3424,
            3365,3303,3239,3185,3129,3071,3011,2949,2896,2842,2787,2729,2669,2619,2568,2515,2461,2405,2358,2309,2260,2209,2158,2114,2069,2024,1977,1929,1889,1848,1807,1764,
            1721,1684,1647,1609,1571,1532,1498,1465,1431,1396,1361,1332,1302,1271,1240,1209,1183,1156,1128,1101,1073,1050,1026,1002,978,953,932,911,890,868,847,828,809,791,
            772,753,736,720,703,687,670,655,641,626,612,597,584,571,558,545,532,521,510,499,487,476,466,456,446,436,426,417,408,400,391,382,374,366,359,351,343,336,329,322,
            316,309,303,297,290,284,278,273,268,262,257,251,247,242,237,232,227,223,219,215,210,206};


        //========================================================================= 
        public Form1(Main Window, LoggerWindow LogWindow_)
        {
            // Creates the designer controls. The labels referenced by the setters and by
            // Form1_Load exist only after this call.
            InitializeComponent();
            // Only the logger reference is kept from the constructor arguments. If it is null,
            // Form1_Load takes the branch that starts the communication thread.
            LogWindow = LogWindow_;
        }
        //========================================================================= 
        private void Form1_Load(object sender, EventArgs e)
        {
            // Helper configured with named parameters for the IGBT sensor: R25C_ 5000, pull-up
            // voltage 5.0, pull-up resistance 4700, beta_ 3433, ADC reference 3.3 and ADC_Res_
            // 4096. GetTempFromADCReading in VHV_Tsense_IGBT turns raw counts into a temperature
            // with these values. They are decimal literals (M suffix) except the integers.
            IGBT_NTC = new NTC_CalcHelper
            (
                R25C_: 5000,
                Vpu_: 5.0M,
                Rpu_: 4700,
                beta_: 3433,
                ADC_Vref_: 3.3M,
                ADC_Res_: 4096
            );

            // HV Errors
            errHV_labels_curr[0] = lbl_errHV_current_b00; errHV_labels_curr[1] = lbl_errHV_current_b01; errHV_labels_curr[2] = lbl_errHV_current_b02; errHV_labels_curr[3] = lbl_errHV_current_b03; errHV_labels_curr[4] = lbl_errHV_current_b04; errHV_labels_curr[5] = lbl_errHV_current_b05; errHV_labels_curr[6] = lbl_errHV_current_b06; errHV_labels_curr[7] = lbl_errHV_current_b07;
            // Continues the one-to-one mapping, eight bits per line; bits 8 to 31 follow the same
            // rule of array index equal to the bit number in the label name.
            errHV_labels_curr[8] = lbl_errHV_current_b08; errHV_labels_curr[9] = lbl_errHV_current_b09; errHV_labels_curr[10] = lbl_errHV_current_b10; errHV_labels_curr[11] = lbl_errHV_current_b11; errHV_labels_curr[12] = lbl_errHV_current_b12; errHV_labels_curr[13] = lbl_errHV_current_b13; errHV_labels_curr[14] = lbl_errHV_current_b14; errHV_labels_curr[15] = lbl_errHV_current_b15;
            errHV_labels_curr[16] = lbl_errHV_current_b16; errHV_labels_curr[17] = lbl_errHV_current_b17; errHV_labels_curr[18] = lbl_errHV_current_b18; errHV_labels_curr[19] = lbl_errHV_current_b19; errHV_labels_curr[20] = lbl_errHV_current_b20; errHV_labels_curr[21] = lbl_errHV_current_b21; errHV_labels_curr[22] = lbl_errHV_current_b22; errHV_labels_curr[23] = lbl_errHV_current_b23;
            errHV_labels_curr[24] = lbl_errHV_current_b24; errHV_labels_curr[25] = lbl_errHV_current_b25; errHV_labels_curr[26] = lbl_errHV_current_b26; errHV_labels_curr[27] = lbl_errHV_current_b27; errHV_labels_curr[28] = lbl_errHV_current_b28; errHV_labels_curr[29] = lbl_errHV_current_b29; errHV_labels_curr[30] = lbl_errHV_current_b30; errHV_labels_curr[31] = lbl_errHV_current_b31;

            // Latch labels are mapped exactly like the current labels, so the same bit index
            // addresses the matching label in both tables.
            errHV_labels_latch[0] = lbl_errHV_latch_b00; errHV_labels_latch[1] = lbl_errHV_latch_b01; errHV_labels_latch[2] = lbl_errHV_latch_b02; errHV_labels_latch[3] = lbl_errHV_latch_b03; errHV_labels_latch[4] = lbl_errHV_latch_b04; errHV_labels_latch[5] = lbl_errHV_latch_b05; errHV_labels_latch[6] = lbl_errHV_latch_b06; errHV_labels_latch[7] = lbl_errHV_latch_b07;
            errHV_labels_latch[8] = lbl_errHV_latch_b08; errHV_labels_latch[9] = lbl_errHV_latch_b09; errHV_labels_latch[10] = lbl_errHV_latch_b10; errHV_labels_latch[11] = lbl_errHV_latch_b11; errHV_labels_latch[12] = lbl_errHV_latch_b12; errHV_labels_latch[13] = lbl_errHV_latch_b13; errHV_labels_latch[14] = lbl_errHV_latch_b14; errHV_labels_latch[15] = lbl_errHV_latch_b15;
            errHV_labels_latch[16] = lbl_errHV_latch_b16; errHV_labels_latch[17] = lbl_errHV_latch_b17; errHV_labels_latch[18] = lbl_errHV_latch_b18; errHV_labels_latch[19] = lbl_errHV_latch_b19; errHV_labels_latch[20] = lbl_errHV_latch_b20; errHV_labels_latch[21] = lbl_errHV_latch_b21; errHV_labels_latch[22] = lbl_errHV_latch_b22; errHV_labels_latch[23] = lbl_errHV_latch_b23;
            errHV_labels_latch[24] = lbl_errHV_latch_b24; errHV_labels_latch[25] = lbl_errHV_latch_b25; errHV_labels_latch[26] = lbl_errHV_latch_b26; errHV_labels_latch[27] = lbl_errHV_latch_b27; errHV_labels_latch[28] = lbl_errHV_latch_b28; errHV_labels_latch[29] = lbl_errHV_latch_b29; errHV_labels_latch[30] = lbl_errHV_latch_b30; errHV_labels_latch[31] = lbl_errHV_latch_b31;

            // SELV Errors
            errSELV_labels_curr[0] = lbl_errSELV_current_b00; errSELV_labels_curr[1] = lbl_errSELV_current_b01; errSELV_labels_curr[2] = lbl_errSELV_current_b02; errSELV_labels_curr[3] = lbl_errSELV_current_b03; errSELV_labels_curr[4] = lbl_errSELV_current_b04; errSELV_labels_curr[5] = lbl_errSELV_current_b05; errSELV_labels_curr[6] = lbl_errSELV_current_b06; errSELV_labels_curr[7] = lbl_errSELV_current_b07;
            // SELV bits 8 to 23 complete the 24-entry table; there is no slot beyond index 23.
            errSELV_labels_curr[8] = lbl_errSELV_current_b08; errSELV_labels_curr[9] = lbl_errSELV_current_b09; errSELV_labels_curr[10] = lbl_errSELV_current_b10; errSELV_labels_curr[11] = lbl_errSELV_current_b11; errSELV_labels_curr[12] = lbl_errSELV_current_b12; errSELV_labels_curr[13] = lbl_errSELV_current_b13; errSELV_labels_curr[14] = lbl_errSELV_current_b14; errSELV_labels_curr[15] = lbl_errSELV_current_b15;
            errSELV_labels_curr[16] = lbl_errSELV_current_b16; errSELV_labels_curr[17] = lbl_errSELV_current_b17; errSELV_labels_curr[18] = lbl_errSELV_current_b18; errSELV_labels_curr[19] = lbl_errSELV_current_b19; errSELV_labels_curr[20] = lbl_errSELV_current_b20; errSELV_labels_curr[21] = lbl_errSELV_current_b21; errSELV_labels_curr[22] = lbl_errSELV_current_b22; errSELV_labels_curr[23] = lbl_errSELV_current_b23;

            // The communication thread is started only when no logger window was supplied; with a
            // logger window present, nothing in this method starts it.
            if (LogWindow == null)
            {
                // Launch communication thread
                CommCheckThread = new Thread(this.HSSI_Communication);
                // A background thread does not keep the process alive, so closing the application
                // ends HSSI_Communication without any explicit join or stop.
                CommCheckThread.IsBackground = true;
                CommCheckThread.Start();
            }
        }

        //========================================================================= 
        #region Display Setters
        public ushort VHV_ACR_display
        {
            // All display setters touch WinForms labels, so they must run on the thread that owns
            // the form; callers on a worker thread need to marshal through Invoke or BeginInvoke.
            set
            {
                // The ushort is promoted to decimal before the multiply, so no integer overflow
                // occurs. Example: 1000 * 0.23092 = 230.92, which prints as "230.9V" because
                // "##0.#" keeps at most one decimal and rounds.
                Decimal volt = value * 0.23092M;
                lb_VHV_ACR.Text = volt.ToString("##0.#") + "V";
                // The unrounded decimal goes to the chart, so the chart keeps more precision than
                // the label shows.
                LogWindow.RealtimeChartAddPoint("V_ACR", volt);
            }
        }
        public ushort VHV_DCL_display
        {
            set
            {
                // Same scale as VHV_ACR_display. Example: 2500 * 0.23092 = 577.3, which prints as
                // "577.3V" and is also stored in V_DCLink as 577.3.
                Decimal volt = value * 0.23092M;
                lb_VHV_DCL.Text = volt.ToString("##0.#") + "V";
                LogWindow.RealtimeChartAddPoint("VDCLink", volt);

                // This display value will be needed for surface calculations (PHV_POUT and PHV_SOUT)
                V_DCLink = (double)volt;
            }
        }
        public ushort VHV_V15_display
        {
            set
            {
                // "##0.0#" always shows one decimal and at most two. Example: 2900 * 0.0052 =
                // 15.08 prints "15.08V", while 2885 * 0.0052 = 15.002 prints "15.0V".
                Decimal volt = value * 0.0052M;
                lb_VHV_15V.Text = volt.ToString("##0.0#") + "V";
                LogWindow.RealtimeChartAddPoint("V15", volt);
            }
        }
        public ushort VHV_V_GD_SUP_display
        {
            set
            {
                // Same multiplier as the 15V rail, but the format keeps only one optional decimal,
                // so 15.08 prints as "15.1V".
                Decimal volt = value * 0.0052M;
                lb_VHV_GD_SUP.Text = volt.ToString("##0.#") + "V";
                LogWindow.RealtimeChartAddPoint("V_GD_SUP", volt);
            }
        }
        public ushort VHV_V5_display
        {
            set
            {
                // Example: 3103 * 0.0016113 = 4.9998639, which rounds to "5V"; a trailing zero
                // after the point is dropped by the '#' placeholder.
                Decimal volt = value * 0.0016113M;
                lb_VHV_5V.Text = volt.ToString("##0.#") + "V";
                LogWindow.RealtimeChartAddPoint("V5", volt);
            }
        }
        public ushort VHV_V3V3uC_display
        {
            set
            {
                // Same scale as VHV_V5_display. Example: 2048 * 0.0016113 = 3.2999424, which
                // prints as "3.3V".
                Decimal volt = value * 0.0016113M;
                lb_VHV_3V3uC.Text = volt.ToString("##0.#") + "V";
                LogWindow.RealtimeChartAddPoint("V33_MCU_HV", volt);
            }
        }
        public ushort VHV_V3V3Sense_display
        {
            set
            {
                Decimal volt = value * 0.0016113M;
                lb_VHV_3V3Sense.Text = volt.ToString("##0.#") + "V";
                LogWindow.RealtimeChartAddPoint("V33_Sensor", volt);
            }
        }

        public ushort VHV_Tsense1_display
        {
            set
            {
                // Raw values of 3723 and above skip the lookup completely, so neither the chart
                // nor the label gets a temperature for that sample; the label shows "---" instead.
                if (value < 3723)
                {
                    Decimal temp = CalcNTCTempLUT(NTC_ExtSmall_LUT, value);   //using small temp sensor
                    // "000.0" pads to three integer digits and one decimal. Example: 25.3 prints
                    // as "025.3 °C", and a negative result keeps its minus sign in front of the
                    // padding.
                    lb_THV_Tsense1.Text = temp.ToString("000.0") + " °C";
                    LogWindow.RealtimeChartAddPoint("T_sense1", temp);
                }
                else
                { // > 115°C or 0 °C
                    // Nothing is sent to the chart in this branch, so the chart series simply has
                    // no point for out-of-range samples.
                    lb_THV_Tsense1.Text = "---";
                }
            }
        }
        public ushort VHV_Tsense2_display
        {
            set
            {
                if (value < 3723)
                {
                    // Same path as Tsense1: range check, lookup in NTC_ExtSmall_LUT, padded label,
                    // then chart series "T_sense2".
                    Decimal temp = CalcNTCTempLUT(NTC_ExtSmall_LUT, value);  //using small temp sensor
                    lb_THV_Tsense2.Text = temp.ToString("000.0") + " °C";
                    LogWindow.RealtimeChartAddPoint("T_sense2", temp);
                }
                else
                { // > 115°C or 0 °C
                    lb_THV_Tsense2.Text = "---";
                }

            }
        }
        public ushort VHV_Tboard_display
        {
            set
            {
                if (value < 3723)
                {
                    // The board channel uses NTC_Board_LUT instead of the small-sensor table, but
                    // applies the same 3723 cut-off as the other HV temperatures.
                    Decimal temp = CalcNTCTempLUT(NTC_Board_LUT, value);    //using Board temp
                    lb_THV_T_board.Text = temp.ToString("000.0") + " °C";
                    LogWindow.RealtimeChartAddPoint("T_board", temp);
                }
                else
                { // > 115°C or 0 °C
                    lb_THV_T_board.Text = "---";
                }
            }
        }
        public ushort VHV_T_cool_display
        {
            set
            {
                if (value < 3723)
                {
                    // Cooling temperature: same table and cut-off as the Tsense setters, charted
                    // as "T_cool".
                    Decimal temp = CalcNTCTempLUT(NTC_ExtSmall_LUT, value);  //using small temp sensor
                    lb_THV_T_cool.Text = temp.ToString("000.0") + " °C";
                    LogWindow.RealtimeChartAddPoint("T_cool", temp);
                }
                else
                { // > 115°C or 0 °C
                    lb_THV_T_cool.Text = "---";
                }
            }
        }
        public ushort VHV_T_ambiant_display
        {
            set
            {
                if (value < 3723)
                {
                    // Ambient temperature: same table and cut-off, charted as "T_ambiant".
                    Decimal temp = CalcNTCTempLUT(NTC_ExtSmall_LUT, value);  //using small temp sensor
                    lb_THV_T_ambiant.Text = (temp).ToString("000.0") + " °C";
                    LogWindow.RealtimeChartAddPoint("T_ambiant", temp);
                }
                else
                { // > 115°C or 0 °C
                    lb_THV_T_ambiant.Text = "---";
                }
            }
        }
        public ushort VHV_Tsense_out
        {
            set
            {
                if (value < 3723)
                {
                    // Output sensor: same table and cut-off, charted as "T_out".
                    Decimal temp = CalcNTCTempLUT(NTC_ExtSmall_LUT, value); //using small temp sensor
                    lb_THV_Tsense_out.Text = (temp).ToString("000.0") + " °C";
                    LogWindow.RealtimeChartAddPoint("T_out", temp);
                }
                else
                { // > 115°C or 0 °C
                    lb_THV_Tsense_out.Text = "---";
                }
            }
        }
        public ushort VHV_Tsense_IGBT
        {
            set
            {
                // Within range, the IGBT channel produces two temperatures from the same raw
                // value: one from the formula-based helper and one from NTC_IGBT_LUT. Each goes to
                // its own label, so they can be compared side by side.
                if (value < 3723)
                {
                    // Calculation using the NTC helper class
                    converter = (float)IGBT_NTC.GetTempFromADCReading(value);
                    lb_THV_TIGBT.Text = converter.ToString("000.0") + " °C";
                    LogWindow.RealtimeChartAddPoint("T_IGBT", (decimal)converter);

                    // The LUT-based value only updates lb_THV_TIGBT_LUT and is not charted.
                    Decimal temp = CalcNTCTempLUT(NTC_IGBT_LUT, value);
                    lb_THV_TIGBT_LUT.Text = temp.ToString("000.0") + " °C";
                }
                else
                { // > 115°C or 0 °C
                    // Out of range, only the helper-based label is set to "---"; lb_THV_TIGBT_LUT
                    // keeps whatever text it last had.
                    lb_THV_TIGBT.Text = "---";
                }
            }
        }

        public ushort VLV_V24_display
        {
            set
            {
                // Here the unit is inside the format string; the literal V is copied after the
                // number. Example: 2952 * 0.00813 = 23.99976, which rounds to "24V".
                Decimal volt = value * 0.00813M;
                lb_VLV_24V.Text = volt.ToString("##0.#V");
                LogWindow.RealtimeChartAddPoint("V24", volt);
            }
        }
        public ushort VLV_V24_STO
        {
            set
            {
                // Same scale and format as VLV_V24_display, charted separately as "V24_STO".
                Decimal volt = value * 0.00813M;
                lb_VLV_24V_STO.Text = volt.ToString("##0.#V");
                LogWindow.RealtimeChartAddPoint("V24_STO", volt);
            }
        }
        public ushort VLV_V6_display
        {
            set
            {
                // Example: 2500 * 0.00242 = 6.05, which prints as "6.1V" with the default midpoint
                // rounding of decimal formatting.
                Decimal volt = value * 0.00242M;
                lb_VLV_6V.Text = volt.ToString("##0.#V");
                LogWindow.RealtimeChartAddPoint("V6", volt);
            }
        }
        public ushort VLV_V9_display
        {
            set
            {
                // Example: 2922 * 0.00308 = 8.99976, which prints as "9V".
                Decimal volt = value * 0.00308M;
                lb_VLV_9VSpeed.Text = volt.ToString("##0.#V");
                LogWindow.RealtimeChartAddPoint("V9_SPEED", volt);
            }
        }
        public ushort VLV_V5_GPHSSI_display
        {
            set
            {
                // The five SELV 5V-class rails below share the 0.0016113 multiplier with the HV 5V
                // and 3.3V channels; only the label and chart series differ.
                Decimal volt = value * 0.0016113M;
                lb_VLV_V5GPHSSI.Text = volt.ToString("##0.#V");
                LogWindow.RealtimeChartAddPoint("V5_GPHSSI", volt);
            }
        }
        public ushort VLV_V5_CAN_display
        {
            set
            {
                Decimal volt = value * 0.0016113M;
                lb_VLV_V5CAN.Text = volt.ToString("##0.#V");
                LogWindow.RealtimeChartAddPoint("V5_CAN", volt);
            }
        }
        public ushort VLV_V5_Sense_display
        {
            set
            {
                Decimal volt = value * 0.0016113M;
                lb_VLV_V5Sense.Text = volt.ToString("##0.#V");
                LogWindow.RealtimeChartAddPoint("V5_Sensor", volt);
            }
        }
        public ushort VLV_V5_Disp_display
        {
            set
            {
                Decimal volt = value * 0.0016113M;
                lb_VLV_V5Display.Text = volt.ToString("##0.#V");
                LogWindow.RealtimeChartAddPoint("V5_Display", volt);
            }
        }
        public ushort VLV_VUSB_display
        {
            set
            {
                Decimal volt = value * 0.0016113M;
                lb_VLV_VUSBin.Text = volt.ToString("##0.#V");
                LogWindow.RealtimeChartAddPoint("VUSB", volt);
            }
        }
        public ushort VLV_V3V3_display
        {
            set
            {
                // Unlike the other rails, this value arrives already scaled by ten and is divided
                // in decimal arithmetic, so there is no integer truncation. Example: 33 becomes
                // 3.3 and prints "3.3V", and 327 becomes 32.7.
                Decimal volt = (Decimal)value / 10;
                lb_VLV_3V3uC.Text = volt.ToString("##0.#V");
                LogWindow.RealtimeChartAddPoint("V33_MCU_SELV", volt);
            }
        }

        public ushort VLV_Tsense_display
        {
            set
            {
                // There is no range check here, unlike the HV temperature setters, so every raw
                // value goes through NTC_Heatsink_LUT and is both printed and charted.
                Decimal temp = CalcNTCTempLUT(NTC_Heatsink_LUT, value);
                lb_TLV_Cooler.Text = temp.ToString("000.0") + " °C";
                LogWindow.RealtimeChartAddPoint("T_Heatsink", temp);
            }
        }

        public byte Comm_Mode
        {
            set
            {
                // The byte is compared against IFModes members cast to byte, so the case labels
                // follow the enum's numeric values.
                switch (value)
                {
                    case (byte)IFModes.none:
                        lb_IFMode.Text = "---";
                        break;
                    case (byte)IFModes.USB:
                        lb_IFMode.Text = "USB";
                        break;
                    case (byte)IFModes.BlueTooth:
                        lb_IFMode.Text = "BT";
                        break;
                    case (byte)IFModes.ECAT:
                        lb_IFMode.Text = "ECAT";
                        break;
                    case (byte)IFModes.WiFi:
                        lb_IFMode.Text = "WiFi";
                        break;
                    case (byte)IFModes.RS485:
                        lb_IFMode.Text = "RS485";
                        break;
                    // Values that match no IFModes member show the same "---" as IFModes.none, so
                    // an unknown mode cannot be told apart from none on screen; this setter never
                    // writes to the chart.
                    default:
                        lb_IFMode.Text = "---";
                        break;
                }
            }
        }

        #endregion

    }
}
