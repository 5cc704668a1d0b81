/*
 * Ties a translation document made from a resx file to the designer surfaces of an EditorManager.
 * Import turns each non-empty string property of the default-language data that passes the
 * editable-field filter into a source and target segment with context "object.property". Opening
 * rebuilds the manager from the stored resx content and pushes every row's text into the
 * designers, and each row change does the same for one row. Saving writes the full and difference
 * resx content back into the filter configuration from a temporary surface.
 */
using RentaZo.Common;
using RentaZo.Translation;
using System.Resources;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using System.ComponentModel.Design;
using RentaZo.DocConverters.RESX;
using System;
using System.Threading;

namespace RentaZo.Localization
{
	public class LocalizationDocument : TranslationDocument
	{
		/// <summary>
		/// Replaced on every open; holds the parsed resource data, the designer surfaces and the
		/// list of changed entries.
		/// </summary>
		private EditorManager em;
		private string columnRegExp;
        /// <summary>
        /// Set through setLocalizationControl; setPropertyControlObject and setPosition do nothing
        /// while it is null.
        /// </summary>
        private LocalizationControl localizationControl;

        /// <summary>
        /// Konstruktor hozza letre a tarolo objektumot es 
        /// azokat csatlalja a metodusokhoz..
        /// </summary>
        public LocalizationDocument()
		{
			ActivationHandler.CheckAuthCode(5000);
            //a megnyitas mentes es az aktualis segment valtozasanal
            base.OnSave += new TranslationDocument.SaveEventHandler(this.LocalizationDocument_OnSave);
            base.CurrentSegmentChanged += new TranslationDocument.OnCurrentSegmentChanged(this.LocalizationDocument_CurrentSegmentChanged);
			em = new EditorManager(this);
		}

        private void LocalizationDocument_CurrentSegmentChanged(int currentSegmentIndex)
        {
            
            // The designer shows the target text, or the source text while the row is
            // untranslated.
            string t = this.Target[currentSegmentIndex].Text;
            if (t == null || t == "")
                t = this.Source[currentSegmentIndex].Text;
            // updateObject returns the name of the control whose data holds the object, or null;
            // that name switches the designer's combo.
            string control = em.updateObject(this.Source[currentSegmentIndex].Context, t);

            if (control != null)
            {
                this.localizationControl.designerControl.setComboValue(control);
            }

            //a designeren klikkoltant helyzet retve van
            //ezert el kell kerni az aktulisan kijelolt objektumot
            //es a property kombonak atadni.
            try
            {
                // The designer's current selection, which may come from an earlier click, is
                // handed to the property control; any failure, such as no active surface, is
                // ignored.
                DesignSurface ds = em.getActiveSurface().DesignSurface;
                ISelectionService selectionService = (ISelectionService)ds.GetService(typeof(ISelectionService));
                this.localizationControl.setPropertyControlObject(selectionService.PrimarySelection);
            }
            catch 
            {
            }
        }

        public void updateObject(string objectname, string newvalue)
        {
            string control = em.updateObject(objectname, newvalue);
            if (control != null)
            {
                this.localizationControl.designerControl.setComboValue(control);
            }
        }

        public void selectObjectOnSurface(string objname) 
        {
            em.selectObjectOnSurface(objname);
        }

        public ArrayList getControlsAsArrayList()
        {
            return em.reader.getControlsAsArrayList();
        }

		public string[] getControls()
		{
			return em.reader.getControls();
		}

		private void LocalizationDocument_OnSave()
		{
		}

		public override void BeforeImportFinished()
		{
			ResXFilterConfiguration rfc = (FilterConfigUsedDuringImport as ResXFilterConfiguration);
			// Without full resx content the import adds no segments.
			if (rfc.FullResxContent == null) return;
			StringReader sr = new StringReader(rfc.FullResxContent);
			em.loadResource(sr, false);
            Hashtable subtable = em.getLanguageData("default");

			#region "get the column information and filter file"
			columnRegExp = "";
			// A filter is built only when importAll is off and fields are listed; otherwise every
			// property name matches.
			if (!rfc.importAll && rfc.editableFields.Count > 0) 
			{
				foreach (string x in rfc.editableFields)
					columnRegExp = columnRegExp + Regex.Escape(x) + "|";
				// The editable field names are joined into an alternation of whole names. For
				// example, Text and ToolTip give "^(Text|ToolTip)$", so "Text" does not match
				// "TextAlign".
				columnRegExp = "^(" + columnRegExp.Substring(0,columnRegExp.Length-1) + ")$";
			} 
			else 
			{
				columnRegExp = ".*";
			}

			Regex maskRegex = new Regex(columnRegExp,RegexOptions.IgnoreCase);

			foreach (DictionaryEntry de in subtable) 
			{
				Hashtable subtable2 = de.Value as Hashtable ;
				foreach (DictionaryEntry de2 in subtable2) 
				{
					try 
					{
						// Prefixed keys, non-string values and empty strings give no segment. For
						// example, entry button1 with Text "OK" gives a source segment "OK" with
						// context "button1.Text" and an empty target with the same Id and context;
						// each pair also adds one status, keeping the three collections
						// index-aligned.
						if (maskRegex.IsMatch(de2.Key as string)
                            && !((string)de2.Key).Contains(">>")
                            && de2.Value.GetType() == typeof(string)
							&& de2.Value.ToString() != "")
						{
							Segment sourceSegment = new Segment();
							sourceSegment.Text = de2.Value.ToString();
							sourceSegment.Context = de.Key + "." +de2.Key ;
							this.Source.Add(sourceSegment);
							Segment targetSegment = new Segment();
							targetSegment.Id = sourceSegment.Id;
							targetSegment.Context = sourceSegment.Context;
							this.Target.Add(targetSegment);
							TranslationSegmentStatus tss = new TranslationSegmentStatus();
							this.TranslationStatusCollection.Add(tss);
						}
					} 
					catch {}
				}
			}
			#endregion
		}

		public override bool OnSaveDocument(string filePath)
		{			
			ResXFilterConfiguration rfc = (FilterConfigUsedDuringImport as ResXFilterConfiguration);
			// Designer surfaces exist only on STA threads. Elsewhere the stored resx content is
			// saved unchanged. Each save builds its surface from the current default data and
			// releases it after writing; editing goes on, so the editor manager is kept.
			if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
			{
				// The default-language data is current because updateObject and the manager's
				// change handler write edits into it; the empty delegates give BeginLoad handlers
				// to attach.
				Loader ourLoader = new Loader(new FormData(em.getLanguageData("default")));
				ourLoader.componentChanged += delegate { };
				ourLoader.selectionChanged += delegate { };
				DesignSurface ourDesignSurface = new DesignSurface();
				ourDesignSurface.BeginLoad(ourLoader);
				// The full content is the whole updated resx; the difference content is written
				// with the manager's list of changed entries.
				rfc.FullResxContent = em.writeResxUpdated(this.Target,ourDesignSurface);
				rfc.DiffResxContent = em.writeResxDifference(this.Target,ourDesignSurface);
				ourDesignSurface.Dispose();
			}
			return base.OnSaveDocument(filePath);
		}

		public override void OnOpenDocument(string filePath)
		{			
			base.OnOpenDocument(filePath);
			
            // A fresh manager is created so that surfaces from any previously opened document are
            // not reused; the one it replaces is disposed.
            em.Dispose();
            em = new EditorManager(this);
            ResXFilterConfiguration recovered = (FilterConfigUsedDuringImport as ResXFilterConfiguration);
            
            // Full content rebuilds the parsed data and, on STA threads, one designer surface per
            // control; difference content restores the changed-entry list, which otherwise starts
            // empty.
            if (recovered.FullResxContent != null)
			{
				StringReader sr = new StringReader(recovered.FullResxContent);
				em.loadResource(sr, true);
			}
            if (recovered.DiffResxContent != null)
            {
                StringReader srdiff = new StringReader(recovered.DiffResxContent);
                em.loadDifference(srdiff);
            }

			if(Thread.CurrentThread.GetApartmentState() == ApartmentState.STA) 
			{
				for(int i = 0; i < this.Source.Count; i++) 
				{
					Segment s = this.Source[i];
					Segment t = this.Target[i];
					// Each pair takes the context from whichever side has one, so lookups by
					// context work on both; each row's text, or the source text when the target is
					// empty, is then pushed into the designers, which also records values that
					// differ from the stored ones.
					if(s.Context != null)
						t.Context = s.Context;
					else
						s.Context = t.Context;
					
					string text = t.Text;
					if(text == null || text == "")
						text = s.Text;
					em.updateObject(s.Context, text);
				}
			}
		}

		internal DesignSurfaceControl getActiveDesignSurface()
		{
			return em.getActiveSurface();
		}

		internal void setActiveDesignSurface(string ads)
		{
			em.setActiveDesignSurface(ads);
		}

		internal void setPropertyControlObject(object p)
		{
			if (this.localizationControl != null)
				this.localizationControl.setPropertyControlObject(p);
		}

		internal void setPosition(DocumentEditPosition pos)
		{
			if (this.localizationControl != null)
            {
                try
                {
                    // A rejected position is ignored, and the shown values are refreshed either
                    // way.
                    this.localizationControl.Position = pos;
                }
                catch {}
				this.localizationControl.UpdateShownValuesForCurrentRow();
            }
		}

        internal void setLocalizationControl(LocalizationControl localizationControl)
        {
            this.localizationControl = localizationControl;
        }
    }
}
