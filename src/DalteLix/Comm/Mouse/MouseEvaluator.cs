namespace DalteLix.Comm.Mouse
{
	using DalteLix.Message;
	using DalteLix.Message.Server;
    using DalteLix.Event.Plugin;

	internal class MouseEvaluator : Evaluator
	{
        private UrWmpService		MyUrWmpService;

		private MouseActionExec		MyMouseActionExec;
		private MouseTypeExec		MyMouseTypeExec;
		
		public MouseEvaluator( UrWmpService bsrv )
		{
			MyUrWmpService = bsrv;

			MyMouseActionExec = new MouseActionExec();
			MyMouseTypeExec = new MouseTypeExec();

			// Plugin commands reach only the action executor, not the type executor.
			MyPluginCommandEvent += new PluginCommandEventDlg( MyMouseActionExec.PluginCommandHandler );
		}

        /// <summary>
        /// Routes a mouse message by command code: 2200 goes to the action executor and 2300 to the
        /// type executor. Any other code is ignored, and the method still returns true.
        /// </summary>
        public	override bool		Sort( long tid, int cmd_in, int[][]	ints_in, string[][]	strs_in, byte[][][]	bytes_in, ref int cmd_out, ref int[][]	ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond )
		{
			switch( cmd_in )
			{
				case 2200:
					if( MyMouseActionExec != null )
					{
						MyMouseActionExec.Call( ints_in, strs_in, bytes_in, ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond );
					}
					break;
				case 2300:
					if( MyMouseTypeExec != null )
					{
						MyMouseTypeExec.Call( ints_in, strs_in, bytes_in, ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond );
					}
					break;
			}
			return true;
		}
	}
}
