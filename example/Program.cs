// The example does the host's part: it shows an EPForm holding one docked ReceiveMail and, once
// the form is shown, runs the words of its command line through the control's own calls. With no
// words it prints what the host's designer shows of the control.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using EPControl;

namespace EPPop.Example
{
	/// <summary>
	/// Runs the control as a host would, taking one command word at a time from the command line;
	/// with no words it only prints what the control describes of itself and exits.
	/// </summary>
	static class Program
	{
		private static EPForm form = new EPForm();
		private static EPReceiveMail ctl;
		/// <summary>
		/// Action lists referenced from actions; a reference's ActionID is a position in this list,
		/// which Task appends to and OnLoadEventHandler reads back.
		/// </summary>
		private static List<clsTask> tasks = new List<clsTask>();

		[STAThread]
		static void Main(string[] args)
		{
			clsAppGlobals.RunMode = true;
			// The handler ignores bIsAction and returns tasks[id]; an ID past the end of the list
			// throws ArgumentOutOfRangeException.
			clsAppGlobals.OnLoadEventHandler = (bIsAction, id) => tasks[id];
			EPReceiveMail mail = new EPReceiveMail();
			mail.setDefault();
			if(args.Length == 0)
			{
				Describe(mail);
				return;
			}
			Place(mail);
			// PropertyID searches ctl, so this has to come after Place has set it.
			ctl.setProperty(PropertyID("Dock"), null, DockStyle.Fill);
			form.Text = "ReceiveMail";
			form.Width = 640;
			// The words run only once the form is shown, so every word runs against a live,
			// visible control inside the message loop.
			form.Shown += (s, e) =>
			{
				foreach(string word in args)
					Run(word);
			};
			Application.Run(form);
		}

		private static void Describe(EPReceiveMail mail)
		{
			Console.WriteLine("{0} ({1}): {2}", mail.StaticTypeName, mail.StaticCategory, mail.StaticDescription);
			Console.WriteLine("Properties:");
			for(int i = 0; i < mail.Count; i++)
				Console.WriteLine("  {0}: {1}", mail.GetPropertyName(i), mail.GetPropertyDesc(i));
			Console.WriteLine("Methods:");
			for(int i = 0; i < mail.getMethodCount(); i++)
				Console.WriteLine("  {0}: {1}", mail.getMethod(i).MethodName, mail.getMethod(i).MethodDesc);
			Console.WriteLine("Events:");
			for(int i = 0; i < mail.getEventCount(); i++)
			{
				// Events are walked by index but named by their EventID, and the two differ (an
				// event can have ID 118), so the ID is read first.
				int id = mail.getEventByIndex(i).getBaseEvent().EventID;
				Console.WriteLine("  {0}: {1}", mail.getEventNameByID(id), mail.getEventDescByID(id));
			}
		}

		/// <summary>Puts the control on the form in place of the one there, and prints each event it raises but MouseMove.</summary>
		private static void Place(EPReceiveMail mail)
		{
			// Before it is removed, the replaced control gets OnClosing, just as it would if the
			// form closed.
			if(ctl != null)
			{
				ctl.OnClosing();
				form.Controls.Remove(ctl);
			}
			ctl = mail;
			form.Controls.Add(ctl);
			for(int i = 0; i < ctl.getEventCount(); i++)
			{
				clsEPEvent ev = ctl.getEventByIndex(i).getBaseEvent();
				if(ev.EventID != 1)
					ev.Fired += (s, e) => Console.WriteLine(ctl.getEventNameByID(e.EventID));
			}
		}

		/// <summary>
		/// Word forms: "?Name" prints a property, "Name=value" sets one, and "Method" or
		/// "Method:arg" runs a method; for example, "AssignActions:Click=Refresh" has its ':'
		/// before its '=', so it reaches the switch with name "AssignActions" and arg
		/// "Click=Refresh".
		/// </summary>
		private static void Run(string word)
		{
			try
			{
				int colon = word.IndexOf(':');
				int equals = word.IndexOf('=');
				if(word.StartsWith("?"))
				{
					Console.WriteLine("{0} = {1}", word.Substring(1), ctl.getProperty(PropertyID(word.Substring(1)), null));
					return;
				}
				// Requiring equals > 0 keeps a word that starts with '=' out of this case.
				if(equals > 0 && (colon < 0 || equals < colon))
				{
					Do(Action("Set property", new clsPerformerProp(PropertyID(word.Substring(0, equals)), null), word.Substring(equals + 1)));
					return;
				}
				string name = colon < 0 ? word : word.Substring(0, colon);
				string arg = colon < 0 ? null : word.Substring(colon + 1);
				switch(name)
				{
					case "Exit":
						form.Close();
						break;
					case "Save":
						using(FileStream fs = File.Create(arg))
							new BinaryFormatter().Serialize(fs, ctl);
						break;
					case "Load":
						// Place swaps in the loaded control, and OnDeserialize then runs on it
						// after the file is closed.
						using(FileStream fs = File.OpenRead(arg))
							Place((EPReceiveMail)new BinaryFormatter().Deserialize(fs));
						ctl.OnDeserialize();
						break;
					case "AttachedFileNames":
						EPArray array = new EPArray();
						Do(Action(name, new clsPerformer { Owner = array }));
						foreach(object item in array.Items)
							Console.WriteLine(item);
						break;
					case "BatchExecute":
						// The method named in arg is wrapped in an action list of one, and
						// BatchExecute is given a reference to that list.
						Do(Action(name, Task(Action(arg))));
						break;
					case "AssignActions":
						// arg is "Event=Method"; without an '=' the parts[1] lookup throws, and
						// the catch below prints the error.
						string[] parts = arg.Split('=');
						Do(Action(name, new clsEventID { EventID = EventID(parts[0]) }, Task(Action(parts[1]))));
						break;
					default:
						Do(arg == null ? Action(name) : Action(name, arg));
						break;
				}
			}
			catch(Exception ex)
			{
				// A failing word is reported on standard error and the remaining words still run.
				Console.Error.WriteLine("{0}: {1}", word, ex.Message);
			}
		}

		private static void Do(clsAction act)
		{
			ctl.DO(act, ctl, new EPSTDEventArgs(0));
		}
		/// <summary>An action of the named method; a parameter not given keeps its type's default.</summary>
		private static clsAction Action(string method, params object[] values)
		{
			// The first method with a matching name is used; values fill its parameters in order,
			// and more values than parameters throws IndexOutOfRangeException.
			for(int i = 0; i < ctl.getMethodCount(); i++)
			{
				if(ctl.getMethod(i).MethodName == method)
				{
					clsAction act = new clsAction(ctl, ctl.getMethod(i));
					for(int j = 0; j < values.Length; j++)
						act.methodParams[j].setProperty(values[j]);
					return act;
				}
			}
			throw new ArgumentException("no such method");
		}
		/// <summary>Adds an action list for OnLoadEventHandler and returns its reference.</summary>
		private static clsPerformerActions Task(clsAction act)
		{
			clsTask task = new clsTask();
			task.Actions.Add(act);
			tasks.Add(task);
			return new clsPerformerActions { bIsTask = true, ActionID = tasks.Count - 1 };
		}
		private static int PropertyID(string name)
		{
			// A property's ID is its position in the control's property list.
			for(int i = 0; i < ctl.Count; i++)
				if(ctl.GetPropertyName(i) == name)
					return i;
			throw new ArgumentException("no such property");
		}
		private static int EventID(string name)
		{
			// This returns the event's EventID, not its index, because that ID is what clsEventID
			// and getEventNameByID take.
			for(int i = 0; i < ctl.getEventCount(); i++)
			{
				int id = ctl.getEventByIndex(i).getBaseEvent().EventID;
				if(ctl.getEventNameByID(id) == name)
					return id;
			}
			throw new ArgumentException("no such event");
		}
	}
}
