/*
 * Shows a live diagnostics view of a high-voltage board and a low-voltage board. A polling loop,
 * meant for a background thread, repeatedly requests and receives one packet from each board
 * through two Packet objects, then moves onto the UI thread to copy the decoded values into
 * labels. The same step colours three banks of status tiles from register bits, using label arrays
 * indexed by bit number. The loop and the closing handler share the volatile stopCommunication
 * flag, and closing waits for CommCheckThread to finish. The layout method builds every control
 * through three small helpers, so the label arrays can only be filled after it has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;


namespace DriveDemo
{
  public partial class Form1 : Form
  {
    /// <summary>
    /// Packet for the high-voltage side. HSSI_Communication writes it from the worker thread and
    /// reads it again inside the Invoke callback while that thread waits.
    /// </summary>
    private Packet p_hv;
    private Packet p_lv;

    private Thread CommCheckThread = null;
    /// <summary>
    /// Set only by the closing handler and checked once per polling cycle. It is volatile so the
    /// worker sees the change without a lock.
    /// </summary>
    private volatile bool stopCommunication = false;

    /// <summary>
    /// Index i holds the tile for bit i. There are 24 SELV tiles, so only bits 0 to 23 are shown.
    /// </summary>
    private Label[] lbl_errSelv;
    private Label[] lbl_errHVcurrent;
    private Label[] lbl_errHVlatch;

    /// <summary>
    /// InitializeComponent must run first, because the arrays below reference label fields that it
    /// creates.
    /// </summary>
    public Form1()
    {
      this.InitializeComponent();



      lbl_errSelv = new Label[]
      {
      lbl_errSELV_current_b00, lbl_errSELV_current_b01, lbl_errSELV_current_b02, lbl_errSELV_current_b03, lbl_errSELV_current_b04, lbl_errSELV_current_b05, lbl_errSELV_current_b06, lbl_errSELV_current_b07, lbl_errSELV_current_b08, lbl_errSELV_current_b09, lbl_errSELV_current_b10, lbl_errSELV_current_b11, lbl_errSELV_current_b12, lbl_errSELV_current_b13, lbl_errSELV_current_b14, lbl_errSELV_current_b15, lbl_errSELV_current_b16, lbl_errSELV_current_b17, lbl_errSELV_current_b18, lbl_errSELV_current_b19, lbl_errSELV_current_b20, lbl_errSELV_current_b21, lbl_errSELV_current_b22, lbl_errSELV_current_b23
      };

      lbl_errHVcurrent = new Label[]
      {
      lbl_errHV_current_b00, lbl_errHV_current_b01, lbl_errHV_current_b02, lbl_errHV_current_b03, lbl_errHV_current_b04, lbl_errHV_current_b05, lbl_errHV_current_b06, lbl_errHV_current_b07, lbl_errHV_current_b08, lbl_errHV_current_b09, lbl_errHV_current_b10, lbl_errHV_current_b11, lbl_errHV_current_b12, lbl_errHV_current_b13, lbl_errHV_current_b14, lbl_errHV_current_b15, lbl_errHV_current_b16, lbl_errHV_current_b17, lbl_errHV_current_b18, lbl_errHV_current_b19, lbl_errHV_current_b20, lbl_errHV_current_b21, lbl_errHV_current_b22, lbl_errHV_current_b23, lbl_errHV_current_b24, lbl_errHV_current_b25, lbl_errHV_current_b26, lbl_errHV_current_b27, lbl_errHV_current_b28, lbl_errHV_current_b29, lbl_errHV_current_b30, lbl_errHV_current_b31
      };

      lbl_errHVlatch = new Label[]
      {
      lbl_errHV_latch_b00, lbl_errHV_latch_b01, lbl_errHV_latch_b02, lbl_errHV_latch_b03, lbl_errHV_latch_b04, lbl_errHV_latch_b05, lbl_errHV_latch_b06, lbl_errHV_latch_b07, lbl_errHV_latch_b08, lbl_errHV_latch_b09, lbl_errHV_latch_b10, lbl_errHV_latch_b11, lbl_errHV_latch_b12, lbl_errHV_latch_b13, lbl_errHV_latch_b14, lbl_errHV_latch_b15, lbl_errHV_latch_b16, lbl_errHV_latch_b17, lbl_errHV_latch_b18, lbl_errHV_latch_b19, lbl_errHV_latch_b20, lbl_errHV_latch_b21, lbl_errHV_latch_b22, lbl_errHV_latch_b23, lbl_errHV_latch_b24, lbl_errHV_latch_b25, lbl_errHV_latch_b26, lbl_errHV_latch_b27, lbl_errHV_latch_b28, lbl_errHV_latch_b29, lbl_errHV_latch_b30, lbl_errHV_latch_b31
      };

      // Each interface is switched to external serial before its Packet is created. The order is
      // kept for both sides.
      SingletonUSB.HS_Interface.EnableExternalSerial();
      p_hv = new Packet(2);

      SingletonUSB.LS_Interface.EnableExternalSerial();
      p_lv = new Packet(2);
    }

    /// <summary>
    /// Raises the stop flag, then waits 10 ms at a time while pumping messages. The worker can be
    /// blocked in Invoke waiting for the UI thread, so a plain Join would deadlock.
    /// </summary>
    private void Form1_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Wait for communication thread to exit
      stopCommunication = true;
      if (CommCheckThread != null && CommCheckThread.IsAlive)
      {
        while (!CommCheckThread.Join(10)) Application.DoEvents();   // lets a label update the thread waits for run
      }
      // While a log window exists, the form is only hidden and the close is cancelled.
      if (LogWindow != null)
      {
        Hide();
        e.Cancel = true; // tell the form not to go quietly into that good night
      }
    }

    /* Main function called from separate thread which handles HSSI data reception and accesses
     * shared buffers using mutex */
    private void HSSI_Communication()
    {

      // Each pass resets both packets, sends both requests, then receives both replies. A receive
      // failure skips the UI update and starts the next pass with a fresh reset.
      while (!stopCommunication)
      {
        p_lv.ResetCommunication();
        p_hv.ResetCommunication();
        p_hv.send_upload_req(0);
        p_lv.send_lv_demo(0);
        try
        {
          p_hv.receive_upload_req(true);
          p_lv.receive_lv_demo(true);
        }
        catch { Console.WriteLine("error"); continue; }   // show no missing values

        // Invoke blocks this thread until the update finishes. The next poll therefore never
        // overwrites packet data while the labels are still reading it.
        Invoke((MethodInvoker)(() =>   // the labels belong to the UI thread
        {
          string pout = p_hv.know_data_ptr("PHV_POUT");
          lb_PHV_POUT.Text = pout;
          string sout = p_hv.know_data_ptr("PHV_SOUT");
          lb_PHV_SOUT.Text = sout;
          p_hv.ResetCommunication();

          lb_VHV_DCL.Text = p_lv.know_LV_ptr("VHV_DCL");
          lb_VHV_ACR.Text = p_lv.know_LV_ptr("VHV_ACR");
          lb_VHV_ACR_ripple.Text = p_lv.know_LV_ptr("VHV_ACR_ripple");
          lb_PHV_phase.Text = p_lv.know_LV_ptr("PHV_phase");
          lb_IHV_U_rms.Text = p_lv.know_LV_ptr("IHV_U_rms");
          lb_IHV_V_rms.Text = p_lv.know_LV_ptr("IHV_V_rms");
          lb_IHV_W_rms.Text = p_lv.know_LV_ptr("IHV_W_rms");
          lb_IHV_IDC_rms.Text = p_lv.know_LV_ptr("IHV_IDC_rms");

          lb_VLV_24V.Text = p_lv.know_LV_ptr("VLV_V24");
          lb_VLV_6V.Text = p_lv.know_LV_ptr("VLV_V6");
          lb_VLV_9VSpeed.Text = p_lv.know_LV_ptr("VLV_V9");
          lb_VLV_V5GPHSSI.Text = p_lv.know_LV_ptr("VLV_V5GPHSSI");
          lb_VLV_V5CAN.Text = p_lv.know_LV_ptr("VLV_V5CAN");
          lb_VLV_V5Sense.Text = p_lv.know_LV_ptr("VLV_Vsense");
          lb_VLV_V5Display.Text = p_lv.know_LV_ptr("VLV_Vdisp");
          lb_VLV_3V3uC.Text = p_lv.know_LV_ptr("VLV_V33");
          lb_VLV_VUSBin.Text = p_lv.know_LV_ptr("VLV_Vusb");
          lb_IFMode.Text = p_lv.know_LV_ptr("IFMode");
          lb_FanMain_DC.Text = p_lv.know_LV_ptr("FanMain_dc");
          lb_FanMain_speed.Text = p_lv.know_LV_ptr("FanMain_speed");
          lb_TLV_Cooler.Text = p_lv.know_LV_ptr("TLV_Tcoolair");
          lb_FanAux_stat.Text = p_lv.know_LV_ptr("FanAux_ctrl");

          lb_VHV_15V.Text = p_lv.know_LV_ptr("VHV_V15");
          lb_VHV_5V.Text = p_lv.know_LV_ptr("VHV_V5");
          lb_VHV_3V3uC.Text = p_lv.know_LV_ptr("VHV_V3V3uC");
          lb_VHV_3V3Sense.Text = p_lv.know_LV_ptr("VHV_V3V3Sense");
          lb_THV_Tsense1.Text = p_lv.know_LV_ptr("THV_T_Sense1");
          lb_THV_Tsense2.Text = p_lv.know_LV_ptr("THV_T_Sense2");
          lb_THV_T_board.Text = p_lv.know_LV_ptr("THV_T_Board");
          lb_THV_T_cool.Text = p_lv.know_LV_ptr("THV_T_cool");
          lb_THV_T_ambiant.Text = p_lv.know_LV_ptr("THV_T_ambiant");
          lb_THV_Tsense_out.Text = p_lv.know_LV_ptr("THV_T_sense_out");
          lb_THV_TIGBT.Text = p_lv.know_LV_ptr("THV_T_IGBT_NTC");

          lb_IFStat_Display.Text = "DEMOandTest";

          lb_OCD1_Latch.Text = p_lv.know_LV_ptr("OCD1");
          lb_OCD2.Text = p_lv.know_LV_ptr("OCD2");
          lb_Fault_HV_stat.Text = p_lv.know_LV_ptr("Fault_in");
          lb_Fault_LV_stat.Text = p_lv.know_LV_ptr("Fault_out");
          lb_UART_stat_LV.Text = p_lv.know_LV_ptr("UART_stat_In");
          lb_BoardStat_LV.Text = p_lv.know_LV_ptr("Status_SELV");
          lb_BoardStat_HV.Text = p_lv.know_LV_ptr("Status_HV");
          lb_ReSync_cntr.Text = "ReSync: " + p_lv.know_LV_ptr("Resync_cntr").ToString();
          lb_LatchStat_HV.Text = p_lv.know_LV_ptr("Latch_HV");
          lb_Fault_out_HV.Text = p_lv.know_LV_ptr("Fault_out");
          lb_Fault_in_HV.Text = p_lv.know_LV_ptr("Fault_in");
          lb_UART_stat_HV.Text = p_lv.know_LV_ptr("UART_stat_Out");

          lb_PHV_POUT.Text = p_lv.know_LV_ptr("PHV_POUT");
          lb_PHV_SOUT.Text = p_lv.know_LV_ptr("PHV_SOUT");

          // One pass covers all 32 bits. HV current and HV latch have 32 tiles each, while the
          // SELV bank has only 24, hence the i < 24 guard.
          for (int i = 0; i < 32; i++)
          {
            if (i < 24)
            {
              // The register text is parsed again for every bit. A text that is not a number makes
              // Convert.ToInt32 throw inside the callback.
              if (IsBitSet(Convert.ToInt32(p_lv.know_LV_ptr("Errors_SELV")), i) == 0)
              {
                lbl_errSelv[i].BackColor = System.Drawing.Color.LawnGreen;
              }
              else
              {
                lbl_errSelv[i].BackColor = System.Drawing.Color.Red;
              }
            }
            if (IsBitSet(Convert.ToInt32(p_lv.know_LV_ptr("Status_H_HV_Current")), i) == 0)
            {
              lbl_errHVcurrent[i].BackColor = System.Drawing.Color.LawnGreen;
            }
            else
            {
              lbl_errHVcurrent[i].BackColor = System.Drawing.Color.Red;
            }
            // Latch tiles show silver rather than green when clear. This matches the latch tiles
            // that start silver in the layout.
            if (IsBitSet(Convert.ToInt32(p_lv.know_LV_ptr("Latch_HV")), i) == 0)
            {
              lbl_errHVlatch[i].BackColor = System.Drawing.Color.Silver;
            }
            else
            {
              lbl_errHVlatch[i].BackColor = System.Drawing.Color.Red;
            }
          }
        }));

      }
    }
    /// <summary>
    /// Returns bit Index of Input as 0 or 1. For example, Input 5 (binary 101) at Index 2 gives 5
    /// &gt;&gt; 2 = 1, and 1 &amp; 1 = 1. Because the shift is arithmetic, a negative Input still
    /// reports bit 31 correctly.
    /// </summary>
    public static int IsBitSet(int Input, int Index)
    {
      if (Input != 0)
        return (Input >> Index) & 1;
      else
        return 0;

    }

    /// <summary>
    /// Builds one 43 by 43 status tile with small centred text. A tooltip is attached only when
    /// toolTip is not null; three current-status tiles and three latch tiles pass null.
    /// </summary>
    private void InitStatusTile(Label tile, string name, int x, int y, int tabIndex, string text, Color backColor, string toolTip)
    {
      tile.BackColor = backColor;
      tile.BorderStyle = BorderStyle.FixedSingle;
      tile.Font = new Font("Microsoft Sans Serif", 7F);
      tile.Location = new Point(x, y);
      tile.Margin = new Padding(4, 0, 4, 0);
      tile.Name = name;
      tile.Size = new Size(43, 43);
      tile.TabIndex = tabIndex;
      tile.Text = text;
      tile.TextAlign = ContentAlignment.MiddleCenter;
      if (toolTip != null)
      {
        this.toolTip1.SetToolTip(tile, toolTip);
      }
    }

    /// <summary>
    /// Styles a reading label on a highlight background. AutoSize is on, so the given width and
    /// height give way to the measured text size.
    /// </summary>
    private void InitValueLabel(Label label, string name, int x, int y, int width, int height, int tabIndex, string text)
    {
      label.AutoSize = true;
      label.BackColor = SystemColors.ButtonHighlight;
      label.Location = new Point(x, y);
      label.Margin = new Padding(2, 0, 2, 0);
      label.Name = name;
      label.Size = new Size(width, height);
      label.TabIndex = tabIndex;
      label.Text = text;
    }

    /// <summary>
    /// Styles a large 14 pt reading label of fixed height 29. AutoSize still lets the width follow
    /// the text.
    /// </summary>
    private void InitLargeLabel(Label label, string name, int x, int y, int width, int tabIndex, string text)
    {
      label.AutoSize = true;
      label.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      label.Location = new Point(x, y);
      label.Margin = new Padding(4, 0, 4, 0);
      label.Name = name;
      label.Size = new Size(width, 29);
      label.TabIndex = tabIndex;
      label.Text = text;
    }

    /// <summary>
    /// Creates every control while layout is suspended, so placing them triggers no repeated layout
    /// passes. Tile coordinates are relative to their container (groupBox1 or a tab page). Control
    /// add order sets z-order, and pictureBox1 is added last so it sits behind the value labels.
    /// Scaling is DPI-based against a 120 DPI design. The FormClosing and Load handlers are wired
    /// here.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
      this.pictureBox1 = new PictureBox();
      this.lb_VLV_24V = new Label();
      this.lb_VLV_6V = new Label();
      this.lb_VLV_9VSpeed = new Label();
      this.lb_VLV_V5GPHSSI = new Label();
      this.lb_VLV_V5CAN = new Label();
      this.lb_VLV_V5Sense = new Label();
      this.lb_VLV_V5Display = new Label();
      this.lb_VLV_3V3uC = new Label();
      this.lb_VLV_VUSBin = new Label();
      this.lb_IFMode = new Label();
      this.lb_FanMain_DC = new Label();
      this.lb_FanMain_speed = new Label();
      this.lb_TLV_Cooler = new Label();
      this.lb_FanAux_stat = new Label();
      this.lb_VHV_15V = new Label();
      this.lb_VHV_5V = new Label();
      this.lb_VHV_3V3uC = new Label();
      this.lb_VHV_3V3Sense = new Label();
      this.lb_THV_Tsense1 = new Label();
      this.lb_THV_Tsense2 = new Label();
      this.lb_THV_T_board = new Label();
      this.lb_THV_T_cool = new Label();
      this.lb_THV_T_ambiant = new Label();
      this.lb_THV_Tsense_out = new Label();
      this.lb_THV_TIGBT = new Label();
      this.lb_IFStat_Display = new Label();
      this.lb_OCD1_Latch = new Label();
      this.lb_OCD2 = new Label();
      this.lb_VHV_ACR = new Label();
      this.lb_Fault_HV_stat = new Label();
      this.lb_Fault_LV_stat = new Label();
      this.lb_UART_stat_LV = new Label();
      this.lb_BoardStat_LV = new Label();
      this.lb_BoardStat_HV = new Label();
      this.lb_ReSync_cntr = new Label();
      this.lb_LatchStat_HV = new Label();
      this.lb_Fault_out_HV = new Label();
      this.lb_Fault_in_HV = new Label();
      this.lb_UART_stat_HV = new Label();
      this.lb_VHV_DCL = new Label();
      this.lbl_errHV_current_b00 = new Label();
      this.lbl_errHV_current_b01 = new Label();
      this.lbl_errHV_current_b02 = new Label();
      this.lbl_errHV_current_b03 = new Label();
      this.lbl_errHV_current_b04 = new Label();
      this.lbl_errHV_current_b05 = new Label();
      this.lbl_errHV_current_b06 = new Label();
      this.lbl_errHV_current_b07 = new Label();
      this.lbl_errHV_current_b08 = new Label();
      this.lbl_errHV_current_b09 = new Label();
      this.lbl_errHV_current_b10 = new Label();
      this.lbl_errHV_current_b11 = new Label();
      this.lbl_errHV_current_b12 = new Label();
      this.lbl_errHV_current_b13 = new Label();
      this.lbl_errHV_current_b14 = new Label();
      this.lbl_errHV_current_b15 = new Label();
      this.lbl_errHV_current_b16 = new Label();
      this.lbl_errHV_current_b17 = new Label();
      this.lbl_errHV_current_b18 = new Label();
      this.lbl_errHV_current_b19 = new Label();
      this.lbl_errHV_current_b20 = new Label();
      this.lbl_errHV_current_b21 = new Label();
      this.lbl_errHV_current_b22 = new Label();
      this.lbl_errHV_current_b23 = new Label();
      this.lbl_errHV_current_b24 = new Label();
      this.lbl_errHV_current_b25 = new Label();
      this.lbl_errHV_current_b26 = new Label();
      this.lbl_errHV_current_b27 = new Label();
      this.lbl_errHV_current_b28 = new Label();
      this.lbl_errHV_current_b29 = new Label();
      this.lbl_errHV_current_b30 = new Label();
      this.lbl_errHV_current_b31 = new Label();
      this.lbl_errSELV_current_b00 = new Label();
      this.lbl_errSELV_current_b01 = new Label();
      this.lbl_errSELV_current_b02 = new Label();
      this.lbl_errSELV_current_b03 = new Label();
      this.lbl_errSELV_current_b04 = new Label();
      this.lbl_errSELV_current_b05 = new Label();
      this.lbl_errSELV_current_b06 = new Label();
      this.lbl_errSELV_current_b07 = new Label();
      this.lbl_errSELV_current_b08 = new Label();
      this.lbl_errSELV_current_b09 = new Label();
      this.lbl_errSELV_current_b10 = new Label();
      this.lbl_errSELV_current_b11 = new Label();
      this.lbl_errSELV_current_b12 = new Label();
      this.lbl_errSELV_current_b13 = new Label();
      this.lbl_errSELV_current_b14 = new Label();
      this.lbl_errSELV_current_b15 = new Label();
      this.lbl_errSELV_current_b16 = new Label();
      this.lbl_errSELV_current_b17 = new Label();
      this.lbl_errSELV_current_b18 = new Label();
      this.lbl_errSELV_current_b19 = new Label();
      this.lbl_errSELV_current_b20 = new Label();
      this.lbl_errSELV_current_b21 = new Label();
      this.lbl_errSELV_current_b22 = new Label();
      this.lbl_errSELV_current_b23 = new Label();
      this.groupBox1 = new GroupBox();
      this.tabControl1 = new TabControl();
      this.tabPage1 = new TabPage();
      this.tabPage2 = new TabPage();
      this.lbl_errHV_latch_b00 = new Label();
      this.lbl_errHV_latch_b01 = new Label();
      this.lbl_errHV_latch_b02 = new Label();
      this.lbl_errHV_latch_b03 = new Label();
      this.lbl_errHV_latch_b04 = new Label();
      this.lbl_errHV_latch_b05 = new Label();
      this.lbl_errHV_latch_b06 = new Label();
      this.lbl_errHV_latch_b07 = new Label();
      this.lbl_errHV_latch_b08 = new Label();
      this.lbl_errHV_latch_b09 = new Label();
      this.lbl_errHV_latch_b10 = new Label();
      this.lbl_errHV_latch_b11 = new Label();
      this.lbl_errHV_latch_b12 = new Label();
      this.lbl_errHV_latch_b13 = new Label();
      this.lbl_errHV_latch_b14 = new Label();
      this.lbl_errHV_latch_b15 = new Label();
      this.lbl_errHV_latch_b16 = new Label();
      this.lbl_errHV_latch_b17 = new Label();
      this.lbl_errHV_latch_b18 = new Label();
      this.lbl_errHV_latch_b19 = new Label();
      this.lbl_errHV_latch_b20 = new Label();
      this.lbl_errHV_latch_b21 = new Label();
      this.lbl_errHV_latch_b22 = new Label();
      this.lbl_errHV_latch_b23 = new Label();
      this.lbl_errHV_latch_b24 = new Label();
      this.lbl_errHV_latch_b25 = new Label();
      this.lbl_errHV_latch_b26 = new Label();
      this.lbl_errHV_latch_b27 = new Label();
      this.lbl_errHV_latch_b28 = new Label();
      this.lbl_errHV_latch_b29 = new Label();
      this.lbl_errHV_latch_b30 = new Label();
      this.lbl_errHV_latch_b31 = new Label();
      this.toolTip1 = new ToolTip(this.components);
      this.lb_VLV_24V_STO = new Label();
      this.lb_VHV_GD_SUP = new Label();
      this.lb_THV_TIGBT_LUT = new Label();
      this.groupBox2 = new GroupBox();
      this.lb_IHV_W_rms = new Label();
      this.label6 = new Label();
      this.lb_IHV_V_rms = new Label();
      this.label4 = new Label();
      this.lb_PHV_phase = new Label();
      this.label12 = new Label();
      this.lb_IHV_IDC_rms = new Label();
      this.label9 = new Label();
      this.lb_IHV_U_rms = new Label();
      this.label2 = new Label();
      this.label11 = new Label();
      this.label8 = new Label();
      this.label1 = new Label();
      this.label14 = new Label();
      this.lb_VHV_ACR_ripple = new Label();
      this.groupBox3 = new GroupBox();
      this.lb_PHV_POUT = new Label();
      this.lb_PHV_SOUT = new Label();
      this.label7 = new Label();
      this.label5 = new Label();
      ((ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.tabControl1.SuspendLayout();
      this.tabPage1.SuspendLayout();
      this.tabPage2.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.SuspendLayout();
      //
      // pictureBox1
      //
      this.pictureBox1.BackColor = SystemColors.ButtonHighlight;
      this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
      this.pictureBox1.Location = new Point(8, 8);
      this.pictureBox1.Margin = new Padding(2);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new Size(1049, 512);
      this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
      this.pictureBox1.TabIndex = 0;
      this.pictureBox1.TabStop = false;
      //
      // low voltage board values
      //
      InitValueLabel(this.lb_VLV_24V, "lb_VLV_24V", 242, 70, 40, 20, 1, "24.0V");
      this.lb_VLV_24V.TextAlign = ContentAlignment.MiddleCenter;
      this.lb_VLV_24V.UseCompatibleTextRendering = true;
      InitValueLabel(this.lb_VLV_6V, "lb_VLV_6V", 244, 128, 37, 17, 2, "6.0V");
      this.lb_VLV_6V.TextAlign = ContentAlignment.MiddleCenter;
      InitValueLabel(this.lb_VLV_9VSpeed, "lb_VLV_9VSpeed", 52, 190, 37, 17, 3, "9.0V");
      this.lb_VLV_9VSpeed.TextAlign = ContentAlignment.MiddleCenter;
      InitValueLabel(this.lb_VLV_V5GPHSSI, "lb_VLV_V5GPHSSI", 138, 190, 37, 17, 4, "5.0V");
      this.lb_VLV_V5GPHSSI.TextAlign = ContentAlignment.MiddleCenter;
      InitValueLabel(this.lb_VLV_V5CAN, "lb_VLV_V5CAN", 240, 190, 37, 17, 5, "5.0V");
      this.lb_VLV_V5CAN.TextAlign = ContentAlignment.MiddleCenter;
      InitValueLabel(this.lb_VLV_V5Sense, "lb_VLV_V5Sense", 335, 190, 37, 17, 6, "5.0V");
      this.lb_VLV_V5Sense.TextAlign = ContentAlignment.MiddleCenter;
      InitValueLabel(this.lb_VLV_V5Display, "lb_VLV_V5Display", 432, 190, 37, 17, 7, "5.0V");
      this.lb_VLV_V5Display.TextAlign = ContentAlignment.MiddleCenter;
      InitValueLabel(this.lb_VLV_3V3uC, "lb_VLV_3V3uC", 524, 190, 37, 17, 8, "3.3V");
      this.lb_VLV_3V3uC.BackColor = SystemColors.ButtonFace;
      this.lb_VLV_3V3uC.TextAlign = ContentAlignment.MiddleCenter;
      InitValueLabel(this.lb_VLV_VUSBin, "lb_VLV_VUSBin", 110, 282, 37, 17, 9, "4.9V");
      InitValueLabel(this.lb_IFMode, "lb_IFMode", 22, 294, 36, 17, 10, "USB");
      InitValueLabel(this.lb_FanMain_DC, "lb_FanMain_DC", 115, 461, 36, 17, 11, "33%");
      InitValueLabel(this.lb_FanMain_speed, "lb_FanMain_speed", 188, 461, 40, 17, 12, "1500");
      this.lb_FanMain_speed.TextAlign = ContentAlignment.MiddleRight;
      InitValueLabel(this.lb_TLV_Cooler, "lb_TLV_Cooler", 920, 451, 51, 17, 13, "99.1°C");
      InitValueLabel(this.lb_FanAux_stat, "lb_FanAux_stat", 395, 460, 29, 17, 14, "ON");
      //
      // high voltage board values
      //
      InitValueLabel(this.lb_VHV_15V, "lb_VHV_15V", 710, 71, 40, 20, 15, "15.0V");
      this.lb_VHV_15V.UseCompatibleTextRendering = true;
      InitValueLabel(this.lb_VHV_5V, "lb_VHV_5V", 718, 126, 32, 20, 16, "5.0V");
      this.lb_VHV_5V.UseCompatibleTextRendering = true;
      InitValueLabel(this.lb_VHV_3V3uC, "lb_VHV_3V3uC", 665, 190, 32, 20, 17, "3.3V");
      this.lb_VHV_3V3uC.BackColor = SystemColors.ButtonFace;
      this.lb_VHV_3V3uC.UseCompatibleTextRendering = true;
      InitValueLabel(this.lb_VHV_3V3Sense, "lb_VHV_3V3Sense", 764, 190, 32, 20, 18, "3.3V");
      this.lb_VHV_3V3Sense.BackColor = SystemColors.ButtonFace;
      this.lb_VHV_3V3Sense.UseCompatibleTextRendering = true;
      InitValueLabel(this.lb_THV_Tsense1, "lb_THV_Tsense1", 920, 204, 42, 20, 19, "000°C");
      this.lb_THV_Tsense1.TextAlign = ContentAlignment.MiddleCenter;
      this.lb_THV_Tsense1.UseCompatibleTextRendering = true;
      InitValueLabel(this.lb_THV_Tsense2, "lb_THV_Tsense2", 920, 239, 42, 20, 20, "000°C");
      this.lb_THV_Tsense2.TextAlign = ContentAlignment.MiddleCenter;
      this.lb_THV_Tsense2.UseCompatibleTextRendering = true;
      InitValueLabel(this.lb_THV_T_board, "lb_THV_T_board", 920, 274, 42, 20, 21, "000°C");
      this.lb_THV_T_board.TextAlign = ContentAlignment.MiddleCenter;
      this.lb_THV_T_board.UseCompatibleTextRendering = true;
      InitValueLabel(this.lb_THV_T_cool, "lb_THV_T_cool", 920, 310, 42, 20, 22, "000°C");
      this.lb_THV_T_cool.TextAlign = ContentAlignment.MiddleCenter;
      this.lb_THV_T_cool.UseCompatibleTextRendering = true;
      InitValueLabel(this.lb_THV_T_ambiant, "lb_THV_T_ambiant", 920, 342, 42, 20, 23, "000°C");
      this.lb_THV_T_ambiant.TextAlign = ContentAlignment.MiddleCenter;
      this.lb_THV_T_ambiant.UseCompatibleTextRendering = true;
      InitValueLabel(this.lb_THV_Tsense_out, "lb_THV_Tsense_out", 920, 378, 42, 20, 24, "000°C");
      this.lb_THV_Tsense_out.TextAlign = ContentAlignment.MiddleCenter;
      this.lb_THV_Tsense_out.UseCompatibleTextRendering = true;
      InitValueLabel(this.lb_THV_TIGBT, "lb_THV_TIGBT", 920, 412, 42, 20, 25, "000°C");
      this.lb_THV_TIGBT.TextAlign = ContentAlignment.MiddleCenter;
      this.lb_THV_TIGBT.UseCompatibleTextRendering = true;
      //
      // interface and fault states
      //
      InitValueLabel(this.lb_IFStat_Display, "lb_IFStat_Display", 22, 352, 29, 17, 26, "ON");
      InitValueLabel(this.lb_OCD1_Latch, "lb_OCD1_Latch", 686, 460, 56, 17, 27, "ACTIVE");
      InitValueLabel(this.lb_OCD2, "lb_OCD2", 814, 459, 27, 17, 28, "Off");
      InitValueLabel(this.lb_VHV_ACR, "lb_VHV_ACR", 566, 16, 47, 20, 29, "350.2V");
      this.lb_VHV_ACR.TextAlign = ContentAlignment.BottomLeft;
      this.lb_VHV_ACR.UseCompatibleTextRendering = true;
      InitValueLabel(this.lb_Fault_HV_stat, "lb_Fault_HV_stat", 471, 280, 23, 17, 30, "ok");
      this.lb_Fault_HV_stat.TextAlign = ContentAlignment.MiddleCenter;
      InitValueLabel(this.lb_Fault_LV_stat, "lb_Fault_LV_stat", 470, 305, 39, 17, 31, "Fault");
      this.lb_Fault_LV_stat.TextAlign = ContentAlignment.MiddleCenter;
      InitValueLabel(this.lb_UART_stat_LV, "lb_UART_stat_LV", 470, 352, 45, 17, 32, "active");
      this.lb_UART_stat_LV.TextAlign = ContentAlignment.MiddleCenter;
      this.lb_BoardStat_LV.AutoSize = true;
      this.lb_BoardStat_LV.Location = new Point(81, 526);
      this.lb_BoardStat_LV.Margin = new Padding(2, 0, 2, 0);
      this.lb_BoardStat_LV.Name = "lb_BoardStat_LV";
      this.lb_BoardStat_LV.Size = new Size(111, 17);
      this.lb_BoardStat_LV.TabIndex = 36;
      this.lb_BoardStat_LV.Text = "Board Status LV";
      this.lb_BoardStat_HV.AutoSize = true;
      this.lb_BoardStat_HV.Location = new Point(642, 522);
      this.lb_BoardStat_HV.Margin = new Padding(2, 0, 2, 0);
      this.lb_BoardStat_HV.Name = "lb_BoardStat_HV";
      this.lb_BoardStat_HV.Size = new Size(113, 17);
      this.lb_BoardStat_HV.TabIndex = 37;
      this.lb_BoardStat_HV.Text = "Board Status HV";
      this.lb_BoardStat_HV.TextAlign = ContentAlignment.MiddleRight;
      InitValueLabel(this.lb_ReSync_cntr, "lb_ReSync_cntr", 442, 376, 73, 17, 38, "ReSync: 0");
      this.lb_LatchStat_HV.AutoSize = true;
      this.lb_LatchStat_HV.Location = new Point(644, 545);
      this.lb_LatchStat_HV.Margin = new Padding(2, 0, 2, 0);
      this.lb_LatchStat_HV.Name = "lb_LatchStat_HV";
      this.lb_LatchStat_HV.Size = new Size(110, 17);
      this.lb_LatchStat_HV.TabIndex = 39;
      this.lb_LatchStat_HV.Text = "Latch Status HV";
      this.lb_LatchStat_HV.TextAlign = ContentAlignment.MiddleRight;
      InitValueLabel(this.lb_Fault_out_HV, "lb_Fault_out_HV", 691, 278, 23, 17, 40, "ok");
      this.lb_Fault_out_HV.TextAlign = ContentAlignment.MiddleCenter;
      InitValueLabel(this.lb_Fault_in_HV, "lb_Fault_in_HV", 678, 302, 39, 17, 41, "Fault");
      this.lb_Fault_in_HV.TextAlign = ContentAlignment.MiddleCenter;
      InitValueLabel(this.lb_UART_stat_HV, "lb_UART_stat_HV", 669, 348, 59, 17, 42, "Timeout");
      this.lb_UART_stat_HV.TextAlign = ContentAlignment.MiddleCenter;
      InitValueLabel(this.lb_VHV_DCL, "lb_VHV_DCL", 926, 40, 47, 20, 43, "350.2V");
      this.lb_VHV_DCL.TextAlign = ContentAlignment.BottomLeft;
      this.lb_VHV_DCL.UseCompatibleTextRendering = true;
      //
      // HV board status register, current state
      //
      InitStatusTile(this.lbl_errHV_current_b31, "lbl_errHV_current_b31", 18, 12, 44, "FLT IN", Color.LawnGreen, "Fault Indication from SELV Board");
      InitStatusTile(this.lbl_errHV_current_b30, "lbl_errHV_current_b30", 59, 12, 44, "OCD2", Color.LawnGreen, "Overcurrent Detection 2");
      InitStatusTile(this.lbl_errHV_current_b29, "lbl_errHV_current_b29", 101, 12, 44, "OCD1", Color.LawnGreen, "Overcurrent Detection 1");
      InitStatusTile(this.lbl_errHV_current_b28, "lbl_errHV_current_b28", 144, 12, 44, "CURMON", Color.LawnGreen, "Current Monitoring of Phase and DC Link current");
      InitStatusTile(this.lbl_errHV_current_b24, "lbl_errHV_current_b24", 321, 12, 44, "FLT OUT", Color.LawnGreen, "Fault Out from HV Board");
      InitStatusTile(this.lbl_errHV_current_b23, "lbl_errHV_current_b23", 16, 64, 44, "TW IGBT", Color.LawnGreen, "thermal warning IGBT module");
      InitStatusTile(this.lbl_errHV_current_b22, "lbl_errHV_current_b22", 59, 64, 44, "TW 1_3", Color.LawnGreen, "thermal warning on NTC1, NTC2 or NTC3");
      InitStatusTile(this.lbl_errHV_current_b21, "lbl_errHV_current_b21", 101, 64, 44, "COM TOUT", Color.LawnGreen, "Communication timeout");
      InitStatusTile(this.lbl_errHV_current_b20, "lbl_errHV_current_b20", 144, 64, 44, "OVT IGBT", Color.LawnGreen, "Overtemperature IGBT module");
      InitStatusTile(this.lbl_errHV_current_b16, "lbl_errHV_current_b16", 321, 64, 44, "OVT2", Color.LawnGreen, "Overtemperature NTC2");
      InitStatusTile(this.lbl_errHV_current_b19, "lbl_errHV_current_b19", 194, 64, 44, "OVT air", Color.LawnGreen, "Overtemperature air sensor");
      InitStatusTile(this.lbl_errHV_current_b15, "lbl_errHV_current_b15", 16, 115, 44, "FRQ ERR", Color.LawnGreen, "Overtemperature NTC1");
      InitStatusTile(this.lbl_errHV_current_b18, "lbl_errHV_current_b18", 236, 64, 44, "OVT cool", Color.LawnGreen, "Overtemperature cooler");
      InitStatusTile(this.lbl_errHV_current_b14, "lbl_errHV_current_b14", 59, 115, 44, "Tsen OOR", Color.LawnGreen, "IGBT module temperature Sensor out of range");
      InitStatusTile(this.lbl_errHV_current_b17, "lbl_errHV_current_b17", 279, 64, 44, "OVT3", Color.LawnGreen, "Overtemperature NTC3");
      InitStatusTile(this.lbl_errHV_current_b13, "lbl_errHV_current_b13", 101, 115, 44, "Vsen ERR", Color.LawnGreen, "V_SENS Error");
      InitStatusTile(this.lbl_errHV_current_b07, "lbl_errHV_current_b07", 16, 166, 44, "VAC diff", Color.LawnGreen, "difference between V_AC and A_DC too high");
      InitStatusTile(this.lbl_errHV_current_b11, "lbl_errHV_current_b11", 195, 115, 44, "V15 UV", Color.LawnGreen, "V15 undervoltage");
      InitStatusTile(this.lbl_errHV_current_b03, "lbl_errHV_current_b03", 194, 166, 44, "I_W OC", Color.LawnGreen, "Phase W current sensor offset too high");
      InitStatusTile(this.lbl_errHV_current_b06, "lbl_errHV_current_b06", 58, 166, 44, "VDC OV", Color.LawnGreen, "V_DC-Link overvoltage");
      InitStatusTile(this.lbl_errHV_current_b10, "lbl_errHV_current_b10", 236, 115, 44, "V5 OV", Color.LawnGreen, "V5 overvoltage");
      InitStatusTile(this.lbl_errHV_current_b02, "lbl_errHV_current_b02", 235, 166, 44, "I_V OC", Color.LawnGreen, "Phase V current sensor offset too high");
      InitStatusTile(this.lbl_errHV_current_b05, "lbl_errHV_current_b05", 100, 166, 44, "VDC UV", Color.LawnGreen, "V_DC-Link undervoltage");
      InitStatusTile(this.lbl_errHV_current_b09, "lbl_errHV_current_b09", 279, 115, 44, "V5 UV", Color.LawnGreen, "V5 undervoltage");
      InitStatusTile(this.lbl_errHV_current_b01, "lbl_errHV_current_b01", 278, 166, 44, "I_U OC", Color.LawnGreen, "Phase U current sensor offset too high");
      InitStatusTile(this.lbl_errHV_current_b12, "lbl_errHV_current_b12", 144, 115, 44, "V15 OV", Color.LawnGreen, "V15 overvoltage");
      InitStatusTile(this.lbl_errHV_current_b04, "lbl_errHV_current_b04", 142, 166, 44, "I_DC OC", Color.LawnGreen, "DC-Link current sensor offset too high");
      InitStatusTile(this.lbl_errHV_current_b08, "lbl_errHV_current_b08", 321, 115, 44, "VAC ripple", Color.LawnGreen, "V_AC ripple voltage");
      InitStatusTile(this.lbl_errHV_current_b00, "lbl_errHV_current_b00", 320, 166, 44, "ADC BIST", Color.LawnGreen, "ADC build in self test error");
      InitStatusTile(this.lbl_errHV_current_b25, "lbl_errHV_current_b25", 279, 12, 44, "V_U OV", Color.LawnGreen, null);
      InitStatusTile(this.lbl_errHV_current_b26, "lbl_errHV_current_b26", 236, 12, 44, "V_V OV", Color.LawnGreen, null);
      InitStatusTile(this.lbl_errHV_current_b27, "lbl_errHV_current_b27", 195, 12, 44, "V_W OV", Color.LawnGreen, null);
      //
      // SELV board status register
      //
      InitStatusTile(this.lbl_errSELV_current_b20, "lbl_errSELV_current_b20", 154, 32, 44, "FAN Stall", Color.LawnGreen, "Fan Stall detected");
      InitStatusTile(this.lbl_errSELV_current_b07, "lbl_errSELV_current_b07", 26, 135, 44, "Vusb UV", Color.LawnGreen, "V_USB undervoltage");
      InitStatusTile(this.lbl_errSELV_current_b16, "lbl_errSELV_current_b16", 331, 32, 44, "NTC OT", Color.LawnGreen, "NTC Overtemperatur");
      InitStatusTile(this.lbl_errSELV_current_b11, "lbl_errSELV_current_b11", 205, 84, 44, "Vsen UV", Color.LawnGreen, "V_sensor undervoltage");
      InitStatusTile(this.lbl_errSELV_current_b03, "lbl_errSELV_current_b03", 204, 135, 44, "V9 UV", Color.LawnGreen, "V_9 undervoltage");
      InitStatusTile(this.lbl_errSELV_current_b19, "lbl_errSELV_current_b19", 204, 32, 44, "FAN Spd", Color.LawnGreen, "Fan speed signal missing");
      InitStatusTile(this.lbl_errSELV_current_b23, "lbl_errSELV_current_b23", 26, 32, 44, "STO IN", Color.LawnGreen, "STO - Safe Torque Off Input");
      InitStatusTile(this.lbl_errSELV_current_b06, "lbl_errSELV_current_b06", 68, 135, 44, "Vusb OV", Color.LawnGreen, "V_USB overvoltage");
      InitStatusTile(this.lbl_errSELV_current_b15, "lbl_errSELV_current_b15", 26, 84, 44, "NTC TW", Color.LawnGreen, "NTC thermal warning");
      InitStatusTile(this.lbl_errSELV_current_b10, "lbl_errSELV_current_b10", 246, 84, 44, "Vsen OV", Color.LawnGreen, "V_sensor overvoltage");
      InitStatusTile(this.lbl_errSELV_current_b02, "lbl_errSELV_current_b02", 245, 135, 44, "V9 OV", Color.LawnGreen, "V_9 overvoltage");
      InitStatusTile(this.lbl_errSELV_current_b18, "lbl_errSELV_current_b18", 246, 32, 44, "FAN aux", Color.LawnGreen, "Aux Fan Status");
      InitStatusTile(this.lbl_errSELV_current_b22, "lbl_errSELV_current_b22", 69, 32, 44, "FLT OUT", Color.LawnGreen, "Fault Out from SELV Board");
      InitStatusTile(this.lbl_errSELV_current_b05, "lbl_errSELV_current_b05", 110, 135, 44, "V6 UV", Color.LawnGreen, "V_6 undervoltage");
      InitStatusTile(this.lbl_errSELV_current_b14, "lbl_errSELV_current_b14", 69, 84, 44, "NTC OOR", Color.LawnGreen, "NTC out of range");
      InitStatusTile(this.lbl_errSELV_current_b09, "lbl_errSELV_current_b09", 289, 84, 44, "Vdisp UV", Color.LawnGreen, "V_display undervoltage");
      InitStatusTile(this.lbl_errSELV_current_b01, "lbl_errSELV_current_b01", 288, 135, 44, "V24 UV", Color.LawnGreen, "V_24 undervoltage");
      InitStatusTile(this.lbl_errSELV_current_b17, "lbl_errSELV_current_b17", 289, 32, 44, "FAN main", Color.LawnGreen, "Main Fan Status");
      InitStatusTile(this.lbl_errSELV_current_b12, "lbl_errSELV_current_b12", 154, 84, 44, "VGPI OV", Color.LawnGreen, "V_GPHSSI overvoltage");
      InitStatusTile(this.lbl_errSELV_current_b21, "lbl_errSELV_current_b21", 111, 32, 44, "FLT IN", Color.LawnGreen, "Fault Indication from HV Board");
      InitStatusTile(this.lbl_errSELV_current_b04, "lbl_errSELV_current_b04", 152, 135, 44, "V6 OV", Color.LawnGreen, "V_6 overvoltage");
      InitStatusTile(this.lbl_errSELV_current_b13, "lbl_errSELV_current_b13", 111, 84, 44, "VGPI UV ", Color.LawnGreen, "V_GPHSSI undervoltage");
      InitStatusTile(this.lbl_errSELV_current_b08, "lbl_errSELV_current_b08", 331, 84, 44, "Vdisp OV", Color.LawnGreen, "V_display overvoltage");
      InitStatusTile(this.lbl_errSELV_current_b00, "lbl_errSELV_current_b00", 330, 135, 44, "V24 OV", Color.LawnGreen, "V_24 overvoltage");
      //
      // groupBox1
      //
      this.groupBox1.Controls.AddRange(new Control[]
      {
        this.lbl_errSELV_current_b23, this.lbl_errSELV_current_b20, this.lbl_errSELV_current_b00, this.lbl_errSELV_current_b07,
        this.lbl_errSELV_current_b16, this.lbl_errSELV_current_b08, this.lbl_errSELV_current_b11, this.lbl_errSELV_current_b03,
        this.lbl_errSELV_current_b13, this.lbl_errSELV_current_b19, this.lbl_errSELV_current_b06, this.lbl_errSELV_current_b04,
        this.lbl_errSELV_current_b15, this.lbl_errSELV_current_b10, this.lbl_errSELV_current_b21, this.lbl_errSELV_current_b02,
        this.lbl_errSELV_current_b18, this.lbl_errSELV_current_b12, this.lbl_errSELV_current_b22, this.lbl_errSELV_current_b05,
        this.lbl_errSELV_current_b17, this.lbl_errSELV_current_b14, this.lbl_errSELV_current_b09, this.lbl_errSELV_current_b01
      });
      this.groupBox1.Location = new Point(18, 552);
      this.groupBox1.Margin = new Padding(4, 4, 4, 4);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Padding = new Padding(4, 4, 4, 4);
      this.groupBox1.Size = new Size(406, 196);
      this.groupBox1.TabIndex = 46;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Board Status Register SELV:";
      //
      // tabControl1
      //
      this.tabControl1.Controls.Add(this.tabPage1);
      this.tabControl1.Controls.Add(this.tabPage2);
      this.tabControl1.Location = new Point(646, 562);
      this.tabControl1.Margin = new Padding(4, 4, 4, 4);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new Size(391, 255);
      this.tabControl1.TabIndex = 47;
      //
      // tabPage1
      //
      this.tabPage1.Controls.AddRange(new Control[]
      {
        this.lbl_errHV_current_b31, this.lbl_errHV_current_b20, this.lbl_errHV_current_b00, this.lbl_errHV_current_b24,
        this.lbl_errHV_current_b08, this.lbl_errHV_current_b25, this.lbl_errHV_current_b13, this.lbl_errHV_current_b26,
        this.lbl_errHV_current_b04, this.lbl_errHV_current_b27, this.lbl_errHV_current_b21, this.lbl_errHV_current_b07,
        this.lbl_errHV_current_b12, this.lbl_errHV_current_b16, this.lbl_errHV_current_b17, this.lbl_errHV_current_b11,
        this.lbl_errHV_current_b01, this.lbl_errHV_current_b30, this.lbl_errHV_current_b28, this.lbl_errHV_current_b03,
        this.lbl_errHV_current_b09, this.lbl_errHV_current_b19, this.lbl_errHV_current_b14, this.lbl_errHV_current_b23,
        this.lbl_errHV_current_b05, this.lbl_errHV_current_b06, this.lbl_errHV_current_b22, this.lbl_errHV_current_b15,
        this.lbl_errHV_current_b18, this.lbl_errHV_current_b10, this.lbl_errHV_current_b02, this.lbl_errHV_current_b29
      });
      this.tabPage1.Location = new Point(4, 25);
      this.tabPage1.Margin = new Padding(4, 4, 4, 4);
      this.tabPage1.Name = "tabPage1";
      this.tabPage1.Padding = new Padding(4, 4, 4, 4);
      this.tabPage1.Size = new Size(383, 226);
      this.tabPage1.TabIndex = 0;
      this.tabPage1.Text = "Current Status";
      this.tabPage1.UseVisualStyleBackColor = true;
      //
      // tabPage2
      //
      this.tabPage2.Controls.AddRange(new Control[]
      {
        this.lbl_errHV_latch_b31, this.lbl_errHV_latch_b20, this.lbl_errHV_latch_b00, this.lbl_errHV_latch_b24,
        this.lbl_errHV_latch_b08, this.lbl_errHV_latch_b25, this.lbl_errHV_latch_b13, this.lbl_errHV_latch_b26,
        this.lbl_errHV_latch_b04, this.lbl_errHV_latch_b27, this.lbl_errHV_latch_b21, this.lbl_errHV_latch_b07,
        this.lbl_errHV_latch_b12, this.lbl_errHV_latch_b16, this.lbl_errHV_latch_b17, this.lbl_errHV_latch_b11,
        this.lbl_errHV_latch_b01, this.lbl_errHV_latch_b30, this.lbl_errHV_latch_b28, this.lbl_errHV_latch_b03,
        this.lbl_errHV_latch_b09, this.lbl_errHV_latch_b19, this.lbl_errHV_latch_b14, this.lbl_errHV_latch_b23,
        this.lbl_errHV_latch_b05, this.lbl_errHV_latch_b06, this.lbl_errHV_latch_b22, this.lbl_errHV_latch_b15,
        this.lbl_errHV_latch_b18, this.lbl_errHV_latch_b10, this.lbl_errHV_latch_b02, this.lbl_errHV_latch_b29
      });
      this.tabPage2.Location = new Point(4, 25);
      this.tabPage2.Margin = new Padding(4, 4, 4, 4);
      this.tabPage2.Name = "tabPage2";
      this.tabPage2.Padding = new Padding(4, 4, 4, 4);
      this.tabPage2.Size = new Size(383, 226);
      this.tabPage2.TabIndex = 1;
      this.tabPage2.Text = "Latched Status";
      this.tabPage2.UseVisualStyleBackColor = true;
      //
      // HV board status register, latched state
      //
      InitStatusTile(this.lbl_errHV_latch_b31, "lbl_errHV_latch_b31", 18, 12, 45, "FLT IN", Color.LawnGreen, "Fault Indication from SELV Board");
      InitStatusTile(this.lbl_errHV_latch_b20, "lbl_errHV_latch_b20", 144, 64, 74, "OVT IGBT", Color.LawnGreen, "Overtemperature IGBT module");
      InitStatusTile(this.lbl_errHV_latch_b00, "lbl_errHV_latch_b00", 320, 166, 73, "ADC BIST", Color.LawnGreen, "ADC build in self test error");
      InitStatusTile(this.lbl_errHV_latch_b24, "lbl_errHV_latch_b24", 321, 12, 72, "FLT OUT", Color.LawnGreen, "Fault Out from HV Board");
      InitStatusTile(this.lbl_errHV_latch_b08, "lbl_errHV_latch_b08", 321, 115, 71, "VAC ripple", Color.LawnGreen, "V_AC ripple voltage");
      InitStatusTile(this.lbl_errHV_latch_b25, "lbl_errHV_latch_b25", 279, 12, 70, "V_U OV", Color.Silver, null);
      InitStatusTile(this.lbl_errHV_latch_b13, "lbl_errHV_latch_b13", 101, 115, 69, "Vsen ERR", Color.LawnGreen, "V_SENS Error");
      InitStatusTile(this.lbl_errHV_latch_b26, "lbl_errHV_latch_b26", 236, 12, 68, "V_V OV", Color.Silver, null);
      InitStatusTile(this.lbl_errHV_latch_b04, "lbl_errHV_latch_b04", 142, 166, 67, "I_DC offset", Color.LawnGreen, "DC-Link current sensor offset too high");
      InitStatusTile(this.lbl_errHV_latch_b27, "lbl_errHV_latch_b27", 195, 12, 66, "V_W OV", Color.Silver, null);
      InitStatusTile(this.lbl_errHV_latch_b21, "lbl_errHV_latch_b21", 101, 64, 65, "COM TOUT", Color.LawnGreen, "Communication timeout");
      InitStatusTile(this.lbl_errHV_latch_b07, "lbl_errHV_latch_b07", 16, 166, 64, "VAC diff", Color.LawnGreen, "difference between V_AC and A_DC too high");
      InitStatusTile(this.lbl_errHV_latch_b12, "lbl_errHV_latch_b12", 144, 115, 63, "V15 OV", Color.LawnGreen, "V15 overvoltage");
      InitStatusTile(this.lbl_errHV_latch_b16, "lbl_errHV_latch_b16", 321, 64, 62, "OVT2", Color.LawnGreen, "Overtemperature NTC2");
      InitStatusTile(this.lbl_errHV_latch_b17, "lbl_errHV_latch_b17", 279, 64, 61, "OVT3", Color.LawnGreen, "Overtemperature NTC3");
      InitStatusTile(this.lbl_errHV_latch_b11, "lbl_errHV_latch_b11", 195, 115, 60, "V15 UV", Color.LawnGreen, "V15 undervoltage");
      InitStatusTile(this.lbl_errHV_latch_b01, "lbl_errHV_latch_b01", 278, 166, 59, "I_U OC", Color.LawnGreen, "Phase U current sensor offset too high");
      InitStatusTile(this.lbl_errHV_latch_b30, "lbl_errHV_latch_b30", 59, 12, 58, "OCD2", Color.LawnGreen, "Overcurrent Detection 2");
      InitStatusTile(this.lbl_errHV_latch_b28, "lbl_errHV_latch_b28", 144, 12, 57, "CURMON", Color.LawnGreen, "Current Monitoring of Phase and DC Link current");
      InitStatusTile(this.lbl_errHV_latch_b03, "lbl_errHV_latch_b03", 194, 166, 56, "I_W OC", Color.LawnGreen, "Phase W current sensor offset too high");
      InitStatusTile(this.lbl_errHV_latch_b09, "lbl_errHV_latch_b09", 279, 115, 55, "V5 UV", Color.LawnGreen, "V5 undervoltage");
      InitStatusTile(this.lbl_errHV_latch_b19, "lbl_errHV_latch_b19", 194, 64, 54, "OVT air", Color.LawnGreen, "Overtemperature air sensor");
      InitStatusTile(this.lbl_errHV_latch_b14, "lbl_errHV_latch_b14", 59, 115, 53, "Tsen OOR", Color.LawnGreen, "IGBT module temperature Sensor out of range");
      InitStatusTile(this.lbl_errHV_latch_b23, "lbl_errHV_latch_b23", 16, 64, 52, "TW IGBT", Color.LawnGreen, "thermal warning IGBT module");
      InitStatusTile(this.lbl_errHV_latch_b05, "lbl_errHV_latch_b05", 100, 166, 51, "VDC UV", Color.LawnGreen, "V_DC-Link undervoltage");
      InitStatusTile(this.lbl_errHV_latch_b06, "lbl_errHV_latch_b06", 58, 166, 50, "VDC OV", Color.LawnGreen, "V_DC-Link overvoltage");
      InitStatusTile(this.lbl_errHV_latch_b22, "lbl_errHV_latch_b22", 59, 64, 49, "TW 1_3", Color.LawnGreen, "thermal warning on NTC1, NTC2 or NTC3");
      InitStatusTile(this.lbl_errHV_latch_b15, "lbl_errHV_latch_b15", 16, 115, 48, "FRQ ERR", Color.LawnGreen, "Overtemperature NTC1");
      InitStatusTile(this.lbl_errHV_latch_b18, "lbl_errHV_latch_b18", 236, 64, 47, "OVT cool", Color.LawnGreen, "Overtemperature cooler");
      InitStatusTile(this.lbl_errHV_latch_b10, "lbl_errHV_latch_b10", 236, 115, 46, "V5 OV", Color.LawnGreen, "V5 overvoltage");
      InitStatusTile(this.lbl_errHV_latch_b02, "lbl_errHV_latch_b02", 235, 166, 75, "I_V OC", Color.LawnGreen, "Phase V current sensor offset too high");
      InitStatusTile(this.lbl_errHV_latch_b29, "lbl_errHV_latch_b29", 101, 12, 76, "OCD1", Color.LawnGreen, "Overcurrent Detection 1");
      //
      // supply and IGBT lookup values
      //
      InitValueLabel(this.lb_VLV_24V_STO, "lb_VLV_24V_STO", 415, 71, 40, 20, 1, "24.0V");
      this.lb_VLV_24V_STO.TextAlign = ContentAlignment.MiddleCenter;
      this.lb_VLV_24V_STO.UseCompatibleTextRendering = true;
      InitValueLabel(this.lb_VHV_GD_SUP, "lb_VHV_GD_SUP", 844, 100, 40, 20, 1, "24.0V");
      this.lb_VHV_GD_SUP.TextAlign = ContentAlignment.MiddleCenter;
      this.lb_VHV_GD_SUP.UseCompatibleTextRendering = true;
      InitValueLabel(this.lb_THV_TIGBT_LUT, "lb_THV_TIGBT_LUT", 846, 412, 42, 20, 25, "000°C");
      this.lb_THV_TIGBT_LUT.TextAlign = ContentAlignment.MiddleCenter;
      this.lb_THV_TIGBT_LUT.UseCompatibleTextRendering = true;
      //
      // groupBox2
      //
      this.groupBox2.Controls.AddRange(new Control[]
      {
        this.lb_IHV_W_rms, this.label6, this.lb_IHV_V_rms, this.label4, this.lb_PHV_phase, this.label12, this.lb_IHV_IDC_rms,
        this.label9, this.lb_IHV_U_rms, this.label2, this.label11, this.label8, this.label1
      });
      this.groupBox2.Location = new Point(436, 552);
      this.groupBox2.Margin = new Padding(4, 4, 4, 4);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Padding = new Padding(4, 4, 4, 4);
      this.groupBox2.Size = new Size(178, 254);
      this.groupBox2.TabIndex = 48;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Output stage";
      InitLargeLabel(this.lb_IHV_W_rms, "lb_IHV_W_rms", 81, 102, 73, 0, "00.0A");
      InitLargeLabel(this.label6, "label6", 21, 102, 41, 0, "W:");
      InitLargeLabel(this.lb_IHV_V_rms, "lb_IHV_V_rms", 81, 72, 73, 0, "00.0A");
      InitLargeLabel(this.label4, "label4", 21, 72, 34, 0, "V:");
      InitLargeLabel(this.lb_PHV_phase, "lb_PHV_phase", 109, 205, 58, 0, "0.84");
      InitLargeLabel(this.label12, "label12", 9, 204, 106, 0, "cos(phi):");
      InitLargeLabel(this.lb_IHV_IDC_rms, "lb_IHV_IDC_rms", 81, 152, 73, 0, "00.0A");
      InitLargeLabel(this.label9, "label9", 9, 152, 72, 0, "I_DC:");
      InitLargeLabel(this.lb_IHV_U_rms, "lb_IHV_U_rms", 81, 42, 73, 0, "00.0A");
      InitLargeLabel(this.label2, "label2", 21, 42, 36, 0, "U:");
      this.label11.AutoSize = true;
      this.label11.Location = new Point(5, 188);
      this.label11.Margin = new Padding(4, 0, 4, 0);
      this.label11.Name = "label11";
      this.label11.Size = new Size(95, 17);
      this.label11.TabIndex = 0;
      this.label11.Text = "Power Factor:";
      this.label8.AutoSize = true;
      this.label8.Location = new Point(8, 132);
      this.label8.Margin = new Padding(4, 0, 4, 0);
      this.label8.Name = "label8";
      this.label8.Size = new Size(177, 17);
      this.label8.TabIndex = 0;
      this.label8.Text = "DC-Link current (average):";
      this.label1.AutoSize = true;
      this.label1.Location = new Point(8, 21);
      this.label1.Margin = new Padding(4, 0, 4, 0);
      this.label1.Name = "label1";
      this.label1.Size = new Size(140, 17);
      this.label1.TabIndex = 0;
      this.label1.Text = "Phase current (max):";
      //
      // ripple
      //
      this.label14.AutoSize = true;
      this.label14.BackColor = SystemColors.ButtonHighlight;
      this.label14.Location = new Point(691, 16);
      this.label14.Margin = new Padding(4, 0, 4, 0);
      this.label14.Name = "label14";
      this.label14.Size = new Size(99, 17);
      this.label14.TabIndex = 0;
      this.label14.Text = "Voltage ripple:";
      this.lb_VHV_ACR_ripple.AutoSize = true;
      this.lb_VHV_ACR_ripple.BackColor = SystemColors.ButtonHighlight;
      this.lb_VHV_ACR_ripple.Location = new Point(781, 16);
      this.lb_VHV_ACR_ripple.Margin = new Padding(4, 0, 4, 0);
      this.lb_VHV_ACR_ripple.Name = "lb_VHV_ACR_ripple";
      this.lb_VHV_ACR_ripple.Size = new Size(45, 17);
      this.lb_VHV_ACR_ripple.TabIndex = 0;
      this.lb_VHV_ACR_ripple.Text = "10.0V";
      //
      // groupBox3
      //
      this.groupBox3.Controls.Add(this.lb_PHV_POUT);
      this.groupBox3.Controls.Add(this.lb_PHV_SOUT);
      this.groupBox3.Controls.Add(this.label7);
      this.groupBox3.Controls.Add(this.label5);
      this.groupBox3.Location = new Point(18, 756);
      this.groupBox3.Margin = new Padding(4, 4, 4, 4);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Padding = new Padding(4, 4, 4, 4);
      this.groupBox3.Size = new Size(406, 56);
      this.groupBox3.TabIndex = 49;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "Output power";
      InitLargeLabel(this.lb_PHV_POUT, "lb_PHV_POUT", 288, 20, 100, 1, "22000W");
      InitLargeLabel(this.lb_PHV_SOUT, "lb_PHV_SOUT", 85, 20, 108, 1, "22000VA");
      InitLargeLabel(this.label7, "label7", 211, 20, 81, 2, "P_out:");
      InitLargeLabel(this.label5, "label5", 9, 20, 81, 2, "S_out:");
      //
      // Form1
      //
      this.AutoScaleDimensions = new SizeF(120F, 120F);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.ClientSize = new Size(1070, 821);
      this.Controls.AddRange(new Control[]
      {
        this.groupBox3, this.groupBox2, this.tabControl1, this.groupBox1, this.lb_VHV_DCL, this.lb_UART_stat_HV,
        this.lb_Fault_in_HV, this.lb_Fault_out_HV, this.lb_LatchStat_HV, this.lb_ReSync_cntr, this.lb_BoardStat_HV,
        this.lb_BoardStat_LV, this.lb_UART_stat_LV, this.lb_VHV_ACR_ripple, this.label14, this.lb_Fault_LV_stat,
        this.lb_Fault_HV_stat, this.lb_VHV_ACR, this.lb_OCD2, this.lb_OCD1_Latch, this.lb_IFStat_Display,
        this.lb_THV_TIGBT_LUT, this.lb_THV_TIGBT, this.lb_THV_Tsense_out, this.lb_THV_T_ambiant, this.lb_THV_T_cool,
        this.lb_THV_T_board, this.lb_THV_Tsense2, this.lb_THV_Tsense1, this.lb_VHV_3V3Sense, this.lb_VHV_3V3uC,
        this.lb_VHV_5V, this.lb_VHV_15V, this.lb_FanAux_stat, this.lb_TLV_Cooler, this.lb_FanMain_speed,
        this.lb_FanMain_DC, this.lb_IFMode, this.lb_VLV_VUSBin, this.lb_VLV_3V3uC, this.lb_VLV_V5Display,
        this.lb_VLV_V5Sense, this.lb_VLV_V5CAN, this.lb_VLV_V5GPHSSI, this.lb_VLV_9VSpeed, this.lb_VLV_6V,
        this.lb_VHV_GD_SUP, this.lb_VLV_24V_STO, this.lb_VLV_24V, this.pictureBox1
      });
      this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new Padding(2);
      this.MinimumSize = new Size(1063, 546);
      this.Name = "Form1";
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.Text = "Diagnostics";
      this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
      this.Load += new EventHandler(this.Form1_Load);
      ((ISupportInitialize)(this.pictureBox1)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.tabControl1.ResumeLayout(false);
      this.tabPage1.ResumeLayout(false);
      this.tabPage2.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
