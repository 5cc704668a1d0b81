/*
 * Small working replacement for the docking library Crownwood.DotNetMagic (its Docking part):
 * contents are docked as zones along the container's sides, a zone stacks its windows by their
 * ZoneArea share, and a window shows its contents as tabs.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Docking
{
	public enum State { DockLeft, DockRight, DockTop, DockBottom }

	public class Content
	{
		internal Content(Control control, string title)
		{
			Control = control;
			Title = title;
			CaptionBar = true;
			CloseButton = true;
			AutoHideSize = new Size(150, 150);
			DisplaySize = new Size(400, 300);
		}

		public Control Control { get; private set; }
		public string Title { get; set; }
		public bool CaptionBar { get; set; }
		public bool CloseButton { get; set; }
		public Icon Icon { get; set; }
		public Size AutoHideSize { get; set; }
		public Size DisplaySize { get; set; }
	}

	public class ContentCollection : List<Content>
	{
		public Content Add(Control control, string title)
		{
			Content content = new Content(control, title);
			Add(content);
			return content;
		}
	}

	public class Zone : Panel
	{
		internal State State;

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// The windows share the zone along its length, each by its ZoneArea.
			bool vertical = State == State.DockLeft || State == State.DockRight;
			int total = 0;
			foreach (Window w in Controls)
				total += w.ZoneArea;
			int length = vertical ? ClientSize.Height : ClientSize.Width, at = 0;
			foreach (Window w in Controls)
			{
				int size = total == 0 ? 0 : length * w.ZoneArea / total;
				w.Bounds = vertical ? new Rectangle(0, at, ClientSize.Width, size) : new Rectangle(at, 0, size, ClientSize.Height);
				at += size;
			}
		}
	}

	public class Window : Panel
	{
		private int zoneArea = 100;

		/// <summary>The window's share of its zone.</summary>
		public int ZoneArea
		{
			get { return zoneArea; }
			set
			{
				zoneArea = value;
				if (Parent != null)
					Parent.PerformLayout();
			}
		}

		public Zone ParentZone { get { return Parent as Zone; } }
	}

	public class WindowContent : Window
	{
		private TabControl tabs = new TabControl();

		public WindowContent()
		{
			tabs.Dock = DockStyle.Fill;
			Controls.Add(tabs);
		}

		internal void Add(Content content)
		{
			TabPage page = new TabPage(content.Title);
			content.Control.Dock = DockStyle.Fill;
			page.Controls.Add(content.Control);
			tabs.TabPages.Add(page);
		}
	}

	public class DockingManager
	{
		private Control container;

		public DockingManager(Control container)
		{
			this.container = container;
			Contents = new ContentCollection();
		}

		public ContentCollection Contents { get; private set; }

		public WindowContent AddContentWithState(Content content, State state)
		{
			Zone zone = new Zone();
			zone.State = state;
			if (state == State.DockLeft || state == State.DockRight)
				zone.Width = content.DisplaySize.Width;
			else
				zone.Height = content.DisplaySize.Height;
			zone.Dock = state == State.DockLeft ? DockStyle.Left : state == State.DockRight ? DockStyle.Right
				: state == State.DockTop ? DockStyle.Top : DockStyle.Bottom;
			container.Controls.Add(zone);
			return (WindowContent)AddContentToZone(content, zone, 0);
		}

		public Window AddContentToZone(Content content, Zone zone, int index)
		{
			WindowContent window = new WindowContent();
			window.Add(content);
			zone.Controls.Add(window);
			zone.Controls.SetChildIndex(window, index);
			zone.PerformLayout();
			return window;
		}

		public WindowContent AddContentToWindowContent(Content content, WindowContent windowContent)
		{
			windowContent.Add(content);
			return windowContent;
		}

		/// <summary>Host side: takes every content back out, so a layout can be applied anew.</summary>
		public void Clear()
		{
			foreach (Content content in Contents)
				if (content.Control.Parent is TabPage)
					content.Control.Parent.Controls.Remove(content.Control);
			for (int i = container.Controls.Count - 1; i >= 0; i--)
				if (container.Controls[i] is Zone)
					container.Controls[i].Dispose();
		}
	}
}
