/*
 * Lists three kinds of action execution: input, function and open.
 */
using System;
using System.Windows.Forms;
using WellaZo;

namespace DalteLix.Action
{
	public enum ActionExecuteType
	{
		ActionInput,
		ActionFunction,
		ActionOpen,
	}
}
