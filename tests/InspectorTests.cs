/*
 * Checks that the properties pane keeps its picker, its property grid and the surface selection in
 * step: picking a name selects that component on the active surface and shows it in the grid,
 * while a surface selection updates both the grid and the picker. The pane must hold exactly one
 * combo box and one property grid, or Single throws.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using RentaZo.Localization;
using Xunit;

public class InspectorTests
{
	[Fact]
	public void ThePickedComponentIsSelectedOnTheSurfaceAndASurfaceSelectionShowsInTheInspector()
	{
		Sta.Run(() =>
		{
			LocalizationDocument ld = Behind.Import("Form1.resx", false, "Text", "ToolTip");
			LocalizationControl lc = Behind.Control();
			Behind.Attach(lc, ld);
			ComboBox picker = lc.propertiesControl.Controls.OfType<ComboBox>().Single();
			PropertyGrid grid = lc.propertiesControl.Controls.OfType<PropertyGrid>().Single();
			DesignSurface surface = ld.getActiveDesignSurface().DesignSurface;
			ISelectionService selection = (ISelectionService)surface.GetService(typeof(ISelectionService));
			ComponentCollection components = surface.ComponentContainer.Components;

			picker.SelectedItem = "button1";
			Assert.Same(components["button1"], selection.PrimarySelection);
			Assert.Same(components["button1"], grid.SelectedObject);

			selection.SetSelectedComponents(new[] { components["label1"] });
			Assert.Same(components["label1"], grid.SelectedObject);
			Assert.Equal("label1", picker.SelectedItem);
		});
	}
}
