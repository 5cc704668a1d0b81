/*
 * Drives the localization editor end to end: most tests import the Form1.resx sample with its Text
 * and ToolTip properties and attach it to a new editor control. They then act through the
 * translation grid, the surface's selection service, component property descriptors or the pane
 * combo boxes, and check that the other views follow. Open must run before the fields, Row or
 * Inspected are used, because it fills every field from the document's active design surface.
 * Saves go to a temporary file, and the resx content kept on the import filter configuration is
 * read back for checking.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RentaZo.Common;
using RentaZo.DocConverters.RESX;
using RentaZo.Localization;
using Xunit;

public class EditorTests
{
	/// <summary>
	/// Filled by Open with the last opened document and its editor, grid, surface components and
	/// selection service; a test that skips Open must not read them.
	/// </summary>
	LocalizationDocument ld;
	LocalizationControl lc;
	DataGridView grid;
	ComponentCollection components;
	ISelectionService selection;

	// An imported document attached to the editor, showing the main control's surface.
	void Open()
	{
		ld = Behind.Import("Form1.resx", false, "Text", "ToolTip");
		lc = Behind.Control();
		Behind.Attach(lc, ld);
		grid = lc.TranslationGrid;
		DesignSurface surface = ld.getActiveDesignSurface().DesignSurface;
		components = surface.ComponentContainer.Components;
		selection = (ISelectionService)surface.GetService(typeof(ISelectionService));
	}

	/// <summary>
	/// Index of the first target segment whose context matches exactly, or -1 if none; the tests
	/// use it directly as a grid row index.
	/// </summary>
	int Row(string context)
	{
		return ld.Target.FindIndex(t => t.Context == context);
	}

	/// <summary>
	/// Depth-first search below parent that returns the first descendant of type T in Controls
	/// order; parent itself is never tested, and null comes back when nothing matches.
	/// </summary>
	static T Find<T>(Control parent) where T : Control
	{
		foreach (Control child in parent.Controls)
		{
			T found = child as T ?? Find<T>(child);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// The object shown by the first property grid found inside the properties pane.
	/// </summary>
	object Inspected { get { return Find<PropertyGrid>(lc.propertiesControl).SelectedObject; } }

	[Fact]
	public void ATranslationTypedInTheGridShowsOnTheSurfaceAndTheDesignerFollowsItsControl()
	{
		Sta.Run(() =>
		{
			Open();
			// Moving the designer picker to Orphans first lets the test see that editing a
			// main-control row switches it back to Main control.
			ComboBox designed = Find<ComboBox>(lc.designerControl);
			designed.SelectedItem = "Orphans";

			// Writing column 1 goes through the grid's edit handling, which must update both the
			// target segment and the matching component property.
			grid.Rows[Row("button1.Text")].Cells[1].Value = "Rendben";

			Assert.Equal("Rendben", ld.Target[Row("button1.Text")].Text);
			Assert.Equal("Rendben", ((Control)components["button1"]).Text);
			Assert.Equal("Main control", designed.SelectedItem);
			// A key without a dot names no property to update.
			ld.updateObject("button1", "Szia");
		});
	}

	[Fact]
	public void MovingToARowShowsItsTextAndSelectsItsObject()
	{
		Sta.Run(() =>
		{
			Open();
			// button1.ToolTip comes first here: selecting button1 must not move the grid back to it.
			int row = Row("button1.Text");
			ld.Target[row].Text = "Rendben";

			// Setting CurrentCell is what triggers the row change; the document position, the
			// component's text, the surface selection and the inspector must all follow it.
			grid.CurrentCell = grid.Rows[row].Cells[1];

			Assert.Equal(row, ld.Position.row);
			Assert.Equal(row, grid.CurrentCell.RowIndex);
			Assert.Equal("Rendben", ((Control)components["button1"]).Text);
			Assert.Same(components["button1"], selection.PrimarySelection);
			Assert.Same(components["button1"], Inspected);
		});
	}

	[Fact]
	public void ClickingAComponentMovesTheGridToItsFirstRow()
	{
		Sta.Run(() =>
		{
			Open();
			// Starting on a label2 row makes selecting button1 move the grid away from it.
			grid.CurrentCell = grid.Rows[Row("label2.Text")].Cells[1];

			selection.SetSelectedComponents(new[] { components["button1"] });

			// The expected row is the first segment for any property of button1, not one
			// particular property.
			int first = ld.Target.FindIndex(t => t.Context.StartsWith("button1."));
			Assert.Equal(first, ld.Position.row);
			Assert.Equal(first, grid.CurrentCell.RowIndex);
			Assert.Same(components["button1"], Inspected);
		});
	}

	[Fact]
	public void ChangesOnTheSurfaceReachTheSegmentsTheDifferenceAndTheDefaultData()
	{
		Sta.Run(() =>
		{
			Open();
			Control button = (Control)components["button1"];

			// Setting through property descriptors raises the surface's component change
			// notifications, which a direct assignment would not.
			TypeDescriptor.GetProperties(button)["Width"].SetValue(button, 90);
			TypeDescriptor.GetProperties(button)["Text"].SetValue(button, "Mégse");

			Assert.Equal("Mégse", ld.Target[Row("button1.Text")].Text);
			// The difference content on the filter configuration is only filled by the save, so it
			// is read after it.
			ld.OnSaveDocument(Path.GetTempFileName());
			Hashtable difference = Behind.Entries(((ResXFilterConfiguration)ld.FilterConfigUsedDuringImport).DiffResxContent);
			// Only Width was set, yet the difference records the whole Size, 90 by 23.
			Assert.Equal(new Size(90, 23), difference["button1.Size"]);
			Assert.Equal("Mégse", difference["button1.Text"]);
		});
	}

	[Fact]
	public void TheRootFormAndItsThisRowsStandForEachOther()
	{
		Sta.Run(() =>
		{
			Open();
			// Component 0 of the container is taken as the root form.
			Control form = (Control)components[0];

			// Rows for the root form use the $this prefix, not the form's name, in both
			// directions.
			grid.Rows[Row("$this.Text")].Cells[1].Value = "Minta";
			Assert.Equal("Minta", form.Text);

			grid.CurrentCell = grid.Rows[Row("button1.Text")].Cells[1];
			selection.SetSelectedComponents(new[] { form });
			Assert.Equal(ld.Target.FindIndex(t => t.Context.StartsWith("$this.")), ld.Position.row);

			TypeDescriptor.GetProperties(form)["Text"].SetValue(form, "Űrlap");
			Assert.Equal("Űrlap", ld.Target[Row("$this.Text")].Text);

			selection.SetSelectedComponents(new[] { components["button1"] });
			// Picking the form's name in the inspector picker must select the form itself on the
			// surface.
			Find<ComboBox>(lc.propertiesControl).SelectedItem = form.Name;
			Assert.Same(form, selection.PrimarySelection);

			ld.OnSaveDocument(Path.GetTempFileName());
			ResXFilterConfiguration saved = (ResXFilterConfiguration)ld.FilterConfigUsedDuringImport;
			// Both the full and the difference content must store the form's text only under
			// $this: no key uses the form's name as a prefix, and exactly one string value equals
			// the new text.
			foreach (Hashtable resx in new[] { Behind.Entries(saved.FullResxContent), Behind.Entries(saved.DiffResxContent) })
			{
				Assert.Equal("Űrlap", resx["$this.Text"]);
				Assert.DoesNotContain(resx.Keys.Cast<string>(), key => key.Contains(form.Name + "."));
				Assert.Single(resx.Values.OfType<string>(), "Űrlap");
			}
		});
	}

	[Fact]
	public void PickingADesignedControlShowsItsSurfaceAndListsItsComponents()
	{
		Sta.Run(() =>
		{
			Open();

			// Switching to Orphans must make that surface the document's active one and fill the
			// inspector picker with its components.
			Find<ComboBox>(lc.designerControl).SelectedItem = "Orphans";

			DesignSurfaceControl shown = Find<DesignSurfaceControl>(lc.designerControl);
			Assert.Same(ld.getActiveDesignSurface(), shown);
			Assert.NotNull(shown.DesignSurface.ComponentContainer.Components["RentaZoTempObject"]);
			Assert.Contains("RentaZoTempObject", Find<ComboBox>(lc.propertiesControl).Items.Cast<string>());
		});
	}

	/// <summary>
	/// True when pane is container or sits anywhere below it along the parent chain.
	/// </summary>
	static bool DockedIn(Control container, Control pane)
	{
		for (Control c = pane; c != null; c = c.Parent)
			if (c == container)
				return true;
		return false;
	}

	[Fact]
	public void EachLayoutDocksItsPanesAndItsNameIsKept()
	{
		Sta.Run(() =>
		{
			// Switching layouts stores the layout name in user application data, so the finally
			// block restores Basic for later tests.
			try
			{
				LocalizationControl basic = Behind.Control();
				Assert.True(DockedIn(basic, basic.SplitTrgridAndFiltersorting) && DockedIn(basic, basic.designerControl) && DockedIn(basic, basic.TranslationResultsControl));
				// The basic layout leaves the properties pane undocked.
				Assert.False(DockedIn(basic, basic.propertiesControl));

				foreach (string layout in new[] { "Designer1", "Designer2" })
				{
					basic.LayoutManager.SwitchTo(layout);
					foreach (Control pane in new Control[] { basic.SplitTrgridAndFiltersorting, basic.designerControl, basic.TranslationResultsControl, basic.propertiesControl })
						Assert.True(DockedIn(basic, pane), layout + " " + pane.Name);
				}

				// A newly created control must come up in the last layout switched to.
				Assert.Equal("Designer2", Behind.Control().LayoutManager.CurrentDockLayout.Name);
			}
			finally
			{
				UserApplicationData.Instance.LocalizationControlLayerName = "Basic";
			}
		});
	}

	[Fact]
	public void ADisabledDesignViewIsRebuiltWithTheSameComponents()
	{
		Sta.Run(() =>
		{
			Open();
			DesignSurfaceControl view = ld.getActiveDesignSurface();
			DesignSurface before = view.DesignSurface;

			// Toggling Enabled off and on must replace the view's design surface with a new
			// instance.
			view.Enabled = false;
			view.Enabled = true;

			Assert.NotSame(before, view.DesignSurface);
			// The rebuilt surface must hold the same number of components and keep button1's
			// loaded text.
			Assert.Equal(components.Count, view.DesignSurface.ComponentContainer.Components.Count);
			Assert.Equal("OK", ((Control)view.DesignSurface.ComponentContainer.Components["button1"]).Text);
		});
	}
}
