/*
 * Stand-in for the host application's module loading, window manager, document control and
 * docking layouts (RentaZo.ApplicationFramework) and its command control (Commands). Members marked
 * "host side" are what the host itself calls to drive a module.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;
using RentaZo.Translation;

namespace Commands
{
	public class CommandControl : UserControl
	{
		public CommandControl()
		{
			InitCommandTable();
		}

		protected virtual void InitCommandTable()
		{
		}
	}
}

namespace RentaZo.ApplicationFramework
{
	public abstract class ModuleBase
	{
		protected abstract void registerDocmentTypes();
		protected abstract void registerCommands();

		/// <summary>Host side: run when the host loads the module.</summary>
		public void Register()
		{
			registerDocmentTypes();
			registerCommands();
		}
	}

	public class DocumentTypeMapping
	{
		public DocumentTypeMapping(Type documentType, string extension, string description, Type controlType, bool canCreate)
		{
			DocumentType = documentType;
			Extension = extension;
			Description = description;
			ControlType = controlType;
			CanCreate = canCreate;
		}

		public Type DocumentType { get; private set; }
		public string Extension { get; private set; }
		public string Description { get; private set; }
		public Type ControlType { get; private set; }
		public bool CanCreate { get; private set; }
	}

	public class DocumentTypeMappingTable : Dictionary<Type, DocumentTypeMapping> { }

	public class WindowManager
	{
		public static readonly WindowManager Instance = new WindowManager();

		private DocumentTypeMappingTable documentTypeMappingTable = new DocumentTypeMappingTable();

		public DocumentTypeMappingTable DocumentTypeMappingTable
		{
			get { return documentTypeMappingTable; }
		}

		public void AddDocumentTypeMapping(Type documentType, DocumentTypeMapping mapping)
		{
			documentTypeMappingTable[documentType] = mapping;
		}
	}

	public class DocumentControl : Commands.CommandControl
	{
		protected TranslationDocument document;

		/// <summary>Host side: attaches the document to its editor.</summary>
		public TranslationDocument Document
		{
			get { return document; }
			set
			{
				document = value;
				OnDocumentAttached();
			}
		}

		protected virtual void OnDocumentAttached()
		{
		}
	}

	public abstract class DockLayout
	{
		private bool contentsCreated;

		public DockLayout(string name, string text, DockingManager dockingManager, DocumentControl container)
		{
			Name = name;
			Text = text;
			DockingManager = dockingManager;
			Container = container;
		}

		public string Name { get; private set; }
		public string Text { get; private set; }
		protected DockingManager DockingManager { get; private set; }
		protected DocumentControl Container { get; private set; }

		/// <summary>The host lists a layout's contents in its menus; nothing here reads them.</summary>
		protected void AddContent(Content content)
		{
		}

		protected abstract void createContents();
		protected abstract void setupContents();
		protected virtual void OnBeforeApply() { }
		protected virtual void OnAfterApply() { }

		/// <summary>Host side: contents are created once, then docked anew.</summary>
		public void Apply()
		{
			if (!contentsCreated)
			{
				createContents();
				contentsCreated = true;
			}
			OnBeforeApply();
			DockingManager.Clear();
			setupContents();
			OnAfterApply();
		}
	}

	public abstract class DockLayoutManager
	{
		protected Dictionary<string, DockLayout> dockLayouts = new Dictionary<string, DockLayout>();
		protected DockLayout currentDockLayout;

		public DockLayoutManager(DockingManager dockingManager, DocumentControl container, Commands.CommandControl commandControl)
		{
			DockingManager = dockingManager;
			Container = container;
		}

		protected DockingManager DockingManager { get; private set; }
		protected DocumentControl Container { get; private set; }

		/// <summary>Host side: the layout shown now.</summary>
		public DockLayout CurrentDockLayout { get { return currentDockLayout; } }

		protected void addDockLayout(DockLayout layout)
		{
			dockLayouts[layout.Name] = layout;
		}

		protected abstract void createLayouts();
		protected abstract void initCurrentLayout();
		protected abstract void saveCurrentLayoutName();

		/// <summary>Host side: creates the layouts and applies the current one.</summary>
		public void Setup()
		{
			createLayouts();
			initCurrentLayout();
			currentDockLayout.Apply();
		}

		/// <summary>Host side: the user picks another layout.</summary>
		public void SwitchTo(string layoutName)
		{
			currentDockLayout = dockLayouts[layoutName];
			currentDockLayout.Apply();
			saveCurrentLayoutName();
		}
	}
}
