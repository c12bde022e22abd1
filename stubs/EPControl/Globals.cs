// Stand-in for the host's runtime library (EPControl.dll): the application globals, the UI text
// groups and the interfaces a performer implements. The host is not rebuilt; only what the control,
// this stand-in and the example call is here.
using System;
using System.Collections.Generic;

namespace EPControl
{
	public class clsAppGlobals
	{
		/// <summary>True in a running application, false in the designer.</summary>
		public static bool RunMode = false;
		public static clsUIText objUIText = new clsUIText();
		/// <summary>Set by the host: loads an action list by its ID.</summary>
		public static Func<bool, int, clsTask> OnLoadEventHandler = null;
		public static void NotifyException(object sender, Exception ex)
		{
			Console.Error.WriteLine("{0}: {1}", sender, ex);
		}
	}

	/// <summary>Gives the text of a UI text group; this stand-in has one language, the defaults.</summary>
	public class clsUIText
	{
		public string GetText(clsUIMessages msgs, ushort index)
		{
			return msgs.GetDefault(index);
		}
	}

	public class clsUIMessages : IUIText
	{
		private string[] texts;
		public clsUIMessages(ushort count, ushort catID, string typeName, ushort baseID, string groupName)
		{
			texts = new string[count];
		}
		public void SetDefault(ushort index, string text)
		{
			texts[index] = text;
		}
		public string GetDefault(ushort index)
		{
			return index < texts.Length ? texts[index] : "";
		}
	}

	public class ep
	{
		/// <summary>The performer categories the designer's toolbox shows.</summary>
		public static clsUIMessages objCtrlTypes = MakeCtrlTypes();
		private static clsUIMessages MakeCtrlTypes()
		{
			clsUIMessages msgs = new clsUIMessages(2, 0, "", 0, "Performer categories");
			msgs.SetDefault(0, "Basic");
			msgs.SetDefault(1, "Internet");
			return msgs;
		}
	}

	public interface IPerformer
	{
		void DO(clsAction objAction, object sender, EPSTDEventArgs e);
		void OnClosing();
	}
	public interface IProperties
	{
		int Count { get; }
		clsPropertyDesc GetDescObject(int index);
		bool Changed { get; set; }
	}
	public interface IControlAttributes
	{
		int ZOrder { get; set; }
	}
	public interface IEvent
	{
		clsEPEvent getBaseEvent();
	}
	public interface Iepid { }
	public interface IUIResource { }
	public interface IEPUIDesigner { }
	public interface IUIText { }
	public interface IEPArray
	{
		void MakeStringArray(string[] items);
		void AppendItem(object item);
	}

	/// <summary>The host's Array performer, reduced to the list it holds.</summary>
	public class EPArray : IEPArray
	{
		public List<object> Items = new List<object>();
		public void MakeStringArray(string[] items)
		{
			Items.Clear();
			if(items != null)
				Items.AddRange(items);
		}
		public void AppendItem(object item)
		{
			Items.Add(item);
		}
	}
}
