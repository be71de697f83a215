/*
 * Abstract base for executable actions: each keeps a label given at construction and must supply
 * its XML output, a description, an action type and Execute.
 */
using System;
using System.Xml;

namespace DalteLix.Action
{
  public abstract class ActionExecute
  {
    public string MyLabel = String.Empty;
    public ActionExecute(string l)
    {
      MyLabel = l;
    }
    public virtual string GetLabel()
    {
      return MyLabel;
    }
    public abstract void WriteXML(XmlWriter writer);
    public abstract string GetDescription();
    public abstract ActionExecuteType GetActionType();
    public abstract void Execute();
  }
}
