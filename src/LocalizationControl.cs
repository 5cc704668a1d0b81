/*
 * Extends the translation view with a form designer pane and a properties pane for localizing
 * controls. The constructor builds and links both panes before any dock layout is set up. Each
 * grid edit is pushed into the document's design objects, keyed by the source segment's context.
 * On attach, the document's control names are sorted, the first surface is activated and shown,
 * and the designer drop-down and properties list are filled. Nested dock layouts arrange the
 * panes, and the layout manager keeps the chosen layout's name in user application data.
 */
using System;
using System.Collections;
using System.Drawing;

using Crownwood.DotNetMagic.Docking;

using RentaZo.ApplicationFramework;
using RentaZo.Controls;
using RentaZo.Controls.TranslationMemory;
using RentaZo.Common;
using RentaZo.Translation;
using System.ComponentModel;
using System.Windows.Forms;
using Commands;









namespace RentaZo.Localization
{
	public class LocalizationControl : TranslationControl
	{
		#region Constructors

        public LocalizationControl()
        {
            ActivationHandler.CheckAuthCode(5000);

            InitializeComponent();
            this.translationPreviewControl.Visible = false;

                
            // Both panes must exist before SetupWindowLayout, because the layouts' createContents
            // hand lc.designerControl and lc.propertiesControl to the docking manager.
            this.designerControl = new DesignerControl();
            this.propertiesControl = new PropertiesControl();
            this.propertiesControl.setLocalizationControl (this);
            this.designerControl.pc = this.propertiesControl;
            this.translationgrid.TrSegmentChanged += new TrSegmentChangedEventHandler (translationgrid_TrSegmentChanged);

			// Runs only when the runtime type is exactly LocalizationControl, so a derived class
			// skips this call here.
			if (this.GetType() == typeof(LocalizationControl))
				this.SetupWindowLayout();


            
        }
#endregion Constructors

        /// <summary>
        /// Copying the source context onto the target keeps the key that names the design object. A
        /// null or empty translation falls back to the source text, so source "OK" with target ""
        /// sends updateObject(context, "OK"). Nothing happens unless a LocalizationDocument is
        /// attached.
        /// </summary>
        private void translationgrid_TrSegmentChanged(object sender, Segment source, Segment target, TranslationSegmentStatus status)
        {
            LocalizationDocument ld = this.document as LocalizationDocument;
            if (ld != null)
            {
                target.Context = source.Context;
                string newtext = target.Text;
                if (newtext == null || newtext == "") newtext = source.Text;
                ld.updateObject(source.Context, newtext);

            }
        }

        public void setPropertyControlObject(Object o)
        {
            this.propertiesControl.setSelectedObject(o);
        }
        /// <summary>
        /// The document performs the selection on its active surface; the call is ignored when no
        /// LocalizationDocument is attached.
        /// </summary>
        public void selectObjectOnSurface(string objname)
        {
            LocalizationDocument ld = this.document as LocalizationDocument;
            if (ld != null)
            {
                ld.selectObjectOnSurface(objname);
            }
        }
        
        protected override void InitCommandTable()
        {
            base.addCommonTranslationCommands();
            
            this.UpdateEditMenuMenuStates();
        }

        protected override void OnDocumentAttached()
        {
            ActivationHandler.CheckAuthCode(5000);
            base.OnDocumentAttached();
            
            LocalizationDocument ld = this.document as LocalizationDocument;
            if (ld != null)
            {
                ArrayList controls = ld.getControlsAsArrayList();
                // Sorting with the current culture decides both which surface is shown first and
                // the drop-down order.
                controls.Sort(StringComparer.CurrentCulture);
                try
                {
                    //this will throw an exception if no designsurface can be created (no controls exist)
                    ld.setActiveDesignSurface(controls[0] as string);
                }
                catch
                {
                }
                // The surface is placed directly because setDropDownValues, called next, fires the
                // selection handler while designerControl.ld may still be unset, and that handler
                // then does nothing. setDesignSurface ignores a null result.
                this.designerControl.setDesignSurface(ld.getActiveDesignSurface());
                this.designerControl.setDropDownValues(controls);
                this.designerControl.ld = ld;
                ComponentCollection components = null;
                // A surface with no components makes AComponents[0] throw after the drop-down was
                // filled; that and any other exception here is swallowed so the attach still
                // finishes with setLocalizationControl.
                try
                {
                    components = ld.getActiveDesignSurface().DesignSurface.ComponentContainer.Components;
                    ArrayList AComponents = new ArrayList();
                    for (int i = 0; i < components.Count; i++)
                    {
                        AComponents.Add(components[i]);
                    }
                    this.propertiesControl.setDropDownValues(AComponents);
                    this.propertiesControl.setSelectedObject(AComponents[0]);
                }
                catch
                {
                }
                ld.setLocalizationControl(this);
                
            }
        }

		/// <summary>
		/// This control is passed as both container and command control; the layouts later cast the
		/// container back to LocalizationControl or TranslationControl.
		/// </summary>
		protected override DockLayoutManager createDockLayoutManager()
		{
			return new LocalizationLayoutManager(this.DockingManager, this, this);
		}

		/// <summary>
		/// The cast holds as long as the manager comes from createDockLayoutManager above.
		/// </summary>
		protected LocalizationLayoutManager LayoutManager
		{
			get { return (LocalizationLayoutManager)base.LayoutManager; }
		}

        private void LocalizationControl_Enter(object sender, EventArgs e)
        {
        }

        private void LocalizationControl_Leave(object sender, EventArgs e)
        {
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitTrgridAndFiltersorting.Panel2.SuspendLayout();
            this.splitTrgridAndFiltersorting.SuspendLayout();
            this.SuspendLayout();
            // 
            // LocalizationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "LocalizationControl";
            this.Enter += new System.EventHandler(this.LocalizationControl_Enter);
            this.Leave += new System.EventHandler(this.LocalizationControl_Leave);
            this.splitTrgridAndFiltersorting.Panel2.ResumeLayout(false);
            this.splitTrgridAndFiltersorting.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

            ///<summary>Localization designer: most basic layout</summary>
            public class BasicDockLayout : DockLayout
		{
			private Content translationGridContent;
            private Content designerContent;
			private Content translationResultsContent;
			private int defaultTranslationResultsWidth = 220;
			private Size defaultTranslationPreviewAutohideSize = new Size(500, 500);
			private Size defaultTranslationPreviewDockSize = new Size(200, 150);

			public BasicDockLayout(string name, string text , DockingManager dockingManager, RentaZo.ApplicationFramework.DocumentControl container)
				: base(name, text, dockingManager, container)
			{
			}

			/// <summary>
			/// Only the grid and results contents go through AddContent; the designer is placed in
			/// setupContents by joining the grid's zone. The results pane gets a width of 220 for
			/// both auto-hide and docked sizes, keeping the current height.
			/// </summary>
			protected override void createContents()
			{
				LocalizationControl lc = (LocalizationControl)this.Container;

				this.translationGridContent = this.DockingManager.Contents.Add(lc.SplitTrgridAndFiltersorting, "Translation grid");
				this.translationGridContent.CaptionBar = false;
				this.translationGridContent.Icon = TranslationControl.IconTranslationGrid;
				this.AddContent(this.translationGridContent);

                this.designerContent = this.DockingManager.Contents.Add(lc.designerControl, "Designer");
                this.designerContent.Icon = RentaZo.Localization.Properties.Resources.Designer;
                this.designerContent.CloseButton = false;
                this.designerContent.CaptionBar = true;
                

				this.translationResultsContent = this.DockingManager.Contents.Add(lc.TranslationResultsControl, "Translation results");
				this.translationResultsContent.CloseButton = false;
				this.translationResultsContent.CaptionBar = false;
				this.translationResultsContent.AutoHideSize = new Size(this.defaultTranslationResultsWidth, this.translationResultsContent.AutoHideSize.Height);
				this.translationResultsContent.DisplaySize = new Size(this.defaultTranslationResultsWidth, this.translationResultsContent.DisplaySize.Height);
				this.translationResultsContent.Icon = TranslationControl.IconTranslationResults;
				this.AddContent(this.translationResultsContent);
			}

			/// <summary>
			/// The designer joins the grid's zone at index 1, after the grid, and the zone is split
			/// 75 to 25, so the grid takes three quarters of it.
			/// </summary>
			protected override void setupContents()
			{
                this.translationResultsContent.DisplaySize = new Size(150, 150);
                this.DockingManager.AddContentWithState(this.translationResultsContent, State.DockRight);
                WindowContent wc = this.DockingManager.AddContentWithState(this.translationGridContent, State.DockLeft);
                Window designerWindow = this.DockingManager.AddContentToZone(this.designerContent, wc.ParentZone, 1);
                wc.ZoneArea = 75;
                designerWindow.ZoneArea = 25;
			}

			protected override void OnBeforeApply() {}

			protected override void OnAfterApply() { }

			new private TranslationControl Container
			{
				get { return (TranslationControl)base.Container; }
			}
		}
                public class DesignerLayout2 : DesignerLayoutBase
		{
			
			public DesignerLayout2(string layoutName, string text , DockingManager dockingManager, DocumentControl container)
				: base(layoutName, text, dockingManager, container)
			{
			}

			/// <summary>
			/// Results dock right and properties at the bottom; the grid then joins the properties
			/// zone at index 1, and the designer docks left. Only the properties step's returned
			/// window is used.
			/// </summary>
			protected override void setupContents()
			{
				WindowContent wc;
				wc = this.DockingManager.AddContentWithState(this.translationResultsContent, State.DockRight);
                wc = this.DockingManager.AddContentWithState(this.propertiesContent, State.DockBottom);
                wc = this.DockingManager.AddContentToZone(this.translationGridContent, wc.ParentZone, 1) as WindowContent;
                wc = this.DockingManager.AddContentWithState(this.designerContent, State.DockLeft);

			}
            /// <summary>
            /// The base handling runs first, then the grid updates its layout once docking is
            /// applied.
            /// </summary>
            protected override void OnAfterApply() 
            {
                base.OnAfterApply();
                this.Container.TranslationGrid.UpdateLayout();
            }
		}

                public class DesignerLayout1 : DesignerLayoutBase
		{
			
			public DesignerLayout1(string layoutName, string text , DockingManager dockingManager, DocumentControl container)
				: base(layoutName, text, dockingManager, container)
			{
			}

			/// <summary>
			/// The properties pane is added to the same window as the vertically oriented results
			/// pane, so the two share one docked window. The grid then docks right with its zone
			/// width set to 400, and the designer docks left.
			/// </summary>
			protected override void setupContents()
			{
				WindowContent wc;
				wc = this.DockingManager.AddContentWithState(this.translationResultsContent, State.DockRight);
                (this.translationResultsContent.Control as TranslationResultsControl).Orientation = Orientation.Vertical;
                wc = this.DockingManager.AddContentToWindowContent(this.propertiesContent, wc);
                wc = this.DockingManager.AddContentWithState(this.translationGridContent, State.DockRight);
                wc.ParentZone.Width = 400;
                wc = this.DockingManager.AddContentWithState(this.designerContent, State.DockLeft);

			}
            protected override void OnAfterApply() 
            {
                base.OnAfterApply();
                this.Container.TranslationGrid.UpdateLayout();
            }
                }
		/// <summary>
		/// Shared pane creation for both designer layouts; its Container property requires the
		/// container to be a LocalizationControl.
		/// </summary>
		public abstract class DesignerLayoutBase : DockLayout
		{
			
			protected Content translationGridContent;
			protected Content translationResultsContent;
            protected Content propertiesContent;
            protected Content designerContent;
			private int defaultTranslationResultsWidth = 220;
			
			public DesignerLayoutBase(string layoutName, string text , DockingManager dockingManager, DocumentControl container)
				: base(layoutName, text, dockingManager, container)
			{
			}

			/// <summary>
			/// All four panes are created, but only grid and results go through AddContent;
			/// properties and designer reach the docking manager only when a derived setupContents
			/// places them. Unlike the basic layout, the results pane keeps its caption bar.
			/// </summary>
			protected override void createContents()
			{
				LocalizationControl lc = this.Container;
                this.translationGridContent = this.DockingManager.Contents.Add(lc.splitTrgridAndFiltersorting, "Translation grid");
				this.translationGridContent.CaptionBar = false;
				this.translationGridContent.Icon = TranslationControl.IconTranslationGrid;
				this.AddContent(this.translationGridContent);

				this.translationResultsContent = this.DockingManager.Contents.Add(lc.TranslationResultsControl, "Translation results");
				this.translationResultsContent.CloseButton = false;
				this.translationResultsContent.CaptionBar = true;
				this.translationResultsContent.AutoHideSize = new Size(this.defaultTranslationResultsWidth, this.translationResultsContent.AutoHideSize.Height);
				this.translationResultsContent.DisplaySize = new Size(this.defaultTranslationResultsWidth, this.translationResultsContent.DisplaySize.Height);
				this.translationResultsContent.Icon = TranslationControl.IconTranslationResults;
				this.AddContent(this.translationResultsContent);

                this.propertiesContent = this.DockingManager.Contents.Add(lc.propertiesControl, "Properties");
                this.propertiesContent.CloseButton = false;
                this.propertiesContent.CaptionBar = true;
                this.propertiesContent.Icon = Common.Resources.PropertiesIcon;

                this.designerContent = this.DockingManager.Contents.Add(lc.designerControl, "Designer");
                this.designerContent.Icon = RentaZo.Localization.Properties.Resources.Designer;
                this.designerContent.CloseButton = false;
                this.designerContent.CaptionBar = true;
				
			}

			

			#region Protected properties

			new protected LocalizationControl Container
			{
				get { return (LocalizationControl)base.Container; }
			}

			#endregion Protected properties

		}


        public class LocalizationLayoutManager : DockLayoutManager
        {
            private WindowLayoutModeEnum windowLayoutMode;

            public LocalizationLayoutManager(DockingManager dockingManager, DocumentControl container, CommandControl commandControl)
				: base(dockingManager, container, commandControl) {}

            public WindowLayoutModeEnum WindowLayoutMode 
            {
                get { return windowLayoutMode; }
                set 
                {
                }
            }

            /// <summary>
            /// The first argument is the stored name, so DesignerLayout2 is saved as "Designer1"
            /// and DesignerLayout1 as "Designer2"; renaming them would stop saved choices from
            /// matching.
            /// </summary>
            protected override void createLayouts()
            {  
                    this.addDockLayout(new BasicDockLayout("Basic", "Grid", DockingManager, Container));
                    this.addDockLayout(new DesignerLayout2("Designer1","Designer 1", DockingManager, Container));
                    this.addDockLayout(new DesignerLayout1("Designer2","Designer 2", DockingManager, Container));
            }

            /// <summary>
            /// The saved value is cast to string and used as the key into dockLayouts, restoring
            /// what saveCurrentLayoutName stored.
            /// </summary>
            protected override void initCurrentLayout()
            {
                this.currentDockLayout = this.dockLayouts[(string)UserApplicationData.Instance.LocalizationControlLayerName];
            }

            protected override void saveCurrentLayoutName()
            {
                UserApplicationData.Instance.LocalizationControlLayerName = this.currentDockLayout.Name;
            }
            
        }
        public enum WindowLayoutModeEnum
        {
            Simple = 0,
            Docking1 = 1,
            Docking2 = 2,
        }

        /// <summary>
        /// Created in the constructor and docked by the nested layouts as the Designer and
        /// Properties panes; the designer also holds propertiesControl as its pc.
        /// </summary>
        internal DesignerControl designerControl;
        internal PropertiesControl propertiesControl;

	}

		
}
