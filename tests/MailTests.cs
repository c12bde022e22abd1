/*
 * These tests drive the mail-receiving control end to end against the shared MailServer fixture.
 * Each test wraps the control in a Host and points it at the fixture's port and directory. Actions
 * run through Host.Do and properties are read through Host.Get. Results are checked on the list
 * view rows, mainly their sub-item text and ImageIndex, and on the event names Host.Events records
 * for each event group. The default mailbox the assertions expect holds two mails, and Reset(0)
 * empties it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using EPControl;
using Xunit;

namespace EPPop.Tests
{
	/// <summary>The mail jobs, through the control's own DO, on a real POP3 session.</summary>
	public class MailTests : IClassFixture<MailServer>
	{
		/// <summary>
		/// Shared by every test in the class, so its mailbox state carries over unless reset.
		/// </summary>
		private MailServer server;
		public MailTests(MailServer server)
		{
			this.server = server;
			// xUnit builds a new instance per test while keeping the fixture, so resetting here
			// undoes deletes made by an earlier test.
			server.Reset();
		}
		/// <summary>
		/// Sets every POP3 property and connects, leaving disposal to the caller. The password
		/// parameter lets the failure test reuse this path. Attachments go under the fixture
		/// directory's att folder, which the download tests read back.
		/// </summary>
		private Host Connected(EPReceiveMail ctl = null, string password = "secret")
		{
			Host h = new Host(ctl);
			h.Set("POP3 Server", "127.0.0.1");
			h.Set("Port", server.Port.ToString());
			h.Set("UserName", "tester");
			h.Set("Password", password);
			h.Set("AttachPath", server.Dir + "/att");
			h.Do("Connect");
			return h;
		}

		[Fact]
		public void ConnectListsAHeaderRowPerMailAndReconnects()
		{
			using(Host h = Connected())
			{
				Assert.Equal(2, h.Get("ItemCount"));
				Assert.Equal(true, h.Get("Connected"));
				// Row 1 is the second mail. Columns 1, 2, 4 and 5 hold subject, sender, Cc and
				// time.
				ListViewItem row = h.Ctl.Items[1];
				Assert.Equal("Second", row.SubItems[1].Text);
				Assert.Contains("bob@example.org", row.SubItems[2].Text);
				Assert.Equal("cc@example.org", row.SubItems[4].Text);
				Assert.Equal("2026-12-08 11:30:00Z", row.SubItems[5].Text);
				// A second Connect without Disconnect still leaves two rows, not four, and raises
				// a second Connected.
				h.Do("Connect");
				Assert.Equal(2, h.Ctl.Items.Count);
				Assert.Equal(new[] { "Connected", "Connected" }, h.Events("Connect"));
			}
		}

		[Fact]
		public void AWrongPasswordRaisesConnectFailedAndLastErrorSaysWhy()
		{
			using(Host h = Connected(null, "wrong"))
			{
				Assert.Equal(new[] { "ConnectFailed" }, h.Events("Connect"));
				Assert.Equal(false, h.Get("Connected"));
				// Only checks that some message is set, not its wording.
				Assert.NotEqual("", h.Get("LastError"));
				Assert.Equal(0, h.Get("ItemCount"));
			}
		}

		[Fact]
		public void SelectMakesAMailCurrentAndAnIndexOutsideIsIgnored()
		{
			using(Host h = Connected())
			{
				// Indexes are zero-based, so 1 is the second of two mails.
				h.Do("Select", 1);
				Assert.Equal(1, h.Get("CurrentIndex"));
				Assert.Equal(1, h.Get("SelectCount"));
				Assert.Equal("Second", h.Get("Subject"));
				Assert.Contains("bob@example.org", (string)h.Get("From"));
				Assert.Equal("tester@example.org", h.Get("To"));
				Assert.Equal("cc@example.org", h.Get("Cc"));
				Assert.Equal(new DateTime(2026, 12, 8, 11, 30, 0), h.Get("Time"));
				Assert.Equal(true, h.Get("HeaderOK"));
				Assert.Equal(false, h.Get("MessageOK"));
				Assert.Equal(false, h.Get("Deleted"));
				Assert.Equal(0, h.Get("FileCount"));
				// With two mails, index 2 is out of range, so CurrentIndex stays 1.
				h.Do("Select", 2);
				Assert.Equal(1, h.Get("CurrentIndex"));
				Assert.Equal(2, h.Ctl.MailCount);
				// FileCount returns 0 for the out-of-range index rather than failing.
				Assert.Equal(0, h.Ctl.FileCount(2));
				h.Do("ClearSelect");
				Assert.Equal(0, h.Get("SelectCount"));
			}
		}

		[Fact]
		public void DownloadFetchesTheSelectedMailAndSavesItsAttachments()
		{
			using(Host h = Connected())
			{
				h.Do("Select", 1);
				h.Do("Download");
				Assert.Equal(new[] { "Downloaded", "AllDownloaded" }, h.Events("Download"));
				// ImageIndex 1 marks a downloaded row, and column 6 shows its attachment count.
				Assert.Equal(1, h.Ctl.Items[1].ImageIndex);
				Assert.Equal("3", h.Ctl.Items[1].SubItems[6].Text);
				Assert.Equal(true, h.Get("MessageOK"));
				Assert.Equal("Second body", ((string)h.Get("Body")).Trim());
				Assert.Equal(3, h.Get("FileCount"));
				Assert.Equal("attached text", File.ReadAllText(server.Dir + "/att/note.txt").Trim());
				// A message attachment is saved whole, headers included, as its .eml file.
				Assert.Matches("^Subject: Old\r?\n\r?\nOld body", File.ReadAllText(server.Dir + "/att/old.eml"));
				// The third attachment is expected under the name attachment3.
				Assert.Equal("raw bytes", File.ReadAllText(server.Dir + "/att/attachment3"));
			}
		}

		[Fact]
		public void AFailedDownloadRaisesDownloadFailAndMarksTheRow()
		{
			using(Host h = Connected())
			{
				// Points attachment saving at a directory that does not exist, then reconnects
				// before downloading.
				h.Set("AttachPath", server.Dir + "/missing");
				h.Do("Connect");
				h.Do("Select", 1);
				h.Do("Download");
				Assert.Equal(new[] { "DownloadFail", "AllDownloaded" }, h.Events("Download"));
				// ImageIndex 4 marks the failed row, and AllDownloaded still follows.
				Assert.Equal(4, h.Ctl.Items[1].ImageIndex);
				Assert.NotEqual("", h.Get("LastError"));
			}
		}

		[Fact]
		public void DownloadAllFetchesEveryMailAndAnEmptyListCompletesAtOnce()
		{
			using(Host h = Connected())
			{
				h.Do("DownloadAll");
				Assert.Equal(new[] { "Downloaded", "Downloaded", "AllDownloaded" }, h.Events("Download"));
				Assert.All(h.Ctl.Items.Cast<ListViewItem>(), row => Assert.Equal(1, row.ImageIndex));
			}
			// Empties the mailbox, so DownloadAll has nothing to fetch and raises only
			// AllDownloaded.
			server.Reset(0);
			using(Host h = Connected())
			{
				h.Do("DownloadAll");
				Assert.Equal(new[] { "AllDownloaded" }, h.Events("Download"));
			}
		}

		[Fact]
		public void DoubleClickOnARowDownloadsThatMailWhenDoubleClickActIsTrue()
		{
			TestMail c = new TestMail();
			using(Host h = Connected(c))
			{
				// Presses inside row 1, 5 pixels in and halfway down, so the click lands on that
				// row and selects it.
				Rectangle r = c.GetItemRect(1);
				c.RaiseMouseDown(r.X + 5, r.Y + r.Height / 2);
				Assert.Equal(1, h.Get("CurrentIndex"));
				c.RaiseDoubleClick();
				Assert.Equal(new[] { "Downloaded" }, h.Events("Download"));
				Assert.Equal(true, h.Get("MessageOK"));
				h.Set("DoubleClickAct", false);
				c.RaiseDoubleClick();
				// Still one Download event, so with DoubleClickAct off the second double-click
				// downloads nothing.
				Assert.Single(h.Events("Download"));
			}
		}

		[Fact]
		public void AttachedFileNamesFillsTheArrayPerformer()
		{
			using(Host h = Connected())
			{
				EPArray array = new EPArray();
				// AttachedFileNames writes full attachment paths into the array that owns this
				// performer.
				clsPerformer performer = new clsPerformer { Owner = array };
				h.Do("Select", 1);
				h.Do("Download");
				h.Do("AttachedFileNames", performer);
				Assert.Equal(new[] { "note.txt", "old.eml", "attachment3" }.Select(f => Path.Combine(server.Dir + "/att", f)), array.Items);
				h.Do("ClearSelect");
				// Mail 0 was never downloaded, so the array is emptied.
				h.Do("Select", 0);
				h.Do("AttachedFileNames", performer);
				Assert.Empty(array.Items);
			}
		}

		[Fact]
		public void DeletedMailsAreGoneOnceDisconnected()
		{
			using(Host h = Connected())
			{
				h.Do("Select", 0);
				h.Do("Delete");
				Assert.Equal(new[] { "Deleted", "AllDeleted" }, h.Events("Delete"));
				Assert.Equal(2, h.Ctl.Items[0].ImageIndex);
				Assert.Equal(true, h.Get("Deleted"));
				// Deleting an already deleted mail adds DeleteFail as the third Delete event.
				h.Do("Delete");
				Assert.Equal("DeleteFail", h.Events("Delete")[2]);
				// The deleted mail is still on the server until Disconnect. After reconnecting
				// only the second mail remains.
				h.Do("Disconnect");
				h.Do("Connect");
				Assert.Equal("Second", h.Ctl.Items.Cast<ListViewItem>().Single().SubItems[1].Text);
				h.Do("DeleteAll");
				h.Do("Connect");
				Assert.Empty(h.Ctl.Items);
				// The first four events come from the two single deletes. DeleteAll on the one
				// remaining mail adds a Deleted and an AllDeleted.
				Assert.Equal(new[] { "Deleted", "AllDeleted" }, h.Events("Delete").Skip(4));
			}
		}

		[Fact]
		public void CancelStopsDownloadAllAfterTheCurrentMail()
		{
			using(Host h = Connected())
			{
				clsTask cancel = new clsTask();
				cancel.Actions.Add(h.Action("Cancel"));
				// Runs Cancel whenever the control's event 104 fires. Here that leaves the first
				// mail downloaded and the second failed, with its row unmarked at ImageIndex 0.
				h.Ctl.getEventByID(104).getBaseEvent().setTask(cancel);
				h.Do("DownloadAll");
				Assert.Equal(new[] { "Downloaded", "DownloadFail" }, h.Events("Download"));
				Assert.Equal(0, h.Ctl.Items[1].ImageIndex);
			}
		}

		[Fact]
		public void DisconnectKeepsOrClearsTheRowsAndClosingTheFormDisconnects()
		{
			using(Host h = Connected())
			{
				// With ClearItems false, Disconnect keeps the rows.
				h.Set("ClearItems", false);
				h.Do("Disconnect");
				Assert.Equal(2, h.Ctl.Items.Count);
				Assert.Equal(false, h.Get("Connected"));
				h.Set("ClearItems", true);
				h.Do("Connect");
				h.Do("Disconnect");
				Assert.Empty(h.Ctl.Items);
				Assert.Equal(new[] { "Disconnected", "Disconnected" }, h.Events("Disconnected"));
				h.Do("Connect");
				// Closing the host form disconnects the control as well.
				h.Form.Close();
				Assert.Equal(false, h.Get("Connected"));
			}
		}

		[Fact]
		public void BatchExecuteRunsTheActionsForEachRowAlone()
		{
			using(Host h = Connected())
			{
				// The Download task runs once per row with that row alone selected, so each run
				// raises its own Downloaded and AllDownloaded pair.
				h.Do("BatchExecute", h.Task(h.Action("Download")));
				Assert.Equal(new[] { "Downloaded", "AllDownloaded", "Downloaded", "AllDownloaded" }, h.Events("Download"));
				Assert.All(h.Ctl.Items.Cast<ListViewItem>(), row => Assert.Equal(1, row.ImageIndex));
			}
		}

		[Fact]
		public void AssignActionsRunsTheActionsWhenTheEventFires()
		{
			using(Host h = Connected())
			{
				// Reconnecting fires event 111, whose task selects index 1. The row's Selected
				// flag shows the list view follows CurrentIndex.
				h.Do("AssignActions", new clsEventID { EventID = 111 }, h.Task(h.Action("Select", 1)));
				h.Do("Connect");
				Assert.Equal(1, h.Get("CurrentIndex"));
				Assert.True(h.Ctl.Items[1].Selected);
			}
		}

		[Fact]
		public void ALoadedControlConnectsWithItsSavedPopSettings()
		{
			// The serialized copy is hosted without any Set calls, so its Connect can only use the
			// POP3 settings stored with it. OnDeserialize runs before the copy is used.
			MemoryStream ms = new MemoryStream();
			using(Host h = Connected())
				new BinaryFormatter().Serialize(ms, h.Ctl);
			ms.Position = 0;
			EPReceiveMail loaded = (EPReceiveMail)new BinaryFormatter().Deserialize(ms);
			loaded.OnDeserialize();
			using(Host h = new Host(loaded))
			{
				h.Do("Connect");
				Assert.Equal(2, h.Ctl.Items.Count);
			}
		}
	}
}
