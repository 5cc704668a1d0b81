// The host's part, and no more: loads the module, imports a .resx as the host's RESX converter
// does, and shows the document in the editor that the module registered for it.
//   RentaZo.Localization.Example.exe file.resx [property ...]
// The property names become the editable fields; none means every string property.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RentaZo.ApplicationFramework;
using RentaZo.DocConverters.RESX;
using RentaZo.Localization;
using RentaZo.Translation;

static class Program
{
	static int Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.Error.WriteLine("usage: RentaZo.Localization.Example.exe file.resx [property ...]");
			return 2;
		}

		new LocalizationModule().Register();

		ResXFilterConfiguration config = new ResXFilterConfiguration();
		config.FullResxContent = File.ReadAllText(args[0]);
		config.editableFields.AddRange(args.Skip(1));
		config.importAll = config.editableFields.Count == 0;

		int exitCode = 0;
		Thread ui = new Thread(() =>
		{
			try
			{
				Type documentType = TranslationDocInfo.GetDocTypeForFilterName("RentaZo.DocConverters.RESX.ResXConverter");
				Type controlType = WindowManager.Instance.DocumentTypeMappingTable[documentType].ControlType;
				TranslationDocument document = (TranslationDocument)Activator.CreateInstance(documentType);
				DocumentControl control = (DocumentControl)Activator.CreateInstance(controlType);
				document.FilterConfigUsedDuringImport = config;
				document.BeforeImportFinished();
				control.Document = document;

				Form form = new Form();
				form.Text = Path.GetFileName(args[0]);
				form.Size = new Size(1000, 700);
				control.Dock = DockStyle.Fill;
				form.Controls.Add(control);
				Application.Run(form);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine("The module did not start: " + e.InnerException.Message);
				exitCode = 1;
			}
		});
		ui.SetApartmentState(ApartmentState.STA);
		ui.Start();
		ui.Join();
		return exitCode;
	}
}
