using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design.Data;
using System.Drawing;
using RentaZo.Localization;
using RentaZo.Controls;
namespace RentaZo.Localization
{
#region DesignSurfaceControl

    /// <summary>
    /// This control hosts the DesignSurface view.
    /// </summary>
    public class DesignSurfaceControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.Container components = null;
        //
        // The actual design surface. We keep it here rather than just keeping it's view, in case we 
        // want to do some modifications to it.
        //
        private System.ComponentModel.Design.DesignSurface designSurface;
        private RentaZo.Localization.Loader loader;
        private EditorManager em;
        public DesignSurfaceControl(System.ComponentModel.Design.DesignSurface designSurface, RentaZo.Localization.Loader ldr, EditorManager em)
        {
            InitializeComponent();
            // The host is set up before the loader is stored; a null surface leaves the view
            // empty.
            InitializeHost(designSurface);
            loader = ldr;
            this.em = em;
        }
#region properties
        public System.ComponentModel.Design.DesignSurface DesignSurface
        {
            get
            {
                return this.designSurface;
            }
        }

        public System.ComponentModel.Design.IDesignerHost DesignerHost
        {
            get
            {
                return (System.ComponentModel.Design.IDesignerHost)this.designSurface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
            }
        }
#endregion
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
            this.SuspendLayout();
            // 
            // DesignSurfaceControl
            // 
            this.Name = "DesignSurfaceControl";
            this.Size = new System.Drawing.Size(268, 224);
            this.EnabledChanged += new System.EventHandler(this.DesignSurfaceControl_EnabledChanged);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Initialize the designer host with the given design surface.
        /// </summary>
        internal void InitializeHost(System.ComponentModel.Design.DesignSurface ds)
        {
            
            try
            {
                if (ds == null)
                {
                    return;
                }
                this.designSurface = ds;
                System.Windows.Forms.Control view = this.designSurface.View as System.Windows.Forms.Control;
                // The surface view fills this control; InitializeHost can run again with a new
                // surface when the control is re-enabled.
                view.Parent = this;
                view.BackColor = Color.White;
                view.Dock = System.Windows.Forms.DockStyle.Fill;
                view.Visible = true; // This is important! Otherwise we get some really strange exceptions (at least in combination with ComboBoxEditor)
                
            }
            catch
            {
            }
        }

        private void DesignSurfaceControl_EnabledChanged(object sender, System.EventArgs e)
        {
            // Disabling disposes the surface; enabling builds a new one from the editor manager
            // and reloads it with the same loader.
            if (!Enabled)
            {
                // Under Mono a surface made by a DesignSurfaceManager disposes itself a second time
                // from its own service container, and the manager's Disposed handler then throws
                // NullReferenceException; the surface is disposed by then.
                try
                {
                    designSurface.Dispose();
                }
                catch (NullReferenceException)
                {
                }
            }
            else
            {
                System.ComponentModel.Design.DesignSurface ds = em.createDesignSurface();
                // Loading starts before the view is hosted, so the view shows the loaded
                // components.
                ds.BeginLoad(loader);
                InitializeHost(ds);
                
            }
        }
    }
#endregion
}
