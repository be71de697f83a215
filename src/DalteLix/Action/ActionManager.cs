/*
 * Keeps an ordered list of user-defined actions, saves and loads it as an indented XML document,
 * and mirrors it into a ListView. Row 0 of that view is a header, so each action's row index is
 * one more than its list index. The wizard dialog creates or edits actions, and ShowCreate and
 * ShowEdit redraw the view once it closes. Remove, MoveUp and MoveDown change the list, rewrite
 * the file at the constructor's path, then redraw. ReadXML hands each action element to
 * CreateActionExecute, and CreateActionsPage and Execute lock the list to serve pages of labels
 * and run an action by index.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using System.Xml;
using System.Collections.Generic;
using DalteLix.Media;

namespace DalteLix.Action
{
    //--------------------------------------------------------------------------
    public class ActionManager
    {
        private ListView MyListView;
        /// <summary>
        /// Written as the version attribute of the collection element on every save.
        /// </summary>
        private int MyVersion;
        private UrWmpService MyUrWmpService;
        private ActionWizard MyActionWizard;
        private MediaController MyMediaController;
        /// <summary>
        /// List order is display order and file order. CreateActionsPage and Execute lock on this
        /// list.
        /// </summary>
        private List<ActionExecute> MyActionList = new List<ActionExecute>();
        /// <summary>
        /// The file that Remove, MoveUp and MoveDown rewrite after each change; the wizard receives
        /// the same path.
        /// </summary>
        private string MyPathString = string.Empty;

        public ActionManager(UrWmpService bsvr, MediaController mc, string path, ListView lv, int ver)
        {
            MyUrWmpService = bsvr;
            MyMediaController = mc; 
            MyPathString = path;
            // The wizard is built once here and reused for every create and edit until
            // DisposeWizard releases it.
            MyActionWizard = new ActionWizard(this, MyMediaController, MyPathString);
            MyListView = lv;
            MyVersion = ver;
        }
        //--------------------------------------------------------------------------
        public void DisposeWizard()
        {
            MyActionWizard.Dispose();
        }
        //--------------------------------------------------------------------------
        public bool Visible()
        {
            // Reports false while no wizard exists, as well as while it is hidden.
            return ((MyActionWizard != null) && (MyActionWizard.Visible));
        }
        //--------------------------------------------------------------------------
        public void ShowCreate()
        {
            // Reset prepares the wizard for a new action. The Visible check avoids calling
            // ShowDialog on a form already shown, which WinForms rejects. ShowDialog is modal, so
            // the view is redrawn only after the dialog closes.
            MyActionWizard.Reset();
            if (!MyActionWizard.Visible)
                MyActionWizard.ShowDialog(MyUrWmpService);
            UpdateListView();
        }
        //--------------------------------------------------------------------------
        public void ShowEdit()
        {
            if (MyListView.SelectedIndices.Count > 0)
            {
                int idx = MyListView.SelectedIndices[0];
                if (idx > 0) // -> index change because of label
                {
                    // For example, selecting row 3 edits the action at list index 2; a selected
                    // header row edits nothing.
                    ActionExecute ae = GetAction(idx - 1);
                    if (ae != null)
                    {
                        MyActionWizard.Edit(idx - 1, ae);
                        if (!MyActionWizard.Visible)
                            MyActionWizard.ShowDialog(MyUrWmpService);
                        UpdateListView();
                    }
                }
            }
        }
        //--------------------------------------------------------------------------
        public bool WriteConfiguration(string path)
        {
            FileStream fs = null;
            try
            {
                // FileMode.Create replaces any existing file. Any exception, including one from
                // opening the file, yields false, and finally closes the stream on every path.
                fs = new FileStream(path, FileMode.Create, FileAccess.Write);
                if (!WriteXml(fs)) return false;
            }
            catch (Exception e)
            {
                return false;
            }
            finally
            {
                if (fs != null) fs.Close();
            }

            return true; 
        }
        //--------------------------------------------------------------------------
        public bool WriteXml(Stream ms)
        {
            XmlWriter xw = null;

            try
            {
                // Tab indentation keeps the saved file readable; the content does not depend on
                // it.
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "\t";
                xw = XmlWriter.Create(ms, settings);

                xw.WriteStartDocument();
                // The root element sits in the ActionFormat namespace and carries the version plus
                // a local-time timestamp in the current culture's format.
                xw.WriteStartElement(ActionFormat.ActionCollectionTag, ActionFormat.NameSpace);
                xw.WriteAttributeString(ActionFormat.ActionCollectionAttributeVersion, MyVersion.ToString());
                xw.WriteAttributeString(ActionFormat.ActionCollectionAttributeTimeStamp, System.DateTime.Now.ToLocalTime().ToString());
                // Each action writes its own element, in list order, so the file keeps the order
                // the user set.
                for (int i = 0; i < MyActionList.Count; i++)
                {
                    MyActionList[i].WriteXML(xw);
                }
                xw.WriteEndElement();
                xw.WriteEndDocument();

            }
            catch (Exception e)
            {
                return false;
            }
            finally
            {
                // XmlWriter leaves CloseOutput at false by default, so closing it flushes the XML
                // but leaves the stream open for the caller to close.
                if (xw != null) xw.Close();
            }

            return true; 
        }
        //--------------------------------------------------------------------------
        public bool ReadConfiguration(string path)
        {
            FileStream fs = null;
            try
            {
                // Loaded actions are appended to whatever the list already holds, since nothing
                // clears it first.
                fs = new FileStream(path, FileMode.Open, FileAccess.Read);

                if (!ReadXML(fs))
                {
                    // A parse failure empties the list, so entries from a partly read file do not
                    // stay behind.
                    ActionsClear();
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }
            finally
            {
                if (fs != null) fs.Close();
            }
            // The view is refreshed only after a successful load.
            UpdateListView();
            return true; 
        }
        //--------------------------------------------------------------------------
        public bool ReadXML(Stream ms)
        {
            XmlReader reader = null;
            try
            {
                XmlReaderSettings xs = new XmlReaderSettings();//[101217.0]change mode  xml file
                xs.IgnoreWhitespace = true;

                reader = XmlReader.Create(ms, xs);
                // The first call finds the root. The second moves to the first action child; if
                // there is none, the load succeeds with no actions added.
                if (!reader.ReadToDescendant(ActionFormat.ActionCollectionTag)) return false;
                if (reader.ReadToDescendant(ActionFormat.ActionTag))
                {
                    // ReadToFollowing moves to the next action element in the namespace. When none
                    // remains, the reader ends up at the end of the input and the name test stops
                    // the loop.
                    while (reader.Name == ActionFormat.ActionTag)
                    {
                        if (!CreateActionExecute(reader)) return false;
                        reader.ReadToFollowing(ActionFormat.ActionTag, ActionFormat.NameSpace);
                    }
                }

            }
            catch (Exception e)
            {
                return false;
            }
            finally
            {
                if (reader != null) reader.Close();
            }

            return true; 
        }
        //--------------------------------------------------------------------------
        public bool CreateActionExecute(XmlReader reader)
        {
            // The class attribute picks which of three action kinds is built; a missing attribute
            // or an unknown class fails the whole load.
            string action = reader.GetAttribute(ActionFormat.ActionAttributeClass);
            if (action == null) return false;
            // The label must be the first child of the action element.
            if (!reader.ReadToDescendant(ActionFormat.ActionLabelTag)) return false;
            // ReadElementContentAsString reads an element and moves past it, so the later reads
            // expect their elements in fixed order: for an input action, send tokens and then
            // keys.
            string label = reader.ReadElementContentAsString(ActionFormat.ActionLabelTag, ActionFormat.NameSpace);
            if (action == ActionFormat.ActionClassInput)
            {
                ActionExecuteInput aei = new ActionExecuteInput(label);
                string sendTokens = reader.ReadElementContentAsString(ActionFormat.ActionInputSendTag, ActionFormat.NameSpace);
                string keys = reader.ReadElementContentAsString(ActionFormat.ActionInputKeysTag, ActionFormat.NameSpace);
                aei.SetSendTokens(sendTokens);
                aei.SetKeys(keys);
                AddAction(aei);
            }
            else if (action == ActionFormat.ActionClassOpen)
            {
                // Open actions hold the media controller that this manager received in its
                // constructor.
                ActionExecuteOpen aeo = new ActionExecuteOpen(label, this.MyMediaController);
                string location = reader.ReadElementContentAsString(ActionFormat.ActionOpenLocationTag, ActionFormat.NameSpace);
                aeo.SetLocation(location);
                AddAction(aeo);
            }
            else if (action == ActionFormat.ActionClassFunction)
            {
                ActionExecuteFunction aef = new ActionExecuteFunction(label);
                // Content that is not an integer throws. When the call comes from ReadXML, that
                // exception is caught there and turned into false.
                int func = reader.ReadElementContentAsInt(ActionFormat.ActionFunctionIdTag, ActionFormat.NameSpace);
                aef.SetFunctionID(func);
                AddAction(aef);
            }
            else
                return false;
            return true;
        }
        //--------------------------------------------------------------------------
        public void UpdateListView()
        {
            // The selected row is remembered so it can be selected again after the items are
            // rebuilt.
            int idx = -1;
            if (MyListView.SelectedIndices.Count > 0)
                idx = MyListView.SelectedIndices[0];
            MyListView.Items.Clear();
            // The header row is item 0, with its column titles added as subitems.
            MyListView.Items.Add("No.");
            MyListView.Items[0].SubItems.Add("Label");
            MyListView.Items[0].SubItems.Add("Action");

            int i;
            for (i = 1; i <= MyActionList.Count; i++)
            {
                MyListView.Items.Add(i.ToString());
                // Rows alternate: odd numbers (1, 3, ...) have a white background with dim gray
                // text, even numbers have a gray background with white text.
                if ((i % 2) == 1)
                {
                    MyListView.Items[i].BackColor = Color.White;
                    MyListView.Items[i].ForeColor = Color.DimGray;
                }
                else
                {
                    MyListView.Items[i].BackColor = Color.Gray;
                    MyListView.Items[i].ForeColor = Color.White;
                }
                MyListView.Items[i].SubItems.Add(MyActionList[i - 1].GetLabel());
                MyListView.Items[i].SubItems.Add(MyActionList[i - 1].GetDescription());
                MyListView.Items[i].ToolTipText = MyActionList[i - 1].GetDescription();
            }
            // idx > 0 skips reselecting the header. idx < Count skips a row that no longer exists
            // because the list got shorter.
            if ((idx > 0) && (idx < MyListView.Items.Count))
            {
                MyListView.Items[idx].Selected = true;
                MyListView.Focus();
            }

        }
        //--------------------------------------------------------------------------
        public void AddAction(ActionExecute ae)
        {
            MyActionList.Add(ae);
        }
        //--------------------------------------------------------------------------
        public void ActionsClear()
        {
            MyActionList.Clear();
        }
        //--------------------------------------------------------------------------
        public void Remove()
        {
            if (MyListView.SelectedIndices.Count > 0)
            {
                int idx = MyListView.SelectedIndices[0];
                // A selected header row gives -1 here and removes nothing, but the view is still
                // redrawn.
                int actionIdx = idx - 1;
                if ((actionIdx >= 0) && (actionIdx < MyActionList.Count))
                {
                    MyActionList.RemoveAt(actionIdx);
                    WriteConfiguration(MyPathString);
                }
                // Moving the selection up one row before the redraw lets UpdateListView pick it
                // up. For example, with 3 actions and row 3 selected, action 2 is removed, row 2
                // becomes selected, and the rebuilt view keeps row 2 selected. After removing row
                // 1, row 1 stays selected and now shows the next action.
                if (idx > 1)
                {
                    MyListView.Items[idx].Selected = false;
                    MyListView.Items[idx - 1].Selected = true;
                }
            }
            UpdateListView();
        }
        //--------------------------------------------------------------------------
        public ActionExecute GetAction(int idx)
        {
            if ((idx >= 0) && (idx < MyActionList.Count))
            {
                return MyActionList[idx];
            }
            return null;
        }
        //--------------------------------------------------------------------------
        public bool SetAction(int idx, ActionExecute ae)
        {
            if ((idx >= 0) && (idx < MyActionList.Count))
            {
                MyActionList[idx] = ae;
                return true;
            }
            return false;
        }
        //--------------------------------------------------------------------------
        public void MoveUp()
        {
            if (MyListView.SelectedIndices.Count > 0)
            {
                int idx = MyListView.SelectedIndices[0];
                int actionIdx = idx - 1;
                // actionIdx > 0 excludes the first action, since nothing lies above it. The selection
                // then moves so it follows the moved action.
                if ((actionIdx > 0) && (actionIdx < MyActionList.Count))
                {
                    // Swaps with the previous action. For example, row 3 (action 2) trades places
                    // with action 1, and the selection moves to row 2, which UpdateListView keeps.
                    ActionExecute aeTmp = MyActionList[actionIdx];
                    MyActionList[actionIdx] = MyActionList[actionIdx - 1];
                    MyActionList[actionIdx - 1] = aeTmp;
                    // The file is rewritten after every single move, not once after a batch.
                    WriteConfiguration(MyPathString);
                    MyListView.Items[idx].Selected = false;
                    MyListView.Items[idx - 1].Selected = true;
                }
                UpdateListView();
            }
        }
        //--------------------------------------------------------------------------
        public void MoveDown()
        {
            if (MyListView.SelectedIndices.Count > 0)
            {
                int idx = MyListView.SelectedIndices[0];
                int actionIdx = idx - 1;
                // actionIdx < Count - 1 excludes the last action.
                if ((actionIdx >= 0) && (actionIdx < (MyActionList.Count - 1)))
                {
                    // Swaps with the next action. For example, row 1 (action 0) trades places with
                    // action 1, and the selection moves to row 2.
                    ActionExecute aeTmp = MyActionList[actionIdx];
                    MyActionList[actionIdx] = MyActionList[actionIdx + 1];
                    MyActionList[actionIdx + 1] = aeTmp;
                    WriteConfiguration(MyPathString);
                    MyListView.Items[idx].Selected = false;
                    MyListView.Items[idx + 1].Selected = true;
                }
                UpdateListView();
            }
        }
        //--------------------------------------------------------------------------
        public string[] CreateActionsPage(ref int offset, int page_size, ref int data_size, ref int list_size)
        {
            // The outputs are reset first. list_size always reports the total count, even when
            // null is returned.
            data_size = 0;
            list_size = 0;
            string[] strs = null;

            lock (MyActionList)
            {
                list_size = MyActionList.Count;
                if (list_size == 0)
                {
                    offset = 0;
                    return null;
                }
                // An offset outside the list wraps back to the start. For example, with 7 actions
                // an offset of 9 becomes 0.
                if ((offset < 0) || (offset >= list_size)) offset = 0;

                // The page is either full or holds the rest of the list. For example, with 7
                // actions, offset 5 and page_size 4, 5 + 4 = 9 > 7, so data_size is 2 and the
                // labels of actions 5 and 6 are returned.
                if ((offset + page_size) <= list_size)
                    data_size = page_size;
                else
                    data_size = list_size - offset;

                // A page_size of 0 leaves data_size at 0, so no array is built.
                if (data_size == 0) return null;

                strs = new string[data_size];
                for (int i = 0; i < data_size; i++)
                {
                    // A null entry in the list gives a null label at that position.
                    strs[i] = null;
                    if (MyActionList[offset + i] != null)
                        strs[i] = MyActionList[offset + i].GetLabel();
                }
                return strs;
            }
        }
        //--------------------------------------------------------------------------
        public bool Execute(int act)
        {
            // An index outside the list is ignored, and the method returns true regardless. The
            // action runs while the lock is held, so paging waits for it to finish.
            lock (MyActionList)
            {
                if ((act >= 0) && (act < MyActionList.Count))
                {
                    MyActionList[act].Execute();
                }
            }
            return true;
        }
    }
    //--------------------------------------------------------------------------
}
