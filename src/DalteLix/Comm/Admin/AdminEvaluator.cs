/*
 * Routes incoming commands for this evaluator: command 2400 goes to an AdminLoginExec built over
 * the given UrWmpService, which fills the output references itself. Plugin commands raised through
 * the base Evaluator event are forwarded to that same object. Sort returns true for every command,
 * whether handled or not.
 */
namespace DalteLix.Comm.Admin
{
	/// <summary>
    /// uses UrWmpService(UrWmpService.cs) class and it's member variables.
    /// returns the results evaluated by URAdmin module.
	/// </summary>
	internal class AdminEvaluator: DalteLix.Comm.Evaluator
	{
        private UrWmpService MyUrWmpService;
        private DalteLix.Comm.Admin.AdminLoginExec MyAdminLoginExec;

		public AdminEvaluator(UrWmpService bsrv)
		{
			MyUrWmpService = bsrv;
            MyAdminLoginExec = new AdminLoginExec(MyUrWmpService);
            // Creating this delegate needs MyAdminLoginExec already set, so the line above must
            // come first; afterwards each plugin command raised through the base
            // EvokePluginCommand also reaches MyAdminLoginExec.
            this.MyPluginCommandEvent += new Event.Plugin.PluginCommandEventDlg(MyAdminLoginExec.PluginCommandHandler);
		}

        public override bool Sort(long tid, int cmd_in, int[][] ints_in, string[][] strs_in, byte[][][] bytes_in, ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond)
        {
            switch (cmd_in)
            {
                case 2400:
                    if (MyAdminLoginExec != null)
                    {
                        this.MyAdminLoginExec.Call(ints_in, strs_in, bytes_in,
                            ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                            ref async_respond);
                    }
                    return true;
            }

            // Any other command leaves every output reference as the caller passed it.
            return true;
        }
	}
}
