/*
 * Stand-in for the host application's translation editor controls (RentaZo.Controls): the editor
 * control with its grid, results pane and docking, and the grid of source and target segments.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;
using RentaZo.ApplicationFramework;
using RentaZo.Common;
using RentaZo.Translation;

namespace RentaZo.Controls.TranslationMemory
{
	public class TranslationResultsControl : UserControl
	{
		public Orientation Orientation { get; set; }
	}
}

namespace RentaZo.Controls
{
	using RentaZo.Controls.TranslationMemory;

	public delegate void TrSegmentChangedEventHandler(object sender, Segment source, Segment target, TranslationSegmentStatus status);

	public class TranslationControl : DocumentControl
	{
		public static readonly Icon IconTranslationGrid = Resources.BlankIcon();
		public static readonly Icon IconTranslationResults = Resources.BlankIcon();

		protected SplitContainer splitTrgridAndFiltersorting = new SplitContainer();
		protected TranslationGrid translationgrid;
		protected Panel translationPreviewControl = new Panel();
		private TranslationResultsControl translationResultsControl = new TranslationResultsControl();
		private DockingManager dockingManager;
		private DockLayoutManager layoutManager;

		public TranslationControl()
		{
			translationgrid = new TranslationGrid(this);
			translationgrid.Dock = DockStyle.Fill;
			translationPreviewControl.Dock = DockStyle.Fill;
			splitTrgridAndFiltersorting.Dock = DockStyle.Fill;
			splitTrgridAndFiltersorting.Orientation = Orientation.Horizontal;
			splitTrgridAndFiltersorting.Panel1.Controls.Add(translationgrid);
			splitTrgridAndFiltersorting.Panel2.Controls.Add(translationPreviewControl);
			Controls.Add(splitTrgridAndFiltersorting);
			dockingManager = new DockingManager(this);
		}

		public SplitContainer SplitTrgridAndFiltersorting { get { return splitTrgridAndFiltersorting; } }
		public TranslationGrid TranslationGrid { get { return translationgrid; } }
		public TranslationResultsControl TranslationResultsControl { get { return translationResultsControl; } }
		public DockingManager DockingManager { get { return dockingManager; } }
		public DockLayoutManager LayoutManager { get { return layoutManager; } }

		protected void addCommonTranslationCommands() { }
		protected void UpdateEditMenuMenuStates() { }

		protected virtual DockLayoutManager createDockLayoutManager()
		{
			return null;
		}

		public void SetupWindowLayout()
		{
			layoutManager = createDockLayoutManager();
			layoutManager.Setup();
		}

		/// <summary>The current row: the document's Position, the grid's row and the segment event.</summary>
		public DocumentEditPosition EditPosition
		{
			get { return document == null ? null : document.Position; }
			set
			{
				document.Position = value;
				translationgrid.MoveTo(value.row);
				document.RaiseCurrentSegmentChanged(value.row);
			}
		}

		public void UpdateView()
		{
			translationgrid.ShowTexts();
		}

		protected override void OnDocumentAttached()
		{
			translationgrid.ShowDocument(document);
		}
	}

	/// <summary>The document's rows, source and target; the target column is edited.</summary>
	public class TranslationGrid : DataGridView
	{
		private TranslationControl owner;
		private TranslationDocument document;

		public event TrSegmentChangedEventHandler TrSegmentChanged;

		public TranslationGrid(TranslationControl owner)
		{
			this.owner = owner;
			AllowUserToAddRows = false;
			Columns.Add("Source", "Source");
			Columns.Add("Target", "Target");
			Columns[0].ReadOnly = true;
			CellValueChanged += OnCellValueChanged;
			CurrentCellChanged += OnCurrentCellChanged;
		}

		internal void ShowDocument(TranslationDocument document)
		{
			this.document = null;
			Rows.Clear();
			if (document.Source.Count > 0)
				Rows.Add(document.Source.Count);
			this.document = document;
			ShowTexts();
		}

		internal void ShowTexts()
		{
			TranslationDocument shown = document;
			document = null;
			for (int i = 0; shown != null && i < shown.Source.Count; i++)
			{
				Rows[i].Cells[0].Value = shown.Source[i].Text;
				Rows[i].Cells[1].Value = shown.Target[i].Text;
			}
			document = shown;
		}

		internal void MoveTo(int row)
		{
			if (CurrentCell == null || CurrentCell.RowIndex != row)
				CurrentCell = Rows[row].Cells[1];
		}

		public void UpdateLayout()
		{
			AutoResizeColumns();
		}

		private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (document == null || e.ColumnIndex != 1 || e.RowIndex < 0)
				return;
			Segment target = document.Target[e.RowIndex];
			target.Text = Rows[e.RowIndex].Cells[1].Value as string;
			if (TrSegmentChanged != null)
				TrSegmentChanged(this, document.Source[e.RowIndex], target, document.Data._translationStatusCollection[e.RowIndex]);
		}

		private void OnCurrentCellChanged(object sender, EventArgs e)
		{
			if (document == null || CurrentCell == null)
				return;
			if (document.Position == null || document.Position.row != CurrentCell.RowIndex)
				owner.EditPosition = new DocumentEditPosition { row = CurrentCell.RowIndex, where = DocumentEditWhere.INTARGET };
		}
	}
}
