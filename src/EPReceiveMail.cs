/*
 * Implements a list-view control that connects to a POP3 server through a clsCSPOP object, lists
 * one row per mail header, and downloads or deletes mails. It exposes all of this to a host
 * through numbered properties, methods and events. The static constructor builds shared name
 * tables and method descriptors, and each instance builds its property descriptors, event slots
 * and columns in Init. A host runs actions through DO by method ID and reads or writes settings
 * through the indexer, setProperty and OnPropertyChange, which push values into the control or the
 * POP object. nCurMailIndex is the shared current mail: clicks, Select, the bulk loops and
 * BatchExecute set it, and the mail-specific properties read from it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Runtime.Serialization;
using EPWEB = EPControl;
using System.IO;

namespace EPPop
{
	[Serializable()]
	public partial class EPReceiveMail : System.Windows.Forms.ListView, EPWEB.IPerformer, EPWEB.Iepid, EPWEB.IProperties, ISerializable, EPWEB.IUIResource, EPWEB.IControlAttributes
	{
		#region local data members
		//POP connection
		private EPWEB.clsCSPOP objPOP = new EPWEB.clsCSPOP();
		//In a bulk operation, user may cancel the operation
		private bool bCancel = false;
		//current mail index
		private int nCurMailIndex = -1;
		//event IDs
		private const int IDE_MouseIn = 100;
		/// <summary>
		/// Together with IDE_MouseIn, these IDs run without gaps from 100 to 118. EventIDtoIndex
		/// depends on that, turning 101 into slot 6 and 118 into slot 23, so a new event ID must
		/// take the next number and the next slot.
		/// </summary>
		private const int IDE_MouseOut = 101;
		private const int IDE_Click = 102;
		private const int IDE_DblClick = 103;
		private const int IDE_Downloaded = 104;
		private const int IDE_AllDownloaded = 105;
		private const int IDE_SelectChange = 106;
		private const int IDE_DnFailed = 107;
		private const int IDE_Deleted = 108;
		private const int IDE_AllDeleted = 109;
		private const int IDE_DeleteFailed = 110;
		private const int IDE_Connected = 111;
		private const int IDE_ConnectFailed = 112;
		private const int IDE_DisConnected = 113;
		private const int IDE_DragEnter = 114;
		private const int IDE_DragOver = 115;
		private const int IDE_DragLeave = 116;
		private const int IDE_DragDrop = 117;
		private const int IDE_DropMe = 118;
		//method IDs
		private const int IDM_SetProp = 0;
		private const int IDM_AssignActs = 1;
		private const int IDM_Connect = 2;
		private const int IDM_Disconnect = 3;
		private const int IDM_Download = 4;
		private const int IDM_DownloadAll = 5;
		private const int IDM_Cancel = 6;
		private const int IDM_Delete = 7;
		private const int IDM_DeleteAll = 8;
		private const int IDM_Select = 9;
		private const int IDM_ClearSelect = 10;
		private const int IDM_Filenames = 11;
		private const int IDM_Execute = 12;
		private const int IDM_BringUp = 13;
		/// <summary>
		/// Sizes objMethods and the method text tables, and bounds getMethod; it must stay one
		/// above the highest IDM_ value, which DO also switches on.
		/// </summary>
		private const int MethodCount = 14;
		private const short VERSION = 1;
		//property IDs
		private const short ID_Name = 0;
		/// <summary>
		/// Property IDs index propDescs, PROPNames and PROPDescs directly, so each ID must equal
		/// the slot filled for it in initPropertyNames and initPropertyTypes. ID_Cc and ID_Dock
		/// take 39 and 40, out of line with the other header fields, so their array order follows
		/// the number, not their position here.
		/// </summary>
		private const short ID_Left = 1;
		private const short ID_Top = 2;
		private const short ID_Width = 3;
		private const short ID_Height = 4;
		private const short ID_Visible = 5;
		private const short ID_Enabled = 6;
		private const short ID_TabOrder = 7;
		private const short ID_Cursor = 8;
		private const short ID_Port = 9;
		private const short ID_ServerName = 10;
		private const short ID_Timeout = 11;
		private const short ID_UserName = 12;
		private const short ID_Password = 13;
		private const short ID_AttachPath = 14;
		private const short ID_CurIndex = 15;
		private const short ID_MultiSel = 16;
		private const short ID_SelCount = 17;
		private const short ID_ItemCount = 18;
		private const short ID_Connected = 19;
		private const short ID_LastError = 20;
		private const short ID_Subject = 21;
		private const short ID_From = 22;
		private const short ID_To = 23;
		private const short ID_MsgTime = 24;
		private const short ID_HeaderOK = 25;
		private const short ID_MsgOK = 26;
		private const short ID_MsgDeleted = 27;
		private const short ID_Body = 28;
		private const short ID_FileCount = 29;
		private const short ID_DblAct = 30;
		private const short ID_ClearItems = 31;
		private const short ID_AllowDrop = 32;
		private const short ID_DropTypes = 33;
		private const short ID_DropData = 34;
		private const short ID_AllowDrag = 35;
		private const short ID_DragCursor = 36;
		private const short ID_NoDropCurs = 37;
		private const short ID_ZOrder = 38;
		private const short ID_Cc = 39;
		private const short ID_Dock = 40;
		/// <summary>
		/// Sizes the three property arrays and the property text tables; 41 covers IDs 0 to 40.
		/// </summary>
		private const short PropertyCount = 41;
		//static data
		private static short eventCount;
		/// <summary>
		/// Shared by all instances and filled once by the static constructor; the event arrays are
		/// indexed by event slot, not by event ID.
		/// </summary>
		private static string[] EventNames;
		private static string[] EventDescs;
		private static EPWEB.clsMethod[] objMethods;
		private static string[] PROPNames;
		private static string[] PROPDescs;

		#endregion
		
		#region Constructor
		static EPReceiveMail()
		{
			// The static texts, methods and images must exist before any instance is built: the
			// instance fields size their event array from eventCount, and Init reads the images
			// and the header texts.
			eventCount = 24;
			EventNames = new string[eventCount];
			EventDescs = new string[eventCount];
			objMethods = new EPWEB.clsMethod[MethodCount];
			PROPNames = new string[PropertyCount];
			PROPDescs = new string[PropertyCount];
			TYPENAME = "ReceiveMail";
			sDesc = "It receives emails from a POP3 mail server. It lists the email headers, downloads and deletes emails, and saves the attached files.";
			// Blank placeholders for the list icons.
			DefImg = new Bitmap(16, 16);
			imgDn = new Bitmap(16, 16);
			imgDel = new Bitmap(16, 16);
			imgErr = new Bitmap(16, 16);
			imgDnErr = new Bitmap(16, 16);
			// The name tables and method descriptors have to be filled before InitUIRes, which
			// copies them into the UI message tables as default texts; TYPENAME and sDesc are set
			// earlier for the same reason.
			initMethodEventNames();
			initPropertyNames();
			InitUIRes();
		}
		/// <summary>
		/// Instance field initializers run before this body, so EPevents and propDescs already
		/// exist when Init fills them.
		/// </summary>
		public EPReceiveMail()
		{
			Init();
		}

		/// <summary>
		/// Builds per-instance state: property descriptors first, then event wiring, then the icon
		/// list and columns. Column order fixes the sub-item order GetHeaders writes: 0 icon, 1
		/// subject, 2 from, 3 to, 4 cc, 5 time, 6 attachment count, 7 error, and DO rewrites index
		/// 6 after a download. The deserializing constructor also calls this before restoring
		/// column widths.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
			imgLstIcons = new ImageList();
			// Images are added in the order of the IMG_ constants, IMG_GOTHEADER at 0 through
			// IMG_ERRMAIL at 4; changing this order changes every row icon.
			imgLstIcons.Images.Add(DefImg);
			imgLstIcons.Images.Add(imgDn);
			imgLstIcons.Images.Add(imgDel);
			imgLstIcons.Images.Add(imgErr);
			imgLstIcons.Images.Add(imgDnErr);
			colIcon = new ColumnHeader();
			colSubject = new System.Windows.Forms.ColumnHeader();
			colFrom = new System.Windows.Forms.ColumnHeader();
			colTo = new System.Windows.Forms.ColumnHeader();
			colCc = new System.Windows.Forms.ColumnHeader();
			colTime = new System.Windows.Forms.ColumnHeader();
			colFileCount = new System.Windows.Forms.ColumnHeader();
			colError = new System.Windows.Forms.ColumnHeader();
			colIcon.Text = "";
			colIcon.Width = 30;
			// Column captions come from the objMsg table through the global UI text service; the
			// CC caption is slot 6 of that table even though its column comes fifth.
			colSubject.Text = EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objMsg, (ushort)0);
			colSubject.Width = 78;
			colFrom.Text = EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objMsg, (ushort)1);
			colFrom.Width = 30;
			colTo.Text = EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objMsg, (ushort)2);
			colTo.Width = 30;
			colCc.Text = EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objMsg, (ushort)6);
			colCc.Width = 30;
			colTime.Text = EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objMsg, (ushort)3);
			colTime.Width = 30;
			colFileCount.Text = EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objMsg, (ushort)4);
			colFileCount.Width = 30;
			colError.Text = EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objMsg, (ushort)5);
			colError.Width = 30;
			base.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]{colIcon,colSubject,colFrom,colTo,colCc,colTime,colFileCount,colError});
			base.FullRowSelect = true;
			base.HideSelection = false;
			base.SmallImageList = imgLstIcons;
			// Details view is what makes the columns and the small image list appear.
			base.View = View.Details;
		}

		#endregion

		#region IPerformer Interface
		/// <summary>
		/// Passed to every UI message table built in InitUIRes.
		/// </summary>
		private const ushort CatID = 47;
		#region Properties
		private static Image imgDn;
		private static Image imgDel;
		private static Image imgErr;
		private static Image imgDnErr;
		private static Image DefImg;
		private ImageList imgLstIcons;
		private ColumnHeader colIcon;
		private ColumnHeader colSubject;
		private ColumnHeader colFrom;
		private ColumnHeader colTo;
		private ColumnHeader colCc;
		private ColumnHeader colTime;
		private ColumnHeader colFileCount;
		private ColumnHeader colError;
		/// <summary>
		/// Row icon indexes into imgLstIcons, matching the order of Images.Add in Init.
		/// </summary>
		private const int IMG_GOTHEADER = 0;
		private const int IMG_GOTMAIL = 1;
		private const int IMG_DELMAIL = 2;
		private const int IMG_ERRHEADER = 3;
		private const int IMG_ERRMAIL = 4;
		/// <summary>
		/// Returns the attachment count the POP object reports for one mail, or 0 when the index is
		/// outside 0 to getMailCount()-1; with 3 mails, index 3 returns 0 without asking for a
		/// count.
		/// </summary>
		public int FileCount(int nMailIndex)
		{
			if((objPOP!=null) && (nMailIndex>=0) && (nMailIndex<objPOP.getMailCount()))
			{
				return objPOP.RCV_AttachmentCount(nMailIndex);
			}
			else
			{
				return 0;
			}
		}
		public int MailCount
		{
			get
			{
				if(objPOP!=null)
					return objPOP.getMailCount();
				else
					return 0;
			}
		}


		/// <summary>
		/// Used for single-mail downloads on double-click. The mail index doubles as the row index;
		/// the row icon changes only when that row exists, but Downloaded or DownloadFail is raised
		/// either way. An index outside the mail count does nothing.
		/// </summary>
		private bool download(int nMailIndex)
		{
			if((objPOP!=null) && (nMailIndex>=0) && (nMailIndex<objPOP.getMailCount()))
			{
				if(objPOP.POP_downloadMail(nMailIndex))
				{
					if(nMailIndex<this.Items.Count)
						this.Items[nMailIndex].ImageIndex= IMG_GOTMAIL;
					eDownloaded.epHandler(this,new EventArgs());
				}
				else
				{
					if(nMailIndex<this.Items.Count)
						this.Items[nMailIndex].ImageIndex= IMG_ERRMAIL;
					eDnFailed.epHandler(this, new EventArgs());
				}
			}
			return false;
		}
		/// <summary>
		/// Rebuilds the list from scratch on each connect. Host, user, password and attach path are
		/// copied from the property descriptors right before POP_connect, so the values in effect
		/// at connect time are used. One row is added per mail in mail order, so row index i is
		/// mail index i.
		/// </summary>
		private void GetHeaders()
		{
			this.Items.Clear();
			if(objPOP!=null)
			{
				objPOP.m_sHost = EPWEB.clsProperty.ToString(propDescs[ID_ServerName].objProperty.getCoreValue());
				objPOP.m_sUser = EPWEB.clsProperty.ToString(propDescs[ID_UserName].objProperty.getCoreValue());
				objPOP.m_sPassword = EPWEB.clsProperty.ToString(propDescs[ID_Password].objProperty.getCoreValue());
				objPOP.POP_SetAttachPath(EPWEB.clsProperty.ToString(propDescs[ID_AttachPath].objProperty.getCoreValue()));
				if(objPOP.POP_connect())
				{
					int nImageInd;
					for(int i=0, n=objPOP.getMailCount(); i<n; i++)
					{
						// A header that failed to load still gets a row, with the error icon, so
						// row indexes stay aligned with mail indexes.
						if(objPOP.RCV_HeaderOK(i))
							nImageInd = IMG_GOTHEADER;
						else
							nImageInd = IMG_ERRHEADER;
						// The first entry is empty because column 0 holds only the icon. The date
						// uses the "u" format, the sortable universal pattern yyyy-MM-dd
						// HH:mm:ssZ.
						string[] sSub = new string[]{"",objPOP.RCV_Subject(i),objPOP.RCV_From(i),objPOP.RCV_To(i),objPOP.RCV_Cc(i),objPOP.RCV_Date(i).ToString("u"),objPOP.RCV_AttachmentCount(i).ToString(),objPOP.RCV_Error(i)};
						ListViewItem item = new ListViewItem(sSub,nImageInd);
						this.Items.Add(item);

					}
					// Connected is raised only after every header row has been added, so handlers
					// see the full list.
					eConnected.epHandler(this,new EventArgs());
				}
				else
				{
					eConnectFailed.epHandler(this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// Runs one task once for every row, top to bottom, for BatchExecute. Before each run the
		/// row becomes the current mail and is selected, so the task's reads of Subject, Body and
		/// similar properties see that row. With no loader installed, no task found or an empty
		/// list, nothing runs.
		/// </summary>
		protected void actOnAll(EPControl.clsPerformerActions acts, object sender, EPWEB.EPSTDEventArgs e)
		{
			if(EPControl.clsAppGlobals.OnLoadEventHandler!=null)
			{
				EPControl.clsTask objTask = EPControl.clsAppGlobals.OnLoadEventHandler(!acts.bIsTask, acts.ActionID);
				if(objTask!=null)
				{
					bool bOldMultiSel = this.MultiSelect;
					// With multi-selection off, selecting row i drops the selection of the row
					// before it, so only the row being processed is selected while the task runs;
					// the previous setting is restored afterwards.
					this.MultiSelect = false;
					for(int i=0; i<this.Items.Count; i++)
					{
						this.nCurMailIndex = i;
						this.Items[i].Selected = true;
						// Sleep(0) gives up the rest of the thread's time slice between rows.
						System.Threading.Thread.Sleep(0);
						EPControl.clsTask.OnExecuteTask(objTask,sender,e,e.EventID,null);
					}
					this.MultiSelect = bOldMultiSel;
				}
			}
		}

		/// <summary>
		/// A press on empty space leaves the current mail unchanged. The drag box is recorded on
		/// every press so OnMouseMove can tell a drag from a click.
		/// </summary>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(e);
			ListViewItem item = this.GetItemAt(e.X, e.Y);
			if(item!=null)
				nCurMailIndex = item.Index;
			SetDragBoxFromMouseDown(e);
		}
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			// Raises SelectChange for every ListView selection change, including those made in
			// code by Select, ClearSelect and BatchExecute.
			eSelChange.epHandler(this, e);
		}
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			// The base call has already raised the DoubleClick event wired in initEvents. The
			// download follows only when DoubleClickAct is true and a row has been made current,
			// since nCurMailIndex stays -1 until then.
			if(EPWEB.clsProperty.ToBool(propDescs[EPPop.EPReceiveMail.ID_DblAct].objProperty.getCoreValue()) && (nCurMailIndex>=0))
				download(nCurMailIndex);
		}

		#endregion
		#region Dynamic data
		#region Instance variables
		private int nID = 0;
		private int nParentID = 0;
		private EPWEB.IEPUIDesigner grpOwner = null;
		private Image instImg=null;
		/// <summary>
		/// One slot per event in the order of EventNames; it can be sized here only because the
		/// static constructor has already set eventCount.
		/// </summary>
		private EPWEB.IEvent[] EPevents = new EPWEB.IEvent[eventCount];
		/// <summary>
		/// Mouse and key events use IDs 0 to 4, the others the IDE_ constants; each ID must map
		/// through EventIDtoIndex to the slot initEvents puts the object in.
		/// </summary>
		private EPWEB.clsEPMouseEvent eMouseDown = new EPWEB.clsEPMouseEvent(0);
		private EPWEB.clsEPMouseEvent eMouseMove = new EPWEB.clsEPMouseEvent(1);
		private EPWEB.clsEPMouseEvent eMouseUp = new EPWEB.clsEPMouseEvent(2);
		private EPWEB.clsEPKeyEvent eKeyDown = new EPWEB.clsEPKeyEvent(3);
		private EPWEB.clsEPKeyEvent eKeyUp = new EPWEB.clsEPKeyEvent(4);
		private EPWEB.clsEPEvent eMouseEnter = new EPWEB.clsEPEvent(IDE_MouseIn);
		private EPWEB.clsEPEvent eMouseLeave = new EPWEB.clsEPEvent(IDE_MouseOut);
		private EPWEB.clsEPEvent eMouseClick = new EPWEB.clsEPEvent(IDE_Click);
		private EPWEB.clsEPEvent eMouseDblClick = new EPWEB.clsEPEvent(IDE_DblClick);
		private EPWEB.clsEPEvent eDownloaded = new EPWEB.clsEPEvent(IDE_Downloaded);
		private EPWEB.clsEPEvent eAllDownloaded = new EPWEB.clsEPEvent(IDE_AllDownloaded);
		private EPWEB.clsEPEvent eSelChange = new EPWEB.clsEPEvent(IDE_SelectChange);
		private EPWEB.clsEPEvent eDnFailed = new EPWEB.clsEPEvent(IDE_DnFailed);
		private EPWEB.clsEPEvent eDeleted = new EPWEB.clsEPEvent(IDE_Deleted);
		private EPWEB.clsEPEvent eAllDeleted = new EPWEB.clsEPEvent(IDE_AllDeleted);
		private EPWEB.clsEPEvent eDeleteFailed = new EPWEB.clsEPEvent(IDE_DeleteFailed);
		private EPWEB.clsEPEvent eConnected = new EPWEB.clsEPEvent(IDE_Connected);
		private EPWEB.clsEPEvent eConnectFailed = new EPWEB.clsEPEvent(IDE_ConnectFailed);
		private EPWEB.clsEPEvent eDisconnect = new EPWEB.clsEPEvent(IDE_DisConnected);
		private EPWEB.clsEPEvent eDragEnter = new EPWEB.clsEPEvent(IDE_DragEnter);
		private EPWEB.clsEPEvent eDragOver = new EPWEB.clsEPEvent(IDE_DragOver);
		private EPWEB.clsEPEvent eDragLeave = new EPWEB.clsEPEvent(IDE_DragLeave);
		private EPWEB.clsEPEvent eDragDrop = new EPWEB.clsEPEvent(IDE_DragDrop);
		private EPWEB.clsEPEvent eDropMe = new EPWEB.clsEPEvent(IDE_DropMe);
		/// <summary>
		/// bLoaded becomes true after OnDeserialize or setDefault; until then ZOrder changes are
		/// not pushed to the form. bDirty backs Changed.
		/// </summary>
		private bool bLoaded = false;
		private bool bDirty = false;
		/// <summary>
		/// One descriptor per property ID, created by initPropertyTypes; the indexer, setProperty
		/// and OnPropertyChange all index it by ID.
		/// </summary>
		private EPWEB.clsPropertyDesc[] propDescs = new EPWEB.clsPropertyDesc[PropertyCount];
		#endregion
		#region Common properties
		public string StaticParentCategory
		{
			get
			{
				return "";
			}
		}
		public int ID
		{
			get
			{
				return nID;
			}
			set
			{
				nID = value;
			}
		}
		public string StaticCategory
		{
			get
			{
				// Localized text from slot 1 of the shared control-type table.
				return EPWEB.clsAppGlobals.objUIText.GetText(EPWEB.ep.objCtrlTypes, (ushort)1);
			}
		}
		private static string TYPENAME;

		/// <summary>
		/// The getter returns the localized text in slot 0 of objUIType. The setter only replaces
		/// TYPENAME, which InitUIRes used as that slot's default text when the type was set up.
		/// </summary>
		public string StaticTypeName
		{
			get
			{
				return EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objUIType, (ushort)0);
			}
			set
			{
				EPPop.EPReceiveMail.TYPENAME = value;
			}
		}
		/// <summary>
		/// Returns the per-instance image when one was set, otherwise the shared default icon.
		/// </summary>
		public Image ImageIcon
		{
			get
			{
				if(instImg==null)
					return DefImg;
				else
					return instImg;
			}
			set
			{
				instImg = value;
			}
		}
		private static string sDesc;
		/// <summary>
		/// Reads slot 1 of objUIType, whose default came from sDesc; the setter only replaces
		/// sDesc.
		/// </summary>
		public string StaticDescription
		{
			get
			{
				return EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objUIType, (ushort)1);
			}
			set
			{
				EPPop.EPReceiveMail.sDesc = value;
			}
		}
		/// <summary>
		/// Reads the Name descriptor through the indexer, giving an empty string when no value is
		/// stored. Setting it marks the control changed, which only sticks outside run mode.
		/// </summary>
		public string InstanceName
		{
			get
			{
				object objName = this[ID_Name].objProperty.getCoreValue();
				if(objName==null)
					return "";
				return objName.ToString();
			}
			set
			{
				this[ID_Name].objProperty.setProperty(value);
				Changed = true;
			}
		}
		#endregion
		#region IUIResource Interface
		/// <summary>
		/// Builds the shared localizable text tables: type name and description, property, event
		/// and method names with their descriptions, and column captions. Each table is sized to
		/// its list, receives the type name and a distinct numeric argument, and gets the built-in
		/// English texts as defaults; the getters later ask the global UI text service for the text
		/// at a given slot.
		/// </summary>
		static private void InitUIRes()
		{
			EPPop.EPReceiveMail.objUIType = new EPWEB.clsUIMessages((ushort)2,CatID,EPPop.EPReceiveMail.TYPENAME,(ushort)0,EPPop.EPReceiveMail.TYPENAME);
			EPPop.EPReceiveMail.objUIType.SetDefault((ushort)0,EPPop.EPReceiveMail.TYPENAME);
			EPPop.EPReceiveMail.objUIType.SetDefault((ushort)1,EPPop.EPReceiveMail.sDesc);
			EPPop.EPReceiveMail.objUIProperty = new EPWEB.clsUIMessages((ushort)PropertyCount,CatID,EPPop.EPReceiveMail.TYPENAME,(ushort)100,"Properties");
			EPPop.EPReceiveMail.objUIPropertyDesc = new EPWEB.clsUIMessages((ushort)PropertyCount,CatID,EPPop.EPReceiveMail.TYPENAME,(ushort)300,"Property descriptions");
			// Slot i of both property tables holds the text for property ID i.
			for(ushort i=0;i<PropertyCount;i++)
			{
				EPPop.EPReceiveMail.objUIProperty.SetDefault(i,EPPop.EPReceiveMail.PROPNames[i]);
				EPPop.EPReceiveMail.objUIPropertyDesc.SetDefault(i,EPPop.EPReceiveMail.PROPDescs[i]);
			}
			EPPop.EPReceiveMail.objUIEvent = new EPWEB.clsUIMessages((ushort)eventCount,CatID,EPPop.EPReceiveMail.TYPENAME, (ushort)600, "Events");
			EPPop.EPReceiveMail.objUIEventDesc = new EPWEB.clsUIMessages((ushort)eventCount,CatID,EPPop.EPReceiveMail.TYPENAME, (ushort)800, "Event descriptions");
			// Event tables are indexed by event slot, as returned by EventIDtoIndex, not by event
			// ID.
			for(ushort i=0;i<eventCount;i++)
			{
				EPPop.EPReceiveMail.objUIEvent.SetDefault(i,EPPop.EPReceiveMail.EventNames[i]);
				EPPop.EPReceiveMail.objUIEventDesc.SetDefault(i,EPPop.EPReceiveMail.EventDescs[i]);
			}
			EPPop.EPReceiveMail.objUIMethod = new EPWEB.clsUIMessages((ushort)MethodCount,CatID,EPPop.EPReceiveMail.TYPENAME, (ushort)1000, "Method");
			EPPop.EPReceiveMail.objUIMethodDesc = new EPWEB.clsUIMessages((ushort)MethodCount,CatID,EPPop.EPReceiveMail.TYPENAME, (ushort)1200, "Method descriptions");
			// Method tables are indexed by method ID; objMethods must already be fully built by
			// initMethodEventNames when this loop runs.
			for(ushort i=0;i<MethodCount;i++)
			{
				EPPop.EPReceiveMail.objUIMethod.SetDefault(i,EPPop.EPReceiveMail.objMethods[i].MethodName);
				EPPop.EPReceiveMail.objUIMethodDesc.SetDefault(i,EPPop.EPReceiveMail.objMethods[i].MethodDesc);
			}
			// Eight caption slots; Init uses slots 0 to 6 for the column headers.
			objMsg = new EPWEB.clsUIMessages((ushort)8,CatID,EPPop.EPReceiveMail.TYPENAME,(ushort)1400,"Email headers");
			objMsg.SetDefault((ushort)0,"Subject");
			objMsg.SetDefault((ushort)1,"From");
			objMsg.SetDefault((ushort)2,"To");
			objMsg.SetDefault((ushort)3,"Time");
			objMsg.SetDefault((ushort)4,"Attaches");
			objMsg.SetDefault((ushort)5,"Error");
			objMsg.SetDefault((ushort)6,"CC");
			objMsg.SetDefault((ushort)7,"BCC");
		}

		static private EPControl.clsUIMessages objUIType;
		static private EPControl.clsUIMessages objUIProperty;
		static private EPControl.clsUIMessages objUIPropertyDesc;
		static private EPControl.clsUIMessages objUIEvent;
		static private EPControl.clsUIMessages objUIEventDesc;
		static private EPControl.clsUIMessages objUIMethod;
		static private EPControl.clsUIMessages objUIMethodDesc;
		static public EPControl.clsUIMessages objMsg;
		/// <summary>
		/// Hands all eight shared tables to the host in a fixed order.
		/// </summary>
		public EPControl.IUIText[] GetUITexts()
		{
			EPControl.clsUIMessages[] res =
				{
					EPPop.EPReceiveMail.objUIType,
					EPPop.EPReceiveMail.objUIProperty,
					EPPop.EPReceiveMail.objUIPropertyDesc,
					EPPop.EPReceiveMail.objUIEvent,
					EPPop.EPReceiveMail.objUIEventDesc,
					EPPop.EPReceiveMail.objUIMethod,
					EPPop.EPReceiveMail.objUIMethodDesc,
					objMsg
				};
			return res;
		}
		#endregion
		#region Serializable
		/// <summary>
		/// The performer serializer writes the property values; the column count and each column
		/// width follow under the keys colCount and ColSize0, ColSize1 and so on, so column sizing
		/// survives a save and load.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			EPControl.clsPerformerSerializer serializer = new EPControl.clsPerformerSerializer(this);
			serializer.Save(info, context);
			info.AddValue("colCount", this.Columns.Count);
			for(int i=0; i<this.Columns.Count; i++)
			{
				info.AddValue("ColSize" + i.ToString(), this.Columns[i].Width);
			}
		}

		/// <summary>
		/// Init must run first so the columns and descriptors exist when the serializer and the
		/// width restore use them.
		/// </summary>
		protected EPReceiveMail(SerializationInfo info, StreamingContext context)
		{
			this.Init();
			EPControl.clsPerformerSerializer serializer = new EPControl.clsPerformerSerializer(this);
			serializer.Load(info, context);
			int nCol =  info.GetInt32("colCount");
			int nSize;
			for(int i=0; i<nCol; i++)
			{
				nSize = info.GetInt32("ColSize" + i.ToString());
				// Widths saved for more columns than exist now are read and dropped; with 8 saved
				// and 8 present, every width is applied.
				if(i < this.Columns.Count)
					this.Columns[i].Width = nSize;
			}
		}
		#endregion
		#region IPerformer interface method
		/// <summary>
		/// Fills the event name and description tables by slot and builds the shared method
		/// descriptors. Event slot order must match initEvents and EventIDtoIndex. For each method,
		/// its array index, the third constructor argument and its IDM_ constant are the same
		/// number, and the last argument matches the number of parameters described after it.
		/// </summary>
		private static void initMethodEventNames()
		{
			EPPop.EPReceiveMail.EventNames[0] = "MouseDown";
			EPPop.EPReceiveMail.EventDescs[0] = "Mouse key pressed";
			EPPop.EPReceiveMail.EventNames[1] = "MouseMove";
			EPPop.EPReceiveMail.EventDescs[1] = "Mouse moving";
			EPPop.EPReceiveMail.EventNames[2] = "MouseUp";
			EPPop.EPReceiveMail.EventDescs[2] = "Mouse key released";
			EPPop.EPReceiveMail.EventNames[3] = "KeyDown";
			EPPop.EPReceiveMail.EventDescs[3] = "Key pressed";
			EPPop.EPReceiveMail.EventNames[4] = "KeyUp";
			EPPop.EPReceiveMail.EventDescs[4] = "Key released";
			EPPop.EPReceiveMail.EventNames[5] = "MouseEnter";
			EPPop.EPReceiveMail.EventDescs[5] = "Mouse enters the object";
			EPPop.EPReceiveMail.EventNames[6] = "MouseLeave";
			EPPop.EPReceiveMail.EventDescs[6] = "Mouse leaves the object";
			EPPop.EPReceiveMail.EventNames[7] = "Click";
			EPPop.EPReceiveMail.EventDescs[7] = "Mouse click";
			EPPop.EPReceiveMail.EventNames[8] = "DoubleClick";
			EPPop.EPReceiveMail.EventDescs[8] = "Mouse double click";
			EPPop.EPReceiveMail.EventNames[9] = "Downloaded";
			EPPop.EPReceiveMail.EventDescs[9] = "It occurs when a mail body download is completed.";
			EPPop.EPReceiveMail.EventNames[10] = "AllDownloaded";
			EPPop.EPReceiveMail.EventDescs[10] = "It occurs when DownloadAll action is completed.";
			EPPop.EPReceiveMail.EventNames[11] = "SelectChange";
			EPPop.EPReceiveMail.EventDescs[11] = "It occurs when the user selects another email header in the list.";
			EPPop.EPReceiveMail.EventNames[12] = "DownloadFail";
			EPPop.EPReceiveMail.EventDescs[12] = "It occurs when download a mail body failed.";
			EPPop.EPReceiveMail.EventNames[13] = "Deleted";
			EPPop.EPReceiveMail.EventDescs[13] = "It occurs when the current email is deleted from the POP3 mail server.";
			EPPop.EPReceiveMail.EventNames[14] = "AllDeleted";
			EPPop.EPReceiveMail.EventDescs[14] = "It occurs when DeleteAll action is finished.";
			EPPop.EPReceiveMail.EventNames[15] = "DeleteFail";
			EPPop.EPReceiveMail.EventDescs[15] = "It occurs when deleting a mail from the POP3 server failed.";
			EPPop.EPReceiveMail.EventNames[16] = "Connected";
			EPPop.EPReceiveMail.EventDescs[16] = "It occurs when connectiing to the POP3 mail server succeeded and all the mail headers are downloaded.";
			EPPop.EPReceiveMail.EventNames[17] = "ConnectFailed";
			EPPop.EPReceiveMail.EventDescs[17] = "It occurs when connectiing to the POP3 mail server failed.";
			EPPop.EPReceiveMail.EventNames[18] = "Disconnected";
			EPPop.EPReceiveMail.EventDescs[18] = "It occurs this performer disconnects from the POP3 mail server.";
			EPPop.EPReceiveMail.EventNames[19] = "DragEnter";
			EPPop.EPReceiveMail.EventDescs[19] = "Occurs when an object is dragged into the performer's bounds.";
			EPPop.EPReceiveMail.EventNames[20] = "DragOver";
			EPPop.EPReceiveMail.EventDescs[20] = "Occurs when an object is dragged over the performer's bounds.";
			EPPop.EPReceiveMail.EventNames[21] = "DragLeave";
			EPPop.EPReceiveMail.EventDescs[21] = "Occurs when an object is dragged out of the performer's bounds.";
			EPPop.EPReceiveMail.EventNames[22] = "DragDrop";
			EPPop.EPReceiveMail.EventDescs[22] = "Occurs when a drag-and-drop operation is completed and data is dropped to the performer.";
			EPPop.EPReceiveMail.EventNames[23] = "DropMe";
			EPPop.EPReceiveMail.EventDescs[23] = "Occurs when a drag-and-drop operation is completed and this performer is dropped to somewhere.";
			// Parameter 0 picks a property of the owning performer and parameter 1 holds the
			// value; DO reads them as a clsPropPerformerProp and its value.
			EPPop.EPReceiveMail.objMethods[0] = new EPWEB.clsMethodSetProp("Set property", "Change the property of this object", 0, 2);
			EPPop.EPReceiveMail.objMethods[0].setParamDesc(0, "Property", "The property to change");
			EPWEB.clsPropPerformerPropDesc dp = new EPWEB.clsPropPerformerPropDesc();
			dp.bRestrictToOwner = true;
			dp.nAttributes = 2;
			dp.bAllowInPlaceEdit = false;
			EPPop.EPReceiveMail.objMethods[0].setParameterType(0, dp);
			EPPop.EPReceiveMail.objMethods[0].setParamDesc(1, "Value", "The value to set the property to");
			EPPop.EPReceiveMail.objMethods[0].setParameterType(1, new EPWEB.clsPropertyDesc());
			EPPop.EPReceiveMail.objMethods[1] = new EPWEB.clsMethod("AssignActions", "Assign actions to an event.", 1, 2);
			EPPop.EPReceiveMail.objMethods[1].setParamDesc(0, "Event", "The event to assign the actions to.");
			// The event parameter starts out pointing at the Downloaded event of a performer with
			// control ID and page ID 0.
			EPWEB.clsEventID evtId = new EPWEB.clsEventID();
			EPWEB.clsPerformer perf = new EPWEB.clsPerformer();
			perf.ControlID = 0;
			perf.PageID = 0;
			evtId.EventID = EPPop.EPReceiveMail.IDE_Downloaded;
			evtId.EventOwner = perf;
			EPWEB.clsPropEventDesc pevt = new EPWEB.clsPropEventDesc(0, false, evtId);	//Don't change this constructor's parameter list, it is to ensure compatibility!!!
			pevt.bWritableEvent = false;
			EPPop.EPReceiveMail.objMethods[1].setParameterType(0, pevt);
			EPPop.EPReceiveMail.objMethods[1].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			EPPop.EPReceiveMail.objMethods[1].setParameterType(1,new EPWEB.clsPropActionsDesc(1, false, null));	//Don't change this constructor's parameter list, it is to ensure compatibility!!!
			EPPop.EPReceiveMail.objMethods[2] = new EPWEB.clsMethod("Connect", "Connect to the POP3 mail server. If it is already connected, it will disconnect and re-connect.", 2, 0);
			EPPop.EPReceiveMail.objMethods[3] = new EPWEB.clsMethod("Disconnect", "Disconnect from the POP3 mail server.", 3, 0);
			EPPop.EPReceiveMail.objMethods[4] = new EPWEB.clsMethod("Download", "Start download the selected emails from the POP3 mail server.", 4, 0);
			EPPop.EPReceiveMail.objMethods[5] = new EPWEB.clsMethod("DownloadAll", "Start download all emails from the POP3 mail server.", 5, 0);
			EPPop.EPReceiveMail.objMethods[6] = new EPWEB.clsMethod("Cancel", "Cancel all download/deletion operations.", 6, 0);
			EPPop.EPReceiveMail.objMethods[7] = new EPWEB.clsMethod("Delete", "Delete the selected mails from the POP3 mail server. If the Visible property is False, this method may not work properly.", 7, 0);
			EPPop.EPReceiveMail.objMethods[8] = new EPWEB.clsMethod("DeleteAll", "Delete all mails from the POP3 mail server.", 8, 0);
			EPPop.EPReceiveMail.objMethods[9] = new EPWEB.clsMethod("Select", "Select an email by index. 0 indicates the first email, 1 indicates the second email, and so on.", 9, 1);
			EPPop.EPReceiveMail.objMethods[9].setParamDesc(0, "Index", "The index indicating the email to be selected. 0 indicates the first email, 1 indicates the second email, and so on.");
			EPPop.EPReceiveMail.objMethods[9].setParameterType(0, new EPWEB.clsPropertyDesc(0, false, -1));
			EPPop.EPReceiveMail.objMethods[10] = new EPWEB.clsMethod("ClearSelect", "Clear all selections.", 10, 0);
			EPPop.EPReceiveMail.objMethods[11] = new EPWEB.clsMethod("AttachedFileNames", "Get all the attached file names for the current email into an Array performer.", 11, 1);
			EPPop.EPReceiveMail.objMethods[11].setParamDesc(0, "Array", "The Array performer to hold the file names.");
			// Restricts the parameter to performers implementing IEPArray, which DO fills with
			// attachment file names.
			EPWEB.clsPropPerformerDesc pp = new EPWEB.clsPropPerformerDesc(0,false,null);
			pp.tpPerformer = typeof(EPControl.IEPArray);
			EPPop.EPReceiveMail.objMethods[11].setParameterType(0, pp);
			EPPop.EPReceiveMail.objMethods[12] = new EPWEB.clsMethod("BatchExecute", "Execute actions on all email headers. It goes from the first header to the last header, select each header and executes the actions.", 12, 1);
			EPPop.EPReceiveMail.objMethods[12].setParamDesc(0, "Actions", "The actions to be executed for every email header.");
			EPPop.EPReceiveMail.objMethods[12].setParameterType(0, new EPWEB.clsPropActionsDesc());
			EPPop.EPReceiveMail.objMethods[13] = new EPWEB.clsMethod("BringToFront", "Bring this control to the front of all other controls.", 13, 0);
		}
		/// <summary>
		/// Maps an event ID to its slot in EPevents and the event tables. IDs 0 to 4 map to
		/// themselves; IDs from 100 map to ID - 100 + 5, so 104 gives 9 and 118 gives 23, while 119
		/// would give 24, which equals eventCount and yields -1. IDs 5 to 99 and negative IDs also
		/// yield -1.
		/// </summary>
		static public int EventIDtoIndex(int ID)
		{
			int nInd = -1;
			switch(ID)
			{
				case 0:		// mousedown
					nInd = 0;
					break;
				case 1:		// mousemove
					nInd = 1;
					break;
				case 2:		// mouseup
					nInd = 2;
					break;
				case 3:		//keydown
					nInd = 3;
					break;
				case 4:		//keyup
					nInd = 4;
					break;
				default:
					if(ID>=EPPop.EPReceiveMail.IDE_MouseIn)
						nInd = ID - EPPop.EPReceiveMail.IDE_MouseIn + 5;
					if(nInd>=EPPop.EPReceiveMail.eventCount)
						nInd = -1;
					break;
			}
			return nInd;
		}
		/// <summary>
		/// Slots must follow the EventNames order. Only the mouse, key, click and double-click
		/// events are wired to Windows Forms events here; the rest are raised directly by the
		/// download, delete, connect, selection and drag code.
		/// </summary>
		private void initEvents()
		{
			this.EPevents[0] = this.eMouseDown;
			this.EPevents[1] = this.eMouseMove;
			this.EPevents[2] = this.eMouseUp;
			this.EPevents[3] = this.eKeyDown;
			this.EPevents[4] = this.eKeyUp;
			this.EPevents[5] = this.eMouseEnter;
			this.EPevents[6] = this.eMouseLeave;
			this.EPevents[7] = this.eMouseClick;
			this.EPevents[8] = this.eMouseDblClick;
			this.EPevents[9] = this.eDownloaded;
			this.EPevents[10] = this.eAllDownloaded;
			this.EPevents[11] = this.eSelChange;
			this.EPevents[12] = this.eDnFailed;
			this.EPevents[13] = this.eDeleted;
			this.EPevents[14] = this.eAllDeleted;
			this.EPevents[15] = this.eDeleteFailed;
			this.EPevents[16] = this.eConnected;
			this.EPevents[17] = this.eConnectFailed;
			this.EPevents[18] = this.eDisconnect;
			this.EPevents[19] = this.eDragEnter;
			this.EPevents[20] = this.eDragOver;
			this.EPevents[21] = this.eDragLeave;
			this.EPevents[22] = this.eDragDrop;
			this.EPevents[23] = this.eDropMe;
			this.MouseDown += new MouseEventHandler(this.eMouseDown.epMouseHandler);
			this.MouseMove += new MouseEventHandler(this.eMouseMove.epMouseHandler);
			this.MouseUp += new MouseEventHandler(this.eMouseUp.epMouseHandler);
			this.KeyDown += new KeyEventHandler(this.eKeyDown.epKeyHandler);
			this.KeyUp += new KeyEventHandler(this.eKeyUp.epKeyHandler);
			this.MouseEnter += new EventHandler(this.eMouseEnter.epHandler);
			this.MouseLeave += new EventHandler(this.eMouseLeave.epHandler);
			this.Click += new EventHandler(this.eMouseClick.epHandler);
			this.DoubleClick += new EventHandler(this.eMouseDblClick.epHandler);
		}
		/// <summary>
		/// Replaces the event object in a slot so the host can substitute its own IEvent; the
		/// built-in code still raises the original fields such as eDownloaded.
		/// </summary>
		public void SetEventObject(int index, EPWEB.IEvent ev)
		{
			this.EPevents[index] = ev;
		}
		/// <summary>
		/// Returns null for a slot outside 0 to 23.
		/// </summary>
		public EPWEB.IEvent getEventByIndex(int Index)
		{
			if((Index >= 0)&&(Index < EPPop.EPReceiveMail.eventCount))
			{
				return this.EPevents[Index];
			}
			return null;
		}
		/// <summary>
		/// Method descriptors are static and shared by every instance, so each call rebinds the
		/// descriptor and each parameter type to this instance and refreshes its localized name and
		/// description. The returned object belongs to whichever instance asked last, so a caller
		/// should use it before another instance requests the same method. Returns null outside 0
		/// to 13.
		/// </summary>
		public EPWEB.clsMethod getMethod(int index)
		{
			if((index >= 0) && (index < EPPop.EPReceiveMail.MethodCount))
			{
				EPPop.EPReceiveMail.objMethods[index].owner = this;
				for(int i=0; i<EPPop.EPReceiveMail.objMethods[index].ParamCount; i++)
					EPPop.EPReceiveMail.objMethods[index].getParameterType(i).SetOwner(this);
				EPPop.EPReceiveMail.objMethods[index].SetDescription(
					EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objUIMethod, (ushort)index),
					EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objUIMethodDesc, (ushort)index)
					);
				return EPPop.EPReceiveMail.objMethods[index];
			}
			else
				return null;	//return null if the index is not valid
		}
		public void OnModeChange(bool bRun){}
		public void setRunData(string dataName, object data){}
		public int ParentID
		{
			get
			{
				return nParentID;
			}
			set
			{
				nParentID = value;
			}
		}
		/// <summary>
		/// After loading, replays OnPropertyChange for every property from index 1 up, skipping
		/// Name, so loaded values reach the control and the POP object. OnPropertyChange swallows
		/// its own errors; anything else thrown ends the loop unreported, and bLoaded is set in
		/// either case so later ZOrder changes reorder the form.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool bReload = false;
				for(int i=1; i<PropertyCount; i++)
					this.OnPropertyChange(i, null, ref bReload);
			}
			catch{}
			this.bLoaded = true;
		}
		public EPWEB.IEPUIDesigner GroupOwner
		{
			get
			{
				return grpOwner;
			}
			set
			{
				grpOwner = value;
			}
		}
		/// <summary>
		/// Returns the localized event name, or an empty string for an unknown ID.
		/// </summary>
		public string getEventNameByID(int eventID)
		{
			int i = EPPop.EPReceiveMail.EventIDtoIndex(eventID);
			if((i>=0) && (i<EPPop.EPReceiveMail.EventNames.Length))
				return EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objUIEvent, (ushort)i);
			else
				return "";		
		}
		/// <summary>
		/// Closes an open POP connection when the host closes the control.
		/// </summary>
		public void OnClosing()
		{
			if(objPOP.POP_Connected)
				objPOP.POP_disconnect();
		}
		public void OnLanguageChange(){}
		public string getEventDescByID(int eventID)
		{
			int i = EPPop.EPReceiveMail.EventIDtoIndex(eventID);
			if((i>=0) && (i<EPPop.EPReceiveMail.EventDescs.Length))
				return EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objUIEventDesc, (ushort)i);
			else
				return "";		
		}
		public void OnSetMethodParameter(EPWEB.clsMethod Method)
		{}
		public object getRunData(string dataName)
		{
			return null;
		}
		/// <summary>
		/// Writes the current name back into the Name descriptor and marks the control loaded.
		/// </summary>
		public void setDefault()
		{
			this[ID_Name].objProperty.setProperty(this.InstanceName);
			bLoaded = true;
		}
		public DialogResult SetActionParameters(EPWEB.clsMethod Method, EPWEB.clsAction objAct)
		{
			return DialogResult.Retry;
		}
		public void OnRebindData()
		{}
		#endregion
		public short Version
		{
			get
			{
				return EPPop.EPReceiveMail.VERSION;
			}
		}
		public int getEventCount()
		{
			return EPPop.EPReceiveMail.eventCount;
		}
		/// <summary>
		/// Goes through EventIDtoIndex; unknown IDs give -1, which getEventByIndex turns into null.
		/// </summary>
		public EPWEB.IEvent getEventByID(int eventID)
		{
			return this.getEventByIndex(EPPop.EPReceiveMail.EventIDtoIndex(eventID));
		}
		public int getMethodCount()
		{
			return EPPop.EPReceiveMail.MethodCount;
		}
		#region DO(index)
	
		/// <summary>
		/// Runs one host action by method ID. No case catches on its own; any exception reaches the
		/// single catch below and goes to NotifyException instead of the caller. The long-running
		/// cases share one pattern: set the wait cursor on the hosting form and the control, do the
		/// work, then restore the control to its Cursor property (default when unset) and the form
		/// to its saved cursor.
		/// </summary>
		public void DO(EPWEB.clsAction objAction, object sender, EPWEB.EPSTDEventArgs e)
		{
			try
			{
				//save the cursor of hosting form before DO
				Form form = null;
				Cursor oldCursor = null;
				switch(objAction.nMethodID)
				{
						//Set Property
					case EPPop.EPReceiveMail.IDM_SetProp: 
						// Parameter 0 must carry both the performer-property wrapper and, as its
						// value, the chosen property; the value parameter is read with that
						// property's AdditionalID so multi-valued properties get the right entry.
						EPWEB.clsPropPerformerProp owner = objAction.methodParams[0] as EPWEB.clsPropPerformerProp;
						EPWEB.clsPerformerProp prop = objAction.methodParams[0].getValue() as EPWEB.clsPerformerProp;
						if((prop!=null) && (owner!=null))
							this.setProperty(prop.PropertyID, prop.AdditionalID, objAction.methodParams[1].getCoreValue(prop.AdditionalID));
						break;
						//assign actions
					case EPPop.EPReceiveMail.IDM_AssignActs:
						EPWEB.clsEventID evt = objAction.methodParams[0].getCoreValue() as EPWEB.clsEventID;
						if(evt!=null)
						{
							EPWEB.clsPerformerActions acts = objAction.methodParams[1].getCoreValue() as EPWEB.clsPerformerActions;
							if(acts!=null)
							{
								// The target event is resolved by ID; the task comes from the
								// global loader, with bIsTask inverted as its first argument, and
								// replaces whatever task the event held.
								EPWEB.IEvent ep = getEventByID(evt.EventID);
								if((ep!=null)&&(EPControl.clsAppGlobals.OnLoadEventHandler!=null))
								{
									EPControl.clsTask objTask = EPControl.clsAppGlobals.OnLoadEventHandler(!acts.bIsTask, acts.ActionID);
									ep.getBaseEvent().setTask(objTask);
								}
							}
						}
						break;
					case EPPop.EPReceiveMail.IDM_Connect:
						form = this.FindForm();
						if(form!=null)
						{
							oldCursor = form.Cursor;
							form.Cursor = Cursors.WaitCursor;
						}
						this.Cursor = Cursors.WaitCursor;
						// GetHeaders clears the old rows before connecting, so Connect always
						// rebuilds the list.
						this.GetHeaders();
						object oCur = this.propDescs[ID_Cursor].objProperty.getCoreValue();
						if (oCur == null)
							this.Cursor = Cursors.Default;
						else
							this.Cursor = EPWEB.clsPropCursor.ToEPCursor(oCur).cur;
						if(form!=null)
						{
							if (oldCursor != null)
								form.Cursor = oldCursor;
							else
								form.Cursor = Cursors.Default;
						}
						break;
					case EPPop.EPReceiveMail.IDM_Disconnect:
						this.objPOP.POP_disconnect();
						// Rows are cleared only when ClearItems is true, its default; Disconnected
						// is raised in both cases.
						if(EPWEB.clsProperty.ToBool(this.propDescs[ID_ClearItems].objProperty.getCoreValue()))
							this.Items.Clear();
						this.eDisconnect.epHandler(this,new EventArgs());
						break;
					case EPPop.EPReceiveMail.IDM_Download:	//Download
						// Without a connection or without a selected row, nothing happens and no
						// event is raised.
						if((objPOP.POP_Connected)&&(this.SelectedItems!=null)&&(this.SelectedItems.Count>0))
						{
							form = this.FindForm();
							if(form!=null)
							{
								oldCursor = form.Cursor;
								form.Cursor = Cursors.WaitCursor;
							}
							this.Cursor = Cursors.WaitCursor;
							bCancel = false;
							for(int i=0; i<this.SelectedItems.Count; i++)
							{
								// The selected row's index is used as the mail index and becomes
								// the current mail, so event handlers can read that mail's
								// properties.
								this.nCurMailIndex = this.SelectedItems[i].Index;
								if(this.objPOP.POP_downloadMail(this.nCurMailIndex))
								{
									this.SelectedItems[i].ImageIndex = IMG_GOTMAIL;
									// Column 6 is rewritten with the attachment count after the
									// download, because the header row was built before the body
									// was fetched.
									this.SelectedItems[i].SubItems[6].Text = objPOP.RCV_AttachmentCount(this.nCurMailIndex).ToString();
									eDownloaded.epHandler(this,new EventArgs());
								}
								else
								{
									this.SelectedItems[i].ImageIndex = IMG_ERRMAIL;
									eDnFailed.epHandler(this,new EventArgs());
								}
								// DoEvents lets queued input and actions run between mails, which
								// is how a Cancel action can set bCancel while this loop is
								// running; it also means handlers can change the selection or the
								// list mid-loop.
								System.Windows.Forms.Application.DoEvents();	//This is crusial!!
								if(bCancel)
									break;
							}
							// AllDownloaded is raised only when the loop was not cancelled; a
							// cancelled Download raises nothing further.
							if(!bCancel)
								eAllDownloaded.epHandler(this,new EventArgs());
							object curVal = this.propDescs[ID_Cursor].objProperty.getCoreValue();
							if (curVal == null)
								this.Cursor = Cursors.Default;
							else
								this.Cursor = EPWEB.clsPropCursor.ToEPCursor(curVal).cur;
							if(form!=null)
							{
								if (oldCursor != null)
									form.Cursor = oldCursor;
								else
									form.Cursor = Cursors.Default;
							}
						}
						break;
					case EPPop.EPReceiveMail.IDM_DownloadAll:
						// Not connected: nothing happens and no event is raised. Connected with an
						// empty list: AllDownloaded is raised at once, without the wait cursor.
						if(objPOP.POP_Connected)
						{
							if(this.Items.Count>0)
							{
								form = this.FindForm();
								if(form!=null)
								{
									oldCursor = form.Cursor;
									form.Cursor = Cursors.WaitCursor;
								}
								this.Cursor = Cursors.WaitCursor;
								bCancel = false;
								for(int i=0; i<this.Items.Count; i++)
								{
									this.nCurMailIndex = i;
									if(this.objPOP.POP_downloadMail(this.nCurMailIndex))
									{
										this.Items[i].ImageIndex = IMG_GOTMAIL;
										this.Items[i].SubItems[6].Text = objPOP.RCV_AttachmentCount(i).ToString();
										this.eDownloaded.epHandler(this,new EventArgs());
									}
									else
									{
										this.Items[i].ImageIndex = IMG_ERRMAIL;
										this.eDnFailed.epHandler(this,new EventArgs());
									}
									System.Windows.Forms.Application.DoEvents();	//This is crusial!!
									if(bCancel)
										break;
								}
								// Unlike Download, a cancelled DownloadAll reports the stop
								// through DownloadFail.
								if(bCancel)
									this.eDnFailed.epHandler(this,new EventArgs());
								else
									this.eAllDownloaded.epHandler(this,new EventArgs());
								object curVal = this.propDescs[ID_Cursor].objProperty.getCoreValue();
								if (curVal == null)
									this.Cursor = Cursors.Default;
								else
									this.Cursor = EPWEB.clsPropCursor.ToEPCursor(curVal).cur;
								if(form!=null)
								{
									if (oldCursor != null)
										form.Cursor = oldCursor;
									else
										form.Cursor = Cursors.Default;
								}
							}
							else
								this.eAllDownloaded.epHandler(this,new EventArgs());
						}
						break;
					case EPPop.EPReceiveMail.IDM_Cancel:
						// Only sets the flag; a running loop sees it after its next DoEvents call,
						// so the mail in progress still finishes.
						bCancel = true;
						break;
					case EPPop.EPReceiveMail.IDM_Delete:
						if((objPOP.POP_Connected)&&(this.SelectedItems!=null)&&(this.SelectedItems.Count>0))
						{
							form = this.FindForm();
							if(form!=null)
							{
								oldCursor = form.Cursor;
								form.Cursor = Cursors.WaitCursor;
							}
							this.Cursor = Cursors.WaitCursor;
							bCancel = false;
							for(int i=0; i<this.SelectedItems.Count; i++)
							{
								this.nCurMailIndex = this.SelectedItems[i].Index;
								// Deleted rows stay in the list with the deleted icon, so row
								// indexes keep matching mail indexes.
								if(objPOP.POP_deleteMail(this.nCurMailIndex))
								{
									this.SelectedItems[i].ImageIndex = IMG_DELMAIL;
									eDeleted.epHandler(this,new EventArgs());
								}
								else
								{
									this.SelectedItems[i].ImageIndex = IMG_ERRMAIL;
									eDeleteFailed.epHandler(this,new EventArgs());
								}
								System.Windows.Forms.Application.DoEvents();	//This is crusial!!
								if(bCancel)
									break;
							}
							if(!bCancel)
								eAllDeleted.epHandler(this,new EventArgs());
							object curVal = this.propDescs[ID_Cursor].objProperty.getCoreValue();
							if (curVal == null)
								this.Cursor = Cursors.Default;
							else
								this.Cursor = EPWEB.clsPropCursor.ToEPCursor(curVal).cur;
							if(form!=null)
							{
								if (oldCursor != null)
									form.Cursor = oldCursor;
								else
									form.Cursor = Cursors.Default;
							}
						}
						break;
					case EPPop.EPReceiveMail.IDM_DeleteAll:
						// Unlike DownloadAll, an empty list or a missing connection raises no
						// event at all.
						if ((objPOP.POP_Connected) && (this.Items.Count > 0)) 
						{
							form = this.FindForm();
							if(form!=null)
							{
								oldCursor = form.Cursor;
								form.Cursor = Cursors.WaitCursor;
							}
							this.Cursor = Cursors.WaitCursor;
							bCancel = false;
							for(int i=0; i<this.Items.Count; i++)
							{
								this.nCurMailIndex = i;
								if(objPOP.POP_deleteMail(this.nCurMailIndex))
								{
									this.Items[i].ImageIndex = IMG_DELMAIL;
									eDeleted.epHandler(this,new EventArgs());
								}
								else
								{
									this.Items[i].ImageIndex = IMG_ERRMAIL;
									eDeleteFailed.epHandler(this,new EventArgs());
								}
								System.Windows.Forms.Application.DoEvents();	//This is crusial!!
								if(bCancel)
									break;
							}
							if(!bCancel)
								eAllDeleted.epHandler(this,new EventArgs());
							object curVal = this.propDescs[ID_Cursor].objProperty.getCoreValue();
							if (curVal == null)
								this.Cursor = Cursors.Default;
							else
								this.Cursor = EPWEB.clsPropCursor.ToEPCursor(curVal).cur;
							if(form!=null)
							{
								if (oldCursor != null)
									form.Cursor = oldCursor;
								else
									form.Cursor = Cursors.Default;
							}
						}
						break;
					case EPPop.EPReceiveMail.IDM_Select:
						// Out-of-range indexes are ignored. The row is selected without clearing
						// others, so with MultiSelect on earlier selections remain; the current
						// mail moves to the index either way.
						int index = EPWEB.clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
						if((index>=0) && (index<this.Items.Count))
						{
							this.nCurMailIndex = index;
							this.Items[index].Selected = true;
						}
						break;
					case EPPop.EPReceiveMail.IDM_ClearSelect:
						// Deselects every row but leaves nCurMailIndex as it was, so mail
						// properties still read the last current mail.
						for(int i=0; i<this.Items.Count; i++)
							this.Items[i].Selected = false;
						break;
					case EPPop.EPReceiveMail.IDM_Filenames:	//GetAttachFiles
						// The parameter is a performer reference whose Owner must be an Array
						// performer. The array is reset through MakeStringArray and then receives
						// the attachment names of the current mail in attachment order; with no
						// current mail or no attachments it is left just reset.
						EPWEB.clsPerformer pf = objAction.methodParams[0].getCoreValue() as EPWEB.clsPerformer;
						if(pf!=null)
						{
							EPControl.IEPArray objRes = pf.Owner as EPControl.IEPArray;
							if(objRes!=null)
							{
								objRes.MakeStringArray(null);
								if((nCurMailIndex>=0) && (nCurMailIndex < this.Items.Count))
								{
									int nFile = objPOP.RCV_AttachmentCount(nCurMailIndex);
									if(nFile > 0)
									{
										for(int i=0; i<nFile; i++)
										{
											objRes.AppendItem(objPOP.RCV_Attachment(nCurMailIndex, i));
										}
									}
								}
							}
						}						
						break;
					case EPPop.EPReceiveMail.IDM_Execute:
						// Uses getValue rather than getCoreValue to obtain the actions object
						// passed to actOnAll.
						EPWEB.clsPerformerActions tasks = objAction.methodParams[0].getValue() as EPWEB.clsPerformerActions;
						if(tasks!=null)
							actOnAll(tasks, sender, e);
						break;
					case EPPop.EPReceiveMail.IDM_BringUp:
						BringToFront();
						break;
				}
			}// try
			catch(Exception ex)
			{
				EPWEB.clsAppGlobals.NotifyException(this, ex);
			}
		}

		#endregion
		#region Property
		/// <summary>
		/// Slot i must hold the texts for property ID i; InitUIRes copies them as default texts.
		/// </summary>
		static private void initPropertyNames()
		{
			EPPop.EPReceiveMail.PROPNames[0] = "Name";
			EPPop.EPReceiveMail.PROPDescs[0] = "The name";
			EPPop.EPReceiveMail.PROPNames[1] = "Left";
			EPPop.EPReceiveMail.PROPDescs[1] = "Left side position";
			EPPop.EPReceiveMail.PROPNames[2] = "Top";
			EPPop.EPReceiveMail.PROPDescs[2] = "Top side position";
			EPPop.EPReceiveMail.PROPNames[3] = "Width";
			EPPop.EPReceiveMail.PROPDescs[3] = "Width";
			EPPop.EPReceiveMail.PROPNames[4] = "Height";
			EPPop.EPReceiveMail.PROPDescs[4] = "Height";
			EPPop.EPReceiveMail.PROPNames[5] = "Visible";
			EPPop.EPReceiveMail.PROPDescs[5] = "Determines whether it is visible or hidden. If it is hidden, Delete method will not work properly.";
			EPPop.EPReceiveMail.PROPNames[6] = "Enabled";
			EPPop.EPReceiveMail.PROPDescs[6] = "Indicates whether it is enabled.";
			EPPop.EPReceiveMail.PROPNames[7] = "TabOrder";
			EPPop.EPReceiveMail.PROPDescs[7] = "Determines the order it gets focus when the user press TAB key.";
			EPPop.EPReceiveMail.PROPNames[8] = "Cursor";
			EPPop.EPReceiveMail.PROPDescs[8] = "The cursor that appears when the mouse passes over the object";
			EPPop.EPReceiveMail.PROPNames[9] = "Port";
			EPPop.EPReceiveMail.PROPDescs[9] = "Port number for POP3 mail server. Usually it is 110.";
			EPPop.EPReceiveMail.PROPNames[10] = "POP3 Server";
			EPPop.EPReceiveMail.PROPDescs[10] = "POP3 mail server name.";
			EPPop.EPReceiveMail.PROPNames[11] = "Timeout";
			EPPop.EPReceiveMail.PROPDescs[11] = "Timeout value for connecting to the POP3 mail server.";
			EPPop.EPReceiveMail.PROPNames[12] = "UserName";
			EPPop.EPReceiveMail.PROPDescs[12] = "User name for logging into the POP3 mail server.";
			EPPop.EPReceiveMail.PROPNames[13] = "Password";
			EPPop.EPReceiveMail.PROPDescs[13] = "Password for logging into the POP3 mail server.";
			EPPop.EPReceiveMail.PROPNames[14] = "AttachPath";
			EPPop.EPReceiveMail.PROPDescs[14] = "The firectory to save the attached files when downliading emails.";
			EPPop.EPReceiveMail.PROPNames[15] = "CurrentIndex";
			EPPop.EPReceiveMail.PROPDescs[15] = "It is the current index for the email header. If multiple-selection is allowed, this is not necessarily the selected mail header. It indicates the mail header the user clicks on, or the email being downloaded.";
			EPPop.EPReceiveMail.PROPNames[16] = "MultiSelect";
			EPPop.EPReceiveMail.PROPDescs[16] = "It indicates whether multiple-selection is allowed.";
			EPPop.EPReceiveMail.PROPNames[17] = "SelectCount";
			EPPop.EPReceiveMail.PROPDescs[17] = "The number of email headers currently selected.";
			EPPop.EPReceiveMail.PROPNames[18] = "ItemCount";
			EPPop.EPReceiveMail.PROPDescs[18] = "The number of all email headers.";
			EPPop.EPReceiveMail.PROPNames[19] = "Connected";
			EPPop.EPReceiveMail.PROPDescs[19] = "Indicates if this performer is currently connected to the POP3 server or not.";
			EPPop.EPReceiveMail.PROPNames[20] = "LastError";
			EPPop.EPReceiveMail.PROPDescs[20] = "Error message for the last email operation.";
			EPPop.EPReceiveMail.PROPNames[21] = "Subject";
			EPPop.EPReceiveMail.PROPDescs[21] = "It is the email subject for the current email.";
			EPPop.EPReceiveMail.PROPNames[22] = "From";
			EPPop.EPReceiveMail.PROPDescs[22] = "It is the email sender address for the current email.";
			EPPop.EPReceiveMail.PROPNames[23] = "To";
			EPPop.EPReceiveMail.PROPDescs[23] = "It is the email recipient address for the current email.";
			EPPop.EPReceiveMail.PROPNames[24] = "Time";
			EPPop.EPReceiveMail.PROPDescs[24] = "It is the email time for the current email.";
			EPPop.EPReceiveMail.PROPNames[25] = "HeaderOK";
			EPPop.EPReceiveMail.PROPDescs[25] = "It indicates whether the email header has been downloaded succeffuly for the current email.";
			EPPop.EPReceiveMail.PROPNames[26] = "MessageOK";
			EPPop.EPReceiveMail.PROPDescs[26] = "It indicates whether the email contents have been downloaded successfully for the current email.";
			EPPop.EPReceiveMail.PROPNames[27] = "Deleted";
			EPPop.EPReceiveMail.PROPDescs[27] = "It indicates whether the current email has been deleted.";
			EPPop.EPReceiveMail.PROPNames[28] = "Body";
			EPPop.EPReceiveMail.PROPDescs[28] = "It is the email body for the current email.";
			EPPop.EPReceiveMail.PROPNames[29] = "FileCount";
			EPPop.EPReceiveMail.PROPDescs[29] = "It is the number of files attached to the current email.";
			EPPop.EPReceiveMail.PROPNames[30] = "DoubleClickAct";
			EPPop.EPReceiveMail.PROPDescs[30] = "If it is set to True, the user may double-click a mail header to download the mail contents.";
			EPPop.EPReceiveMail.PROPNames[31] = "ClearItems";
			EPPop.EPReceiveMail.PROPDescs[31] = "If it is set to True, the email header will be cleared from the list on disconnecting from the POP3 mail server.";
			EPPop.EPReceiveMail.PROPNames[32] = "AllowDrop";
			EPPop.EPReceiveMail.PROPDescs[32] = "Determines if the performer will receive drag-drop notifications and generate related events";
			EPPop.EPReceiveMail.PROPNames[33] = "DropTypes";
			EPPop.EPReceiveMail.PROPDescs[33] = "It includes the data types this performer will accept when the data is dropped to it. A Drop event will be fired when an accepted data is dropped.";
			EPPop.EPReceiveMail.PROPNames[34] = "DropData";
			EPPop.EPReceiveMail.PROPDescs[34] = "This is the data dragged over or dropped to this performer. You may only use this property in drag/drop events.";
			EPPop.EPReceiveMail.PROPNames[35] = "AllowDrag";
			EPPop.EPReceiveMail.PROPDescs[35] = "Determines if the performer can be dragged. If it is true, hold down left mouse button and move the mouse will start dragging this performer.";
			EPPop.EPReceiveMail.PROPNames[36] = "DragCursor";
			EPPop.EPReceiveMail.PROPDescs[36] = "This is the cursor you want to use when this performer is dragged over an object and that object will accept the drop of this performer.";
			EPPop.EPReceiveMail.PROPNames[37] = "NoDropCursor";
			EPPop.EPReceiveMail.PROPDescs[37] = "This is the cursor you want to use when this performer is dragged over an object and that object will accept the drop of this performer.";
			EPPop.EPReceiveMail.PROPNames[38] = "Z-Order";
			EPPop.EPReceiveMail.PROPDescs[38] = "Z-position of this control. The control with larger z-order number is on the front of other controls with smaller z-order numbers.";
			EPPop.EPReceiveMail.PROPNames[39] = "Cc";
			EPPop.EPReceiveMail.PROPDescs[39] = "It is the cc email address for the current email.";
			EPPop.EPReceiveMail.PROPNames[40] = "Dock";
			EPPop.EPReceiveMail.PROPDescs[40] = "Specifies the position and manner in which a control is docked.";
		}
		/// <summary>
		/// Creates one descriptor per property ID with its default value, such as port 110, timeout
		/// 60, width and height 100, and DoubleClickAct and ClearItems true. Header and state
		/// properties are marked read-only because the indexer recomputes them on each read.
		/// AssignOwner runs last, after every slot is filled.
		/// </summary>
		private void initPropertyTypes()
		{
			// Init default property types
			propDescs[EPPop.EPReceiveMail.ID_Name] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_Name, false, "");
			propDescs[EPPop.EPReceiveMail.ID_Name].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_Name].nAttributes = 1;
			propDescs[EPPop.EPReceiveMail.ID_Left] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_Left, true, 0);
			propDescs[EPPop.EPReceiveMail.ID_Top] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_Top, true, 0);
			propDescs[EPPop.EPReceiveMail.ID_Width] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_Width, true, 100);
			propDescs[EPPop.EPReceiveMail.ID_Height] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_Height, true, 100);
			propDescs[EPPop.EPReceiveMail.ID_Visible] = new EPWEB.clsPropBoolDesc(EPPop.EPReceiveMail.ID_Visible, true, true);
			propDescs[EPPop.EPReceiveMail.ID_Enabled] = new EPWEB.clsPropBoolDesc(EPPop.EPReceiveMail.ID_Enabled, true, true);
			propDescs[EPPop.EPReceiveMail.ID_TabOrder] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_TabOrder, true, 0);
			propDescs[EPPop.EPReceiveMail.ID_Cursor] = new EPWEB.clsPropCursorDesc(EPPop.EPReceiveMail.ID_Cursor, true, new EPWEB.EPCursor());
			propDescs[EPPop.EPReceiveMail.ID_Port] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_Port, false, 110);
			// Server, user name, password and attach path use clsPropRunData1Desc; GetHeaders
			// reads all four again at connect time.
			propDescs[EPPop.EPReceiveMail.ID_ServerName] = new EPWEB.clsPropRunData1Desc(EPPop.EPReceiveMail.ID_ServerName, false, "");
			propDescs[EPPop.EPReceiveMail.ID_Timeout] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_Timeout, false, 60);
			propDescs[EPPop.EPReceiveMail.ID_UserName] = new EPWEB.clsPropRunData1Desc(EPPop.EPReceiveMail.ID_UserName, false, "");
			propDescs[EPPop.EPReceiveMail.ID_Password] = new EPWEB.clsPropRunData1Desc(EPPop.EPReceiveMail.ID_Password, false, "");
			propDescs[EPPop.EPReceiveMail.ID_AttachPath] = new EPWEB.clsPropRunData1Desc(EPPop.EPReceiveMail.ID_AttachPath, false, "");
			propDescs[EPPop.EPReceiveMail.ID_CurIndex] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_CurIndex, false, "");
			propDescs[EPPop.EPReceiveMail.ID_MultiSel] = new EPWEB.clsPropBoolDesc(EPPop.EPReceiveMail.ID_MultiSel, false, true);
			propDescs[EPPop.EPReceiveMail.ID_SelCount] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_SelCount, false, 0);
			propDescs[EPPop.EPReceiveMail.ID_SelCount].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_SelCount].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_ItemCount] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_ItemCount, false, 0);
			propDescs[EPPop.EPReceiveMail.ID_ItemCount].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_ItemCount].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_Connected] = new EPWEB.clsPropBoolDesc(EPPop.EPReceiveMail.ID_Connected, false, false);
			propDescs[EPPop.EPReceiveMail.ID_Connected].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_Connected].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_LastError] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_LastError, false, "");
			propDescs[EPPop.EPReceiveMail.ID_LastError].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_LastError].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_Subject] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_Subject, false, "");
			propDescs[EPPop.EPReceiveMail.ID_Subject].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_Subject].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_From] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_From, false, "");
			propDescs[EPPop.EPReceiveMail.ID_From].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_From].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_To] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_To, false, "");
			propDescs[EPPop.EPReceiveMail.ID_To].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_To].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_Cc] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_Cc, false, "");
			propDescs[EPPop.EPReceiveMail.ID_Cc].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_Cc].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_MsgTime] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_MsgTime, false, DateTime.Now);
			propDescs[EPPop.EPReceiveMail.ID_MsgTime].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_MsgTime].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_HeaderOK] = new EPWEB.clsPropBoolDesc(EPPop.EPReceiveMail.ID_HeaderOK, false, "");
			propDescs[EPPop.EPReceiveMail.ID_HeaderOK].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_HeaderOK].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_MsgOK] = new EPWEB.clsPropBoolDesc(EPPop.EPReceiveMail.ID_MsgOK, false, "");
			propDescs[EPPop.EPReceiveMail.ID_MsgOK].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_MsgOK].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_MsgDeleted] = new EPWEB.clsPropBoolDesc(EPPop.EPReceiveMail.ID_MsgDeleted, false, "");
			propDescs[EPPop.EPReceiveMail.ID_MsgDeleted].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_MsgDeleted].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_Body] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_Body, false, "");
			propDescs[EPPop.EPReceiveMail.ID_Body].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_Body].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_FileCount] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_FileCount, false, 0);
			propDescs[EPPop.EPReceiveMail.ID_FileCount].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_FileCount].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_DblAct] = new EPWEB.clsPropBoolDesc(EPPop.EPReceiveMail.ID_DblAct, false, true);
			propDescs[EPPop.EPReceiveMail.ID_ClearItems] = new EPWEB.clsPropBoolDesc(EPPop.EPReceiveMail.ID_ClearItems, false, true);
			propDescs[EPPop.EPReceiveMail.ID_AllowDrop] = new EPWEB.clsPropBoolDesc(EPPop.EPReceiveMail.ID_AllowDrop, false, false);
			propDescs[EPPop.EPReceiveMail.ID_DropTypes] = new EPWEB.PropDropTypesDesc(EPPop.EPReceiveMail.ID_DropTypes, false, null);
			propDescs[EPPop.EPReceiveMail.ID_DropData] = new EPWEB.PropDropDataDesc(EPPop.EPReceiveMail.ID_DropData, false, null);
			propDescs[EPPop.EPReceiveMail.ID_DropData].bRuntimeReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_DropData].bReadOnly = true;
			propDescs[EPPop.EPReceiveMail.ID_AllowDrag] = new EPWEB.clsPropBoolDesc(EPPop.EPReceiveMail.ID_AllowDrag, false, false);
			// The drag cursors are file paths chosen with a .cur filter; OnMouseMove loads them
			// when a drag starts.
			propDescs[EPPop.EPReceiveMail.ID_DragCursor] = new EPWEB.clsPropFileDesc(EPPop.EPReceiveMail.ID_DragCursor, false, "");
			((EPWEB.clsPropFileDesc)propDescs[EPPop.EPReceiveMail.ID_DragCursor]).sTitle = "Select drag cursor";
			((EPWEB.clsPropFileDesc)propDescs[EPPop.EPReceiveMail.ID_DragCursor]).sFilter = "Cursor|*.cur";
			propDescs[EPPop.EPReceiveMail.ID_NoDropCurs] = new EPWEB.clsPropFileDesc(EPPop.EPReceiveMail.ID_NoDropCurs, false, "");
			((EPWEB.clsPropFileDesc)propDescs[EPPop.EPReceiveMail.ID_NoDropCurs]).sTitle = "Select no-drop cursor";
			((EPWEB.clsPropFileDesc)propDescs[EPPop.EPReceiveMail.ID_NoDropCurs]).sFilter = "Cursor|*.cur";
			propDescs[EPPop.EPReceiveMail.ID_ZOrder] = new EPWEB.clsPropertyDesc(EPPop.EPReceiveMail.ID_ZOrder, false, 0);
			propDescs[EPPop.EPReceiveMail.ID_Dock] = new EPWEB.PropDockStyleDesc(EPPop.EPReceiveMail.ID_Dock, false, DockStyle.None);
			EPWEB.clsProperty.AssignOwner(this);
		}

		/// <summary>
		/// Returns the descriptor for a property ID after refreshing it from live state, so reads
		/// reflect the control and the POP object rather than the last stored value. Returns null
		/// outside 0 to 40.
		/// </summary>
		public EPWEB.clsPropertyDesc this[int index]
		{
			get
			{
				if((index>=0) && (index <propDescs.Length))
				{
				EPWEB.clsPropertyDesc objProp = propDescs[index];
				switch(index)
				{
					case EPPop.EPReceiveMail.ID_Left:
						// Left and Top are synced by EPForm helpers; the descriptor itself is
						// returned unchanged.
						EPWEB.EPForm.SetControlLeft(this);
						break;
					case EPPop.EPReceiveMail.ID_Top:
						EPWEB.EPForm.SetControlTop(this);
						break;
					case EPPop.EPReceiveMail.ID_Width:
						this.propDescs[EPPop.EPReceiveMail.ID_Width].objProperty.setProperty(this.Size.Width);
						objProp = this.propDescs[EPPop.EPReceiveMail.ID_Width];
						break;
					case EPPop.EPReceiveMail.ID_Height:
						this.propDescs[EPPop.EPReceiveMail.ID_Height].objProperty.setProperty(this.Size.Height);
						objProp = this.propDescs[EPPop.EPReceiveMail.ID_Height];
						break;
					// In run mode the descriptor takes the control's real state. In design mode
					// the control is forced enabled here, and visible in the next case, while the
					// descriptor keeps the designed value, so the control stays usable in the
					// designer.
					case EPPop.EPReceiveMail.ID_Enabled:
						if(EPControl.clsAppGlobals.RunMode)
							this.propDescs[EPPop.EPReceiveMail.ID_Enabled].objProperty.setProperty(this.Enabled);
						else
							this.Enabled = true;
						objProp = this.propDescs[EPPop.EPReceiveMail.ID_Enabled];
						break;
					case EPPop.EPReceiveMail.ID_Visible:
						if(EPControl.clsAppGlobals.RunMode)
							this.propDescs[EPPop.EPReceiveMail.ID_Visible].objProperty.setProperty(this.Visible);
						else
							this.Visible = true;
						objProp = this.propDescs[EPPop.EPReceiveMail.ID_Visible];
						break;
					case EPPop.EPReceiveMail.ID_CurIndex:
						objProp.objProperty.setProperty(nCurMailIndex);
						break;
					case EPPop.EPReceiveMail.ID_SelCount:
						if(this.SelectedItems == null)
							objProp.objProperty.setProperty(0);
						else
							objProp.objProperty.setProperty(this.SelectedItems.Count);
						break;
					case EPPop.EPReceiveMail.ID_ItemCount:
						objProp.objProperty.setProperty(this.Items.Count);
						break;
					case EPPop.EPReceiveMail.ID_Connected:
						objProp.objProperty.setProperty(this.objPOP.POP_Connected);
						break;
					case EPPop.EPReceiveMail.ID_LastError:
						objProp.objProperty.setProperty(this.objPOP.POP_getLastErr());
						break;
					// Mail fields read the current mail. With no current mail, as at start when
					// nCurMailIndex is -1, or an index at or past getMailCount(), the value
					// becomes an empty string.
					case EPPop.EPReceiveMail.ID_Subject:
						if((nCurMailIndex >= 0)&&(nCurMailIndex<this.objPOP.getMailCount()))
							objProp.objProperty.setProperty(this.objPOP.RCV_Subject(nCurMailIndex));
						else
							objProp.objProperty.setProperty("");
						break;
					case EPPop.EPReceiveMail.ID_From:
						if((nCurMailIndex >= 0)&&(nCurMailIndex<this.objPOP.getMailCount()))
							objProp.objProperty.setProperty(this.objPOP.RCV_From(nCurMailIndex));
						else
							objProp.objProperty.setProperty("");
						break;
					case EPPop.EPReceiveMail.ID_To:
						if((nCurMailIndex >= 0)&&(nCurMailIndex<this.objPOP.getMailCount()))
							objProp.objProperty.setProperty(this.objPOP.RCV_To(nCurMailIndex));
						else
							objProp.objProperty.setProperty("");
						break;
					case EPPop.EPReceiveMail.ID_Cc:
						if((nCurMailIndex >= 0)&&(nCurMailIndex<this.objPOP.getMailCount()))
							objProp.objProperty.setProperty(this.objPOP.RCV_Cc(nCurMailIndex));
						else
							objProp.objProperty.setProperty("");
						break;
					case EPPop.EPReceiveMail.ID_MsgTime:
						if((nCurMailIndex >= 0)&&(nCurMailIndex<this.objPOP.getMailCount()))
							objProp.objProperty.setProperty(this.objPOP.RCV_Date(nCurMailIndex));
						else
							objProp.objProperty.setProperty("");
						break;
					case EPPop.EPReceiveMail.ID_HeaderOK:
						if((nCurMailIndex >= 0)&&(nCurMailIndex<this.objPOP.getMailCount()))
							objProp.objProperty.setProperty(this.objPOP.RCV_HeaderOK(nCurMailIndex));
						else
							objProp.objProperty.setProperty("");
						break;
					case EPPop.EPReceiveMail.ID_MsgOK:
						if((nCurMailIndex >= 0)&&(nCurMailIndex<this.objPOP.getMailCount()))
							objProp.objProperty.setProperty(this.objPOP.RCV_MessageOK(nCurMailIndex));
						else
							objProp.objProperty.setProperty("");
						break;
					case EPPop.EPReceiveMail.ID_MsgDeleted:
						if((nCurMailIndex >= 0)&&(nCurMailIndex<this.objPOP.getMailCount()))
							objProp.objProperty.setProperty(this.objPOP.RCV_MessageDeleted(nCurMailIndex));
						else
							objProp.objProperty.setProperty("");
						break;
					case EPPop.EPReceiveMail.ID_Body:
						if((nCurMailIndex >= 0)&&(nCurMailIndex<this.objPOP.getMailCount()))
							objProp.objProperty.setProperty(this.objPOP.RCV_Message(nCurMailIndex));
						else
							objProp.objProperty.setProperty("");
						break;
					case EPPop.EPReceiveMail.ID_FileCount:
						if((nCurMailIndex >= 0)&&(nCurMailIndex<this.objPOP.getMailCount()))
							objProp.objProperty.setProperty(this.objPOP.RCV_AttachmentCount(nCurMailIndex));
						else
							objProp.objProperty.setProperty("");
						break;
				}
				return objProp;
				}
				return null;
			}
		}
		/// <summary>
		/// Returns the stored descriptor without the refresh the indexer performs.
		/// </summary>
		public EPWEB.clsPropertyDesc GetDescObject(int index)
		{
			if((index>=0) && (index < propDescs.Length))
				return propDescs[index];
			return null;
		}
		/// <summary>
		/// Stores a value, keyed for multi-valued properties, and applies it through
		/// OnPropertyChange only when the descriptor's setProperty returns true; out-of-range IDs
		/// are ignored.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if((index >= 0) && (index < propDescs.Length))
			{
				bool b;
				if(propDescs[index].objProperty.IsMultipleValued())
					b = propDescs[index].objProperty.setProperty(key, oValue);
				else
					b = propDescs[index].objProperty.setProperty(oValue);
				if(b)
				{
					bool bReload = false;
					this.OnPropertyChange(index, oValue, ref bReload);
				}
			}
		}
		//Number of properties
		public int Count
		{
			get
			{
				return EPPop.EPReceiveMail.PropertyCount;
			}
		}
		/// <summary>
		/// Reads through the indexer so computed properties are fresh, then returns the core value,
		/// keyed for multi-valued properties; null for an unknown ID.
		/// </summary>
		public object getProperty(int index,object key)
		{
			EPWEB.clsPropertyDesc objProp = this[index];
			if(objProp!=null)
			{
				if(objProp.objProperty.IsMultipleValued())
					return objProp.objProperty.getCoreValue(key);
				else
					return objProp.objProperty.getCoreValue();
			}
			return null;
		}


		/// <summary>
		/// Applies a property's stored core value to the control or the POP object; the value comes
		/// from the descriptor, not from rawData. Read-only and computed properties fall through
		/// with no effect but Changed. Any exception is swallowed, and Changed is then left as it
		/// was.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if((index>=0) && (index < EPPop.EPReceiveMail.PropertyCount))
			{
				try
				{
					object oVal = propDescs[index].objProperty.getCoreValue();
					switch(index)
					{
						case EPPop.EPReceiveMail.ID_Left:
							if (oVal != null) 
							{
								this.Left = EPWEB.clsProperty.ToInt(oVal);
							}
							break;
						case EPPop.EPReceiveMail.ID_Top:
							if (oVal != null) 
							{
								this.Top = EPWEB.clsProperty.ToInt(oVal);
							}
							break;
						case EPPop.EPReceiveMail.ID_Width:
							if (oVal != null) 
							{
								// Zero or negative sizes are ignored, so a width of 0 leaves the
								// control at its current width.
								int nWidth = EPWEB.clsProperty.ToInt(oVal);
								if(nWidth>0)
									this.Width = nWidth;
							}
							break;
						case EPPop.EPReceiveMail.ID_Height:
							if (oVal != null) 
							{
								int nHeight = EPWEB.clsProperty.ToInt(oVal);
								if(nHeight>0)
									this.Height = nHeight;
							}
							break;
						case EPPop.EPReceiveMail.ID_Visible:
							// Visible and Enabled reach the control only in run mode, matching the
							// indexer, which keeps the design-time control visible and enabled.
							if(EPWEB.clsAppGlobals.RunMode)
							{
								if (oVal != null) 
								{
									this.Visible = EPWEB.clsProperty.ToBool(oVal);
								}
							}
							break;
						case EPPop.EPReceiveMail.ID_Enabled:
							if(EPWEB.clsAppGlobals.RunMode)
							{
								if (oVal != null) 
								{
									this.Enabled = EPWEB.clsProperty.ToBool(oVal);
								}
							}
							break;
						case EPPop.EPReceiveMail.ID_TabOrder:
							if (oVal != null) 
							{
								this.TabIndex = EPWEB.clsProperty.ToInt(oVal);
							}
							break;
						case EPPop.EPReceiveMail.ID_Cursor:
							if ((oVal != null) && EPWEB.clsAppGlobals.RunMode)
							{
								this.Cursor = EPWEB.clsPropCursor.ToEPCursor(oVal).cur;
							}
							break;
						// Connection settings go straight into the POP object. Port and timeout
						// are set only through here, while host, user, password and attach path
						// are also re-read by GetHeaders.
						case EPPop.EPReceiveMail.ID_Port:
							this.objPOP.m_nPort = EPWEB.clsProperty.ToInt(oVal);
							break;
						case EPPop.EPReceiveMail.ID_ServerName:
							this.objPOP.m_sHost = EPWEB.clsProperty.ToString(oVal);
							break;
						case EPPop.EPReceiveMail.ID_Timeout:
							this.objPOP.m_nTimeout = EPWEB.clsProperty.ToInt(oVal);
							break;
						case EPPop.EPReceiveMail.ID_UserName:
							this.objPOP.m_sUser = EPWEB.clsProperty.ToString(oVal);
							break;
						case EPPop.EPReceiveMail.ID_Password:
							this.objPOP.m_sPassword = EPWEB.clsProperty.ToString(oVal);
							break;
						case EPPop.EPReceiveMail.ID_AttachPath:
							this.objPOP.POP_SetAttachPath(EPWEB.clsProperty.ToString(oVal));
							break;
						case EPPop.EPReceiveMail.ID_CurIndex:
							break;
						case EPPop.EPReceiveMail.ID_MultiSel:
							this.MultiSelect = EPWEB.clsProperty.ToBool(oVal);
							break;
						case EPPop.EPReceiveMail.ID_SelCount:
							break;
						case EPPop.EPReceiveMail.ID_ItemCount:
							break;
						case EPPop.EPReceiveMail.ID_Connected:
							break;
						case EPPop.EPReceiveMail.ID_LastError:
							break;
						case EPPop.EPReceiveMail.ID_Subject:
							break;
						case EPPop.EPReceiveMail.ID_From:
							break;
						case EPPop.EPReceiveMail.ID_To:
							break;
						case EPPop.EPReceiveMail.ID_Cc:
							break;
						case EPPop.EPReceiveMail.ID_MsgTime:
							break;
						case EPPop.EPReceiveMail.ID_HeaderOK:
							break;
						case EPPop.EPReceiveMail.ID_MsgOK:
							break;
						case EPPop.EPReceiveMail.ID_MsgDeleted:
							break;
						case EPPop.EPReceiveMail.ID_Body:
							break;
						case EPPop.EPReceiveMail.ID_FileCount:
							break;
						case EPPop.EPReceiveMail.ID_DblAct:
							break;
						case EPPop.EPReceiveMail.ID_ClearItems:
							break;
						case EPPop.EPReceiveMail.ID_AllowDrop:
							// In design mode AllowDrop is forced on; in run mode it follows the
							// property.
							if(EPWEB.clsAppGlobals.RunMode)
								this.AllowDrop = EPWEB.clsProperty.ToBool(this.propDescs[EPPop.EPReceiveMail.ID_AllowDrop].objProperty.getValue());
							else
								this.AllowDrop = true;
							break;
						// The accepted drop types are copied into the DropData descriptor, which
						// keeps its own list.
						case EPPop.EPReceiveMail.ID_DropTypes:
							((EPWEB.PropDropDataDesc)(this.propDescs[EPPop.EPReceiveMail.ID_DropData])).dataTypes = EPWEB.PropDropTypes.ToDropTypes(propDescs[index].objProperty.getCoreValue());
							break;
						case EPPop.EPReceiveMail.ID_DragCursor:
							break;
						case EPPop.EPReceiveMail.ID_NoDropCurs:
							break;
						case EPPop.EPReceiveMail.ID_ZOrder:
							// The form re-sorts its controls only once bLoaded is set, so the
							// replay in OnDeserialize does not reorder the form for every loaded
							// value.
							this.ZOrder = EPWEB.clsProperty.ToInt(this.propDescs[EPPop.EPReceiveMail.ID_ZOrder].objProperty.getCoreValue());
							if(bLoaded)
							{
								EPWEB.EPForm frm = this.FindForm() as EPWEB.EPForm;
								if((frm!=null) && (!frm.IsDisposed))
									frm.SetZOrders();
							}
							break;
						case EPPop.EPReceiveMail.ID_Dock:
							this.Dock = EPWEB.PropDockStyle.ToDockStyle(oVal);
							break;
					}
					Changed = true;
				}
				catch{}
			}
		}
		public string GetPropertyName(int index)
		{
			if((index>=0) && (index<EPPop.EPReceiveMail.PROPNames.Length))
				return EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objUIProperty, (ushort)index);
			else
				return "";
		}
		public string GetPropertyDesc(int index)
		{
			if((index>=0) && (index<EPPop.EPReceiveMail.PROPDescs.Length))
				return EPWEB.clsAppGlobals.objUIText.GetText(EPPop.EPReceiveMail.objUIPropertyDesc, (ushort)index);
			else
				return "";
		}
		/// <summary>
		/// Dirty flag for design-time edits; in run mode assignments are ignored, so changes made
		/// by a running program never mark the control changed.
		/// </summary>
		public bool Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				if(!EPControl.clsAppGlobals.RunMode)
					bDirty = value;
			}
		}
		#endregion
		#endregion
		#endregion
		#region Drag
		/// <summary>
		/// While this control is dragged, shows the custom drag cursor when the target allows a
		/// move and the no-drop cursor otherwise; if the cursor files could not be loaded,
		/// bUseCustomCursor is false and the default cursors are used.
		/// </summary>
		protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			if(bUseCustomCursor)
			{
				e.UseDefaultCursors = false;
				if((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
				{
					Cursor.Current = MyNormalCursor;
				}
				else
				{
					Cursor.Current = MyNoDropCursor;
				}
			}
		}
		//needed for drag
		Rectangle dragBoxFromMouseDown = Rectangle.Empty;
		/// <summary>
		/// Cursors loaded from the DragCursor and NoDropCursor files for one drag and disposed when
		/// it ends.
		/// </summary>
		Cursor MyNoDropCursor = null;
		Cursor MyNormalCursor = null;
		bool bUseCustomCursor = true;
		private Point screenOffset;
		/// <summary>
		/// Starts a drag of this control in run mode when AllowDrag is true and the mouse moves
		/// outside the box set on mouse-down with the left button held.
		/// </summary>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove (e);
			if(EPControl.clsAppGlobals.RunMode)
			{
				if(EPControl.clsProperty.ToBool(this.propDescs[EPPop.EPReceiveMail.ID_AllowDrag].objProperty.getCoreValue()))
				{
					if ((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
					{

						//if user has pressed the left button, check if the mouse has left the region this object occupies(in client space):
						//if so, start drag the object
						if ((dragBoxFromMouseDown != Rectangle.Empty) &&
							!dragBoxFromMouseDown.Contains(e.X, e.Y))
						{
							try
							{
								try
								{
									// If either file cannot be loaded, the drag still goes ahead
									// with default cursors.
									MyNormalCursor = new System.Windows.Forms.Cursor(EPControl.clsProperty.ToString(this.propDescs[EPPop.EPReceiveMail.ID_DragCursor].objProperty.getCoreValue()));
									MyNoDropCursor = new System.Windows.Forms.Cursor(EPControl.clsProperty.ToString(this.propDescs[EPPop.EPReceiveMail.ID_NoDropCurs].objProperty.getCoreValue()));
									bUseCustomCursor = true;
								}
								catch
								{
									bUseCustomCursor = false;
								}
							}
							finally
							{
								//The screenOffset is necessary when the following error happens:
								//Your DragEnter handler must not call IDataObject.GetData to retrieve the data being dragged.
								//In addtion, you won't get mouse move events anymore
								screenOffset = SystemInformation.WorkingArea.Location;
								//start drag to another EPForm
								// Proceed with the drag and drop, passing in the list item.                    
								DataObject dragData = new DataObject();
								dragData.SetData("performer", this); //Don't change "performer", drag/drop between EPForms relies on this string "performer"
								// DoDragDrop returns only when the drag has ended.
								DragDropEffects dropEffect = DoDragDrop(dragData, DragDropEffects.All);
								if(dropEffect!=DragDropEffects.None) //when dropped, mouse up event will not happen, so 
									eDropMe.epHandler(this,new EventArgs());

								if(MyNormalCursor!=null)
									MyNormalCursor.Dispose();
								if(MyNoDropCursor!=null)
									MyNoDropCursor.Dispose();
							}
						}
					}
				}
			}
		}
		private void SetDragBoxFromMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			// Remember a box of the drag size centred on the mouse-down point. Dragging starts
			// when the mouse moves out of it with the left button down.
			Size dragSize = SystemInformation.DragSize;
			// For example, a 4 by 4 drag size and a press at (50, 20) give a box from x 48 to 51
			// and y 18 to 21; moving to (52, 20) leaves it and starts a drag.
			dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
		}
		/// <summary>
		/// Clearing the box on release keeps OnMouseMove from starting a drag until the next press.
		/// </summary>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp (e);
			//set dragBoxFromMouseDown to empty so that dragging will not happen
			dragBoxFromMouseDown = Rectangle.Empty;
		}
		/// <summary>
		/// Decides whether dragged data matches DropTypes and, when drop is true, records the drop
		/// type and raises DragDrop. Formats are checked in the order the data object lists them.
		/// For file drops the list is scanned for any existing file and any existing folder, and
		/// the first DropTypes entry satisfied wins; SingleFile and MultipleFiles both accept a
		/// drop containing at least one existing file, whatever the count. With no DropTypes it
		/// returns false.
		/// </summary>
		protected bool GotDragData(System.Windows.Forms.DragEventArgs e, bool drop)
		{
			EPWEB.DropTypes dropTypes = EPWEB.PropDropTypes.ToDropTypes(this.propDescs[EPPop.EPReceiveMail.ID_DropTypes].objProperty.getCoreValue());
			//while the data type might be accepted, the containt might not be accepted.
			if(dropTypes.Count>0)
			{
				String[] fNames = e.Data.GetFormats(); //since it allows multiple formats
				if(fNames!=null)
				{
					for(int i=0; i<fNames.Length; i++)
					{
						if(fNames[i]==System.Windows.Forms.DataFormats.FileDrop)
						{
							//file copy would have to be enabled using Excute action!!
							Object objDrop = e.Data.GetData(fNames[i]); 
							bool bGotFile=false, bGotFolder=false;
							EPWEB.DropData dropData = new EPWEB.DropData();
							dropData.dropType = new EPWEB.DropType();
							dropData.data = objDrop;
							// DropData is stored before the type checks, so handlers can read it
							// even when the drop will be refused.
							this.propDescs[EPPop.EPReceiveMail.ID_DropData].objProperty.setProperty(dropData);
							if(objDrop!=null)
							{
								string[] objDropAsList = objDrop as System.String[];
								if( (objDropAsList!=null) && (objDropAsList.Length > 0))
								{
									for(int ii=0; ii < objDropAsList.Length; ii++)
									{
										if((!bGotFile)&&File.Exists(objDropAsList[ii]))
											bGotFile = true;
										if((!bGotFolder)&&Directory.Exists(objDropAsList[ii]))
											bGotFolder = true;
									}
								}
							}

							for(int ii=0; ii < dropTypes.Count; ii++)
							{
								if(dropTypes[ii] == EPWEB.enumDroptype.SingleFile)
								{
									if(bGotFile)
									{
										if(drop)
										{
											dropData.dropType.droptype = EPWEB.enumDroptype.SingleFile;
											this.eDragDrop.epHandler(this,new EventArgs());
										}
										return true;
									}
								}
								if(dropTypes[ii] == EPWEB.enumDroptype.SingleFolder)
								{
									if(bGotFolder)
									{
										if(drop)
										{
											dropData.dropType.droptype = EPWEB.enumDroptype.SingleFolder;
											this.eDragDrop.epHandler(this,new EventArgs());
										}
										return true;
									}
								}
								if(dropTypes[ii] == EPWEB.enumDroptype.MultipleFiles)
								{
									if(bGotFile)
									{
										if(drop)
										{
											dropData.dropType.droptype = EPWEB.enumDroptype.MultipleFiles;
											this.eDragDrop.epHandler(this,new EventArgs());
										}
										return true;
									}
								}
								if(dropTypes[ii] == EPWEB.enumDroptype.MultipleFolders)
								{
									if(bGotFolder)
									{
										if(drop)
										{
											dropData.dropType.droptype = EPWEB.enumDroptype.MultipleFolders;
											this.eDragDrop.epHandler(this,new EventArgs());
										}
										return true;
									}
								}
							}
							// A file drop with no matching type returns false at once, without
							// checking later formats.
							return false;
						}
						// This is the format name the class itself uses when it starts a drag; the
						// data is accepted only if it is an IPerformer and DropTypes includes
						// Performer.
						if(fNames[i]=="performer")
						{
							object objDrop = e.Data.GetData(fNames[i]);
							EPWEB.IPerformer objDropAsPerformer = objDrop as EPWEB.IPerformer;
							EPWEB.DropData dropData = new EPWEB.DropData();
							dropData.dropType = new EPWEB.DropType();
							dropData.data = objDropAsPerformer;
							this.propDescs[EPPop.EPReceiveMail.ID_DropData].objProperty.setProperty(dropData);
							if(objDropAsPerformer!=null)
							{
								for(int ii=0; ii < dropTypes.Count; ii++)
								{
									if(dropTypes[ii] == EPWEB.enumDroptype.Performer)
									{
										if(drop)
										{
											dropData.dropType.droptype = EPWEB.enumDroptype.Performer;
											this.eDragDrop.epHandler(this,new EventArgs());
										}
										return true;
									}
								}
							}
						}
					}//for(int i=0; i<fNames.Length; i++)
				}
			}//if(dropTypes.Count>0)	//if the performer is configured to accept dropping
			return false;
		}

		/// <summary>
		/// True after an accepted DragEnter, so DragLeave is raised only for drags the control
		/// accepted.
		/// </summary>
		bool bDragEnter=false;
		/// <summary>
		/// With AllowDrop on in run mode the drop goes to GotDragData and the base handler is
		/// skipped; otherwise the base class handles it.
		/// </summary>
		protected override void OnDragDrop(System.Windows.Forms.DragEventArgs drgevent)
		{
			if(EPControl.clsAppGlobals.RunMode)
			{
				if(EPControl.clsProperty.ToBool(this.propDescs[EPPop.EPReceiveMail.ID_AllowDrop].objProperty.getCoreValue()))
				{
					if(this.GotDragData(drgevent, true))
					{
						this.bDragEnter = false;
					}
				}
				else
					base.OnDragDrop(drgevent);
			}
			else
				base.OnDragDrop(drgevent);
		}

		/// <summary>
		/// An accepted drag gets the All effect and raises DragEnter; a refused one leaves the
		/// effect as the system set it.
		/// </summary>
		protected override void OnDragEnter(System.Windows.Forms.DragEventArgs drgevent)
		{
			if(EPControl.clsAppGlobals.RunMode)
			{
				if(EPControl.clsProperty.ToBool(this.propDescs[EPPop.EPReceiveMail.ID_AllowDrop].objProperty.getCoreValue()))
				{
					if(this.GotDragData(drgevent, false))
					{
						bDragEnter = true;
						drgevent.Effect = DragDropEffects.All;
						this.eDragEnter.epHandler(this,new EventArgs());
					}
					//else do nothing
				}
				else
					base.OnDragEnter(drgevent);
			}
			else
				base.OnDragEnter(drgevent);
		}
		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave (e);
			if(this.bDragEnter)
			{
				this.bDragEnter = false;
				eDragLeave.epHandler(this,e);
			}
		}
		/// <summary>
		/// The check reruns on every move so the effect follows the data being dragged.
		/// </summary>
		protected override void OnDragOver(System.Windows.Forms.DragEventArgs drgevent)
		{
			if(EPControl.clsAppGlobals.RunMode)
			{
				if(EPControl.clsProperty.ToBool(this.propDescs[EPPop.EPReceiveMail.ID_AllowDrop].objProperty.getCoreValue()))
				{
					if(this.GotDragData(drgevent, false))
					{
						drgevent.Effect = DragDropEffects.All;
						this.eDragOver.epHandler(this,new EventArgs());
					}
					//else do nothing
				}
				else
					base.OnDragOver(drgevent);
			}
			else
				base.OnDragOver(drgevent);
		}
		#endregion
		#region ZOrder
		private int zorder=0;
		/// <summary>
		/// Plain stored value, assigned from the Z-Order property in OnPropertyChange.
		/// </summary>
		public int ZOrder
		{
			get
			{
				return zorder;
			}
			set
			{
				zorder = value;
			}
		}
		#endregion

		#region misc
		/// <summary>
		/// Returns a fixed comma-separated list of four library file names to distribute with the
		/// control.
		/// </summary>
		public string DistributionFiles()
		{
			return "UtilPOP.dll,CSMSGL32.DLL,CSPOPL32.DLL,pop3vb.dll";
		}
		#endregion

		}
}
