using System.Windows.Forms;
using System.Drawing;
using DalteLix.Widget;

namespace DalteLix.Action
{
    partial class ActionWizard
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            PictureBox MyPictureBoxActionSelect = new PictureBox();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionWizard));
            MyTabControlActionWizard = new TabControl();
            MyTabPageActionSelect = new TabPage();
            MyRadioButtonActionFunction = new RadioButton();
            MyRadioButtonActionInput = new RadioButton();
            MyRadioButtonActionOpen = new RadioButton();
            MyTabPageActionOpen = new TabPage();
            MyTextBoxActionOpenLocation = new TextBox();
            MyTextBoxActionOpenLabel = new TextBox();
            MyPictureBoxActionOpen = new PictureBox();
            MyTabPageActionInput = new TabPage();
            MyTextBoxActionInputLabel = new TextBox();
            MyTextBoxActionInputCombo = new TextBox();
            MyPictureBoxActionInput = new PictureBox();
            MyTabPageFunction = new TabPage();
            MyComboBoxActionFunctionId = new ComboBox();
            MyPictureBoxActionFunction = new PictureBox();
            MyOpenFileDialogActionOpen = new OpenFileDialog();
            MyButtonActionPrevious = new Button();
            MyButtonActionNext = new Button();
            MyButtonActionFinish = new Button();
            MyGlassViewActionOpenBrowse = new GlassView();
            MyGlassViewActionInputClear = new GlassView();
            ((System.ComponentModel.ISupportInitialize)(MyPictureBoxActionSelect)).BeginInit();
            MyTabControlActionWizard.SuspendLayout();
            MyTabPageActionSelect.SuspendLayout();
            MyTabPageActionOpen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(MyPictureBoxActionOpen)).BeginInit();
            MyTabPageActionInput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(MyPictureBoxActionInput)).BeginInit();
            MyTabPageFunction.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(MyPictureBoxActionFunction)).BeginInit();
            SuspendLayout();

            //MyPictureBoxActionSelect
            MyPictureBoxActionSelect.BackColor = System.Drawing.Color.Gray;
            MyPictureBoxActionSelect.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            MyPictureBoxActionSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            MyPictureBoxActionSelect.Image = ((System.Drawing.Image)(resources.GetObject("MyPictureBoxActionSelect.Image")));
            MyPictureBoxActionSelect.Location = new System.Drawing.Point(0, 0);
            MyPictureBoxActionSelect.Margin = new System.Windows.Forms.Padding(0);
            MyPictureBoxActionSelect.Name = "MyPictureBoxActionSelect";
            MyPictureBoxActionSelect.Size = new System.Drawing.Size(556, 354);
            MyPictureBoxActionSelect.TabIndex = 0;
            MyPictureBoxActionSelect.TabStop = false;

            //MyTabControlActionWizard
            MyTabControlActionWizard.Controls.Add(MyTabPageActionSelect);
            MyTabControlActionWizard.Controls.Add(MyTabPageActionOpen);
            MyTabControlActionWizard.Controls.Add(MyTabPageActionInput);
            MyTabControlActionWizard.Controls.Add(MyTabPageFunction);
            MyTabControlActionWizard.Dock = System.Windows.Forms.DockStyle.Top;
            MyTabControlActionWizard.Location = new System.Drawing.Point(0, 0);
            MyTabControlActionWizard.Margin = new System.Windows.Forms.Padding(0);
            MyTabControlActionWizard.Name = "MyTabControlActionWizard";
            MyTabControlActionWizard.Padding = new System.Drawing.Point(0, 0);
            MyTabControlActionWizard.SelectedIndex = 0;
            MyTabControlActionWizard.Size = new System.Drawing.Size(564, 380);
            MyTabControlActionWizard.TabIndex = 0;
            MyTabControlActionWizard.TabStop = false;

            //MyTabPageActionSelect
            MyTabPageActionSelect.BackColor = System.Drawing.Color.Gray;
            MyTabPageActionSelect.Controls.Add(MyRadioButtonActionFunction);
            MyTabPageActionSelect.Controls.Add(MyRadioButtonActionInput);
            MyTabPageActionSelect.Controls.Add(MyRadioButtonActionOpen);
            MyTabPageActionSelect.Controls.Add(MyPictureBoxActionSelect);
            MyTabPageActionSelect.Location = new System.Drawing.Point(4, 22);
            MyTabPageActionSelect.Margin = new System.Windows.Forms.Padding(0);
            MyTabPageActionSelect.Name = "MyTabPageActionSelect";
            MyTabPageActionSelect.Size = new System.Drawing.Size(556, 354);
            MyTabPageActionSelect.TabIndex = 0;
            MyTabPageActionSelect.Text = "Select";

            //MyRadioButtonActionFunction
            MyRadioButtonActionFunction.BackColor = System.Drawing.Color.Black;
            MyRadioButtonActionFunction.FlatAppearance.BorderSize = 0;
            MyRadioButtonActionFunction.ForeColor = System.Drawing.Color.Black;
            MyRadioButtonActionFunction.Location = new System.Drawing.Point(77, 266);
            MyRadioButtonActionFunction.Name = "MyRadioButtonActionFunction";
            MyRadioButtonActionFunction.Size = new System.Drawing.Size(14, 13);
            MyRadioButtonActionFunction.TabIndex = 3;
            MyRadioButtonActionFunction.UseVisualStyleBackColor = false;

            //MyRadioButtonActionInput
            MyRadioButtonActionInput.AutoSize = true;
            MyRadioButtonActionInput.BackColor = System.Drawing.Color.Black;
            MyRadioButtonActionInput.FlatAppearance.BorderSize = 0;
            MyRadioButtonActionInput.ForeColor = System.Drawing.Color.Black;
            MyRadioButtonActionInput.Location = new System.Drawing.Point(77, 200);
            MyRadioButtonActionInput.Name = "MyRadioButtonActionInput";
            MyRadioButtonActionInput.Size = new System.Drawing.Size(14, 13);
            MyRadioButtonActionInput.TabIndex = 2;
            MyRadioButtonActionInput.UseVisualStyleBackColor = false;

            //MyRadioButtonActionOpen
            MyRadioButtonActionOpen.AutoSize = true;
            MyRadioButtonActionOpen.BackColor = System.Drawing.Color.Black;
            MyRadioButtonActionOpen.Checked = true;
            MyRadioButtonActionOpen.FlatAppearance.BorderSize = 0;
            MyRadioButtonActionOpen.ForeColor = System.Drawing.Color.Black;
            MyRadioButtonActionOpen.Location = new System.Drawing.Point(77, 137);
            MyRadioButtonActionOpen.Name = "MyRadioButtonActionOpen";
            MyRadioButtonActionOpen.Size = new System.Drawing.Size(14, 13);
            MyRadioButtonActionOpen.TabIndex = 1;
            MyRadioButtonActionOpen.TabStop = true;
            MyRadioButtonActionOpen.UseVisualStyleBackColor = false;

            //MyTabPageActionOpen
            MyTabPageActionOpen.BackColor = System.Drawing.Color.Gray;
            MyTabPageActionOpen.Controls.Add(MyGlassViewActionOpenBrowse);
            MyTabPageActionOpen.Controls.Add(MyTextBoxActionOpenLocation);
            MyTabPageActionOpen.Controls.Add(MyTextBoxActionOpenLabel);
            MyTabPageActionOpen.Controls.Add(MyPictureBoxActionOpen);
            MyTabPageActionOpen.Location = new System.Drawing.Point(4, 22);
            MyTabPageActionOpen.Margin = new System.Windows.Forms.Padding(0);
            MyTabPageActionOpen.Name = "MyTabPageActionOpen";
            MyTabPageActionOpen.Size = new System.Drawing.Size(556, 354);
            MyTabPageActionOpen.TabIndex = 1;
            MyTabPageActionOpen.Text = "Open";

            //MyTextBoxActionOpenLocation
            MyTextBoxActionOpenLocation.BorderStyle = System.Windows.Forms.BorderStyle.None;
            MyTextBoxActionOpenLocation.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            MyTextBoxActionOpenLocation.Location = new System.Drawing.Point(190, 158);
            MyTextBoxActionOpenLocation.Name = "MyTextBoxActionOpenLocation";
            MyTextBoxActionOpenLocation.Size = new System.Drawing.Size(290, 19);
            MyTextBoxActionOpenLocation.TabIndex = 3;
            MyTextBoxActionOpenLocation.Text = "c:\\123\\abc.ppt";

            //MyTextBoxActionOpenLabel
            MyTextBoxActionOpenLabel.BackColor = System.Drawing.Color.White;
            MyTextBoxActionOpenLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            MyTextBoxActionOpenLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            MyTextBoxActionOpenLabel.ForeColor = System.Drawing.Color.Black;
            MyTextBoxActionOpenLabel.Location = new System.Drawing.Point(190, 94);
            MyTextBoxActionOpenLabel.Name = "MyTextBoxActionOpenLabel";
            MyTextBoxActionOpenLabel.Size = new System.Drawing.Size(290, 19);
            MyTextBoxActionOpenLabel.TabIndex = 2;
            MyTextBoxActionOpenLabel.Text = "Open";
            MyTextBoxActionOpenLabel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(MyTextBoxActionOpenLabel_KeyPress);

            //MyPictureBoxActionOpen
            MyPictureBoxActionOpen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            MyPictureBoxActionOpen.Dock = System.Windows.Forms.DockStyle.Fill;
            MyPictureBoxActionOpen.Enabled = false;
            MyPictureBoxActionOpen.ErrorImage = null;
            MyPictureBoxActionOpen.Image = ((System.Drawing.Image)(resources.GetObject("MyPictureBoxActionOpen.Image")));
            MyPictureBoxActionOpen.Location = new System.Drawing.Point(0, 0);
            MyPictureBoxActionOpen.Margin = new System.Windows.Forms.Padding(0);
            MyPictureBoxActionOpen.Name = "MyPictureBoxActionOpen";
            MyPictureBoxActionOpen.Size = new System.Drawing.Size(556, 354);
            MyPictureBoxActionOpen.TabIndex = 0;
            MyPictureBoxActionOpen.TabStop = false;

            //MyTabPageActionInput
            MyTabPageActionInput.BackColor = System.Drawing.Color.Gray;
            MyTabPageActionInput.Controls.Add(MyGlassViewActionInputClear);
            MyTabPageActionInput.Controls.Add(MyTextBoxActionInputLabel);
            MyTabPageActionInput.Controls.Add(MyTextBoxActionInputCombo);
            MyTabPageActionInput.Controls.Add(MyPictureBoxActionInput);
            MyTabPageActionInput.Location = new System.Drawing.Point(4, 22);
            MyTabPageActionInput.Margin = new System.Windows.Forms.Padding(0);
            MyTabPageActionInput.Name = "MyTabPageActionInput";
            MyTabPageActionInput.Size = new System.Drawing.Size(556, 354);
            MyTabPageActionInput.TabIndex = 2;
            MyTabPageActionInput.Text = "Input";

            //MyTextBoxActionInputLabel
            MyTextBoxActionInputLabel.BackColor = System.Drawing.Color.White;
            MyTextBoxActionInputLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            MyTextBoxActionInputLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            MyTextBoxActionInputLabel.ForeColor = System.Drawing.Color.Black;
            MyTextBoxActionInputLabel.Location = new System.Drawing.Point(190, 94);
            MyTextBoxActionInputLabel.Name = "MyTextBoxActionInputLabel";
            MyTextBoxActionInputLabel.Size = new System.Drawing.Size(290, 19);
            MyTextBoxActionInputLabel.TabIndex = 5;
            MyTextBoxActionInputLabel.TabStop = false;
            MyTextBoxActionInputLabel.Text = "label";
            MyTextBoxActionInputLabel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(MyTextBoxActionOpenLabel_KeyPress);

            //MyTextBoxActionInputCombo
            MyTextBoxActionInputCombo.AcceptsReturn = true;
            MyTextBoxActionInputCombo.AcceptsTab = true;
            MyTextBoxActionInputCombo.BackColor = System.Drawing.Color.White;
            MyTextBoxActionInputCombo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            MyTextBoxActionInputCombo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            MyTextBoxActionInputCombo.ForeColor = System.Drawing.Color.Black;
            MyTextBoxActionInputCombo.Location = new System.Drawing.Point(190, 158);
            MyTextBoxActionInputCombo.Multiline = true;
            MyTextBoxActionInputCombo.Name = "MyTextBoxActionInputCombo";
            MyTextBoxActionInputCombo.ReadOnly = true;
            MyTextBoxActionInputCombo.Size = new System.Drawing.Size(290, 20);
            MyTextBoxActionInputCombo.TabIndex = 4;
            MyTextBoxActionInputCombo.Text = "Ctrl+k | H |Shift + q";
            MyTextBoxActionInputCombo.WordWrap = false;
            MyTextBoxActionInputCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(MyTextBoxActionInputCombo_KeyDown);
            MyTextBoxActionInputCombo.KeyUp += new System.Windows.Forms.KeyEventHandler(MyTextBoxActionInputCombo_KeyUp);

            //MyPictureBoxActionInput
            MyPictureBoxActionInput.Dock = System.Windows.Forms.DockStyle.Fill;
            MyPictureBoxActionInput.Enabled = false;
            MyPictureBoxActionInput.Image = ((System.Drawing.Image)(resources.GetObject("MyPictureBoxActionInput.Image")));
            MyPictureBoxActionInput.Location = new System.Drawing.Point(0, 0);
            MyPictureBoxActionInput.Margin = new System.Windows.Forms.Padding(0);
            MyPictureBoxActionInput.Name = "MyPictureBoxActionInput";
            MyPictureBoxActionInput.Size = new System.Drawing.Size(556, 354);
            MyPictureBoxActionInput.TabIndex = 0;
            MyPictureBoxActionInput.TabStop = false;

            //MyTabPageFunction
            MyTabPageFunction.BackColor = System.Drawing.Color.Gray;
            MyTabPageFunction.Controls.Add(MyComboBoxActionFunctionId);
            MyTabPageFunction.Controls.Add(MyPictureBoxActionFunction);
            MyTabPageFunction.Location = new System.Drawing.Point(4, 22);
            MyTabPageFunction.Margin = new System.Windows.Forms.Padding(0);
            MyTabPageFunction.Name = "MyTabPageFunction";
            MyTabPageFunction.Size = new System.Drawing.Size(556, 354);
            MyTabPageFunction.TabIndex = 3;
            MyTabPageFunction.Text = "Function";

            //MyComboBoxActionFunctionId
            MyComboBoxActionFunctionId.BackColor = System.Drawing.Color.White;
            MyComboBoxActionFunctionId.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            MyComboBoxActionFunctionId.ForeColor = System.Drawing.Color.Black;
            MyComboBoxActionFunctionId.FormattingEnabled = true;
            MyComboBoxActionFunctionId.Location = new System.Drawing.Point(277, 155);
            MyComboBoxActionFunctionId.Name = "MyComboBoxActionFunctionId";
            MyComboBoxActionFunctionId.Size = new System.Drawing.Size(158, 27);
            MyComboBoxActionFunctionId.TabIndex = 1;
            MyComboBoxActionFunctionId.TabStop = false;

            //MyPictureBoxActionFunction
            MyPictureBoxActionFunction.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            MyPictureBoxActionFunction.Dock = System.Windows.Forms.DockStyle.Fill;
            MyPictureBoxActionFunction.Enabled = false;
            MyPictureBoxActionFunction.Image = ((System.Drawing.Image)(resources.GetObject("MyPictureBoxActionFunction.Image")));
            MyPictureBoxActionFunction.Location = new System.Drawing.Point(0, 0);
            MyPictureBoxActionFunction.Margin = new System.Windows.Forms.Padding(0);
            MyPictureBoxActionFunction.Name = "MyPictureBoxActionFunction";
            MyPictureBoxActionFunction.Size = new System.Drawing.Size(556, 354);
            MyPictureBoxActionFunction.TabIndex = 0;
            MyPictureBoxActionFunction.TabStop = false;

            //MyButtonActionPrevious
            MyButtonActionPrevious.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MyButtonActionPrevious.BackgroundImage")));
            MyButtonActionPrevious.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            MyButtonActionPrevious.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            MyButtonActionPrevious.FlatAppearance.BorderSize = 0;
            MyButtonActionPrevious.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
            MyButtonActionPrevious.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            MyButtonActionPrevious.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            MyButtonActionPrevious.Location = new System.Drawing.Point(15, 375);
            MyButtonActionPrevious.Name = "MyButtonActionPrevious";
            MyButtonActionPrevious.Size = new System.Drawing.Size(100, 40);
            MyButtonActionPrevious.TabIndex = 3;
            MyButtonActionPrevious.TabStop = false;
            MyButtonActionPrevious.UseVisualStyleBackColor = true;
            MyButtonActionPrevious.Click += new System.EventHandler(MyButtonActionPrevious_Click);

            //MyButtonActionNext
            MyButtonActionNext.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MyButtonActionNext.BackgroundImage")));
            MyButtonActionNext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            MyButtonActionNext.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            MyButtonActionNext.FlatAppearance.BorderSize = 0;
            MyButtonActionNext.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
            MyButtonActionNext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            MyButtonActionNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            MyButtonActionNext.Location = new System.Drawing.Point(440, 375);
            MyButtonActionNext.Name = "MyButtonActionNext";
            MyButtonActionNext.Size = new System.Drawing.Size(100, 40);
            MyButtonActionNext.TabIndex = 2;
            MyButtonActionNext.TabStop = false;
            MyButtonActionNext.UseVisualStyleBackColor = true;
            MyButtonActionNext.Click += new System.EventHandler(MyButtonActionNext_Click);

            //MyButtonActionFinish
            MyButtonActionFinish.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MyButtonActionFinish.BackgroundImage")));
            MyButtonActionFinish.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            MyButtonActionFinish.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            MyButtonActionFinish.FlatAppearance.BorderSize = 0;
            MyButtonActionFinish.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
            MyButtonActionFinish.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            MyButtonActionFinish.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            MyButtonActionFinish.Location = new System.Drawing.Point(440, 375);
            MyButtonActionFinish.Name = "MyButtonActionFinish";
            MyButtonActionFinish.Size = new System.Drawing.Size(100, 40);
            MyButtonActionFinish.TabIndex = 1;
            MyButtonActionFinish.TabStop = false;
            MyButtonActionFinish.UseVisualStyleBackColor = true;
            MyButtonActionFinish.Click += new System.EventHandler(MyButtonActionFinish_Click);

            //MyGlassViewActionOpenBrowse
            MyGlassViewActionOpenBrowse.BackColor = System.Drawing.Color.Transparent;
            MyGlassViewActionOpenBrowse.BackGroundControl = MyTabPageActionOpen;
            MyGlassViewActionOpenBrowse.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MyGlassViewActionOpenBrowse.BackgroundImage")));
            MyGlassViewActionOpenBrowse.Location = new System.Drawing.Point(397, 198);
            MyGlassViewActionOpenBrowse.MouseDownBackColor = System.Drawing.Color.Black;
            MyGlassViewActionOpenBrowse.Name = "MyGlassViewActionOpenBrowse";
            MyGlassViewActionOpenBrowse.Size = new System.Drawing.Size(100, 40);
            MyGlassViewActionOpenBrowse.TabIndex = 4;
            MyGlassViewActionOpenBrowse.Click += new System.EventHandler(MyGlassViewActionOpenBrowse_Click);

            //MyGlassViewActionInputClear
            MyGlassViewActionInputClear.BackColor = System.Drawing.Color.Transparent;
            MyGlassViewActionInputClear.BackGroundControl = MyTabPageActionInput;
            MyGlassViewActionInputClear.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MyGlassViewActionInputClear.BackgroundImage")));
            MyGlassViewActionInputClear.Location = new System.Drawing.Point(397, 198);
            MyGlassViewActionInputClear.MouseDownBackColor = System.Drawing.Color.Black;
            MyGlassViewActionInputClear.Name = "MyGlassViewActionInputClear";
            MyGlassViewActionInputClear.Size = new System.Drawing.Size(100, 40);
            MyGlassViewActionInputClear.TabIndex = 6;
            MyGlassViewActionInputClear.TabStop = false;
            MyGlassViewActionInputClear.Load += new System.EventHandler(MyGlassViewActionInputClear_Load);
            MyGlassViewActionInputClear.Click += new System.EventHandler(MyGlassViewActionInputClear_Click);

            //ActionWizard
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Gray;
            ClientSize = new System.Drawing.Size(564, 423);
            Controls.Add(MyButtonActionPrevious);
            Controls.Add(MyButtonActionNext);
            Controls.Add(MyButtonActionFinish);
            Controls.Add(MyTabControlActionWizard);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ActionWizard";
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Create New Action";
            Load += new System.EventHandler(ActionWizard_Load);
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(ActionWizard_FormClosing);

            ((System.ComponentModel.ISupportInitialize)(MyPictureBoxActionSelect)).EndInit();
            MyTabControlActionWizard.ResumeLayout(false);
            MyTabPageActionSelect.ResumeLayout(false);
            MyTabPageActionSelect.PerformLayout();
            MyTabPageActionOpen.ResumeLayout(false);
            MyTabPageActionOpen.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(MyPictureBoxActionOpen)).EndInit();
            MyTabPageActionInput.ResumeLayout(false);
            MyTabPageActionInput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(MyPictureBoxActionInput)).EndInit();
            MyTabPageFunction.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(MyPictureBoxActionFunction)).EndInit();
            ResumeLayout(false);
        }

        private TabControl MyTabControlActionWizard;
        private TabPage MyTabPageActionSelect;
        private TabPage MyTabPageActionOpen;
        private TabPage MyTabPageActionInput;
        private TabPage MyTabPageFunction;
        private RadioButton MyRadioButtonActionFunction;
        private RadioButton MyRadioButtonActionInput;
        private RadioButton MyRadioButtonActionOpen;
        private Button MyButtonActionFinish;
        private Button MyButtonActionNext;
        private Button MyButtonActionPrevious;
        private PictureBox MyPictureBoxActionOpen;
        private PictureBox MyPictureBoxActionInput;
        private PictureBox MyPictureBoxActionFunction;
        private TextBox MyTextBoxActionOpenLabel;
        private TextBox MyTextBoxActionOpenLocation;
        private ComboBox MyComboBoxActionFunctionId;
        private OpenFileDialog MyOpenFileDialogActionOpen;
        private TextBox MyTextBoxActionInputCombo;
        private TextBox MyTextBoxActionInputLabel;
        private GlassView MyGlassViewActionOpenBrowse;
        private GlassView MyGlassViewActionInputClear;
    }
}
