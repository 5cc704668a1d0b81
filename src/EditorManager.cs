using System;
using System.Data;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using RentaZo.Common;
using System.ComponentModel.Design.Serialization;
using RentaZo.Translation;
using System.Threading;

namespace RentaZo.Localization
{
	/// <summary>
	/// Keeps one form designer surface per resource control name, created lazily, and mirrors
	/// designer edits and selections back into the owning LocalizationDocument.
	/// </summary>
	public class EditorManager : DesignSurfaceManager
	{
		public ResxReader reader;

		private Loader loader;
		private Hashtable surfaces = new Hashtable();
		private string activeSurface;
		private string[] languages;
		private string[] controls;

		public string[] Languages
		{
			get { return this.languages; }
			set { this.languages = value; }
		}

		public string[] Controls 
		{
			get { return this.controls; }
			set { this.controls = value; }
		}

        //a forma objektumok attributumaiban lett valtozas nyomonkovetesehez
        private ArrayList difference = new ArrayList();

        /// <summary>
        /// Set just before this class changes the designer selection itself, so the resulting
        /// SelectionChanged event is ignored once instead of moving the document row back.
        /// </summary>
        private bool rowIndexChanged;

		//a rentazo dokumentumhoz van
        private LocalizationDocument localizationDocument;

		public EditorManager()
		{
		}

		public EditorManager(LocalizationDocument ld) 
		{
			this.localizationDocument = ld;
		}

		/// <summary>
		/// Any surfaces from an earlier load are dropped. Surfaces are only prebuilt on an STA
		/// thread, because Windows Forms designer components need one; on other threads they are
		/// built on first request.
		/// </summary>
		public void loadResource(TextReader resxContent,  bool createSurfaces)
		{
			this.reader = new ResxReader(resxContent, this);
			this.controls = this.reader.getControls();
			this.languages = this.reader.getLanguages();
			if (this.controls.Length > 0)
				this.activeSurface = this.controls[0];
			else
				MessageBox.Show(RentaZoResourceManager.Instance.GetString(Assembly.GetExecutingAssembly(), "NoResxData"));
			surfaces.Clear();
			if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
				createSurfaces = false;
			if (createSurfaces)
				foreach (string surface in this.controls)
					getEditor(surface);
		}
		
		public void setControlData(string control, string obj, string prop, string value)
		{
			this.reader.setControlData(control, obj, prop, value);
		}

		public FormData getControlData(string control)
		{
			return this.reader.getControlData(control);
		}

		public Hashtable getLanguageData(string lang)
		{
			return this.reader.getLanguageData(lang);
		}

		public void setLanguageData(string lang, string obj, string prop, object value)
		{
			this.reader.setLanguageData(lang, obj, prop, value);
		}

		/// <summary>
		/// Returns the cached surface if one exists. When the control has no form data of its own,
		/// its language table is wrapped instead, which is how "default" gets a surface. The loader
		/// field is overwritten on every new surface.
		/// </summary>
		private DesignSurfaceControl createEditor(string control)
		{
			DesignSurfaceControl dsc;
			if (surfaces.ContainsKey(control))
				dsc = surfaces[control] as DesignSurfaceControl;
			else
			{
				FormData fd = this.reader.getControlData(control);
				if (fd == null)
					fd = new FormData(this.reader.getLanguageData(control));
				if (fd == null) return null;
				loader = new Loader(fd);
                loader.componentChanged += new Loader.ComponentChanged(cs_ComponentChanged);
                loader.selectionChanged += new Loader.SelectionChanged(ss_SelectionChanged);
				DesignSurface ds = createDesignSurface();
				ds.BeginLoad(loader);
				dsc = new DesignSurfaceControl(ds, loader, this);
				surfaces[control] = dsc;
			}
			return dsc;
		}

		internal DesignSurface createDesignSurface()
		{
			return CreateDesignSurface(ServiceContainer);
		}

		/// <summary>
		/// A linkelt objektum vagy annak tulajdonsaga,
		/// illetve az aktualis forma megvaltozik, ha a 
		/// kurzor masik sorba lepik at vagy ha a forman
		/// kijelol egy objektumot.
		/// </summary>
        private void ss_SelectionChanged(object sender, EventArgs e)
        {
			// Swallows exactly one selection event, the one raised by selectObjectOnSurface or
			// updateObject, so a cursor move does not bounce the row back.
			if (rowIndexChanged)
			{
				rowIndexChanged = false;
				return;
			}
            ISelectionService selectionService = (ISelectionService)sender;
            if (this.localizationDocument != null && this.localizationDocument.Target.Count != 0 && selectionService != null)
            {
                this.localizationDocument.setPropertyControlObject(selectionService.PrimarySelection);

				Control con = selectionService.PrimarySelection as Control;
                if (con == null) return;
				DocumentEditPosition position = null;

				for (int i = 0; position == null && i < this.localizationDocument.Target.Count; i++)
                {
					Segment s = this.localizationDocument.Target[i];
                    // A segment matches when its context starts with the control's data name and a
                    // dot, so "button1.Text" matches button1 and "button10.Text" does not; the loop
                    // stops at the first match.
                    if (s.Context != null && s.Context.IndexOf(dataName(con) + ".") == 0)
                    {
						position = new DocumentEditPosition();
						position.row = i;
						position.charPos = 0;
						position.where = DocumentEditWhere.INTARGET;
						// The row is only moved when it differs, which avoids re-entering
						// row-change handling for the same row.
						if (this.localizationDocument.Position != null && this.localizationDocument.Position.row != i)
							this.localizationDocument.setPosition(position);
                    }
                }
            }
        }

        /// <summary>
        /// Az editalt forma objektum valtozasat nyomonkoveti.
        /// A referenciakent megadott listaban gyujti a valtozasokat.
        /// A rentaZo forman a targetben frissitjuk az erteket es atellepunk kovetkezo sorra.
        /// </summary>
        private void cs_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            Control con = e.Component as Control;
            MemberDescriptor ms = e.Member;
			if (ms == null || con == null || this.localizationDocument == null)
				return;
			string name = dataName(con);
			string cp = name + "." + ms.Name;
            // Designer edits arrive as Width, Height, Left or Top, but resx stores Size and
            // Location. For example, a Width edit on button1 is recorded as "button1.Size".
            if (ms.Name == "Width" || ms.Name == "Height")
                cp = name + ".Size";
            if (ms.Name == "Left" || ms.Name == "Top")
                cp = name + ".Location";

            if (!difference.Contains(cp))
                difference.Add(cp);
			for (int i = 0; i < this.localizationDocument.Target.Count; i++)
			{
				Segment s = this.localizationDocument.Target[i];
				// Only segments whose context equals the mapped key are updated, so Size and
				// Location changes do not match a "Width" context. The data write below still uses
				// the raw member name.
				if (cp == s.Context)
				{
					DocumentEditPosition position = new DocumentEditPosition();
					position.row = i;
					position.charPos = 0;
					position.where = DocumentEditWhere.INTARGET;
					s.Text = Convert.ToString(e.NewValue);
					this.localizationDocument.setPosition(position);
				}
			}
			this.setLanguageData("default", name, ms.Name, e.NewValue);
		}

		/// <summary>
		/// The name the resources give a designed component: "$this" for the surface's root,
		/// Components[0], else the component's own name. dataComponent maps it back.
		/// </summary>
		internal static string dataName(IComponent component)
		{
			return component.Site.Container.Components[0] == component ? "$this" : component.Site.Name;
		}

		/// <summary>
		/// The designed component that a data name stands for on the surface: its root for "$this".
		/// </summary>
		internal static IComponent dataComponent(DesignSurface ds, string name)
		{
			return name == "$this" ? ds.ComponentContainer.Components[0] : ds.ComponentContainer.Components[name];
		}

        /// <summary>
        /// Visszaadja a kert control-hoz tartozo form designer
        /// control-t, ha nem letezik letrehozza.
        /// </summary>
		public DesignSurfaceControl getEditor(string control)
		{
			// A null or empty name falls back to the "default" surface.
			if (control == "" || control == null)
				control = "default";
			if (surfaces.ContainsKey(control))
				return surfaces[control] as DesignSurfaceControl;
			return createEditor(control);
		}

		/// <summary>
		/// Az aktualis actived surface-t ad vissza
		/// </summary>
		/// <returns>Az aktualis DesignSurface objektum</returns>
		internal DesignSurfaceControl getActiveSurface()
		{
			if (this.activeSurface == null)
				return null;
			return getEditor(this.activeSurface);
		}

		internal void setActiveDesignSurface(string ads)
		{
			this.activeSurface = ads;
		}

		/// <summary>
		/// Az objektum idozitojelnel beallitja az uj erteket,
		/// Ha valtozas tortent akkor jeloli hogy legyen eltarolva.
		/// </summary>
		internal string updateObject(string objname, string newvalue)
		{
            // The default language table is read before every update. Any change from the stored
            // value adds the key to the difference list once, and the new value is then stored.
            Hashtable hash = this.getLanguageData("default"); 
			char[] splitter = { '.' };
            string control = null;
			// The name is split at the first dot only. For "panel1.label1.Text" this gives
			// "panel1" and "label1.Text". A name without a dot names no property: nothing is updated.
			string[] parts = objname.Split(splitter, 2);
			if (parts.Length < 2)
				return null;

            //mivel Ez editor tortenik mentesnel a default nyelvu es designeres kozotti 
            //tarolt ertek nem valtozik ezert mindenkepp le kell kerdezni.
            //u.i. a korabban tarolt ertekek mindenikepp changeltek.
            if (hash.ContainsKey(parts[0]))
            {
                Hashtable h = hash[parts[0]] as Hashtable;
                if (h != null && h.ContainsKey(parts[1]))
                {
                    string lastvalue = h[parts[1]].ToString();
                    if (lastvalue != newvalue && !difference.Contains(objname))
                        difference.Add(objname);
                    h[parts[1]] = newvalue;
                }
            }

            //megvarziljuk amely control-ban szerepel
            //ez kell a comboboxsvalasztashoz
            foreach (string l in this.controls)
            {
                FormData fd = this.reader.getControlData(l);
                if (fd.containsObject(parts[0]))
                {
                    control = l;
                    fd.setProperty(parts[0], parts[1], newvalue);
                }
            }

            //designer frissitese
            if (control != null)
            {
                DesignSurface ds = this.getEditor(control).DesignSurface;

                //a designeren a kijelolest is bebiztonsagbol
                //frissitjuk
                ISelectionService selectionService = (ISelectionService)ds.GetService(typeof(ISelectionService));
                
                Component comp = dataComponent(ds, parts[0]) as Component;
                if (comp != null)
                {
                    try
                    {
                        //naive - masnak nem lesz jo
                        PropertyInfo pi = comp.GetType().GetProperty(parts[1]);
                        // Reflection sets the string value directly. Properties that are not
                        // strings or have no setter fail, and the empty catch ignores the failure.
                        pi.SetValue(comp, newvalue, null);
                    }
                    catch { }

                    if (selectionService != null) 
                    {
                        Component[] comps = { comp };
                        ComponentCollection cc = new ComponentCollection(comps);
                        // Reselecting only when the selection differs avoids raising redundant
                        // SelectionChanged events.
                        if (selectionService.PrimarySelection != comp)
                        {
                            this.rowIndexChanged = true;
                            selectionService.SetSelectedComponents(cc);
                        }
                    }
                }
            }

			return control;
		}

		/// <summary>
		/// A kurzor mozgatasnal kijeloli ezt a controlt.
		/// </summary>
		public void selectObjectOnSurface(string objname) 
		{
            char[] splitter = { '.' };
			string control = null;
			if (objname.Contains(".")) 
			{
				string[] parts = objname.Split(splitter, 2);
				// Only the object part before the first dot is used for the lookup.
				objname = parts[0];
			}
            //megvarziljuk amely control-ban szerepel

            foreach (string l in this.controls)
            {
                FormData fd = this.reader.getControlData(l);
                if (fd.containsObject(objname))
                    control = l;
            }
            if (control != null)
            {
                DesignSurface ds = this.getEditor(control).DesignSurface;
                ISelectionService selectionService = (ISelectionService)ds.GetService(typeof(ISelectionService));
                Component comp = dataComponent(ds, objname) as Component;
                if (comp != null &&  selectionService != null)
                {
                    Component[] comps = { comp };
                    ComponentCollection cc = new ComponentCollection(comps);
					if( selectionService.PrimarySelection != comp)
					{
						// Set before the selection is changed so that ss_SelectionChanged skips
						// the event this causes.
						this.rowIndexChanged = true;
						selectionService.SetSelectedComponents(cc);
					}
                }
            }
		}

		internal string writeResxUpdated(SegmentCollection Target, DesignSurface ds)
		{
			return reader.writeResxUpdated(Target, ds);
		}

		internal string writeResxDifference(SegmentCollection Target, DesignSurface ds)
		{
			return reader.writeResxDifference(Target, ds, this.difference);
		}

        /// <summary>
        /// A null reader resets the tracked changes to an empty list.
        /// </summary>
        internal void loadDifference(TextReader resxContent)
        {
            //a mar eltarolt TM-bol ez lada
            if (resxContent != null)
                this.difference = reader.loadDifference(resxContent);
            else
                this.difference = new ArrayList();
            
        }       
    }
}
