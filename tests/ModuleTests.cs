/*
 * Covers module registration and the form data property map. Register must map the document type
 * to its extension and editor control and tie the resx converter's filter name to that type. When
 * a property exists under both a >>-prefixed and a plain key, reads and writes use the prefixed
 * key and leave the plain one untouched; a property with neither key is written under its plain
 * name.
 */
using System;
using System.Collections;
using RentaZo.ApplicationFramework;
using RentaZo.Localization;
using RentaZo.Translation;
using Xunit;

public class ModuleTests
{
	[Fact]
	public void LoadingTheModuleRegistersTheDocumentAndItsEditor()
	{
		new LocalizationModule().Register();

		DocumentTypeMapping mapping = WindowManager.Instance.DocumentTypeMappingTable[typeof(LocalizationDocument)];
		Assert.Equal(".mlocd", mapping.Extension);
		Assert.Equal(typeof(LocalizationControl), mapping.ControlType);
		Assert.Equal(typeof(LocalizationDocument), TranslationDocInfo.GetDocTypeForFilterName("RentaZo.DocConverters.RESX.ResXConverter"));
	}

	[Fact]
	public void FormDataPrefersTheLocalizedKeyForReadsAndWrites()
	{
		Hashtable button = new Hashtable();
		button[">>Text"] = "old";
		button["Text"] = "plain";
		FormData fd = new FormData(new Hashtable { { "button1", button } });

		fd.setProperty("button1", "Text", "new");
		fd.setProperty("button1", "Width", 80);

		Assert.Equal("new", fd.getProperty("button1", "Text"));
		Assert.Equal("plain", button["Text"]);
		Assert.Equal(80, button["Width"]);
		// An unknown object yields null rather than throwing.
		Assert.Null(fd.getProperty("nothing", "Text"));
		string[] names = (string[])new ArrayList(fd.getProperties("button1")).ToArray(typeof(string));
		Array.Sort(names);
		Assert.Equal(new[] { "Text", "Text", "Width" }, names);
	}
}
