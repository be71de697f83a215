/*
 * Drives a key-activation dialog whose tab control acts as a wizard. The user tab takes a key, the
 * progress tab shows while a worker thread checks it through PlimusManager, and one of five result
 * tabs reports the outcome. The worker reaches the UI thread only through SetNextTab and
 * SetFullVersion, which marshal with Invoke. On a SUCCESS status it collects processor, network
 * adapter and disk volume identifiers over WMI into a LicenceManager and writes the licence to the
 * path given at construction. The buttons hide the form rather than close it, and VisibleChanged
 * resets it for each showing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using DalteLix.Licence;
using DalteLix.Plimus;

namespace DalteLix.Activation
{
  public class ActivationWizard : Form
  {
    /// <summary>
    /// Tab indexes follow the order in which InitializeComponent adds the pages, so reordering the
    /// pages breaks every SelectedIndex assignment.
    /// </summary>
    public const int ID_TAB_USER = 0;
    public const int ID_TAB_PROGRESS = 1;
    public const int ID_TAB_SUCCESS = 2;
    public const int ID_TAB_INVALID = 3;
    public const int ID_TAB_EXCEEDED = 4;
    public const int ID_TAB_NETWORK = 5;
    public const int ID_TAB_ERROR = 6;

    public delegate void ChangeTabDlg(int i);
    public delegate void FullVersionModeDlg(bool i);

    int MyVersion = 0;
    string MyKey = String.Empty;
    string MyFilePath = String.Empty;
    UrWmpService MyUrWmpService = null;
    /// <summary>
    /// Only the length of this pattern is used: a trimmed key must be exactly 18 characters, dashes
    /// included, before any server call.
    /// </summary>
    string KeyFormat = "XXX-XXXX-XXXX-XXXX";
    /// <summary>
    /// Status strings are compared with the trimmed PlimusManager.Status. Only SUCCESS,
    /// ERROR_INVALIDKEY and ERROR_MAXCOUNT have their own tabs, and any other status, null
    /// included, falls to the network tab.
    /// </summary>
    string ERROR_INVALIDKEY = "ERROR_INVALIDKEY";
    string ERROR_INVALIDPRODUCT = "ERROR_INVALIDPRODUCT";
    string ERROR_EXPIREDKEY = "ERROR_EXPIREDKEY";
    string ERROR_INVALIDMACHINE = "ERROR_INVALIDMACHINE";
    string ERROR_MAXCOUNT = "ERROR_MAXCOUNT";
    string SUCCESS = "SUCCESS";

    public ActivationWizard(UrWmpService bsrv, string path, int ver)
    {
      InitializeComponent();
      MyUrWmpService = bsrv;
      MyFilePath = path;
      MyVersion = ver;
    }

    private void ActivationWizard_Load(object sender, EventArgs e)
    {
      // Clips the tab control to the page bounds, here (4, 22, 554, 354), so the tab headers drawn
      // above y = 22 are cut off and pages change only through SelectedIndex.
      Rectangle region = new Rectangle(
        MyTabControlActivationWizard.TabPages[ID_TAB_USER].Left,
        MyTabControlActivationWizard.TabPages[ID_TAB_USER].Top,
        MyTabControlActivationWizard.TabPages[ID_TAB_USER].Width,
        MyTabControlActivationWizard.TabPages[ID_TAB_USER].Height);
      MyTabControlActivationWizard.Region = new Region(region);
    }

    private void ActivationWizard_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Blocks closing while the worker thread runs; SetNextTab moves off this tab when the worker
      // finishes.
      if (MyTabControlActivationWizard.SelectedIndex == ID_TAB_PROGRESS)
      {
        e.Cancel = true;
      }
    }

    private void ActivationWizard_VisibleChanged(object sender, EventArgs e)
    {
      // Each showing clears the key, and an already activated service jumps straight to the
      // success tab with only Okay shown.
      if (Visible)
      {
        if (MyUrWmpService.FullVersionMode)
        {
          MyTabControlActivationWizard.SelectedIndex = ID_TAB_SUCCESS;
          MyTextBoxActivationKey.Text = "";
          MyButtonActivationOkay.Visible = true;
          MyButtonActivationCancel.Visible = false;
        }
        else
        {
          MyTabControlActivationWizard.SelectedIndex = ID_TAB_USER;
          MyTextBoxActivationKey.Text = "";
          MyButtonActivationOkay.Visible = true;
          MyButtonActivationCancel.Visible = true;
        }
      }
    }
    private void MyButtonActivationCancel_Click(object sender, EventArgs e)
    {
      Visible = false;
    }

    private void MyButtonActivationOkay_Click(object sender, EventArgs e)
    {
      // On the user tab Okay starts activation; on any result tab it just hides the form.
      if (MyTabControlActivationWizard.SelectedIndex == ID_TAB_USER)
      {
        MyProgressViewActivationProgress.Run = true;
        MyTabControlActivationWizard.SelectedIndex = ID_TAB_PROGRESS;
        MyButtonActivationCancel.Visible = false;
        MyButtonActivationOkay.Visible = false;
        MyKey = MyTextBoxActivationKey.Text;
        if (MyKey != null)
        {
          MyKey = MyKey.Trim();
        }
        Thread thread = new Thread(new ThreadStart(this.RunActivation));
        thread.Start();
      }
      else
      {
        Visible = false;
      }
    }

    public void SetFullVersion(bool val)
    {
      // Called from the worker thread; Invoke blocks that thread until the flag is set on the UI
      // thread.
      if (MyUrWmpService.InvokeRequired)
      {
        FullVersionModeDlg dlg = new FullVersionModeDlg(SetFullVersion);
        object[] args = { val };
        Invoke(dlg, args);
        return;
      }
      MyUrWmpService.FullVersionMode = val;
    }

    public void SetNextTab(int t)
    {
      // Runs the tab change on the UI thread and stops the progress animation. Every outcome
      // leaves only Okay visible, and pressing it then hides the form.
      if (InvokeRequired)
      {
        ChangeTabDlg dlg = new ChangeTabDlg(SetNextTab);
        object[] args = { t };
        Invoke(dlg, args);
        return;
      }
      MyTabControlActivationWizard.SelectedIndex = t;
      MyButtonActivationOkay.Visible = true;
      MyButtonActivationCancel.Visible = false;
      MyProgressViewActivationProgress.Run = false;
    }

    public bool RetrieveUID(string management, string property, List<string> list)
    {
      // Returns false if the WMI query throws. Values added before the exception stay in the list,
      // and null property values are skipped.
      try
      {
        ManagementClass mbs = new ManagementClass(management);
        ManagementObjectCollection moc = mbs.GetInstances();
        foreach (ManagementObject mo in moc)
        {
          object val = mo.GetPropertyValue(property);
          if (val != null)
          {
            list.Add(val.ToString());
          }
        }
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    public bool CreateMachineLicence()
    {
      LicenceManager lm = new LicenceManager(MyVersion);

      // The return values are ignored and the sum below decides, so one identifier from any of the
      // three classes is enough: 0 processors + 1 adapter + 0 volumes = 1 passes.
      RetrieveUID("Win32_Processor", "ProcessorId", lm.Processors);
      RetrieveUID("Win32_NetworkAdapter", "MACAddress", lm.NetworkAdapters);
      RetrieveUID("Win32_LogicalDisk", "VolumeSerialNumber", lm.LogicalVolumes);

      if ((lm.Processors.Count + lm.NetworkAdapters.Count + lm.LogicalVolumes.Count) <= 0)
      {
        return false;
      }

      lm.ActivationDate = DateTime.Now;
      lm.ActivationKey = MyTextBoxActivationKey.Text;
      return lm.WriteLicenceToFile(MyFilePath);
    }

    public void RunActivation()
    {
      // A null or wrong-length key goes to the invalid tab without a network call.
      if (MyKey == null)
      {
        SetNextTab(ID_TAB_INVALID);
        return;
      }

      if (MyKey.Length != KeyFormat.Length)
      {
        SetNextTab(ID_TAB_INVALID);
        return;
      }

      PlimusManager pm = new PlimusManager(MyKey);
      // A failed Register call is treated as a network problem.
      if (pm.Register() == false)
      {
        SetNextTab(ID_TAB_NETWORK);
        return;
      }
      string stat = pm.Status;
      if (stat != null)
      {
        stat = stat.Trim();
      }
      if (stat == SUCCESS)
      {
        if (CreateMachineLicence())
        {
          SetFullVersion(true);
          SetNextTab(ID_TAB_SUCCESS);
        }
        else
        {
          SetNextTab(ID_TAB_ERROR);
        }
      }
      else if (stat == ERROR_INVALIDKEY)
      {
        SetNextTab(ID_TAB_INVALID);
      }
      else if (stat == ERROR_MAXCOUNT)
      {
        SetNextTab(ID_TAB_EXCEEDED);
      }
      else
      {
        SetNextTab(ID_TAB_NETWORK);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationWizard));
      this.MyTabPageActivationUser = new System.Windows.Forms.TabPage();
      this.MyTextBoxActivationKey = new System.Windows.Forms.TextBox();
      this.MyPictureBoxActivationUser = new System.Windows.Forms.PictureBox();
      this.MyTabControlActivationWizard = new System.Windows.Forms.TabControl();
      this.MyTabPageActivationProgress = new System.Windows.Forms.TabPage();
      this.MyProgressViewActivationProgress = new DalteLix.Widget.ProgressView();
      this.MyTabPageActivationSuccess = new System.Windows.Forms.TabPage();
      this.MyPictureBoxActivationSuccess = new System.Windows.Forms.PictureBox();
      this.MyTabPageActivationInvalid = new System.Windows.Forms.TabPage();
      this.MyPictureBoxActivationInvalid = new System.Windows.Forms.PictureBox();
      this.MyTabPageActivationExceeded = new System.Windows.Forms.TabPage();
      this.MyPictureBoxActivationExceeded = new System.Windows.Forms.PictureBox();
      this.MyTabPageActivationNetwork = new System.Windows.Forms.TabPage();
      this.MyPictureBoxActivationNetwork = new System.Windows.Forms.PictureBox();
      this.MyTabPageActivationError = new System.Windows.Forms.TabPage();
      this.MyPictureBoxActivationError = new System.Windows.Forms.PictureBox();
      this.MyButtonActivationCancel = new System.Windows.Forms.Button();
      this.MyButtonActivationOkay = new System.Windows.Forms.Button();
      this.MyTabPageActivationUser.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.MyPictureBoxActivationUser)).BeginInit();
      this.MyTabControlActivationWizard.SuspendLayout();
      this.MyTabPageActivationProgress.SuspendLayout();
      this.MyTabPageActivationSuccess.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.MyPictureBoxActivationSuccess)).BeginInit();
      this.MyTabPageActivationInvalid.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.MyPictureBoxActivationInvalid)).BeginInit();
      this.MyTabPageActivationExceeded.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.MyPictureBoxActivationExceeded)).BeginInit();
      this.MyTabPageActivationNetwork.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.MyPictureBoxActivationNetwork)).BeginInit();
      this.MyTabPageActivationError.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.MyPictureBoxActivationError)).BeginInit();
      this.SuspendLayout();
      // 
      // MyTabPageActivationUser
      // 
      this.MyTabPageActivationUser.BackColor = System.Drawing.Color.Gray;
      this.MyTabPageActivationUser.Controls.Add(this.MyTextBoxActivationKey);
      this.MyTabPageActivationUser.Controls.Add(this.MyPictureBoxActivationUser);
      this.MyTabPageActivationUser.Location = new System.Drawing.Point(4, 22);
      this.MyTabPageActivationUser.Margin = new System.Windows.Forms.Padding(0);
      this.MyTabPageActivationUser.Name = "MyTabPageActivationUser";
      this.MyTabPageActivationUser.Size = new System.Drawing.Size(554, 354);
      this.MyTabPageActivationUser.TabIndex = 0;
      this.MyTabPageActivationUser.Text = "User";
      // 
      // MyTextBoxActivationKey
      // 
      this.MyTextBoxActivationKey.BackColor = System.Drawing.Color.White;
      this.MyTextBoxActivationKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.MyTextBoxActivationKey.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold);
      this.MyTextBoxActivationKey.ForeColor = System.Drawing.Color.Black;
      this.MyTextBoxActivationKey.Location = new System.Drawing.Point(261, 160);
      this.MyTextBoxActivationKey.Name = "MyTextBoxActivationKey";
      this.MyTextBoxActivationKey.Size = new System.Drawing.Size(198, 19);
      this.MyTextBoxActivationKey.TabIndex = 1;
      this.MyTextBoxActivationKey.TabStop = false;
      // 
      // MyPictureBoxActivationUser
      // 
      this.MyPictureBoxActivationUser.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MyPictureBoxActivationUser.BackgroundImage")));
      this.MyPictureBoxActivationUser.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.MyPictureBoxActivationUser.Dock = System.Windows.Forms.DockStyle.Fill;
      this.MyPictureBoxActivationUser.Location = new System.Drawing.Point(0, 0);
      this.MyPictureBoxActivationUser.Name = "MyPictureBoxActivationUser";
      this.MyPictureBoxActivationUser.Size = new System.Drawing.Size(554, 354);
      this.MyPictureBoxActivationUser.TabIndex = 0;
      this.MyPictureBoxActivationUser.TabStop = false;
      // 
      // MyTabControlActivationWizard
      // 
      this.MyTabControlActivationWizard.Controls.Add(this.MyTabPageActivationUser);
      this.MyTabControlActivationWizard.Controls.Add(this.MyTabPageActivationProgress);
      this.MyTabControlActivationWizard.Controls.Add(this.MyTabPageActivationSuccess);
      this.MyTabControlActivationWizard.Controls.Add(this.MyTabPageActivationInvalid);
      this.MyTabControlActivationWizard.Controls.Add(this.MyTabPageActivationExceeded);
      this.MyTabControlActivationWizard.Controls.Add(this.MyTabPageActivationNetwork);
      this.MyTabControlActivationWizard.Controls.Add(this.MyTabPageActivationError);
      this.MyTabControlActivationWizard.Dock = System.Windows.Forms.DockStyle.Top;
      this.MyTabControlActivationWizard.Location = new System.Drawing.Point(0, 0);
      this.MyTabControlActivationWizard.Margin = new System.Windows.Forms.Padding(0);
      this.MyTabControlActivationWizard.Name = "MyTabControlActivationWizard";
      this.MyTabControlActivationWizard.SelectedIndex = 0;
      this.MyTabControlActivationWizard.Size = new System.Drawing.Size(562, 380);
      this.MyTabControlActivationWizard.TabIndex = 0;
      // 
      // MyTabPageActivationProgress
      // 
      this.MyTabPageActivationProgress.BackColor = System.Drawing.Color.Gray;
      this.MyTabPageActivationProgress.Controls.Add(this.MyProgressViewActivationProgress);
      this.MyTabPageActivationProgress.Location = new System.Drawing.Point(4, 22);
      this.MyTabPageActivationProgress.Margin = new System.Windows.Forms.Padding(0);
      this.MyTabPageActivationProgress.Name = "MyTabPageActivationProgress";
      this.MyTabPageActivationProgress.Size = new System.Drawing.Size(554, 354);
      this.MyTabPageActivationProgress.TabIndex = 1;
      this.MyTabPageActivationProgress.Text = "Progress";
      // 
      // MyProgressViewActivationProgress
      // 
      this.MyProgressViewActivationProgress.AlphaBase = 50;
      this.MyProgressViewActivationProgress.AlphaLimit = 200;
      this.MyProgressViewActivationProgress.AngleChange = 0.12F;
      this.MyProgressViewActivationProgress.Dock = System.Windows.Forms.DockStyle.Fill;
      this.MyProgressViewActivationProgress.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold);
      this.MyProgressViewActivationProgress.ForeColor = System.Drawing.Color.White;
      this.MyProgressViewActivationProgress.Interval = 120;
      this.MyProgressViewActivationProgress.Location = new System.Drawing.Point(0, 0);
      this.MyProgressViewActivationProgress.Message = "Validating License Key";
      this.MyProgressViewActivationProgress.MessageAlpha = 250;
      this.MyProgressViewActivationProgress.Name = "MyProgressViewActivationProgress";
      this.MyProgressViewActivationProgress.OrbChange = 0.55F;
      this.MyProgressViewActivationProgress.OrbCount = 20;
      this.MyProgressViewActivationProgress.ProgressColor = System.Drawing.Color.WhiteSmoke;
      this.MyProgressViewActivationProgress.Run = false;
      this.MyProgressViewActivationProgress.Size = new System.Drawing.Size(554, 354);
      this.MyProgressViewActivationProgress.TabIndex = 0;
      // 
      // MyTabPageActivationSuccess
      // 
      this.MyTabPageActivationSuccess.BackColor = System.Drawing.Color.Gray;
      this.MyTabPageActivationSuccess.Controls.Add(this.MyPictureBoxActivationSuccess);
      this.MyTabPageActivationSuccess.Location = new System.Drawing.Point(4, 22);
      this.MyTabPageActivationSuccess.Margin = new System.Windows.Forms.Padding(0);
      this.MyTabPageActivationSuccess.Name = "MyTabPageActivationSuccess";
      this.MyTabPageActivationSuccess.Size = new System.Drawing.Size(554, 354);
      this.MyTabPageActivationSuccess.TabIndex = 2;
      this.MyTabPageActivationSuccess.Text = "Success";
      // 
      // MyPictureBoxActivationSuccess
      // 
      this.MyPictureBoxActivationSuccess.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MyPictureBoxActivationSuccess.BackgroundImage")));
      this.MyPictureBoxActivationSuccess.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.MyPictureBoxActivationSuccess.Dock = System.Windows.Forms.DockStyle.Fill;
      this.MyPictureBoxActivationSuccess.Location = new System.Drawing.Point(0, 0);
      this.MyPictureBoxActivationSuccess.Name = "MyPictureBoxActivationSuccess";
      this.MyPictureBoxActivationSuccess.Size = new System.Drawing.Size(554, 354);
      this.MyPictureBoxActivationSuccess.TabIndex = 0;
      this.MyPictureBoxActivationSuccess.TabStop = false;
      // 
      // MyTabPageActivationInvalid
      // 
      this.MyTabPageActivationInvalid.BackColor = System.Drawing.Color.Gray;
      this.MyTabPageActivationInvalid.Controls.Add(this.MyPictureBoxActivationInvalid);
      this.MyTabPageActivationInvalid.Location = new System.Drawing.Point(4, 22);
      this.MyTabPageActivationInvalid.Margin = new System.Windows.Forms.Padding(0);
      this.MyTabPageActivationInvalid.Name = "MyTabPageActivationInvalid";
      this.MyTabPageActivationInvalid.Size = new System.Drawing.Size(554, 354);
      this.MyTabPageActivationInvalid.TabIndex = 3;
      this.MyTabPageActivationInvalid.Text = "Invalid";
      // 
      // MyPictureBoxActivationInvalid
      // 
      this.MyPictureBoxActivationInvalid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MyPictureBoxActivationInvalid.BackgroundImage")));
      this.MyPictureBoxActivationInvalid.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.MyPictureBoxActivationInvalid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.MyPictureBoxActivationInvalid.Location = new System.Drawing.Point(0, 0);
      this.MyPictureBoxActivationInvalid.Name = "MyPictureBoxActivationInvalid";
      this.MyPictureBoxActivationInvalid.Size = new System.Drawing.Size(554, 354);
      this.MyPictureBoxActivationInvalid.TabIndex = 0;
      this.MyPictureBoxActivationInvalid.TabStop = false;
      // 
      // MyTabPageActivationExceeded
      // 
      this.MyTabPageActivationExceeded.BackColor = System.Drawing.Color.Gray;
      this.MyTabPageActivationExceeded.Controls.Add(this.MyPictureBoxActivationExceeded);
      this.MyTabPageActivationExceeded.Location = new System.Drawing.Point(4, 22);
      this.MyTabPageActivationExceeded.Margin = new System.Windows.Forms.Padding(0);
      this.MyTabPageActivationExceeded.Name = "MyTabPageActivationExceeded";
      this.MyTabPageActivationExceeded.Size = new System.Drawing.Size(554, 354);
      this.MyTabPageActivationExceeded.TabIndex = 4;
      this.MyTabPageActivationExceeded.Text = "Exceeded";
      // 
      // MyPictureBoxActivationExceeded
      // 
      this.MyPictureBoxActivationExceeded.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MyPictureBoxActivationExceeded.BackgroundImage")));
      this.MyPictureBoxActivationExceeded.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.MyPictureBoxActivationExceeded.Dock = System.Windows.Forms.DockStyle.Fill;
      this.MyPictureBoxActivationExceeded.Location = new System.Drawing.Point(0, 0);
      this.MyPictureBoxActivationExceeded.Name = "MyPictureBoxActivationExceeded";
      this.MyPictureBoxActivationExceeded.Size = new System.Drawing.Size(554, 354);
      this.MyPictureBoxActivationExceeded.TabIndex = 0;
      this.MyPictureBoxActivationExceeded.TabStop = false;
      // 
      // MyTabPageActivationNetwork
      // 
      this.MyTabPageActivationNetwork.BackColor = System.Drawing.Color.Gray;
      this.MyTabPageActivationNetwork.Controls.Add(this.MyPictureBoxActivationNetwork);
      this.MyTabPageActivationNetwork.Location = new System.Drawing.Point(4, 22);
      this.MyTabPageActivationNetwork.Margin = new System.Windows.Forms.Padding(0);
      this.MyTabPageActivationNetwork.Name = "MyTabPageActivationNetwork";
      this.MyTabPageActivationNetwork.Size = new System.Drawing.Size(554, 354);
      this.MyTabPageActivationNetwork.TabIndex = 5;
      this.MyTabPageActivationNetwork.Text = "Network";
      // 
      // MyPictureBoxActivationNetwork
      // 
      this.MyPictureBoxActivationNetwork.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MyPictureBoxActivationNetwork.BackgroundImage")));
      this.MyPictureBoxActivationNetwork.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.MyPictureBoxActivationNetwork.Dock = System.Windows.Forms.DockStyle.Fill;
      this.MyPictureBoxActivationNetwork.Location = new System.Drawing.Point(0, 0);
      this.MyPictureBoxActivationNetwork.Name = "MyPictureBoxActivationNetwork";
      this.MyPictureBoxActivationNetwork.Size = new System.Drawing.Size(554, 354);
      this.MyPictureBoxActivationNetwork.TabIndex = 0;
      this.MyPictureBoxActivationNetwork.TabStop = false;
      // 
      // MyTabPageActivationError
      // 
      this.MyTabPageActivationError.BackColor = System.Drawing.Color.Gray;
      this.MyTabPageActivationError.Controls.Add(this.MyPictureBoxActivationError);
      this.MyTabPageActivationError.Location = new System.Drawing.Point(4, 22);
      this.MyTabPageActivationError.Margin = new System.Windows.Forms.Padding(0);
      this.MyTabPageActivationError.Name = "MyTabPageActivationError";
      this.MyTabPageActivationError.Size = new System.Drawing.Size(554, 354);
      this.MyTabPageActivationError.TabIndex = 6;
      this.MyTabPageActivationError.Text = "Error";
      // 
      // MyPictureBoxActivationError
      // 
      this.MyPictureBoxActivationError.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MyPictureBoxActivationError.BackgroundImage")));
      this.MyPictureBoxActivationError.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.MyPictureBoxActivationError.Dock = System.Windows.Forms.DockStyle.Fill;
      this.MyPictureBoxActivationError.Location = new System.Drawing.Point(0, 0);
      this.MyPictureBoxActivationError.Name = "MyPictureBoxActivationError";
      this.MyPictureBoxActivationError.Size = new System.Drawing.Size(554, 354);
      this.MyPictureBoxActivationError.TabIndex = 0;
      this.MyPictureBoxActivationError.TabStop = false;
      // 
      // MyButtonActivationCancel
      // 
      this.MyButtonActivationCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MyButtonActivationCancel.BackgroundImage")));
      this.MyButtonActivationCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.MyButtonActivationCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.MyButtonActivationCancel.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
      this.MyButtonActivationCancel.FlatAppearance.BorderSize = 0;
      this.MyButtonActivationCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
      this.MyButtonActivationCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
      this.MyButtonActivationCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.MyButtonActivationCancel.Location = new System.Drawing.Point(334, 375);
      this.MyButtonActivationCancel.Name = "MyButtonActivationCancel";
      this.MyButtonActivationCancel.Size = new System.Drawing.Size(100, 40);
      this.MyButtonActivationCancel.TabIndex = 1;
      this.MyButtonActivationCancel.UseVisualStyleBackColor = false;
      this.MyButtonActivationCancel.Click += new System.EventHandler(this.MyButtonActivationCancel_Click);
      // 
      // MyButtonActivationOkay
      // 
      this.MyButtonActivationOkay.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MyButtonActivationOkay.BackgroundImage")));
      this.MyButtonActivationOkay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.MyButtonActivationOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.MyButtonActivationOkay.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
      this.MyButtonActivationOkay.FlatAppearance.BorderSize = 0;
      this.MyButtonActivationOkay.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
      this.MyButtonActivationOkay.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
      this.MyButtonActivationOkay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.MyButtonActivationOkay.ForeColor = System.Drawing.Color.Black;
      this.MyButtonActivationOkay.Location = new System.Drawing.Point(440, 375);
      this.MyButtonActivationOkay.Name = "MyButtonActivationOkay";
      this.MyButtonActivationOkay.Size = new System.Drawing.Size(100, 40);
      this.MyButtonActivationOkay.TabIndex = 2;
      this.MyButtonActivationOkay.UseVisualStyleBackColor = false;
      this.MyButtonActivationOkay.Click += new System.EventHandler(this.MyButtonActivationOkay_Click);
      // 
      // ActivationWizard
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.Gray;
      this.ClientSize = new System.Drawing.Size(562, 421);
      this.Controls.Add(this.MyButtonActivationOkay);
      this.Controls.Add(this.MyButtonActivationCancel);
      this.Controls.Add(this.MyTabControlActivationWizard);
      this.DoubleBuffered = true;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ActivationWizard";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Register UberRemote+WMP";
      this.Load += new System.EventHandler(this.ActivationWizard_Load);
      this.VisibleChanged += new System.EventHandler(this.ActivationWizard_VisibleChanged);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ActivationWizard_FormClosing);
      this.MyTabPageActivationUser.ResumeLayout(false);
      this.MyTabPageActivationUser.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.MyPictureBoxActivationUser)).EndInit();
      this.MyTabControlActivationWizard.ResumeLayout(false);
      this.MyTabPageActivationProgress.ResumeLayout(false);
      this.MyTabPageActivationSuccess.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.MyPictureBoxActivationSuccess)).EndInit();
      this.MyTabPageActivationInvalid.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.MyPictureBoxActivationInvalid)).EndInit();
      this.MyTabPageActivationExceeded.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.MyPictureBoxActivationExceeded)).EndInit();
      this.MyTabPageActivationNetwork.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.MyPictureBoxActivationNetwork)).EndInit();
      this.MyTabPageActivationError.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.MyPictureBoxActivationError)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion
    private System.ComponentModel.IContainer components;
    private TabPage MyTabPageActivationUser;
    private TabControl MyTabControlActivationWizard;
    private TabPage MyTabPageActivationProgress;
    private TabPage MyTabPageActivationSuccess;
    private PictureBox MyPictureBoxActivationUser;
    private TextBox MyTextBoxActivationKey;
    private TabPage MyTabPageActivationInvalid;
    private TabPage MyTabPageActivationExceeded;
    private TabPage MyTabPageActivationNetwork;
    private PictureBox MyPictureBoxActivationSuccess;
    private PictureBox MyPictureBoxActivationInvalid;
    private PictureBox MyPictureBoxActivationExceeded;
    private PictureBox MyPictureBoxActivationNetwork;
    /// <summary>
    /// Its Run flag starts the animation when activation begins, and SetNextTab clears it.
    /// </summary>
    private DalteLix.Widget.ProgressView MyProgressViewActivationProgress;
    private Button MyButtonActivationOkay;
    private Button MyButtonActivationCancel;
    private TabPage MyTabPageActivationError;
    private PictureBox MyPictureBoxActivationError;
  }
}
