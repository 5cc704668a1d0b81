/*
 * Tests reading a resx into grouped form data, building design surfaces from it and writing it
 * back. The reader groups objects under their top ancestor, or under Orphans when they have no
 * parent. The editor manager builds one surface per group, and the updated write must keep entries
 * that no live component supplies, such as file and null references, parent links and plain
 * strings.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using RentaZo.Common;
using RentaZo.Localization;
using Xunit;

public class ResxTests
{
	[Fact]
	public void ObjectsAreGroupedByTheirTopAncestorAndParentlessOnesUnderOrphans()
	{
		ResxReader reader = new ResxReader(new StringReader(Behind.Data("Form1.resx")), null);

		string[] groups = reader.getControls();
		Array.Sort(groups);
		Assert.Equal(new[] { "$this", "Orphans" }, groups);
		FormData form = reader.getControlData("$this");
		foreach (string name in new[] { "$this", "button1", "panel1", "label1", "splitContainer1", "label2" })
			Assert.True(form.containsObject(name), name);
		// The three-argument overload reads one property of one object within a group.
		Assert.Equal("Hello", reader.getControlData("Orphans", "RentaZoTempObject", "Greeting"));
	}

	[Fact]
	public void TheSurfaceIsBuiltFromTheFormDataWithParentsAndPlaceholders()
	{
		Sta.Run(() =>
		{
			EditorManager em = new EditorManager();
			// label3's parent names a property that splitContainer1 does not have.
			em.loadResource(new StringReader(Behind.Data("Form1.resx").Replace("</root>",
				"<data name=\">>label3.Type\"><value>System.Windows.Forms.Label, System.Windows.Forms</value></data>\n" +
				"<data name=\">>label3.Parent\"><value>splitContainer1.Panel3</value></data></root>")), false);
			// Each group gets its own editor, and $this is the main form's group.
			ComponentCollection c = em.getEditor("$this").DesignSurface.ComponentContainer.Components;

			Form root = Assert.IsType<Form>(c["Form1"]);
			Assert.Equal("Sample form", root.Text);
			Assert.Same(root, ((Control)c["button1"]).Parent);
			Assert.Equal("OK", ((Control)c["button1"]).Text);
			Assert.Same(c["panel1"], ((Control)c["label1"]).Parent);
			Assert.Same(((SplitContainer)c["splitContainer1"]).Panel1, ((Control)c["label2"]).Parent);
			// widget1 and base1 come up as placeholder controls.
			Assert.IsType<PlaceHolderControl>(c["widget1"]);
			Assert.IsType<PlaceHolderControl>(c["base1"]);
			// A parent that cannot be resolved leaves the control unparented instead of failing
			// the load.
			Assert.Null(((Control)c["label3"]).Parent);

			ComponentCollection orphans = em.getEditor("Orphans").DesignSurface.ComponentContainer.Components;
			// The Orphans surface is rooted on a placeholder user control, with the parentless
			// object as a placeholder control beside it.
			Assert.IsType<PlaceHolderUserControl>(orphans[0]);
			Assert.IsType<PlaceHolderControl>(orphans["RentaZoTempObject"]);
		});
	}

	[Fact]
	public void TheFullWriteKeepsReferencesAndLocalizedKeys()
	{
		Sta.Run(() =>
		{
			string resx = Behind.Data("Form1.resx").Replace("</root>",
				"<data name=\"logo\" type=\"System.Resources.ResXFileRef, System.Windows.Forms\"><value>logo.png;System.Drawing.Bitmap, System.Drawing</value></data>\n" +
				"<data name=\"nothing\" type=\"System.Resources.ResXNullRef, System.Windows.Forms\"><value /></data>\n" +
				"<data name=\"button1.AccessibleName\"><value>Accept</value></data></root>");
			EditorManager em = new EditorManager();
			em.loadResource(new StringReader(resx), false);
			// Cleared in the inspector: the live value is now null.
			((Control)em.getEditor("$this").DesignSurface.ComponentContainer.Components["button1"]).AccessibleName = null;

			// An empty segment collection applies no translations, so only the surface state and
			// the loaded entries shape the output.
			string written = em.writeResxUpdated(new SegmentCollection(), em.getEditor("$this").DesignSurface);

			Hashtable nodes = new Hashtable();
			// With UseResXDataNodes the reader keeps file references unresolved, so logo.png need
			// not exist and FileRef can be inspected.
			ResXResourceReader reader = new ResXResourceReader(new StringReader(written));
			reader.UseResXDataNodes = true;
			foreach (DictionaryEntry entry in reader)
				nodes[entry.Key] = entry.Value;
			Assert.Equal("logo.png", ((ResXDataNode)nodes["logo"]).FileRef.FileName);
			Assert.True(nodes.ContainsKey("nothing"));
			Assert.Equal("panel1", ((ResXDataNode)nodes[">>label1.Parent"]).GetValue((ITypeResolutionService)null));
			Assert.Equal("Hello", ((ResXDataNode)nodes["Greeting"]).GetValue((ITypeResolutionService)null));
			// The entry must stay even though its live value was cleared to null.
			Assert.True(nodes.ContainsKey("button1.AccessibleName"));
			// The resolution service must still return the Windows Forms assembly when asked for
			// it by name.
			Assert.Same(typeof(Form).Assembly, ((ITypeResolutionService)new NoBitmapResolutionService()).GetAssembly(typeof(Form).Assembly.GetName()));
		});
	}
}
