// Stand-in for the host's runtime library (EPControl.dll): methods, actions and action lists, the
// events that run them, and the performer serializer. The host is not rebuilt; only what the
// control, this stand-in and the example call is here.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace EPControl
{
	/// <summary>A method a performer offers to actions: its name, description and parameter types.</summary>
	public class clsMethod
	{
		public string MethodName;
		public string MethodDesc;
		public int MethodID;
		public object owner;
		private clsPropertyDesc[] paramTypes;
		public clsMethod(string name, string description, int id, int parameterCount)
		{
			MethodName = name;
			MethodDesc = description;
			MethodID = id;
			paramTypes = new clsPropertyDesc[parameterCount];
		}
		public int ParamCount
		{
			get { return paramTypes.Length; }
		}
		/// <summary>Labels a parameter in the host's action editor, which this stand-in lacks.</summary>
		public void setParamDesc(int index, string name, string description) { }
		public void setParameterType(int index, clsPropertyDesc type)
		{
			paramTypes[index] = type;
		}
		public clsPropertyDesc getParameterType(int index)
		{
			return paramTypes[index];
		}
		public void SetDescription(string name, string description)
		{
			MethodName = name;
			MethodDesc = description;
		}
	}
	public class clsMethodSetProp : clsMethod
	{
		public clsMethodSetProp(string name, string description, int id, int parameterCount) : base(name, description, id, parameterCount) { }
	}

	/// <summary>One call of a performer's method, with its own parameter values.</summary>
	public class clsAction
	{
		public int nMethodID;
		public clsProperty[] methodParams;
		public IPerformer Performer;
		/// <summary>Each parameter starts with the default its parameter type holds.</summary>
		public clsAction(IPerformer performer, clsMethod method)
		{
			Performer = performer;
			nMethodID = method.MethodID;
			methodParams = new clsProperty[method.ParamCount];
			for(int i = 0; i < methodParams.Length; i++)
				methodParams[i] = method.getParameterType(i).objProperty.Clone();
		}
	}
	/// <summary>An action list.</summary>
	public class clsTask
	{
		public List<clsAction> Actions = new List<clsAction>();
		public static void OnExecuteTask(clsTask task, object sender, EPSTDEventArgs e, int eventID, object obj)
		{
			foreach(clsAction act in task.Actions)
				act.Performer.DO(act, sender, e);
		}
	}
	/// <summary>A reference to an action list, as an action parameter holds it.</summary>
	public class clsPerformerActions
	{
		public bool bIsTask;
		public int ActionID;
	}
	public class clsEventID
	{
		public int EventID;
		public clsPerformer EventOwner;
	}
	/// <summary>A reference to a performer on a page, as an action parameter holds it.</summary>
	public class clsPerformer
	{
		public int ControlID;
		public int PageID;
		public object Owner;
	}

	public class EPSTDEventArgs : EventArgs
	{
		public int EventID;
		public EPSTDEventArgs(int eventID)
		{
			EventID = eventID;
		}
	}
	/// <summary>A performer's event: when it fires, the host's listeners hear it and its action list runs.</summary>
	public class clsEPEvent : IEvent
	{
		public readonly int EventID;
		private clsTask objTask;
		public event EventHandler<EPSTDEventArgs> Fired;
		public clsEPEvent(int eventID)
		{
			EventID = eventID;
		}
		public clsEPEvent getBaseEvent()
		{
			return this;
		}
		public void setTask(clsTask task)
		{
			objTask = task;
		}
		public void epHandler(object sender, EventArgs e)
		{
			EPSTDEventArgs args = new EPSTDEventArgs(EventID);
			if(Fired != null)
				Fired(sender, args);
			if(objTask != null)
				clsTask.OnExecuteTask(objTask, sender, args, EventID, null);
		}
	}
	public class clsEPMouseEvent : clsEPEvent
	{
		public clsEPMouseEvent(int eventID) : base(eventID) { }
		public void epMouseHandler(object sender, MouseEventArgs e)
		{
			epHandler(sender, e);
		}
	}
	public class clsEPKeyEvent : clsEPEvent
	{
		public clsEPKeyEvent(int eventID) : base(eventID) { }
		public void epKeyHandler(object sender, KeyEventArgs e)
		{
			epHandler(sender, e);
		}
	}

	/// <summary>Saves and loads a performer's property values; the host calls OnDeserialize after loading.</summary>
	public class clsPerformerSerializer
	{
		private IProperties performer;
		public clsPerformerSerializer(IProperties performer)
		{
			this.performer = performer;
		}
		public void Save(SerializationInfo info, StreamingContext context)
		{
			for(int i = 0; i < performer.Count; i++)
				info.AddValue("Prop" + i, performer.GetDescObject(i).objProperty.getCoreValue());
		}
		public void Load(SerializationInfo info, StreamingContext context)
		{
			for(int i = 0; i < performer.Count; i++)
				performer.GetDescObject(i).objProperty.setProperty(info.GetValue("Prop" + i, typeof(object)));
		}
	}
}
