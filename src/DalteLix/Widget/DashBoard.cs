/*
 * A Windows Forms user control that paints the status of a Bluetooth client connection. When it is
 * connected, it shows the address, the time connected, the packet counts and the device name.
 * Otherwise it shows a single "not connected" line. Property setters only store values and call
 * Invalidate, and the Paint handler redraws everything from the fields. Setting Connected resets
 * the counters and start time and switches the timer, whose ticks repaint so the elapsed time
 * keeps advancing. Setting Address formats its hex text and resolves a device name, either from
 * the cached device list or by scanning on a worker thread that then marshals a repaint back to
 * the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using CytaNor;
using CytaNor.Protocol;
using DalteLix;
using DalteLix.Utils;

namespace DalteLix.Widget
{
	public class DashBoard : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Ticks only repaint. The timer runs only while Connected is true, because the Connected
		/// setter enables and disables it.
		/// </summary>
		private System.Windows.Forms.Timer MyUpdateTimer = new System.Windows.Forms.Timer();
		
		//
		// Network Properties.
		//
		private int                   MyInterval         = 900;
		private Color                 MyNetworkColor     = Color.White;
		private byte                  MyNetworkAlpha     = 250;
		private Font                  MyNetworkInfoFont  = new Font("Microsoft Sans Serif", 8.5f, GraphicsUnit.Point);
		private Font                  MyNetworkStatusFont= new Font("Microsoft Sans Serif", 8.5f, GraphicsUnit.Point);
		private ulong                 MyPacketSent	     = 0;
		private ulong                 MyPacketReceived   = 0;
		/// <summary>
		/// Start point for the elapsed-time text. It is reset on every change of Connected, in
		/// either direction.
		/// </summary>
		private DateTime              MyDateTimeConnected= DateTime.Now;
		private bool                  MyConnected        = false;
		private ulong                 MyAddress			 = 0;
		/// <summary>
		/// Text shown after "Address:". It keeps its previous value when the address conversion
		/// does not yield the expected byte count.
		/// </summary>
		private string                MyAddressString    = "00:00:00:00:00:00";
		private string                MyDeviceName       = "Phone";
		/// <summary>
		/// Cache of the last scan of connected devices. RunResolveName writes it on a worker
		/// thread, and ResolveName reads it on the caller's thread.
		/// </summary>
		private List<BluetoothDevice> MyBluetoothDeviceList = null;

		public DashBoard()
		{
			InitializeComponent();

			// Each timer tick repaints the whole control, so painting is double-buffered and done
			// entirely in WM_PAINT to avoid flicker.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			// The handler is wired once here, but the timer is not started; the Connected setter
			// starts it.
			MyUpdateTimer.Tick += new EventHandler(MyUpdateTimer_Tick);
			MyUpdateTimer.Interval = MyInterval;

		}

		//
		// Region containing the code for the properities.
		//
		#region Network Properities

		[Category("Network")]
		[Description("Time between every frame")]
		[DefaultValue(800)]
		public int Interval
		{
			get
			{
				return MyInterval;
			}
			set
			{
				MyInterval = value;
				// The timer takes the new interval at once and rejects values below 1 with an
				// exception.
				MyUpdateTimer.Interval = MyInterval;
				Invalidate();
			}
		}

		[DefaultValue(typeof(Color), "White")]
		[Description("Network Text Color")]
		[Category("Network")]
		public Color NetworkColor
		{
			get
			{
				return MyNetworkColor;
			}
			set
			{
				MyNetworkColor = value;
				Invalidate();
			}
		}

		[Category("Network")]
		[Description("Network Text Alpha Value")]
		[DefaultValue(250)]
		public byte NetworkAlpha
		{
			get
			{
				return MyNetworkAlpha;
			}
			set
			{
				MyNetworkAlpha = value;
				Invalidate();
			}
		}

		
		[DefaultValue(typeof(Font), "Microsoft Sans Serif, 8.25pt")]
		[Description("Network Info Font")]
		[Category("Network")]
		public Font NetworkInfoFont
		{
			get
			{
				return MyNetworkInfoFont;
			}
			set
			{
				MyNetworkInfoFont = value;
				Invalidate();
			}
		}

		[Category("Network")]
		[Description("Network Status Font")]
		[DefaultValue(typeof(Font), "Microsoft Sans Serif, 8.25pt")]
		public Font NetworkStatusFont
		{
			get
			{
				return MyNetworkStatusFont;
			}
			set
			{
				MyNetworkStatusFont = value;
				Invalidate();
			}
		}

		[Description("Number of packets sent")]
		[Category("Network")]
		[DefaultValue(0)]
		public ulong PacketSent
		{
			get
			{
				return MyPacketSent;
			}
			set
			{
				MyPacketSent = value;
				Invalidate();
			}
		}

		[DefaultValue(0)]
		[Category("Network")]
		[Description("Number of packets received")]
		public ulong PacketReceived
		{
			get
			{
				return MyPacketReceived;
			}
			set
			{
				MyPacketReceived = value;
				Invalidate();
			}
		}

		[Description("Client connected")]
		[DefaultValue(false)]
		[Category("Network")]
		public bool Connected
		{
			get
			{
				return MyConnected;
			}
			set
			{
				// Only a real transition resets state, so setting the same value again just
				// repaints. The chained assignment enables the timer exactly when the control
				// becomes connected.
				if (MyConnected != value)
				{
					MyDateTimeConnected = DateTime.Now;
					MyPacketSent = 0;
					MyPacketReceived = 0;
					MyConnected = MyUpdateTimer.Enabled = value;
				}

				Invalidate();
			}
		}

		[DefaultValue(0)]
		[Description("Address of client")]
		[Category("Network")]
		public ulong Address
		{
			get
			{
				return MyAddress;
			}
			set
			{
				if (MyAddress != value)
				{
					MyAddress = value;
					// The hex text is replaced only when the conversion returns the full address
					// length.
					byte[] addr = BluetoothAddress.ULongToBytes(value);
					if (addr != null && addr.Length == BluetoothAddress.BTHADDRBYTELENGTH)
					{
						MyAddressString = BluetoothAddress.BytesToHexString(addr);
					}
					// A name lookup runs only when the address actually changes.
					ResolveName();
				}
				Invalidate();
			}
		}

		public void ResolveName()
		{
			ulong address = MyAddress;
			// The name falls back to "Phone" first, so a name from an earlier address is not shown
			// while a lookup runs.
			MyDeviceName = "Phone";
			//
			// Collect the information from the bluetooth devices.
			//
			List<BluetoothDevice> list = MyBluetoothDeviceList;
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].GetAddress() == address)
					{
						MyDeviceName = list[i].GetName();
						Invalidate();
						// On a cache hit the method returns early and no scan thread is started.
						return;
					}
				}
			}
			//
			// Else we need to search for the bluetooth device name.
			//
			ThreadStart starter    = new ThreadStart(RunResolveName);
			// Each cache miss starts a new thread, so the blocking scan does not run on the UI
			// thread.
			Thread      resolveThd = new Thread(starter);
			resolveThd.Start();
		}

		public void RunResolveName()
		{
			List<BluetoothDevice> list = BluetoothScanner.ScanConnected();
			// The scan result replaces the cache even when it is null.
			MyBluetoothDeviceList = list;

			ulong address = MyAddress;
			bool update = false;
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					// There is no break, so if several entries match, the last matching one
					// supplies the name.
					if (list[i].GetAddress() == address)
					{
						MyDeviceName = list[i].GetName();
						update = true;
					}
				}
			}
			if (!update)
			{
				MyDeviceName = "Phone";
			}

			// Invalidate must run on the UI thread. BeginInvoke posts it there without waiting,
			// and ThreadStart serves only as a matching void delegate type.
			if (this.InvokeRequired)
			{
				ThreadStart starter = new ThreadStart(this.Invalidate);
				this.BeginInvoke(starter, null);
			}
			else
			{
				Invalidate();
			}
		}

		private void MyUpdateTimer_Tick(object sender, EventArgs e)
		{
			// Repainting recomputes the elapsed time from DateTime.Now, so the clock advances once
			// per tick.
			Invalidate();
		}

		#endregion

		private void DashBoard_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			g.SmoothingMode   = SmoothingMode.HighQuality;
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			bool connected = MyConnected;
			
			using (SolidBrush b = new SolidBrush(BackColor))
			{
				// The same brush fills the background and later draws the text, because DrawString
				// changes its colour.
				g.FillRectangle(b, new Rectangle(0, 0, Width, Height));
				if (BackgroundImage != null)
				{
					// The image is centred using integer division before the float conversion. For
					// example, a width of 300 with an image 101 wide gives x = 99.
					float x = (Width - BackgroundImage.Width) / 2;
					float y = (Height - BackgroundImage.Height) / 2;
					g.DrawImage(BackgroundImage, new RectangleF(x, y, BackgroundImage.Width, BackgroundImage.Height), 
						new RectangleF(0, 0, BackgroundImage.Width, BackgroundImage.Height), GraphicsUnit.Pixel);
				}
				//
				// BaseLine calculations.
				//
				Color c = Color.FromArgb(MyNetworkAlpha, MyNetworkColor);
				// The height is split into 8 bands and the width into 10. Rows sit at 4/8, 5/8 and
				// 6/8 of the height, and columns at 1/10 and 1/2 of the width. For a 300×200
				// control, the rows are at y 100, 125 and 150 and the columns at x 30 and 150.
				int numSeg = 8;
				int numSegX = 10;
				if (connected)
				{
					//
					// Add Network Information Strings.
					//
					string packetSent    = "Packets Sent: " + MyPacketSent.ToString();
					string packetReceive = "Packets Received: " + MyPacketReceived.ToString();
					string bltAddress    = "Address: " + MyAddressString;
					string timeConnected = "Time Connected: " + GetElaspedTimeString(DateTime.Now, MyDateTimeConnected);
					string status        = "Connected to " + MyDeviceName;
					DrawString(g, b, MyNetworkInfoFont, c, new PointF(
						(Width / numSegX), (Height * (numSeg-4) / numSeg)), bltAddress);
					DrawString(g, b, MyNetworkInfoFont, c, new PointF(
						(Width / 2), (Height * (numSeg-4) / numSeg)), timeConnected);
					DrawString(g, b, MyNetworkInfoFont, c, new PointF(
						(Width / numSegX), (Height * (numSeg-3) / numSeg)),  packetSent);
					DrawString(g, b, MyNetworkInfoFont, c, new PointF(
						(Width / 2), (Height * (numSeg-3) / numSeg)),  packetReceive);
					DrawString(g, b, MyNetworkStatusFont, c, new PointF(
						(Width / numSegX), (Height * (numSeg-2) / numSeg)),  status);
				}
				else
				{
					string noConnect = "No Phone Connected.";
					// This line sits on the same row as the connected status line.
					DrawString(g, b, MyNetworkStatusFont, c, new PointF(
						(Width / numSegX), (Height * (numSeg-2) / numSeg)), noConnect);
				}
				
			}
		}

		private void DrawString(Graphics g, SolidBrush brush, Font fn, Color color, PointF point, string text)
		{
			// Sets the shared brush's colour; the change persists after the call.
			brush.Color = color;
			using StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Near;
			g.DrawString(text, fn, brush, point, format);
		}
		private void DrawStringPath(Graphics g, SolidBrush brush, Font fn, Color color, PointF point, string text)
		{
			StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
			format.Alignment     = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Near;
			brush.Color = color;
			GraphicsPath path = new GraphicsPath();
			path.StartFigure();
			// The font size is converted from points to pixels as DpiY × points / 72. For example,
			// 8.5 pt at 96 dpi gives about 11.33 px.
			path.AddString(text, fn.FontFamily, (int)fn.Style, 
				g.DpiY * fn.SizeInPoints / 72, point, format);
			path.CloseFigure();
			g.FillPath(brush, path);
			using (Pen pen = new Pen(Color.Black))
			{
			}
			
		}

		/// <summary>
		/// The span is truncated to whole seconds, and hours are not wrapped at 24. For example,
		/// 90061 seconds gives 25 hours, 1 minute and 1 second, shown as "25:01:01".
		/// </summary>
		public static string GetElaspedTimeString(DateTime now, DateTime connected)
		{
			TimeSpan     span     = now.Subtract(connected);
			int          elasped  = (int)span.TotalSeconds;
			int          seconds  = elasped % 60;
			int          minutes  = (elasped / 60) % 60;
			int          hours    = (elasped / 3600);
			return hours.ToString("00") + ":"+minutes.ToString("00") + ":"+seconds.ToString("00");
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DashBoard
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Name = "DashBoard";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DashBoard_Paint);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose, not during finalization; the
			// base class is called in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// The update timer is not in components; disposing it stops it.
				MyUpdateTimer.Dispose();
			}
			base.Dispose( disposing );
		}
	}
}
