using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DalteLix.Input;
using DalteLix.Media;

using WellaZo.Device;

using DalteLix.Widget;

namespace DalteLix.Action
{
    public partial class ActionWizard : Form
    {
        /// <summary>
        /// These indices must match the order the pages are added to MyTabControlActionWizard in
        /// InitializeComponent: Select, Open, Input, Function.
        /// </summary>
        public const int ID_TAB_SELECT      = 0;
        public const int ID_TAB_OPEN        = 1;
        public const int ID_TAB_INPUT       = 2;
        public const int ID_TAB_FUNCTION    = 3;

        private ActionManager MyActionManager;
        private bool MyEditMode;
        private int MyEditIndex;
        private StringBuilder MyStringBuilderInputSend = new StringBuilder();
        private MediaController MyMediaController;
        private String MyPathString = String.Empty;
        private bool MyStartNewKeyCombo;


        /// <summary>
        /// Reset puts the form in create mode on the Select page.
        /// </summary>
        public ActionWizard(ActionManager am, MediaController mc, String path)
        {
            InitializeComponent();
            MyActionManager = am;
            MyMediaController = mc;
            MyPathString = path;

            MyComboBoxActionFunctionId.Items.Clear();
            for (int i = 0; i < ActionExecuteFunction.FUNCTIONLABEL.Length; ++i)
            {
                MyComboBoxActionFunctionId.Items.Add(ActionExecuteFunction.FUNCTIONLABEL[i]);
            }
            // The combo box index equals the function ID, so the items must stay in FUNCTIONLABEL
            // order; an empty label array makes this assignment throw.
            MyComboBoxActionFunctionId.SelectedIndex = 0;

            Reset();
#if STANDIN
            VisibleChanged += new EventHandler(ActionWizard_VisibleChanged);
#endif
        }

#if STANDIN
        /// <summary>
        /// Under Mono, a page that Reset or Edit hides while the wizard is hidden stays drawn over
        /// the page shown later; hiding the other pages again once the wizard shows clears them.
        /// </summary>
        private void ActionWizard_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible) return;
            foreach (TabPage page in MyTabControlActionWizard.TabPages)
            {
                if (page != MyTabControlActionWizard.SelectedTab)
                {
                    ((Control)page).Visible = true;
                    ((Control)page).Visible = false;
                }
            }
        }
#endif

        private void ActionWizard_Load(object sender, EventArgs e)
        {
            // The tab control is clipped to the Select page's bounds, which start at (4, 22) and
            // are 556 x 354, so the tab header strip above y = 22 is cut off and pages change only
            // through the buttons.
            System.Drawing.Rectangle r = new System.Drawing.Rectangle(MyTabControlActionWizard.TabPages[ID_TAB_SELECT].Left, 
                MyTabControlActionWizard.TabPages[ID_TAB_SELECT].Top, 
                MyTabControlActionWizard.TabPages[ID_TAB_SELECT].Width, 
                MyTabControlActionWizard.TabPages[ID_TAB_SELECT].Height);
            MyTabControlActionWizard.Region = new System.Drawing.Region(r);
        }

        private void ActionWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The list view is refreshed on every real close; hiding through Finish refreshes it
            // separately.
            MyActionManager.UpdateListView();
        }

        private void MyButtonActionPrevious_Click(object sender, EventArgs e)
        {
            MyTabControlActionWizard.SelectedIndex = ID_TAB_SELECT;
            MyButtonActionNext.Visible = true;
            MyButtonActionPrevious.Visible = false;
            MyButtonActionFinish.Visible = false;
        }

        private void MyButtonActionNext_Click(object sender, EventArgs e)
        {
            if (MyRadioButtonActionOpen.Checked)
            {
                MyTabControlActionWizard.SelectedIndex = ID_TAB_OPEN;
            }
            else if (MyRadioButtonActionInput.Checked)
            {
                MyTabControlActionWizard.SelectedIndex = ID_TAB_INPUT;
            }
            else if (MyRadioButtonActionFunction.Checked)
            {
                MyTabControlActionWizard.SelectedIndex = ID_TAB_FUNCTION;
            }
            MyButtonActionNext.Visible = false;
            MyButtonActionPrevious.Visible = true;
            MyButtonActionFinish.Visible = true;
        }

        private void MyButtonActionFinish_Click(object sender, EventArgs e)
        {
            // Check page index
            switch (MyTabControlActionWizard.SelectedIndex)
            {
                // Generate Function action
                case ID_TAB_FUNCTION:
                    int actionFunctionId = MyComboBoxActionFunctionId.SelectedIndex;
                    if ((actionFunctionId >= 0) && (actionFunctionId < ActionExecuteFunction.FUNCTIONLABEL.Length))
                    {
                        ActionExecuteFunction aef = new ActionExecuteFunction(ActionExecuteFunction.FUNCTIONLABEL[actionFunctionId]);
                        aef.SetFunctionID(actionFunctionId);
                        if (MyEditMode)
                        {
                            MyActionManager.SetAction(MyEditIndex, aef);
                        }
                        else
                        {
                            MyActionManager.AddAction(aef);
                        }
                    }
                    break;

                // Generate Open action
                case ID_TAB_OPEN:
                    // An empty label or location stores nothing.
                    if ((MyTextBoxActionOpenLabel.Text.Length > 0) &&
                        (MyTextBoxActionOpenLocation.Text.Length > 0))
                    {
                        ActionExecuteOpen aeo = new ActionExecuteOpen(MyTextBoxActionOpenLabel.Text, MyMediaController);
                        aeo.SetLocation(MyTextBoxActionOpenLocation.Text);
                        if (MyEditMode)
                        {
                            MyActionManager.SetAction(MyEditIndex, aeo);
                        }
                        else
                        {
                            MyActionManager.AddAction(aeo);
                        }
                    }
                    break;

                // Generate Input action
                case ID_TAB_INPUT:
                    if ((MyTextBoxActionInputLabel.Text.Length > 0) &&
                        (MyTextBoxActionInputCombo.Text.Length > 0))
                    {
                        ActionExecuteInput aei = new ActionExecuteInput(MyTextBoxActionInputLabel.Text);
                        aei.SetKeys(MyTextBoxActionInputCombo.Text);
                        // The send string is kept apart from the displayed keys, and Edit restores
                        // it from the stored action so the two stay in step.
                        aei.SetSendTokens(MyStringBuilderInputSend.ToString());
                        if (MyEditMode)
                        {
                            MyActionManager.SetAction(MyEditIndex, aei);
                        }
                        else
                        {
                            MyActionManager.AddAction(aei);
                        }
                    }
                    break;

                default:
                    break;
            }
            // The form is hidden rather than closed so it can be reused, and callers run Reset or
            // Edit before showing it again. The configuration is written even when no action was
            // added, for example when Finish runs on the Select page or a field is empty.
            // Setting the result hides the modal form and ends ShowDialog; under Mono, hiding it
            // through Visible = false ends ShowDialog too but leaves the main window disabled.
            DialogResult = DialogResult.OK;
            MyActionManager.WriteConfiguration(MyPathString);
            MyActionManager.UpdateListView();
        }


        /// <summary>
        /// Ignore all keys
        /// </summary>
        private void MyTextBoxActionInputCombo_KeyDown(object sender, KeyEventArgs e)
        {
            // Suppressing the key keeps the read-only box from receiving characters, and the flag
            // lets the following KeyUp record one entry.
            e.SuppressKeyPress = true;
            MyStartNewKeyCombo = true;
        }


        private void MyTextBoxActionInputCombo_KeyUp(object sender, KeyEventArgs e)
        {
            if (MyStartNewKeyCombo)
            {
                // The flag is cleared here, so only the first key released after a press is
                // considered; if that key is Shift, Ctrl or Alt, nothing is recorded for the
                // press.
                MyStartNewKeyCombo = false;
                switch (e.KeyCode)
                {
                    // Ignore these keys
                    case Keys.ShiftKey:
                        break;
                    case Keys.ControlKey:
                        break;
                    case Keys.Menu:
                        break;
                    default:
                        string text = string.Empty;
                        string send = string.Empty;

                        // Try to convert a virtual key on a token 
                        bool ok = KeyMap.GetActionKeyToken(e.KeyCode, out send, out text);
                        if (!ok)
                        {
                            // Convert Virtual key to Unicode character
                            byte byteKeyCode = (byte)e.KeyCode;
                            char resultCode = '\0';
                            bool isDead = false;
                            if (KeyBoardController.ConvertVirtualKeyToUnicode(byteKeyCode, out resultCode, out isDead) && !isDead)
                            {
                                // Generate the send sequence with the resultCode char, requires conversion
                                send = KeyMap.ConvertCharToToken(resultCode);
                                // The send token is already computed, but returning here skips
                                // every append, so nothing is recorded.
                                if (Char.IsSurrogate(resultCode))
                                {
                                    // Ignore surrogates
                                    return;
                                }
                                else if (Char.IsPunctuation(resultCode))
                                {
                                    // Display the true character on HMI.
                                    text = resultCode.ToString();
                                }
                                else if (Char.IsLetterOrDigit(resultCode))
                                {
                                    // Display the true character on HMI.
                                    text = resultCode.ToString();
                                }
                            }
                            else
                            {
                                // Ignore incorrect characters
                                return;
                            }
                        }

                        // Add separator
                        if (MyTextBoxActionInputCombo.TextLength != 0)
                        {
                            // The separator appears only in the displayed text; the send string
                            // gets entries appended back to back.
                            MyTextBoxActionInputCombo.Text += " | ";
                        }

                        // Add modifier
                        if (e.Alt)
                        {
                            // Modifier prefixes always go before the key token, in the order Alt,
                            // Ctrl, Shift; for example Ctrl+Shift then a key adds "^+" plus the
                            // key's token, and the display adds "Ctrl + Shift + " plus its text.
                            MyStringBuilderInputSend.Append("%");
                            MyTextBoxActionInputCombo.Text += "Alt + ";
                        }
                        if (e.Control)
                        {
                            MyStringBuilderInputSend.Append("^");
                            MyTextBoxActionInputCombo.Text += "Ctrl + ";
                        }
                        if (e.Shift)
                        {
                            MyStringBuilderInputSend.Append("+");
                            MyTextBoxActionInputCombo.Text += "Shift + ";
                        }

                        // Add key
                        MyStringBuilderInputSend.Append(send);
                        // When the character is neither punctuation nor a letter or digit, text
                        // stays empty while the send token is still appended, so the display shows
                        // only the modifiers.
                        MyTextBoxActionInputCombo.Text += text;
                        break;
                }

                // Hide caret by placing it at the end of the text
                MyTextBoxActionInputCombo.SelectionStart = MyTextBoxActionInputCombo.TextLength;
                MyTextBoxActionInputCombo.SelectionLength = 0;
            }
        }

        /// <summary>
        /// Delete all forbidden characters from label
        /// </summary>
        private void MyTextBoxActionOpenLabel_KeyPress(object sender, KeyPressEventArgs e)
        {
            // This drops these characters only when typed; text pasted into the box is not
            // filtered. Both label boxes use this handler.
            if ((e.KeyChar == '<') || (e.KeyChar == '>') || (e.KeyChar == '&') || (e.KeyChar == '\"') || (e.KeyChar == '\''))
            {
                e.Handled = true;
            }
        }

        private void MyGlassViewActionOpenBrowse_Click(object sender, EventArgs e)
        {
            if ((MyOpenFileDialogActionOpen.ShowDialog() == DialogResult.OK) &&
                (!string.IsNullOrEmpty(MyOpenFileDialogActionOpen.FileName)))
            {
                MyTextBoxActionOpenLocation.Text = MyOpenFileDialogActionOpen.FileName;
            }
        }

        private void MyGlassViewActionInputClear_Click(object sender, EventArgs e)
        {
            // The builder and the text are cleared together so the send string matches the
            // display.
            MyStringBuilderInputSend = new StringBuilder();
            MyTextBoxActionInputCombo.Text = string.Empty;
        }

        public void Edit(int idx, ActionExecute ae)
        {
            // Reset pages before editing them
            Reset();

            MyEditMode = true;
            MyEditIndex = idx;
            
            // Do not display Previous next.
            MyButtonActionNext.Visible = false;
            MyButtonActionPrevious.Visible = false;
            MyButtonActionFinish.Visible = true;

            switch (ae.GetActionType())
            {
                case ActionExecuteType.ActionOpen:
                    MyTabControlActionWizard.SelectedIndex = ID_TAB_OPEN;
                    ActionExecuteOpen aeo = (ActionExecuteOpen)ae;
                    MyTextBoxActionOpenLabel.Text = aeo.GetLabel();
                    MyTextBoxActionOpenLocation.Text = aeo.GetLocation();
                    break;

                case ActionExecuteType.ActionInput:
                    MyTabControlActionWizard.SelectedIndex = ID_TAB_INPUT;
                    ActionExecuteInput aei = (ActionExecuteInput)ae;
                    MyTextBoxActionInputLabel.Text = aei.GetLabel();
                    MyTextBoxActionInputCombo.Text = aei.GetKeys();
                    MyStringBuilderInputSend = new StringBuilder();
                    MyStringBuilderInputSend.Append(aei.GetSendTokens());
                    break;

                case ActionExecuteType.ActionFunction:
                    MyTabControlActionWizard.SelectedIndex = ID_TAB_FUNCTION;
                    ActionExecuteFunction aef = (ActionExecuteFunction)ae;
                    // An out-of-range ID leaves the combo box at index 0 from Reset.
                    if ((aef.GetFunctionID() >= 0) && (aef.GetFunctionID() < ActionExecuteFunction.FUNCTIONLABEL.Length))
                    {
                        MyComboBoxActionFunctionId.SelectedIndex = aef.GetFunctionID();
                    }
                    break;

                default:
                    break;
            }
        }

        public void Reset()
        {
            // Reset edit flag
            MyEditMode = false;

            // Reset First page
            MyRadioButtonActionOpen.Checked = true;

            // Reset second page
            MyTextBoxActionOpenLabel.Text = string.Empty;
            MyTextBoxActionOpenLocation.Text = string.Empty;

            // Reset third page
            MyStringBuilderInputSend = new StringBuilder();
            MyTextBoxActionInputCombo.Text = string.Empty;
            MyTextBoxActionInputLabel.Text = string.Empty;

            // Reset fourth page
            MyComboBoxActionFunctionId.SelectedIndex = 0;

            // Update page visibility
            MyTabControlActionWizard.SelectedIndex = ID_TAB_SELECT;
            MyButtonActionNext.Visible = true;
            MyButtonActionPrevious.Visible = false;
            MyButtonActionFinish.Visible = false;
        }

        private void MyGlassViewActionInputClear_Load(object sender, EventArgs e)
        {

        }
    }
}
