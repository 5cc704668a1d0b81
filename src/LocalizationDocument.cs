/*
 * Links a translation document to the form designer. On import it loads the full resx into an
 * EditorManager and turns each matching string property of the default resources into a source
 * segment, paired with an empty target and a status. While editing, the current segment's text is
 * pushed onto the design surface. Opening disposes the manager it replaces and replays every row
 * onto the surface. Saving stores a full and a difference resx in the filter configuration; both
 * surface steps run only on an STA thread.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using RentaZo.Translation;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Collections;
using RentaZo.Common;
using RentaZo.DocConverters.RESX;
using RentaZo.ApplicationFramework;
using System.Threading;
using System.ComponentModel.Design.Serialization;
using System.IO;
using RentaZo.Controls;

namespace RentaZo.Localization
{
    public class LocalizationDocument : TranslationDocument
    {
        /// <summary>
        /// Holds resources and design surfaces; it is created here, and disposed and replaced on
        /// every open.
        /// </summary>
        EditorManager em;
        /// <summary>
        /// Pattern built by loadSegmentsFromResx to choose which property names become segments.
        /// </summary>
        string columnRegExp;

        LocalizationControl localizationControl;

        public LocalizationDocument()
        {
            ActivationHandler.CheckAuthCode( 5000 );
            this.em = new EditorManager(this);
        }

        /// <summary>
        /// Attached through setLocalizationControl. Shows the target text, or the source text when
        /// the target is empty, on the control named by the segment's context, syncs the combo box
        /// with the returned value, then shows the surface's selected component in the property
        /// control.
        /// </summary>
        void LocalizationDocument_CurrentSegmentChanged(int currentSegmentIndex)
        {
            string txt = this.Accessor.GetTarget(currentSegmentIndex).Text;
            if ((txt == null) || (txt == ""))
                txt = this.Accessor.GetSource(currentSegmentIndex).Text;

            string comp = em.updateObject(
                this.Accessor.GetSource(currentSegmentIndex).Context,
                txt);

            if (comp != null)
                localizationControl.designerControl.setComboValue(comp);

            // Any failure getting the surface, the selection service or the selection is ignored,
            // leaving the property control as it was.
            try
            {
                DesignSurface surface = em.getActiveSurface().DesignSurface;
                ISelectionService selectionService =
                    ((ISelectionService)(surface.GetService(typeof(ISelectionService))));

                localizationControl.setPropertyControlObject(selectionService.PrimarySelection);
            }
            catch
            {
            }

        }

        public void updateObject(string objectname, string newvalue)
        {
            string comp = em.updateObject(objectname, newvalue);
            if (comp != null)
                localizationControl.designerControl.setComboValue(comp);
        }

        public void selectObjectOnSurface(string objname)
        {
            em.selectObjectOnSurface(objname);
        }

		/// <summary>
		/// Returns an ArrayList of the controls in the control tree.
		/// </summary>
		public ArrayList getControlsAsArrayList()
		{
			return em.reader.getControlsAsArrayList();
		}

		public string[] getControls()
        {
            return em.reader.getControls();
        }

		/// <summary>
		/// Create the source and target segments
		/// </summary>
		public override void BeforeImportFinished()
		{
			// Read content from the filter config.
			ResXFilterConfiguration config = FilterConfigUsedDuringImport as ResXFilterConfiguration;

			// Without full resx content the import data is left unchanged.
			if (config.FullResxContent == null)
				return;

			StringReader sr = new StringReader(config.FullResxContent);
			// Must run before loadSegmentsFromResx, which reads the "default" language data loaded
			// here.
			em.loadResource(sr, false);
			TranslationDocData importedData = loadSegmentsFromResx();

			importedData.AddHealthCheckInfoOnImport();

			// Only copy segments and structure
			TDDExtension.CopySegmentsFrom(data, importedData);

			// Set back the variable
			Data = data;
		}

		private TranslationDocData loadSegmentsFromResx()
		{
			ResXFilterConfiguration config = FilterConfigUsedDuringImport as ResXFilterConfiguration;

			// Collect default resources to get all the names
			Hashtable resources = em.getLanguageData("default");

			// Example: editable fields Text and ToolTip give "^(Text|ToolTip)$", while importAll or
			// an empty list gives ".*". The pattern ignores case and matches whole names only, so
			// "Text" does not match "TextAlign".
			columnRegExp = "";
			if (!config.importAll && (config.editableFields.Count > 0))
			{
				foreach (string s in config.editableFields)
					columnRegExp += Regex.Escape(s) + "|";
				columnRegExp = "^(" + columnRegExp.Substring(0, columnRegExp.Length - 1) + ")$";
			}
			else
				columnRegExp = ".*";

			// Generate regular expression that matches based on the properties from the filter config.
			Regex r = new Regex(columnRegExp, RegexOptions.IgnoreCase);

			// The three collections grow in step, so index i in each refers to the same resource
			// string.
			TranslationDocData docData = new TranslationDocData();
			docData._source = new SegmentCollection();
			docData._target = new SegmentCollection();
			docData._translationStatusCollection = new TranslationStatusCollection();

				// default target language contains the keys, which are Control.Propertyname
				foreach (DictionaryEntry ctrlentry in resources)
				{
					Hashtable ctrlproplist = ctrlentry.Value as Hashtable;
					foreach (DictionaryEntry propentry in ctrlproplist)
					{
						// Null keys or values throw here and are skipped by the empty catch.
						try
						{
							if (r.IsMatch(propentry.Key as string) == false)
								continue;

							// skip old data
							if (((string)propentry.Key).Contains(">>"))
								continue;

							// Only non-empty string values become segments.
							if (propentry.Value.GetType() != typeof(string))
								continue;

							if (propentry.Value.ToString() == "")
								continue;

							Segment source = CreateSegment(propentry.Value.ToString());
							// Context is "control.property", e.g. "button1.Text"; later calls hand
							// it to em.updateObject as the object name.
							source.Context = ctrlentry.Key + "." + propentry.Key;

							docData._source.Add(source);

							// The target shares Id and Context with its source and holds only a
							// closing SegmentPart.
							Segment target = new Segment();
							target.Id = source.Id;
							target.AddTag(new SegmentPart { HasFollowingObject = true });
							target.Context = source.Context;

							docData._target.Add(target);

							TranslationSegmentStatus status = new TranslationSegmentStatus();

							docData._translationStatusCollection.Add(status);
						}
						catch
						{
						}

					}
				}

			return docData;
		}

		/// <summary>
		/// Removes each tab and records it as a standalone "mq:ch" tag at the index where it stood.
		/// Example: "a\tb" gives text "ab" with a tag at pos 1. Position is not advanced after a
		/// removal, so "a\t\tb" gets two tags, both at pos 1.
		/// </summary>
		private Segment CreateSegment(string segmentText)
		{
			Segment source = new Segment();
			int position = 0;
			while (position < segmentText.Length)
			{
				if (segmentText[position] == '\t')
				{
					source.AddTag(new ITag { Name = "mq:ch", Type = ITagType.Standalone, PlaceHolder = false, pos = position, Attributes = new []{ new Attr { Name = "val", Value = "\t", Filtered = false, TextHolderSegment = -1 } } });
					segmentText = segmentText.Remove(position, 1);
				}
				else
				{
					position++;
				}
			}
			source.resetText(segmentText);
			// The closing SegmentPart sits just past the last remaining character.
			source.AddTag(new SegmentPart { HasFollowingObject = true, pos = segmentText.Length });
			return source;
		}

		public override bool OnSaveDocument(string filePath)
		{
			// Full RESX file
			ResXFilterConfiguration config = FilterConfigUsedDuringImport as ResXFilterConfiguration;

			// The designer surface is only touched on an STA thread; elsewhere the stored resx
			// content stays as last set.
			if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
			{
				// Each save builds its surface from the current default data. Editing goes on after
				// a save, so em and the surfaces shown stay.
				Loader loader = new Loader(new FormData(em.getLanguageData("default")));
				loader.componentChanged += delegate { };
				loader.selectionChanged += delegate { };
				DesignSurface surface = new DesignSurface();
				surface.BeginLoad(loader);

				config.FullResxContent = em.writeResxUpdated(data._target, surface);
				config.DiffResxContent = em.writeResxDifference(data._target, surface);

				// Release the surface built for this save
				surface.Dispose();
			}

			return base.OnSaveDocument(filePath);
		}

		/// <summary>
		/// <see cref="TranslationDocument.OnOpenDocument"/>
		/// </summary>
		public override void OnOpenDocument(object openParam)
		{
            // A fresh EditorManager replaces the one from the constructor or the last open, which
            // is disposed.
            base.OnOpenDocument(openParam);

            em.Dispose();
            em = new EditorManager(this);

			// load resources
			ResXFilterConfiguration config = FilterConfigUsedDuringImport as ResXFilterConfiguration;

			// Full resx
			if (config.FullResxContent != null)
			{
				StringReader sr = new StringReader(config.FullResxContent);
				em.loadResource(sr, true);
			}

			// Difference
			if (config.DiffResxContent != null)
			{
				StringReader sr = new StringReader(config.DiffResxContent);
				em.loadDifference(sr);
			}

			// Put back the current target to localization document. As the strings can contain \n, 
			// placeholders have to be set back now.
			if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
			{
				for (int index = 0; index < this.Accessor.AllRowCount; index++)
				{
					Segment s = this.Accessor.GetSource(index);
					Segment t = this.Accessor.GetTarget(index);

					// A null source context is taken from the target; otherwise the source's
					// context overwrites the target's.
					if (s.Context == null)
						s.Context = t.Context;
					else
						t.Context = s.Context;

					string txt = t.Text;
					if (string.IsNullOrEmpty(txt))
						txt = s.Text;

					// Each row's target, or its source when the target is empty, is applied so the
					// surface shows the current translation.
					em.updateObject(s.Context, txt);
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
			if (localizationControl != null)
				localizationControl.setPropertyControlObject(p);
		}

		internal void setPosition(DocumentEditPosition pos)
		{
			if (localizationControl != null)
			{
				// A failure setting the edit position is ignored; the view is still refreshed.
				try
				{
					localizationControl.EditPosition = pos;
				}
				catch { }

				localizationControl.UpdateView();
			}
		}

		internal void setLocalizationControl(LocalizationControl localizationControl)
		{
			// Detaching before reattaching keeps the handler from being added twice on repeated
			// calls; passing null leaves it detached.
			if (this.localizationControl != null)
				this.CurrentSegmentChanged -= new OnCurrentSegmentChanged(LocalizationDocument_CurrentSegmentChanged);

			this.localizationControl = localizationControl;

			if (localizationControl != null)
				this.CurrentSegmentChanged += new OnCurrentSegmentChanged(LocalizationDocument_CurrentSegmentChanged);
		}
	}
}
