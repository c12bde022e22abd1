/*
 * xUnit tests that run EPReceiveMail inside a Host, which places it on a shown EPForm in run mode
 * and records the name of each event the control fires. They check the texts the designer shows,
 * property changes made through "Set property" actions, the stacking order, drag and drop filtered
 * by DropTypes, a BinaryFormatter round trip, and action lists attached to key and mouse events.
 * TestMail is used where a test has to call the control's protected handlers.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using EPControl;
using Xunit;

namespace EPPop.Tests
{
	public class ControlTests
	{
		[Fact]
		public void BuildsItsColumnsAndGivesTheDesignerItsTexts()
		{
			using(Host h = new Host())
			{
				EPReceiveMail c = h.Ctl;
				Assert.Equal(View.Details, c.View);
				Assert.Equal(new[] { "", "Subject", "From", "To", "CC", "Time", "Attaches", "Error" }, c.Columns.Cast<ColumnHeader>().Select(col => col.Text));
				Assert.Equal(5, c.SmallImageList.Images.Count);
				Assert.Equal("ReceiveMail", c.StaticTypeName);
				Assert.Equal("Internet", c.StaticCategory);
				Assert.NotEmpty(c.StaticDescription);
				Assert.Equal(41, c.Count);
				Assert.Equal("POP3 Server", c.GetPropertyName(10));
				Assert.Equal("Specifies the position and manner in which a control is docked.", c.GetPropertyDesc(40));
				Assert.Equal(14, c.getMethodCount());
				Assert.Equal("BringToFront", c.getMethod(13).MethodName);
				Assert.Equal(24, c.getEventCount());
				Assert.Equal("MouseDown", c.getEventNameByID(0));
				Assert.Equal("DropMe", c.getEventNameByID(118));
				// An ID with no event gives an empty name, not an exception.
				Assert.Equal("", c.getEventNameByID(119));
				Assert.Equal(8, c.GetUITexts().Length);
				Assert.Contains("UtilPOP.dll", c.DistributionFiles());
			}
		}

		[Fact]
		public void SetPropertyChangesTheControlAndLivePropertiesAreReadFromIt()
		{
			using(Host h = new Host())
			{
				h.Set("Width", "250");
				h.Set("Left", 7);
				Assert.Equal(250, h.Ctl.Width);
				Assert.Equal(7, h.Ctl.Left);
				// A width of 0 is expected to leave the control at its previous width of 250.
				h.Set("Width", 0);
				Assert.Equal(250, h.Ctl.Width);
				h.Set("MultiSelect", "False");
				Assert.False(h.Ctl.MultiSelect);
				h.Set("Cursor", "Hand");
				Assert.Equal(Cursors.Hand, h.Ctl.Cursor);
				h.Set("POP3 Server", "localhost");
				Assert.Equal("localhost", h.Get("POP3 Server"));
				h.Set("Dock", "Fill");
				Assert.Equal(DockStyle.Fill, h.Ctl.Dock);
				// Once the control is docked to fill the form, reading Width gives the form's
				// client width, so the value is read from the control, not from what was last set.
				Assert.Equal(h.Form.ClientSize.Width, h.Get("Width"));
				h.Set("Visible", false);
				Assert.Equal(false, h.Get("Visible"));
				Assert.Equal(0, h.Get("ItemCount"));
				Assert.Equal(0, h.Get("SelectCount"));
				Assert.Equal(false, h.Get("Connected"));
				Assert.Equal(-1, h.Get("CurrentIndex"));
			}
		}

		[Fact]
		public void BringToFrontAndZOrderOrderTheControls()
		{
			using(Host h = new Host())
			{
				EPReceiveMail other = new EPReceiveMail();
				other.setDefault();
				h.Form.Controls.Add(other);
				// BringToFront, run as an action on the second control, moves it to index 0 of the
				// form's Controls, the front; setting Z-Order 5 on the first control is then
				// expected to bring that one back to index 0.
				other.DO(new clsAction(other, other.getMethod(h.MethodID("BringToFront"))), other, new EPSTDEventArgs(0));
				Assert.Same(other, h.Form.Controls[0]);
				h.Set("Z-Order", 5);
				Assert.Same(h.Ctl, h.Form.Controls[0]);
			}
		}

		private static DragEventArgs Drag(string format, object data)
		{
			// The data object carries the given format, the key state and position are 0, every
			// effect is allowed, and the effect starts as None.
			return new DragEventArgs(new DataObject(format, data), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
		}

		[Fact]
		public void DropsAreAcceptedOnlyForTheirDropTypes()
		{
			TestMail c = new TestMail();
			using(Host h = new Host(c))
			{
				string[] files = { Path.GetTempFileName() };
				EPReceiveMail performer = new EPReceiveMail();
				h.Set("AllowDrop", true);
				// Only performers are accepted here, so dragging a file leaves the effect at None,
				// and neither DragEnter nor DragLeave fires an event for it.
				h.Set("DropTypes", "Performer");
				DragEventArgs e = Drag(DataFormats.FileDrop, files);
				c.RaiseDragEnter(e);
				Assert.Equal(DragDropEffects.None, e.Effect);
				c.RaiseDragLeave();
				Assert.Empty(h.Events("Drag"));

				e = Drag("performer", performer);
				c.RaiseDragEnter(e);
				Assert.Equal(DragDropEffects.All, e.Effect);
				c.RaiseDragLeave();
				c.RaiseDragDrop(Drag("performer", performer));
				DropData drop = (DropData)h.Get("DropData");
				Assert.Equal(enumDroptype.Performer, drop.dropType.droptype);
				Assert.Same(performer, drop.data);

				// The text is parsed into a list of drop types; the temp file matches SingleFile,
				// and the dropped data is the file-name array itself.
				h.Set("DropTypes", "SingleFolder,SingleFile");
				c.RaiseDragDrop(Drag(DataFormats.FileDrop, files));
				drop = (DropData)h.Get("DropData");
				Assert.Equal(enumDroptype.SingleFile, drop.dropType.droptype);
				Assert.Equal(files, drop.data);
				Assert.Equal(new[] { "DragEnter", "DragLeave", "DragDrop", "DragDrop" }, h.Events("Drag"));
			}
		}

		[Fact]
		public void SavesAndLoadsItsPropertiesAndColumnWidths()
		{
			// The stream outlives the host: the control is saved while it sits on the form and is
			// loaded after the form has closed.
			MemoryStream ms = new MemoryStream();
			using(Host h = new Host())
			{
				h.Set("Width", 222);
				h.Set("MultiSelect", false);
				h.Set("UserName", "tester");
				h.Ctl.Columns[1].Width = 99;
				new BinaryFormatter().Serialize(ms, h.Ctl);
			}
			ms.Position = 0;
			EPReceiveMail loaded = (EPReceiveMail)new BinaryFormatter().Deserialize(ms);
			// As in the example, OnDeserialize is called after Deserialize and before any values
			// are read.
			loaded.OnDeserialize();
			Assert.Equal(222, loaded.Width);
			Assert.False(loaded.MultiSelect);
			// Property 12 is expected to hold the value set through the "UserName" name.
			Assert.Equal("tester", loaded.getProperty(12, null));
			Assert.Equal(99, loaded.Columns[1].Width);
		}

		[Fact]
		public void ActionsAssignedToMouseAndKeyEventsRun()
		{
			TestMail c = new TestMail();
			using(Host h = new Host(c))
			{
				clsTask widen = new clsTask();
				widen.Actions.Add(h.Action("Set property", new clsPerformerProp(h.PropertyID("Width"), null), 321));
				// Event ID 3 is expected to be the one KeyDown fires, and ID 0 is MouseDown; each
				// gets an action list that sets a size.
				c.getEventByID(3).getBaseEvent().setTask(widen);
				clsTask heighten = new clsTask();
				heighten.Actions.Add(h.Action("Set property", new clsPerformerProp(h.PropertyID("Height"), null), 123));
				c.getEventByID(0).getBaseEvent().setTask(heighten);
				c.RaiseKeyDown(Keys.A);
				Assert.Equal(321, c.Width);
				c.RaiseMouseDown(1, 1);
				Assert.Equal(123, c.Height);
			}
		}
	}
}
