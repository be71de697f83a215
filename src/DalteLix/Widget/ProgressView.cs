/*
 * Draws a ring of filled circles around the control's center that turns and cycles through sizes
 * and transparencies, with a centered text message on top. Each timer tick shifts an orb rank
 * offset and a rotation angle, then invalidates the control. The Paint handler redraws the whole
 * surface from those two offsets and the public settings. Each setter stores its value and
 * invalidates, so a change shows on the next paint. Interval also updates the timer, and Run
 * starts or stops it.
 */
namespace DalteLix.Widget
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Text;
	using System.Windows.Forms;
  public class ProgressView : UserControl
  {
    /// <summary>
    /// Rotation of the whole ring in radians. Each tick adds AngleChange to it, and it wraps back
    /// by 2π once it passes 2π.
    /// </summary>
    private float MyAngleOffset;
    
    /// <summary>
    /// Rank shift in the range 0 to OrbCount-1 that decides which orb gets which size and alpha.
    /// </summary>
    private int MyOrbOffset;

    private System.ComponentModel.IContainer components;

    private Timer MyAnimateTimer = new Timer ();

    public ProgressView ()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent ();
      // Double buffering stops the full repaint on every frame from flickering.
      SetStyle (ControlStyles.AllPaintingInWmPaint, true);
      SetStyle (ControlStyles.DoubleBuffer, true);
      SetStyle (ControlStyles.OptimizedDoubleBuffer, true);

      MyAnimateTimer.Tick += new EventHandler (MyAnimateTimer_Tick);
      // Field initializers run before this body, so the timer starts with the default of 100 ms.
      MyAnimateTimer.Interval = MyInterval;
    }

    private string
      MyMessage = "Message";

    [Category ("Message")]
    [Description ("Message To Display")]
    [DefaultValue ("Message")]
    public string Message
    {
      get
      {
        return MyMessage;
      }
      set
      {
        MyMessage = value;
        Invalidate ();
      }
    }

    private Color
      MyMessageColor = Color.White;

    [Category ("Message")]
    [Description ("Message Color")]
    [DefaultValue (typeof (Color), "White")]
    public Color MessageColor
    {
      get
      {
        return MyMessageColor;
      }
      set
      {
        MyMessageColor = value;
        Invalidate ();
      }
    }

    private byte
      MyMessageAlpha = 220;

    [Category ("Message")]
    [Description ("Message Alpha")]
    [DefaultValue (220)]
    public byte MessageAlpha
    {
      get
      {
        return MyMessageAlpha;
      }
      set
      {
        MyMessageAlpha = value;
        Invalidate ();
      }
    }




    private float
      MyOrbChange = 1.0F;

    [Category ("Progress")]
    [Description ("Change between orbs")]
    [DefaultValue (1.0F)]
    public float OrbChange
    {
      get
      {
        return MyOrbChange;
      }
      set
      {
        MyOrbChange = value;
        Invalidate ();
      }
    }

    private int
      MyOrbCount = 10;

    [Category ("Progress")]
    [Description ("Number of Orbs")]
    [DefaultValue (10)]
    public int OrbCount
    {
      get
      {
        return MyOrbCount;
      }
      set
      {
        MyOrbCount = value;
        Invalidate ();
      }
    }

    private float
      MyRadius = 100.0F;

    [Category ("Progress")]
    [Description ("Radius of animation")]
    [DefaultValue (100.0F)]
    public float Radius
    {
      get
      {
        return MyRadius;
      }
      set
      {
        MyRadius = value;
        Invalidate ();
      }
    }

    [Description ("Animation running")]
    [Category ("Progress")]
    public bool Run
    {
      get
      {
        // Run keeps no field of its own and reads and writes the timer's state directly.
        return MyAnimateTimer.Enabled;
      }
      set
      {
        MyAnimateTimer.Enabled = value;
        Invalidate ();
      }
    }

    private int
      MyInterval = 100;

    [Category ("Progress")]
    [Description ("Time between every frame")]
    [DefaultValue (100)]
    public int Interval
    {
      get
      {
        return MyInterval;
      }
      set
      {
        MyInterval = value;
        // The timer takes the new value at once; Windows Forms timers accept only intervals of at
        // least 1.
        MyAnimateTimer.Interval = MyInterval;
        Invalidate ();
      }
    }

    private Color
      MyProgressColor = Color.White;

    [Category ("Progress")]
    [Description ("Progress Color")]
    [DefaultValue (typeof (Color), "White")]
    public Color ProgressColor
    {
      get
      {
        return MyProgressColor;
      }
      set
      {
        MyProgressColor = value;
        Invalidate ();
      }
    }

    private byte
      MyAlphaBase = 75;

    [Category ("Progress")]
    [Description ("Minimum slpha value")]
    [DefaultValue (75)]
    public byte AlphaBase
    {
      get
      {
        return MyAlphaBase;
      }
      set
      {
        MyAlphaBase = value;
        Invalidate ();
      }
    }

    private byte
      MyAlphaLimit = 175;

    [Category ("Progress")]
    [Description ("Maximum alpha value")]
    [DefaultValue (175)]
    public byte AlphaLimit
    {
      get
      {
        return MyAlphaLimit;
      }
      set
      {
        MyAlphaLimit = value;
        Invalidate ();
      }
    }

    private float
      MyAngleChange = 0.1F;

    [Category ("Progress")]
    [Description ("Rotation per frame")]
    [DefaultValue (0.1F)]
    public float AngleChange
    {
      get
      {
        return MyAngleChange;
      }
      set
      {
        MyAngleChange = value;
        Invalidate ();
      }
    }

    private void MyAnimateTimer_Tick (object sender, EventArgs e)
    {
      // Steps the offset down by one and wraps it with count added before the modulo, so it never
      // goes negative. For example, with 10 orbs it goes 0, 9, 8 and so on. OrbCount must be above
      // zero.
      MyOrbOffset = ((MyOrbOffset -= 1) + MyOrbCount) % MyOrbCount;

      MyAngleOffset += MyAngleChange;
      // Only growth past 2π is wrapped.
      if (MyAngleOffset > Math.PI * 2.0F)
      {
        MyAngleOffset -= (float) Math.PI * 2.0F;
      }

      Invalidate ();
    }

    private void ProgressView_Paint (object sender, PaintEventArgs e)
    {
      Graphics g = e.Graphics;
      g.InterpolationMode = InterpolationMode.High;
      g.SmoothingMode = SmoothingMode.HighQuality;
      g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

      // One brush is reused for the background, every orb and the message by changing its Color
      // between draws.
      using (SolidBrush tmpBrush = new SolidBrush (BackColor))
      {
        g.FillRectangle (tmpBrush, new Rectangle (0, 0, Width, Height));
        // The image is drawn unscaled at the top-left corner, cropped to nothing but its own size.
        if (BackgroundImage != null)
        {
          g.DrawImage (
              BackgroundImage,
              new Rectangle (0, 0, BackgroundImage.Width, BackgroundImage.Height),
              new Rectangle (0, 0, BackgroundImage.Width, BackgroundImage.Height),
              GraphicsUnit.Pixel);
        }

        //draw each orb
        float progressOffset = (float) (MyRadius * Math.Sin (Math.PI / MyOrbCount));
        // progressOffset is half the distance between neighboring orb centers, R·sin(π/n). With
        // R=100 and n=10 that is about 30.9, so the minimum orb radius is 30.9-10·1=20.9. The
        // largest, at rank 9, is 29.9, which stays short of touching its neighbors.
        float progressMinimum = progressOffset - (MyOrbCount * MyOrbChange);
        // If orbs would need a zero or negative radius, painting stops here and leaves only the
        // background, with no message.
        if (progressMinimum <= 0.0) return;
        // Angle between orbs; 10 orbs are 36° apart.
        float angle = (float) (Math.PI * 2f / MyOrbCount);
        for (int xOrb = 0; xOrb < MyOrbCount; xOrb++)
        {
          // Width/2 and Height/2 use integer division, so centers sit on whole-pixel midpoints.
          float centerX = (float) (MyRadius * Math.Cos (xOrb * angle + MyAngleOffset)) + Width / 2;
          float centerY = (float) (MyRadius * Math.Sin (xOrb * angle + MyAngleOffset)) + Height / 2;
          // Rank of this orb after the shift. With offset 9 the orb at index 0 has rank 9 and is
          // the largest. As the offset falls each tick, the largest rank moves to the next index.
          int currentOrb = (MyOrbOffset + xOrb) % MyOrbCount;
          float progress = progressMinimum + (currentOrb * MyOrbChange);
          // Integer interpolation from AlphaBase at rank 0 toward AlphaLimit. With the defaults at
          // rank 9 this gives 100·9/10+75=165, so AlphaLimit itself is never quite reached.
          int alpha = Math.Min ((MyAlphaLimit - MyAlphaBase) * currentOrb / MyOrbCount + MyAlphaBase, 255);
          if (alpha < 0) alpha = 0;
          else if (alpha > 255) alpha = 255;
          // Keeps ProgressColor's RGB but replaces its alpha with the computed one.
          tmpBrush.Color = Color.FromArgb (alpha, MyProgressColor);
          g.FillEllipse (tmpBrush, new RectangleF (centerX - progress, centerY - progress, 2.0F * progress, 2.0F * progress));
        }

        // The message is drawn after the orbs so it sits on top, on one line centered in the whole
        // control.
        RectangleF rect = new RectangleF (0, 0, Width, Height);
        using StringFormat format = new StringFormat (StringFormatFlags.NoWrap);
        tmpBrush.Color = Color.FromArgb (MyMessageAlpha, MyMessageColor);
        format.Alignment = StringAlignment.Center;
        format.LineAlignment = StringAlignment.Center;
        g.DrawString (MyMessage, Font, tmpBrush, rect, format);
      }
    }


    /// <summary> Clean up any resources being used. </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
          components.Dispose();
      }
      // The animation timer is not in components, so it is stopped and released here.
      if (disposing)
      {
          MyAnimateTimer.Dispose();
      }
      base.Dispose(disposing);
    }
		
    /// <summary> Required method for Designer support - do not modify the contents of this method with the code editor. </summary>
    private void InitializeComponent()
    {
        // 
        // ProgressView
        // 
        this.SuspendLayout();
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Name = "ProgressView";
        this.Paint += new System.Windows.Forms.PaintEventHandler(this.ProgressView_Paint);
        this.ResumeLayout(false);
    }
  }
}
