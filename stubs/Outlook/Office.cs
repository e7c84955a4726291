// Stand-in for the Office command bars (Microsoft.Office.Core), stdole.IPictureDisp and Extensibility.IDTExtensibility2.
using System;
using System.Collections.Generic;


namespace stdole
{
	public interface IPictureDisp { }
}

namespace Extensibility
{
	public enum ext_ConnectMode { ext_cm_AfterStartup = 0, ext_cm_Startup = 1, ext_cm_External = 2, ext_cm_CommandLine = 3 }
	public enum ext_DisconnectMode { ext_dm_HostShutdown = 0, ext_dm_UserClosed = 1 }

	public interface IDTExtensibility2
	{
		void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom);
		void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom);
		void OnAddInsUpdate(ref Array custom);
		void OnStartupComplete(ref Array custom);
		void OnBeginShutdown(ref Array custom);
	}
}

namespace Microsoft.Office.Core
{
	public enum MsoBarPosition { msoBarLeft = 0, msoBarTop = 1, msoBarRight = 2, msoBarBottom = 3, msoBarFloating = 4, msoBarPopup = 5, msoBarMenuBar = 6 }
	public enum MsoControlType { msoControlButton = 1, msoControlEdit = 2, msoControlDropdown = 3, msoControlComboBox = 4, msoControlPopup = 10 }
	public enum MsoButtonStyle { msoButtonAutomatic = 0, msoButtonIcon = 1, msoButtonCaption = 2, msoButtonIconAndCaption = 3 }
	public enum MsoButtonState { msoButtonUp = 0, msoButtonDown = -1, msoButtonMixed = 2 }
	public enum MsoComboStyle { msoComboNormal = 0, msoComboLabel = 1 }

	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);
	public delegate void _CommandBarComboBoxEvents_ChangeEventHandler(CommandBarComboBox Ctrl);

	/// <summary>The command bars of one explorer window; the window shows each visible bar as a tool strip.</summary>
	public class CommandBars : System.Collections.IEnumerable
	{
		internal readonly List<CommandBarClass> bars = new List<CommandBarClass>();
		/// <summary>Counts every change of a bar or control, so that the window knows when to redraw.</summary>
		public int Version;

		public int Count { get { return bars.Count; } }

		public CommandBar this[object index]
		{
			get
			{
				if (index is int) return bars[(int)index - 1];
				foreach (CommandBarClass b in bars)
					if (b.Name == Convert.ToString(index)) return b;
				throw new ArgumentException("No command bar named " + index);
			}
		}

		public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
		{
			// MenuBar and Temporary are ignored here. In Office, MenuBar true makes the new bar
			// replace the active menu bar, and Temporary true deletes the bar when the host
			// application closes.
			CommandBarClass bar = new CommandBarClass(this);
			bar.Name = Name is string ? (string)Name : "Custom " + (bars.Count + 1);
			if (Position is MsoBarPosition || Position is int) bar.Position = (MsoBarPosition)Convert.ToInt32(Position);
			bars.Add(bar);
			Version++;
			return bar;
		}

		public System.Collections.IEnumerator GetEnumerator() { return bars.GetEnumerator(); }

		internal void Remove(CommandBarClass bar) { bars.Remove(bar); Version++; }

		/// <summary>Finds a control by Tag, by the end of its Tag after a dot, or by Caption without '&amp;' (searching pop-ups too); null if none.</summary>
		public CommandBarControl FindControl(string tagOrCaption)
		{
			// Unlike Office, where CommandBars.FindControl takes Type, Id, Tag and Visible
			// arguments and matches the Tag exactly, this stub takes one string. It returns the
			// first control, across bars in order, whose Tag equals the string or ends with a dot
			// and the string, or whose Caption with every '&' removed equals it. It also looks
			// inside pop-up menus.
			foreach (CommandBarClass b in bars)
			{
				CommandBarControl c = b.controls.Find(tagOrCaption);
				if (c != null) return c;
			}
			return null;
		}
	}

	public interface CommandBar
	{
		string Name { get; set; }
		CommandBarControls Controls { get; }
		bool Enabled { get; set; }
		bool Visible { get; set; }
		MsoBarPosition Position { get; set; }
		int RowIndex { get; set; }
		int Left { get; set; }
		int Top { get; set; }
		void Delete();
	}

	public interface CommandBarControls : System.Collections.IEnumerable
	{
		CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary);
		int Count { get; }
		CommandBarControl this[object Index] { get; }
	}

	public interface CommandBarControl
	{
		string Caption { get; set; }
		string Tag { get; set; }
		string TooltipText { get; set; }
		bool Enabled { get; set; }
		bool Visible { get; set; }
		bool BeginGroup { get; set; }
		int Width { get; set; }
		int Index { get; }
		string Parameter { get; set; }
		MsoControlType Type { get; }
		int Left { get; }
		int Top { get; }
		void SetFocus();
		void Delete(object Temporary);
	}

	public interface CommandBarButton : CommandBarControl
	{
		MsoButtonStyle Style { get; set; }
		int FaceId { get; set; }
		stdole.IPictureDisp Picture { get; set; }
		MsoButtonState State { get; set; }
		event _CommandBarButtonEvents_ClickEventHandler Click;
		/// <summary>Stand-in only: what a click on the control does (nothing when disabled).</summary>
		void Execute();
	}

	public interface CommandBarComboBox : CommandBarControl
	{
		void AddItem(string Text, object Index);
		void Clear();
		string Text { get; set; }
		int ListIndex { get; set; }
		int ListCount { get; }
		string get_List(int Index);
		void set_List(int Index, string Value);
		int DropDownWidth { get; set; }
		MsoComboStyle Style { get; set; }
		event _CommandBarComboBoxEvents_ChangeEventHandler Change;
		/// <summary>Stand-in only: raises Change as a user's entry does (nothing when disabled).</summary>
		void Execute();
	}

	public interface CommandBarPopup : CommandBarControl
	{
		CommandBarControls Controls { get; }
	}

	public class CommandBarClass : CommandBar
	{
		internal readonly CommandBars owner;
		internal readonly CommandBarControlsClass controls;
		internal CommandBarPopupClass popup;
		string name; bool enabled = true, visible; MsoBarPosition position = MsoBarPosition.msoBarTop; int rowIndex, left, top;

		internal CommandBarClass(CommandBars owner) { this.owner = owner; controls = new CommandBarControlsClass(this); }
		internal void Touch() { owner.Version++; }

		public string Name { get { return name; } set { name = value; Touch(); } }
		public CommandBarControls Controls { get { return controls; } }
		public bool Enabled { get { return enabled; } set { enabled = value; Touch(); } }
		public bool Visible { get { return visible; } set { visible = value; Touch(); } }
		public MsoBarPosition Position { get { return position; } set { position = value; Touch(); } }
		public int RowIndex { get { return rowIndex; } set { rowIndex = value; Touch(); } }
		public int Left { get { return left; } set { left = value; Touch(); } }
		public int Top { get { return top; } set { top = value; Touch(); } }
		public void Delete() { owner.Remove(this); }
	}

	public class CommandBarControlsClass : CommandBarControls
	{
		internal readonly CommandBarClass bar;
		internal readonly List<CommandBarControlClass> list = new List<CommandBarControlClass>();

		internal CommandBarControlsClass(CommandBarClass bar) { this.bar = bar; }

		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			// Id and Temporary are ignored here. In Office, a nonzero Id adds the built-in control
			// with that Id, and Temporary true deletes the control when the host application
			// closes.
			MsoControlType type = (Type is MsoControlType || Type is int) ? (MsoControlType)Convert.ToInt32(Type) : MsoControlType.msoControlButton;
			CommandBarControlClass c;
			switch (type)
			{
				case MsoControlType.msoControlEdit:
				case MsoControlType.msoControlDropdown:
				case MsoControlType.msoControlComboBox: c = new CommandBarComboBoxClass(); break;
				case MsoControlType.msoControlPopup: c = new CommandBarPopupClass(bar); break;
				default: c = new CommandBarButtonClass(); type = MsoControlType.msoControlButton; break;
			}
			c.type = type;
			c.parent = this;
			if (Parameter is string) c.parameter = (string)Parameter;
			int before = (Before is int) ? (int)Before : 0;
			if (before >= 1 && before <= list.Count) list.Insert(before - 1, c); else list.Add(c);
			bar.Touch();
			return c;
		}

		public int Count { get { return list.Count; } }
		public CommandBarControl this[object Index]
		{
			get
			{
				if (Index is int) return list[(int)Index - 1];
				return Find(Convert.ToString(Index));
			}
		}
		public System.Collections.IEnumerator GetEnumerator() { return list.GetEnumerator(); }

		internal CommandBarControl Find(string tagOrCaption)
		{
			foreach (CommandBarControlClass c in list)
			{
				if (c.Tag == tagOrCaption || c.Tag.EndsWith("." + tagOrCaption) || c.Caption.Replace("&", "") == tagOrCaption) return c;
				CommandBarPopupClass p = c as CommandBarPopupClass;
				if (p != null)
				{
					CommandBarControl found = p.controls.Find(tagOrCaption);
					if (found != null) return found;
				}
			}
			return null;
		}
	}

	public abstract class CommandBarControlClass : CommandBarControl
	{
		internal CommandBarControlsClass parent;
		internal MsoControlType type;
		internal string parameter;
		string caption = "", tag = "", tooltip = "";
		bool enabled = true, visible = true, beginGroup;
		int width;

		protected void Touch() { if (parent != null) parent.bar.Touch(); }

		/// <summary>The tool strip item that shows the control in its window, if any.</summary>
		internal System.Windows.Forms.ToolStripItem shown;
		System.Drawing.Point Screen
		{
			get
			{
				if (shown == null || shown.Owner == null || shown.IsDisposed) return System.Drawing.Point.Empty;
				return shown.Owner.PointToScreen(shown.Bounds.Location);
			}
		}
		/// <summary>Screen position of the control in pixels (0 when it is not shown).</summary>
		public int Left { get { return Screen.X; } }
		public int Top { get { return Screen.Y; } }
		public void SetFocus()
		{
			System.Windows.Forms.ToolStripControlHost h = shown as System.Windows.Forms.ToolStripControlHost;
			if (h != null && !h.IsDisposed) h.Focus();
		}

		public string Caption { get { return caption; } set { caption = value ?? ""; Touch(); } }
		public string Tag { get { return tag; } set { tag = value ?? ""; Touch(); } }
		public string TooltipText { get { return tooltip; } set { tooltip = value ?? ""; Touch(); } }
		public bool Enabled { get { return enabled; } set { enabled = value; Touch(); } }
		public bool Visible { get { return visible; } set { visible = value; Touch(); } }
		public bool BeginGroup { get { return beginGroup; } set { beginGroup = value; Touch(); } }
		public int Width { get { return width; } set { width = value; Touch(); } }
		public int Index { get { return parent == null ? 0 : parent.list.IndexOf(this) + 1; } }
		public string Parameter { get { return parameter; } set { parameter = value; } }
		public MsoControlType Type { get { return type; } }
		public void Delete(object Temporary)
		{
			if (parent == null) return;
			parent.list.Remove(this);
			Touch();
			parent = null;
		}

		/// <summary>Whether a user can reach the control: it, its bar and every pop-up above it enabled and visible.</summary>
		internal bool Reachable
		{
			get
			{
				if (!enabled || !visible || parent == null) return false;
				return parent.bar.Enabled && (parent.bar.popup == null || parent.bar.popup.Reachable);
			}
		}
	}

	public class CommandBarButtonClass : CommandBarControlClass, CommandBarButton
	{
		MsoButtonStyle style; int faceId; MsoButtonState state;
		public MsoButtonStyle Style { get { return style; } set { style = value; Touch(); } }
		public int FaceId { get { return faceId; } set { faceId = value; Touch(); } }
		public stdole.IPictureDisp Picture { get; set; }
		public MsoButtonState State { get { return state; } set { state = value; Touch(); } }
		public event _CommandBarButtonEvents_ClickEventHandler Click;

		public void Execute()
		{
			if (!Reachable) return;
			bool cancel = false;
			if (Click != null) Click(this, ref cancel);
		}
	}

	public class CommandBarComboBoxClass : CommandBarControlClass, CommandBarComboBox
	{
		internal readonly List<string> items = new List<string>();
		string text = ""; int listIndex;
		MsoComboStyle style;

		public void AddItem(string Text, object Index)
		{
			int i = (Index is int) ? (int)Index : 0;
			if (i >= 1 && i <= items.Count) items.Insert(i - 1, Text); else items.Add(Text);
			Touch();
		}
		public void Clear() { items.Clear(); listIndex = 0; text = ""; Touch(); }
		public string Text
		{
			get { return text; }
			set
			{
				text = value ?? "";
				listIndex = items.IndexOf(text) + 1;
				Touch();
			}
		}
		public int ListIndex
		{
			get { return listIndex; }
			set
			{
				if (value < 0 || value > items.Count) throw new ArgumentOutOfRangeException("ListIndex");
				listIndex = value;
				text = value == 0 ? "" : items[value - 1];
				Touch();
			}
		}
		public int ListCount { get { return items.Count; } }
		public string get_List(int Index) { return items[Index - 1]; }
		public void set_List(int Index, string Value) { items[Index - 1] = Value; Touch(); }
		public int DropDownWidth { get; set; }
		public MsoComboStyle Style { get { return style; } set { style = value; Touch(); } }
		public event _CommandBarComboBoxEvents_ChangeEventHandler Change;

		public void Execute()
		{
			if (!Reachable) return;
			if (Change != null) Change(this);
		}
	}

	public class CommandBarPopupClass : CommandBarControlClass, CommandBarPopup
	{
		internal readonly CommandBarControlsClass controls;
		internal CommandBarPopupClass(CommandBarClass bar)
		{
			// The pop-up's menu is a bar of its own that reports its changes to the same window.
			CommandBarClass menu = new CommandBarClass(bar.owner);
			menu.popup = this;
			controls = menu.controls;
		}
		public CommandBarControls Controls { get { return controls; } }
	}
}
