// Stand-in for Outlook's explorer windows (Explorer, Explorers), its item window and folder picker, as WinForms windows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
	public interface Explorers : IEnumerable
	{
		int Count { get; }
		Explorer this[object Index] { get; }
		Explorer Add(object Folder, OlFolderDisplayMode DisplayMode);
		event ExplorersEvents_NewExplorerEventHandler NewExplorer;
	}

	public class ExplorersClass : Explorers
	{
		internal readonly Application app;
		internal readonly List<ExplorerClass> list = new List<ExplorerClass>();
		public event ExplorersEvents_NewExplorerEventHandler NewExplorer;
		/// <summary>Stand-in only: raised when the last explorer has closed (the host then shuts down).</summary>
		public event EventHandler LastClosed;

		internal ExplorersClass(Application app) { this.app = app; }

		public int Count { get { return list.Count; } }
		public Explorer this[object Index] { get { return list[Convert.ToInt32(Index) - 1]; } }
		public IEnumerator GetEnumerator() { return new List<ExplorerClass>(list).GetEnumerator(); }

		public Explorer Add(object Folder, OlFolderDisplayMode DisplayMode)
		{
			ExplorerClass e = new ExplorerClass(app, (Folder)(Folder ?? app.session.GetDefaultFolder(OlDefaultFolders.olFolderInbox)));
			list.Add(e);
			if (app.activeExplorer == null) app.activeExplorer = e;
			if (NewExplorer != null) NewExplorer(e);
			return e;
		}

		internal void Closed(ExplorerClass e)
		{
			list.Remove(e);
			if (app.activeExplorer == e) app.activeExplorer = list.LastOrDefault();
			if (list.Count == 0 && LastClosed != null) LastClosed(this, EventArgs.Empty);
		}
	}

	public interface Explorer
	{
		MAPIFolder CurrentFolder { get; set; }
		Selection Selection { get; }
		string Caption { get; }
		CommandBars CommandBars { get; }
		void Activate();
		void Display();
		void Close();
		event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;
	}

	/// <summary>An explorer: its current folder, selection and command bars; Display shows it as a window.</summary>
	public class ExplorerClass : Explorer
	{
		internal readonly Application app;
		readonly CommandBars commandBars = new CommandBars();
		Folder current;
		List<object> selected = new List<object>();
		internal ExplorerForm form;
		bool closed;

		public event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;
		public event ExplorerEvents_10_CloseEventHandler ExplorerEvents_10_Event_Close;

		internal ExplorerClass(Application app, Folder folder) { this.app = app; current = folder; }

		public CommandBars CommandBars { get { return commandBars; } }
		public string Caption { get { return current.Name + " - Microsoft Outlook"; } }
		public Application Application { get { return app; } }
		public MAPIFolder CurrentFolder
		{
			get { return current; }
			set
			{
				if (value == null || value == current) return;
				current = (Folder)value;
				selected = new List<object>();
				if (form != null) form.ShowFolder();
				if (FolderSwitch != null) FolderSwitch();
			}
		}
		public Selection Selection { get { return new Selection(selected.Where(i => current.Items.list.Contains((OutlookItem)i))); } }

		/// <summary>Stand-in only: selects these items of the current folder, as a click in the list does.</summary>
		public void Select(params object[] items)
		{
			selected = new List<object>(items);
			if (form != null) form.ShowSelection();
		}

		/// <summary>Stand-in only: a click on the command bar control with this Tag or Caption (none when it is disabled).</summary>
		public bool Click(string tagOrCaption)
		{
			CommandBarControl c = commandBars.FindControl(tagOrCaption);
			if (c == null) return false;
			Activate();
			if (c is CommandBarButton) ((CommandBarButton)c).Execute();
			return true;
		}

		/// <summary>Stand-in only: enters text in a combo or edit box (or picks its list entry) and presses Enter.</summary>
		public bool Enter(string tagOrCaption, string text)
		{
			CommandBarComboBox c = commandBars.FindControl(tagOrCaption) as CommandBarComboBox;
			if (c == null || !((CommandBarControlClass)c).Reachable) return false;
			Activate();
			c.Text = text;
			c.Execute();
			return true;
		}

		public void Activate()
		{
			app.activeExplorer = this;
			if (form != null && form.Visible) form.Activate();
		}

		public void Display()
		{
			if (closed) return;
			if (form == null) form = new ExplorerForm(this);
			form.Show();
			Activate();
		}

		public void Close()
		{
			if (closed) return;
			closed = true;
			if (ExplorerEvents_10_Event_Close != null) ExplorerEvents_10_Event_Close();
			if (form != null && !form.IsDisposed) form.Close();
			app.explorers.Closed(this);
		}

		internal void SetSelected(List<object> items)
		{
			selected = items;
		}
	}

	/// <summary>The explorer window: folder tree, item list, and each visible command bar as a tool strip.</summary>
	internal class ExplorerForm : Form
	{
		readonly ExplorerClass explorer;
		readonly TreeView tree = new TreeView();
		readonly ListView list = new ListView();
		readonly Panel bars = new Panel { AutoSize = true };
		readonly Timer timer = new Timer();
		int barsVersion = -1, itemsVersion = -1;
		Items shownItems;
		bool syncing;

		internal ExplorerForm(ExplorerClass explorer)
		{
			this.explorer = explorer;
			Size = new Size(1000, 650);
			tree.Dock = DockStyle.Left; tree.Width = 220; tree.HideSelection = false;
			list.Dock = DockStyle.Fill; list.View = View.Details; list.FullRowSelect = true; list.HideSelection = false;
			list.Columns.Add("From", 180); list.Columns.Add("Subject", 360); list.Columns.Add("Received", 140); list.Columns.Add("Type", 150);
			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem file = new ToolStripMenuItem("&File");
			file.DropDownItems.Add("&New window", null, (s, e) => { Explorer x = explorer.app.explorers.Add(explorer.CurrentFolder, OlFolderDisplayMode.olFolderDisplayNormal); x.Display(); });
			file.DropDownItems.Add("&Deliver message...", null, (s, e) =>
			{
				using (OpenFileDialog d = new OpenFileDialog { Filter = "Messages (*.eml)|*.eml" })
					if (d.ShowDialog() == DialogResult.OK) explorer.CurrentFolder.Deliver(d.FileName);
			});
			file.DropDownItems.Add("&Close", null, (s, e) => Close());
			menu.Items.Add(file);
			bars.Dock = DockStyle.Top;
			Controls.Add(list); Controls.Add(new Splitter { Dock = DockStyle.Left }); Controls.Add(tree); Controls.Add(bars); Controls.Add(menu);
			MainMenuStrip = menu;

			Ui.Fill(tree.Nodes, explorer.app.session.Folders);
			tree.ExpandAll();
			tree.AfterSelect += (s, e) => { if (!syncing) explorer.CurrentFolder = (MAPIFolder)e.Node.Tag; };
			list.SelectedIndexChanged += (s, e) => { if (!syncing) explorer.SetSelected(list.SelectedItems.Cast<ListViewItem>().Select(i => i.Tag).ToList()); };
			list.DoubleClick += (s, e) => { if (list.SelectedItems.Count > 0) ((OutlookItem)list.SelectedItems[0].Tag).Display(false); };
			Activated += (s, e) => explorer.app.activeExplorer = explorer;
			FormClosed += (s, e) => { timer.Stop(); explorer.Close(); };
			timer.Interval = 250;
			timer.Tick += (s, e) => Sync();
			timer.Start();
			ShowFolder();
			Sync();
		}

		TreeNode Find(TreeNodeCollection nodes, MAPIFolder f)
		{
			foreach (TreeNode n in nodes)
			{
				if (n.Tag == f) return n;
				TreeNode c = Find(n.Nodes, f);
				if (c != null) return c;
			}
			return null;
		}

		internal void ShowFolder()
		{
			Text = explorer.Caption;
			syncing = true;
			tree.SelectedNode = Find(tree.Nodes, explorer.CurrentFolder);
			syncing = false;
			itemsVersion = -1;
			Sync();
		}

		internal void ShowSelection()
		{
			syncing = true;
			HashSet<object> sel = new HashSet<object>(explorer.Selection.list);
			foreach (ListViewItem i in list.Items) i.Selected = sel.Contains(i.Tag);
			syncing = false;
		}

		void Sync()
		{
			Items items = explorer.CurrentFolder.Items;
			if (items != shownItems || items.version != itemsVersion)
			{
				shownItems = items; itemsVersion = items.version;
				syncing = true;
				list.Items.Clear();
				foreach (OutlookItem i in items.list)
				{
					ListViewItem li = new ListViewItem(new[] { i.SenderName, i.Subject, i.ReceivedTime.Year > 4000 ? "" : i.ReceivedTime.ToString("g"), i.GetType().Name });
					li.Tag = i;
					list.Items.Add(li);
				}
				syncing = false;
				ShowSelection();
			}
			if (explorer.CommandBars.Version != barsVersion)
			{
				barsVersion = explorer.CommandBars.Version;
				bars.SuspendLayout();
				foreach (Control c in bars.Controls.Cast<Control>().ToList()) { bars.Controls.Remove(c); c.Dispose(); }
				foreach (CommandBarClass b in explorer.CommandBars.bars)
				{
					if (!b.Visible) continue;
					// a flow layout wraps a bar wider than the window onto more rows
					ToolStrip strip = new ToolStrip { Enabled = b.Enabled, Text = b.Name, Dock = DockStyle.Top, LayoutStyle = ToolStripLayoutStyle.Flow };
					foreach (CommandBarControlClass c in b.controls.list) AddItem(strip.Items, c, false);
					bars.Controls.Add(strip);
				}
				bars.ResumeLayout();
			}
		}

		void AddItem(ToolStripItemCollection items, CommandBarControlClass c, bool inMenu)
		{
			if (!c.Visible) return;
			if (c.BeginGroup && items.Count > 0) items.Add(new ToolStripSeparator());
			ToolStripItem item;
			if (c is CommandBarPopupClass)
			{
				ToolStripDropDownItem d = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem(c.Caption) : new ToolStripDropDownButton(c.Caption);
				foreach (CommandBarControlClass sub in ((CommandBarPopupClass)c).controls.list) AddItem(d.DropDownItems, sub, true);
				item = d;
			}
			else if (c is CommandBarComboBoxClass)
			{
				CommandBarComboBoxClass cb = (CommandBarComboBoxClass)c;
				ToolStripComboBox box = new ToolStripComboBox();
				box.DropDownStyle = cb.Type == MsoControlType.msoControlDropdown ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
				box.Items.AddRange(cb.items.ToArray());
				if (cb.ListIndex > 0) box.SelectedIndex = cb.ListIndex - 1; else box.Text = cb.Text;
				if (cb.Width > 0) box.Size = new Size(cb.Width, box.Height);
				box.SelectedIndexChanged += (s, e) =>
				{
					if (box.SelectedIndex < 0 || box.SelectedIndex + 1 == cb.ListIndex) return;
					explorer.Activate(); cb.ListIndex = box.SelectedIndex + 1; cb.Execute();
				};
				box.KeyDown += (s, e) =>
				{
					if (e.KeyCode != Keys.Enter) return;
					e.Handled = true; explorer.Activate(); cb.Text = box.Text; cb.Execute();
				};
				item = box;
			}
			else
			{
				CommandBarButtonClass b = (CommandBarButtonClass)c;
				string text = b.Caption.Length > 0 ? b.Caption.Replace("&", "") : b.TooltipText.Length > 0 ? b.TooltipText : "#" + b.FaceId;
				item = inMenu ? (ToolStripItem)new ToolStripMenuItem(text) : new ToolStripButton(text);
				if (b.State == MsoButtonState.msoButtonDown && item is ToolStripButton) ((ToolStripButton)item).Checked = true;
				item.Click += (s, e) => { explorer.Activate(); b.Execute(); };
			}
			c.shown = item;
			item.Enabled = c.Enabled;
			item.ToolTipText = c.TooltipText.Length > 0 ? c.TooltipText : c.Caption;
			items.Add(item);
		}
	}

	/// <summary>The stand-in's own small windows: an item's fields, and the folder picker.</summary>
	public static class Ui
	{
		/// <summary>Whether Display and PickFolder show windows; tests set it false and answer through PickFolderAnswer.</summary>
		public static bool ShowWindows = true;
		/// <summary>Every item Display was called for, in order.</summary>
		public static readonly List<object> Displayed = new List<object>();
		/// <summary>When set, PickFolder returns its answer instead of asking.</summary>
		public static Func<MAPIFolder> PickFolderAnswer;

		/// <summary>
		/// Unlike Outlook, which opens a displayed item in an Inspector window, this stub records
		/// the item in Displayed and, if ShowWindows is set, shows a plain form of its string and
		/// date properties with a Save button.
		/// </summary>
		internal static void Display(OutlookItem item, bool modal)
		{
			Displayed.Add(item);
			if (!ShowWindows) return;
			Form f = new Form { Text = item.Subject + " - " + item.GetType().Name, Size = new Size(640, 560) };
			TableLayoutPanel t = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
			t.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170)); t.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			List<KeyValuePair<PropertyInfo, TextBox>> edits = new List<KeyValuePair<PropertyInfo, TextBox>>();
			foreach (PropertyInfo p in item.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && (p.PropertyType == typeof(string) || p.PropertyType == typeof(DateTime))).OrderBy(p => p.Name == "Body"))
			{
				if (p.Name == "HTMLBody" || p.Name == "EntryID" && item.file == null) continue;
				object v = p.GetValue(item);
				bool writable = p.GetSetMethod() != null;
				TextBox box = new TextBox { Text = Convert.ToString(v), Dock = DockStyle.Fill, ReadOnly = !writable };
				if (p.Name == "Body") { box.Multiline = true; box.ScrollBars = ScrollBars.Vertical; box.Height = 200; }
				t.Controls.Add(new Label { Text = p.Name, AutoSize = true });
				t.Controls.Add(box);
				if (writable) edits.Add(new KeyValuePair<PropertyInfo, TextBox>(p, box));
			}
			t.Controls.Add(new Label { Text = "Attachments", AutoSize = true });
			t.Controls.Add(new Label { Text = string.Join("; ", item.attachments.list.Select(a => a.FileName + " (" + a.Size + " bytes)")), AutoSize = true });
			Button save = new Button { Text = "Save", Dock = DockStyle.Bottom };
			save.Click += (s, e) =>
			{
				foreach (KeyValuePair<PropertyInfo, TextBox> kv in edits)
				{
					object v = kv.Key.PropertyType == typeof(DateTime) ? (object)DateTime.Parse(kv.Value.Text) : kv.Value.Text;
					if (!Equals(Convert.ToString(kv.Key.GetValue(item)), kv.Value.Text)) kv.Key.SetValue(item, v);
				}
				item.Save();
				f.Text = item.Subject + " - " + item.GetType().Name + " (saved)";
			};
			f.Controls.Add(t); f.Controls.Add(save);
			if (modal) f.ShowDialog(); else f.Show();
		}

		internal static MAPIFolder PickFolder(NameSpace ns)
		{
			if (PickFolderAnswer != null) return PickFolderAnswer();
			if (!ShowWindows) return null;
			using (Form f = new Form { Text = "Select Folder", Size = new Size(360, 460), StartPosition = FormStartPosition.CenterScreen })
			{
				TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
				Fill(tree.Nodes, ns.Folders);
				tree.ExpandAll();
				FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
				buttons.Controls.Add(cancel); buttons.Controls.Add(ok);
				f.AcceptButton = ok; f.CancelButton = cancel;
				f.Controls.Add(tree); f.Controls.Add(buttons);
				MAPIFolder picked = null;     // Mono's TreeView forgets its selection when the dialog closes
				tree.AfterSelect += (s, e) => picked = (MAPIFolder)e.Node.Tag;
				return f.ShowDialog() == DialogResult.OK ? picked : null;
			}
		}

		internal static void Fill(TreeNodeCollection nodes, Folders folders)
		{
			foreach (MAPIFolder f in folders)
			{
				TreeNode n = nodes.Add(f.Name);
				n.Tag = f;
				Fill(n.Nodes, f.Folders);
			}
		}
	}
}
