/*
 * Exercises the localization document from import to reopening. Each test imports
 * tests/data/Form1.resx through Behind.Import. Saving writes the configuration's full and
 * difference .resx texts as well as the document file, and opening that file replays it onto a new
 * design surface. Anything that builds design surfaces or the editor runs inside Sta.Run.
 * Translated gives the save and open tests their shared starting point: an attached editor, one
 * translated target and a saved file.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using RentaZo.Common;
using RentaZo.DocConverters.RESX;
using RentaZo.Localization;
using RentaZo.Translation;
using Xunit;

public class DocumentTests
{
	/// <summary>
	/// Joins context and text into one string so one assertion checks both, e.g.
	/// "button1.ToolTip=Accepts the form".
	/// </summary>
	static string Context(Segment s) { return s.Context + "=" + s.Text; }

	[Fact]
	public void ImportMakesASegmentPerEditableStringWithAnEmptyTargetAndAStatus()
	{
		LocalizationDocument ld = Behind.Import("Form1.resx", false, "Text", "ToolTip");

		// The order is ordinal because the import order is not part of what is checked.
		// "Name:first" has no tab in it because the tab becomes a tag (see the tab test below).
		Assert.Equal(new[] { "$this.Text=Sample form", "button1.Text=OK", "button1.ToolTip=Accepts the form", "label1.Text=Name:first", "label2.Text=Left side" },
			ld.Source.Select(Context).OrderBy(c => c, StringComparer.Ordinal));
		Assert.Equal(ld.Source.Select(s => s.Context), ld.Target.Select(t => t.Context));
		Assert.All(ld.Target, t => Assert.Equal("", t.Text));
		Assert.Equal(ld.Source.Count, ld.Data._translationStatusCollection.Count);
	}

	[Fact]
	public void ImportAllTakesEveryStringButSkipsLocalizedKeysAndOtherValues()
	{
		LocalizationDocument ld = Behind.Import("Form1.resx", true);

		Assert.Equal(6, ld.Source.Count);
		Assert.Contains(ld.Source, s => s.Context == "RentaZoTempObject.Greeting" && s.Text == "Hello");
		// Entries whose key starts with ">>" and entries ending in ".Size" must not become
		// segments.
		Assert.DoesNotContain(ld.Source, s => s.Context.Contains(">>") || s.Context.EndsWith(".Size"));
	}

	[Fact]
	public void ATabBecomesAStandaloneTagWhereItStood()
	{
		Segment label = Behind.Import("Form1.resx", false, "Text").Source.Single(s => s.Context == "label1.Text");

		ITag tab = label.Tags.OfType<ITag>().Single();
		Assert.Equal("mq:ch", tab.Name);
		Assert.Equal(ITagType.Standalone, tab.Type);
		// "Name:" is five characters, so the tab that stood between it and "first" is recorded at
		// pos 5.
		Assert.Equal(5, tab.pos);
		Assert.Equal("\t", tab.Attributes.Single(a => a.Name == "val").Value);
	}

	[Fact]
	public void ImportWithoutContentGivesNoSegments()
	{
		// A configuration with a null FullResxContent gives an empty document instead of an
		// exception.
		Assert.Empty(Behind.Import(null, true).Source);
	}

	[Fact]
	public void SaveKeepsTheTranslationInTheFullResxAndOnlyTheChangedKeysInTheDifference()
	{
		Sta.Run(() =>
		{
			// GetTempFileName creates an empty file, so the length check below proves the save
			// wrote something.
			string file = Path.GetTempFileName();
			LocalizationDocument ld = Translated(file);
			ResXFilterConfiguration config = (ResXFilterConfiguration)ld.FilterConfigUsedDuringImport;

			// After the save, the full text holds the translation in place of the source.
			// Untranslated keys keep their source text, and non-string entries such as
			// ">>button1.Parent" survive. The difference text holds only keys with a translation:
			// the ToolTip's empty target leaves it out.
			Hashtable full = Behind.Entries(config.FullResxContent);
			Assert.Equal("Rendben", full["button1.Text"]);
			Assert.Equal("Accepts the form", full["button1.ToolTip"]);
			Assert.Equal("$this", full[">>button1.Parent"]);
			Assert.Equal(new[] { "button1.Text" }, Behind.Entries(config.DiffResxContent).Keys.Cast<string>());
			Assert.True(new FileInfo(file).Length > 0);

			// Editing goes on after a save, and the next save keeps it.
			Segment left = ld.Target.Single(t => t.Context == "label2.Text");
			left.Text = "Bal oldal";
			// Setting Text changes only the segment, and updateObject also carries the change to
			// the object it belongs to.
			ld.updateObject(left.Context, left.Text);
			ld.OnSaveDocument(file);
			// FullResxContent is rebuilt on every save, so the second save has label2's new text.
			Assert.Equal("Bal oldal", Behind.Entries(config.FullResxContent)["label2.Text"]);
		});
	}

	// An imported document, attached to the editor, with button1's text translated the way the
	// grid does it, then saved to the file.
	static LocalizationDocument Translated(string file)
	{
		LocalizationDocument ld = Behind.Import("Form1.resx", false, "Text", "ToolTip");
		Behind.Attach(Behind.Control(), ld);
		Segment target = ld.Target.Single(t => t.Context == "button1.Text");
		target.Text = "Rendben";
		ld.updateObject(target.Context, target.Text);
		ld.OnSaveDocument(file);
		return ld;
	}

	[Fact]
	public void OpenBringsTheDocumentBackAndReplaysEveryRowOntoTheSurface()
	{
		string file = Path.GetTempFileName();
		LocalizationDocument saved = null;
		Sta.Run(() => saved = Translated(file));
		// Translated after the save: off an STA thread only the document file is written again.
		saved.Target.Single(t => t.Context == "label2.Text").Text = "Bal oldal";
		saved.OnSaveDocument(file);

		Sta.Run(() =>
		{
			LocalizationDocument opened = Behind.Document();
			opened.OnOpenDocument(file);

			Assert.Equal(5, opened.Source.Count);
			Assert.Equal("Rendben", opened.Target.Single(t => t.Context == "button1.Text").Text);
			opened.setActiveDesignSurface("$this");
			ComponentCollection components = opened.getActiveDesignSurface().DesignSurface.ComponentContainer.Components;
			Assert.Equal("Rendben", ((System.Windows.Forms.Control)components["button1"]).Text);
			Assert.Equal("Bal oldal", ((System.Windows.Forms.Control)components["label2"]).Text);
			// The form's target was never translated and stays empty, so the surface keeps the
			// source text.
			Assert.Equal("Sample form", ((System.Windows.Forms.Control)components["Form1"]).Text);

			Behind.Attach(Behind.Control(), opened);
			opened.OnSaveDocument(file);
			// After the reopened document is attached again, the next save still lists
			// button1.Text as changed.
			Assert.Contains("button1.Text", Behind.Entries(((ResXFilterConfiguration)opened.FilterConfigUsedDuringImport).DiffResxContent).Keys.Cast<string>());
		});
	}
}
