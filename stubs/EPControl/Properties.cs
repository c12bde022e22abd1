// Stand-in for the host's runtime library (EPControl.dll): property values, their descriptors and
// the conversions of cursors, dock styles and drop types. The host is not rebuilt; only what the
// control, this stand-in and the example call is here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace EPControl
{
	/// <summary>Holds one property's value.</summary>
	public class clsProperty
	{
		private object value;
		public clsProperty(object defaultValue)
		{
			value = defaultValue;
		}
		public object getValue()
		{
			return value;
		}
		public object getCoreValue()
		{
			return value;
		}
		public object getCoreValue(object key)
		{
			return value;
		}
		public bool setProperty(object v)
		{
			value = v;
			return true;
		}
		public bool setProperty(object key, object v)
		{
			return setProperty(v);
		}
		public bool IsMultipleValued()
		{
			return false;
		}
		/// <summary>A copy holding the same value, so an action gets its own parameter values.</summary>
		public clsProperty Clone()
		{
			return (clsProperty)MemberwiseClone();
		}
		public static string ToString(object v)
		{
			return v == null ? "" : Convert.ToString(v, CultureInfo.InvariantCulture);
		}
		public static int ToInt(object v)
		{
			return Convert.ToInt32(v, CultureInfo.InvariantCulture);
		}
		public static bool ToBool(object v)
		{
			return Convert.ToBoolean(v, CultureInfo.InvariantCulture);
		}
		public static void AssignOwner(IProperties owner)
		{
			for(int i = 0; i < owner.Count; i++)
				owner.GetDescObject(i).SetOwner(owner);
		}
	}

	/// <summary>A property whose value names a property of a performer (a clsPerformerProp).</summary>
	public class clsPropPerformerProp : clsProperty
	{
		public clsPropPerformerProp() : base(null) { }
	}
	public class clsPerformerProp
	{
		public int PropertyID;
		public object AdditionalID;
		public clsPerformerProp(int propertyID, object additionalID)
		{
			PropertyID = propertyID;
			AdditionalID = additionalID;
		}
	}

	public class clsPropertyDesc
	{
		public clsProperty objProperty;
		public bool bReadOnly;
		public bool bRuntimeReadOnly;
		public int nAttributes;
		public object Owner;
		public clsPropertyDesc() : this(0, false, null) { }
		public clsPropertyDesc(int id, bool bCommon, object defaultValue)
		{
			objProperty = new clsProperty(defaultValue);
		}
		public void SetOwner(object owner)
		{
			Owner = owner;
		}
	}
	public class clsPropBoolDesc : clsPropertyDesc
	{
		public clsPropBoolDesc(int id, bool bCommon, object defaultValue) : base(id, bCommon, defaultValue) { }
	}
	public class clsPropCursorDesc : clsPropertyDesc
	{
		public clsPropCursorDesc(int id, bool bCommon, object defaultValue) : base(id, bCommon, defaultValue) { }
	}
	public class clsPropRunData1Desc : clsPropertyDesc
	{
		public clsPropRunData1Desc(int id, bool bCommon, object defaultValue) : base(id, bCommon, defaultValue) { }
	}
	public class clsPropFileDesc : clsPropertyDesc
	{
		public string sTitle;
		public string sFilter;
		public clsPropFileDesc(int id, bool bCommon, object defaultValue) : base(id, bCommon, defaultValue) { }
	}
	public class PropDockStyleDesc : clsPropertyDesc
	{
		public PropDockStyleDesc(int id, bool bCommon, object defaultValue) : base(id, bCommon, defaultValue) { }
	}
	public class PropDropTypesDesc : clsPropertyDesc
	{
		public PropDropTypesDesc(int id, bool bCommon, object defaultValue) : base(id, bCommon, defaultValue) { }
	}
	public class PropDropDataDesc : clsPropertyDesc
	{
		public DropTypes dataTypes;
		public PropDropDataDesc(int id, bool bCommon, object defaultValue) : base(id, bCommon, defaultValue) { }
	}
	public class clsPropEventDesc : clsPropertyDesc
	{
		public bool bWritableEvent = true;
		public clsPropEventDesc(int id, bool bCommon, object defaultValue) : base(id, bCommon, defaultValue) { }
	}
	public class clsPropActionsDesc : clsPropertyDesc
	{
		public clsPropActionsDesc() { }
		public clsPropActionsDesc(int id, bool bCommon, object defaultValue) : base(id, bCommon, defaultValue) { }
	}
	public class clsPropPerformerDesc : clsPropertyDesc
	{
		public Type tpPerformer;
		public clsPropPerformerDesc(int id, bool bCommon, object defaultValue) : base(id, bCommon, defaultValue) { }
	}
	public class clsPropPerformerPropDesc : clsPropertyDesc
	{
		public bool bRestrictToOwner;
		public bool bAllowInPlaceEdit = true;
		public clsPropPerformerPropDesc()
		{
			objProperty = new clsPropPerformerProp();
		}
	}

	/// <summary>A cursor kept by the name of a standard cursor, so that it can be saved.</summary>
	[Serializable]
	public class EPCursor
	{
		private string sName;
		public EPCursor() : this("Default") { }
		public EPCursor(string name)
		{
			sName = name;
		}
		public Cursor cur
		{
			get
			{
				PropertyInfo p = typeof(Cursors).GetProperty(sName, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
				return p == null ? Cursors.Default : (Cursor)p.GetValue(null, null);
			}
		}
		public override string ToString()
		{
			return sName;
		}
	}
	public class clsPropCursor
	{
		public static EPCursor ToEPCursor(object v)
		{
			if(v is EPCursor)
				return (EPCursor)v;
			return v == null ? new EPCursor() : new EPCursor(v.ToString());
		}
	}
	public class PropDockStyle
	{
		public static DockStyle ToDockStyle(object v)
		{
			if(v is DockStyle)
				return (DockStyle)v;
			return v == null ? DockStyle.None : (DockStyle)Enum.Parse(typeof(DockStyle), v.ToString(), true);
		}
	}

	public enum enumDroptype { SingleFile, SingleFolder, MultipleFiles, MultipleFolders, Performer }
	[Serializable]
	public class DropTypes : List<enumDroptype> { }
	public class PropDropTypes
	{
		/// <summary>Accepts a DropTypes or its text, such as "Performer,SingleFile".</summary>
		public static DropTypes ToDropTypes(object v)
		{
			if(v is DropTypes)
				return (DropTypes)v;
			DropTypes types = new DropTypes();
			if(v != null)
			{
				foreach(string s in v.ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
					types.Add((enumDroptype)Enum.Parse(typeof(enumDroptype), s.Trim(), true));
			}
			return types;
		}
	}
	[Serializable]
	public class DropType
	{
		public enumDroptype droptype;
	}
	/// <summary>What was dragged over or dropped on a performer, and as which drop type.</summary>
	[Serializable]
	public class DropData
	{
		public DropType dropType;
		public object data;
	}
}
