// Test helpers: the module's objects made from behind the activation check, which always refuses
// here (uninitialised object, base constructor, then the constructor's remaining statements), and
// STA threads for the design surfaces.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Serialization;
using System.Threading;
using RentaZo.ApplicationFramework;
using RentaZo.Controls;
using RentaZo.DocConverters.RESX;
using RentaZo.Localization;
using RentaZo.Translation;

/// <summary>
/// The helpers find private members by name through reflection. These are the fields "em",
/// "document" and "translationPreviewControl", and the methods InitializeComponent,
/// translationgrid_TrSegmentChanged and OnDocumentAttached. Renaming any of them fails only when a
/// test runs.
/// </summary>
static class Behind
{
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

	/// <summary>
	/// Paths are resolved against the test assembly's base directory, so the data folder must be
	/// copied next to the built tests.
	/// </summary>
	public static string Data(string name)
	{
		return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name));
	}

	/// <summary>The keys and values of a .resx text.</summary>
	public static Hashtable Entries(string resx)
	{
		Hashtable entries = new Hashtable();
		// If a key appears more than once, the later entry wins.
		foreach (DictionaryEntry entry in new System.Resources.ResXResourceReader(new StringReader(resx)))
			entries[entry.Key] = entry.Value;
		return entries;
	}

	/// <summary>
	/// GetUninitializedObject runs no constructor and no field initialiser of T or of its bases.
	/// Invoking baseType's constructor on the same object then runs that class's initialisers and
	/// constructor chain. Fields that T itself declares stay null or zero until they are set by
	/// hand.
	/// </summary>
	static T Uninitialised<T>(Type baseType)
	{
		object o = FormatterServices.GetUninitializedObject(typeof(T));
		baseType.GetConstructor(Type.EmptyTypes).Invoke(o, null);
		return (T)o;
	}

	static void Set(object o, Type type, string field, object value)
	{
		// Private fields are found only on the class that declares them, so pass that class.
		// GetField gives null for an unknown name, and SetValue then throws a
		// NullReferenceException.
		type.GetField(field, Any).SetValue(o, value);
	}

	static object Get(object o, Type type, string field)
	{
		return type.GetField(field, Any).GetValue(o);
	}

	public static LocalizationDocument Document()
	{
		LocalizationDocument ld = Uninitialised<LocalizationDocument>(typeof(TranslationDocument));
		Set(ld, typeof(LocalizationDocument), "em", new EditorManager(ld));
		return ld;
	}

	/// <summary>A document imported, as the host does, from a .resx of tests/data.</summary>
	public static LocalizationDocument Import(string resx, bool importAll, params string[] fields)
	{
		LocalizationDocument ld = Document();
		ResXFilterConfiguration config = new ResXFilterConfiguration();
		// A null name gives a null FullResxContent, which ImportWithoutContentGivesNoSegments
		// relies on.
		config.FullResxContent = resx == null ? null : Data(resx);
		config.importAll = importAll;
		config.editableFields.AddRange(fields);
		ld.FilterConfigUsedDuringImport = config;
		// The segments exist only after this call, as the tests show.
		ld.BeforeImportFinished();
		return ld;
	}

	public static LocalizationControl Control()
	{
		LocalizationControl lc = Uninitialised<LocalizationControl>(typeof(TranslationControl));
		// LocalizationControl's own child controls are built only here, because its constructor
		// never ran.
		typeof(LocalizationControl).GetMethod("InitializeComponent", Any).Invoke(lc, null);
		((System.Windows.Forms.Control)Get(lc, typeof(TranslationControl), "translationPreviewControl")).Visible = false;
		lc.designerControl = new DesignerControl();
		lc.propertiesControl = new PropertiesControl();
		lc.propertiesControl.setLocalizationControl(lc);
		lc.designerControl.pc = lc.propertiesControl;
		// CreateDelegate binds the private handler by name. It throws if the method is renamed or
		// no longer fits TrSegmentChangedEventHandler.
		lc.TranslationGrid.TrSegmentChanged += (TrSegmentChangedEventHandler)Delegate.CreateDelegate(
			typeof(TrSegmentChangedEventHandler), lc, "translationgrid_TrSegmentChanged");
		// This relies on LocalizationControl overriding createDockLayoutManager:
		// TranslationControl's version returns null, and Setup would then throw.
		lc.SetupWindowLayout();
		return lc;
	}

	/// <summary>Attaches the document as LocalizationControl.OnDocumentAttached does after its check.</summary>
	public static void Attach(LocalizationControl lc, LocalizationDocument ld)
	{
		// The field is written directly because the Document setter would call
		// LocalizationControl's OnDocumentAttached override.
		Set(lc, typeof(DocumentControl), "document", ld);
		MethodInfo baseAttached = typeof(TranslationControl).GetMethod("OnDocumentAttached", Any);
		// OpCodes.Call makes a non-virtual call to TranslationControl.OnDocumentAttached, which
		// fills the grid. MethodInfo.Invoke would dispatch to the override instead. Passing true
		// for skipVisibility lets the dynamic method reach the protected member.
		DynamicMethod callBase = new DynamicMethod("callBase", null, new[] { typeof(object) }, typeof(Behind).Module, true);
		ILGenerator il = callBase.GetILGenerator();
		il.Emit(OpCodes.Ldarg_0);
		il.Emit(OpCodes.Call, baseAttached);
		il.Emit(OpCodes.Ret);
		callBase.Invoke(null, new object[] { lc });

		ArrayList controls = ld.getControlsAsArrayList();
		// Sorting makes controls[0] independent of the order the document lists its controls in.
		controls.Sort(StringComparer.CurrentCulture);
		ld.setActiveDesignSurface(controls[0] as string);
		lc.designerControl.setDesignSurface(ld.getActiveDesignSurface());
		lc.designerControl.setDropDownValues(controls);
		lc.designerControl.ld = ld;
		ArrayList components = new ArrayList(ld.getActiveDesignSurface().DesignSurface.ComponentContainer.Components);
		lc.propertiesControl.setDropDownValues(components);
		// This throws if the active surface has no components.
		lc.propertiesControl.setSelectedObject(components[0]);
		ld.setLocalizationControl(lc);
	}
}

static class Sta
{
	public static void Run(Action test)
	{
		Exception failure = null;
		// An exception that escaped this thread would end the test process instead of failing the
		// test, so it is caught here and rethrown after Join.
		Thread thread = new Thread(() => { try { test(); } catch (Exception e) { failure = e; } });
		// The design surfaces and WinForms controls need a single-threaded apartment.
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
		thread.Join();
		if (failure != null)
			throw new Exception(failure.Message, failure);
	}
}
