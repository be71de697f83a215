using System;
using DalteLix.Event.Plugin;

namespace DalteLix.Comm
{
    /// <summary>
    /// The base Sort accepts every command and returns true without touching the outputs. Plugin
    /// commands go to the handlers added through MyPluginCommandEvent.
    /// </summary>
    public class Evaluator: DalteLix.Interface.IEvaluator, DalteLix.Interface.IPluginCommander
    {
        private PluginCommandEventDlg MyPluginCommandHandlers;

        public virtual bool Sort(long tid, int cmd_in, int[][] ints_in, string[][] strs_in, byte[][][] bytes_in, ref int cmd_out, ref int [][]ints_out, ref string [][]strs_out, ref byte [][][] bytes_out, ref bool async_respond)
        {
            return true;
        }

        #region IPluginCommander 介面
        public virtual void PluginCommandHandler(object o, PluginCommandEventArgs ea)
        {
            EvokePluginCommand(o, ea);
        }

        /// <summary>
        /// for types which support pluging command
        /// </summary>
        protected virtual event PluginCommandEventDlg MyPluginCommandEvent
        {
            // The handlers are kept as one combined delegate in MyPluginCommandHandlers, and they
            // run in the order they were added.
            add { MyPluginCommandHandlers += value; }
            remove { MyPluginCommandHandlers -= value; }
        }

        /// <summary>
        /// for types which support pluging command
        /// </summary>
        protected virtual void EvokePluginCommand(object o, PluginCommandEventArgs ea)
        {
            // With no handler attached, the plugin command is silently ignored.
            if (MyPluginCommandHandlers != null)
            { MyPluginCommandHandlers(o, ea); }
        }
        #endregion
    }
}
