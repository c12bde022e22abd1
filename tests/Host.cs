/*
 * Supports the tests. Host gives the control the setting a running application would give it, then
 * looks up methods and properties by name and runs them as actions through DO. TestMail calls the
 * control's protected handlers directly. MailServer runs pop3-server.sh to start a dovecot on a
 * free loopback port and writes test mails into its maildir. Tests do not run in parallel, because
 * every Host overwrites the static RunMode and OnLoadEventHandler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using EPControl;
using EPPop;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EPPop.Tests
{
	/// <summary>Does the host's part: an EPForm in a running application holding the control.</summary>
	public class Host : IDisposable
	{
		public EPForm Form = new EPForm();
		public EPReceiveMail Ctl;
		/// <summary>
		/// The name of every event the control fires, in firing order; unlike the example,
		/// MouseMove is included.
		/// </summary>
		public List<string> Fired = new List<string>();
		private List<clsTask> tasks = new List<clsTask>();

		public Host(EPReceiveMail ctl = null)
		{
			clsAppGlobals.RunMode = true;
			// Resolves a task reference's ActionID as an index into this host's tasks and ignores
			// bIsAction.
			clsAppGlobals.OnLoadEventHandler = (bIsAction, id) => tasks[id];
			Ctl = ctl ?? new EPReceiveMail();
			Ctl.setDefault();
			Form.Controls.Add(Ctl);
			for(int i = 0; i < Ctl.getEventCount(); i++)
				Ctl.getEventByIndex(i).getBaseEvent().Fired += (s, e) => Fired.Add(Ctl.getEventNameByID(e.EventID));
			// The constructor uses Show, not Application.Run, so it returns and the test can drive
			// the control directly.
			Form.Show();
		}
		/// <summary>
		/// The returned index is what getMethod takes; an unknown name throws with that name as the
		/// message.
		/// </summary>
		public int MethodID(string name)
		{
			for(int i = 0; i < Ctl.getMethodCount(); i++)
				if(Ctl.getMethod(i).MethodName == name)
					return i;
			throw new ArgumentException(name);
		}
		public int PropertyID(string name)
		{
			for(int i = 0; i < Ctl.Count; i++)
				if(Ctl.GetPropertyName(i) == name)
					return i;
			throw new ArgumentException(name);
		}
		public clsAction Action(string method, params object[] values)
		{
			clsAction act = new clsAction(Ctl, Ctl.getMethod(MethodID(method)));
			for(int i = 0; i < values.Length; i++)
				act.methodParams[i].setProperty(values[i]);
			return act;
		}
		public void Do(string method, params object[] values)
		{
			Ctl.DO(Action(method, values), Ctl, new EPSTDEventArgs(0));
		}
		public void Set(string name, object value)
		{
			// Values go through the same "Set property" action that an action list would run, not
			// through setProperty.
			Do("Set property", new clsPerformerProp(PropertyID(name), null), value);
		}
		public object Get(string name)
		{
			return Ctl.getProperty(PropertyID(name), null);
		}
		/// <summary>Adds an action list for OnLoadEventHandler and returns its reference.</summary>
		public clsPerformerActions Task(params clsAction[] acts)
		{
			clsTask task = new clsTask();
			task.Actions.AddRange(acts);
			tasks.Add(task);
			// The list's position in tasks becomes its ActionID, which is the index
			// OnLoadEventHandler reads.
			return new clsPerformerActions { bIsTask = true, ActionID = tasks.Count - 1 };
		}
		/// <summary>The events fired so far whose names hold the given part.</summary>
		public string[] Events(string part)
		{
			// Matches on part of a name, so "Drag" selects DragEnter, DragLeave and DragDrop.
			return Fired.FindAll(n => n.Contains(part)).ToArray();
		}
		public void Dispose()
		{
			if(!Form.IsDisposed)
				Form.Close();
		}
	}

	/// <summary>Raises the control's protected handlers as Windows Forms would.</summary>
	public class TestMail : EPReceiveMail
	{
		/// <summary>
		/// These call the protected handlers directly, with no window message and no real drag
		/// involved.
		/// </summary>
		public void RaiseDragEnter(DragEventArgs e) { OnDragEnter(e); }
		public void RaiseDragDrop(DragEventArgs e) { OnDragDrop(e); }
		public void RaiseDragLeave() { OnDragLeave(EventArgs.Empty); }
		public void RaiseMouseDown(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
		public void RaiseDoubleClick() { OnDoubleClick(EventArgs.Empty); }
		public void RaiseKeyDown(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
	}

	/// <summary>A local dovecot serving a maildir that the tests write.</summary>
	public class MailServer : IDisposable
	{
		public int Port;
		public string Dir = Path.Combine(Path.GetTempPath(), "epmail-" + Guid.NewGuid().ToString("N"));
		private string config;
		private int resets;

		public MailServer()
		{
			// Binding port 0 has the system pick a free loopback port; the listener is stopped so
			// the server can bind that port.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			Port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			// The script's trimmed output is kept and passed back when the server is stopped.
			config = Script("start " + Port + " " + Dir + "/mail").Trim();
			Directory.CreateDirectory(Dir + "/att");
		}
		private static string Script(string args)
		{
			ProcessStartInfo psi = new ProcessStartInfo("bash", "pop3-server.sh " + args) { RedirectStandardOutput = true, UseShellExecute = false };
			using(Process p = Process.Start(psi))
			{
				// Standard output is read to the end before WaitForExit, so a full pipe cannot
				// block the script while this waits for it.
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				Assert.Equal(0, p.ExitCode);
				return output;
			}
		}
		/// <summary>Puts the given number of the two test mails (0 to 2) in the mailbox.</summary>
		public void Reset(int count = 2)
		{
			foreach(string sub in new[] { "new", "cur" })
				foreach(string f in Directory.GetFiles(Dir + "/mail/" + sub))
					File.Delete(f);
			// New names each time, so the server's cache of the old mails is not taken for them.
			string name = Dir + "/mail/new/" + (++resets).ToString("D4") + ".";
			// count 0 leaves the mailbox empty, 1 writes only the first mail, and 2 or more writes
			// both.
			if(count > 0)
				File.WriteAllText(name + "1", "From: Ann <ann@example.org>\r\nTo: tester@example.org\r\nSubject: First\r\nDate: Mon, 07 Dec 2026 10:00:00 +0000\r\n\r\nFirst body\r\n");
			// The second mail holds a text body and three attachments: note.txt as text, old.eml
			// as an attached message, and an octet-stream part with no file name.
			if(count > 1)
				File.WriteAllText(name + "2", "From: Bob <bob@example.org>\r\nTo: tester@example.org\r\nCc: cc@example.org\r\nSubject: Second\r\nDate: Tue, 08 Dec 2026 11:30:00 +0000\r\n"
					+ "MIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"b1\"\r\n\r\n"
					+ "--b1\r\nContent-Type: text/plain\r\n\r\nSecond body\r\n"
					+ "--b1\r\nContent-Type: text/plain\r\nContent-Disposition: attachment; filename=\"note.txt\"\r\n\r\nattached text\r\n"
					+ "--b1\r\nContent-Type: message/rfc822\r\nContent-Disposition: attachment; filename=\"old.eml\"\r\n\r\nSubject: Old\r\n\r\nOld body\r\n"
					+ "--b1\r\nContent-Type: application/octet-stream\r\nContent-Disposition: attachment\r\n\r\nraw bytes\r\n--b1--\r\n");
		}
		public void Dispose()
		{
			Script("stop " + config);
			// This recursive delete removes the maildir and the att folder along with it.
			Directory.Delete(Dir, true);
		}
	}
}
