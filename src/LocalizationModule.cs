using System;

using RentaZo.Controls;
using RentaZo.Common;
using RentaZo.Translation;
using RentaZo.ApplicationFramework;

namespace RentaZo.Localization
{
	/// <summary>
	/// Summary description for LocalizationModule.
	/// </summary>
	public class LocalizationModule : ModuleBase
	{

		#region ModuleBase functions
        
	    protected override void registerDocmentTypes()
            {
                    DocumentTypeMappingTable dtmt=WindowManager.Instance.DocumentTypeMappingTable;
                    // The type is looked up by assembly-qualified name; if the assembly name or
                    // namespace changes, Type.GetType returns null and the mapping is registered
                    // with a null type.
                    Type documentType=Type.GetType("RentaZo.Localization.LocalizationDocument,RentaZo.Localization");
                    Type controlType=Type.GetType("RentaZo.Localization.LocalizationControl,RentaZo.Localization");
                    
                    // Maps the document type to the ".mlocd" extension and to LocalizationControl
                    // as its editor control.
                    WindowManager.Instance.AddDocumentTypeMapping(documentType,new DocumentTypeMapping(documentType,".mlocd","Translation Documents",controlType,true));
                    // Documents produced by the ResX converter filter open as
                    // LocalizationDocument, so resource files get this editor.
                    TranslationDocInfo.AddFilterNameToDocTypeMapping("RentaZo.DocConverters.RESX.ResXConverter",typeof(LocalizationDocument));
            }
	    protected override void registerCommands()
	    {
	    }

		#endregion
	}

    public class PlaceHolderUserControl : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PlaceHolderUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(255)));
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Name = "PlaceHolderUserControl";
            this.Size = new System.Drawing.Size(148, 148);
            this.ResumeLayout(false);

        }
        #endregion

        public PlaceHolderUserControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
    }

	
    public class PlaceHolderControl : System.Windows.Forms.Control
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        public PlaceHolderControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // ResizeRedraw makes the whole control repaint on resize, so the hatching is redrawn
            // instead of stretched.
            this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw ,true);		
            this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer , true);
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            // The border is sized from the client area, so a partial repaint redraws the part of
            // it that lies in the invalidated region.
            pe.Graphics.DrawRectangle(System.Drawing.Pens.Black,0,0,this.ClientRectangle.Width-1,this.ClientRectangle.Height-1);

            System.Drawing.Pen grey = System.Drawing.Pens.Gray;

            int imax;
            // The larger side is used so the diagonal hatching reaches every corner of the client
            // area.
            if(this.ClientRectangle.Width > this.ClientRectangle.Height) imax = this.ClientRectangle.Width;
            else imax = this.ClientRectangle.Height;
            // Lines start every 10 pixels up to twice the longer side; for a 148 by 100 area, i
            // runs 0, 10 ... 290.
            for(int i =0;i<imax*2;i += 10)
                pe.Graphics.DrawLine(grey,0,i,i,0);
            base.OnPaint (pe);
        }

    }
}
