/*
 * Shows one design surface at a time below a drop-down list of the document's designed controls. A
 * horizontal split holds the label and list in a 30-pixel top panel and the surface in the bottom
 * panel. setDropDownValues fills the list, showing "$this" as localized main-control text. Picking
 * an entry maps that text back to "$this" and has the document ld activate that surface. The
 * surface's components then go to the properties control pc, and the surface is docked below. Both
 * ld and pc are assigned from outside, and nothing is swapped while ld is null.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using RentaZo.Common;

namespace RentaZo.Localization
{
	public class DesignerControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public DesignerControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        /// <summary>
        /// Panel2 is cleared first so only one surface is ever shown; Controls.Clear removes the
        /// old surface without disposing it. A null argument leaves the current surface in place.
        /// </summary>
        public void setDesignSurface(System.Windows.Forms.Control c)
        {
            if (c != null)
            {
                this.splitContainer1.Panel2.Controls.Clear();
                c.Parent = this.splitContainer1.Panel2;
                c.Dock = DockStyle.Fill;
            }
        }

        internal LocalizationDocument ld;
        internal PropertiesControl pc;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        /// Setting SelectedIndex to 0 raises SelectedIndexChanged, so the first entry becomes
        /// active at once if ld is already set. Items are appended to whatever the list holds. An
        /// empty list only disables the drop-down.
        /// </summary>
        public void setDropDownValues(ArrayList controls)
        {
            if (controls.Count > 0)
            {
                string mainControl = RentaZoResourceManager.Instance.GetString(Assembly.GetExecutingAssembly(), "MainControl");
                foreach (string s in controls)
                {
                    if (s == "$this")
                        this.comboBox1.Items.Add(mainControl);
                    else
                        this.comboBox1.Items.Add(s);
                }
                this.comboBox1.SelectedIndex = 0;
                this.comboBox1.Enabled = true;
            }
            else
            {
                //no drop down data, no design surface to deal with.
                this.comboBox1.Enabled = false;
            }
        }

        /// <summary>
        /// DrawRectangle covers Width+1 pixels, so shrinking by 2 on a 414 by 238 client area
        /// outlines columns 0 to 412 and rows 0 to 236, leaving the last column and row unpainted.
        /// </summary>
        private void DesignerControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            using (Pen borderPen = new Pen(SystemColors.ControlDark))
            {
                Rectangle borderRectangle = ClientRectangle;
                borderRectangle.Width -= 2;
                borderRectangle.Height -= 2;
                e.Graphics.DrawRectangle(borderPen, borderRectangle);
            }
        }

        /// <summary>
        /// Shrinking by 1 makes the outline end exactly on the last pixel: a 414-wide client area
        /// gives width 413, drawn over columns 0 to 413.
        /// </summary>
        private void panelTop_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            using (Pen borderPen = new Pen(SystemColors.ControlDark))
            {
                Rectangle borderRectangle = ClientRectangle;
                borderRectangle.Width -= 1;
                borderRectangle.Height -= 1;
                e.Graphics.DrawRectangle(borderPen, borderRectangle);
            }
        }

        /// <summary>
        /// Any entry equal to the localized main-control text is turned back into "$this", the
        /// document's key for the root control. The surface is activated before it is fetched, so
        /// getActiveDesignSurface returns the one just chosen.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.ld != null)
            {
                string s = this.comboBox1.SelectedItem.ToString();
                if (s == RentaZoResourceManager.Instance.GetString(Assembly.GetExecutingAssembly(), "MainControl"))
                {
                    s = "$this";
                }
                //get the control name from the combobox
                ld.setActiveDesignSurface(s);
                DesignSurfaceControl dsc = ld.getActiveDesignSurface();
                System.ComponentModel.ComponentCollection components = dsc.DesignSurface.ComponentContainer.Components;
                ArrayList AComponents = new ArrayList();
                for (int i = 0; i < components.Count; i++)
                {
                    AComponents.Add(components[i]);
                }
                pc.setDropDownValues(AComponents);
                this.setDesignSurface(dsc);
                
            }
        }

        /// <summary>
        /// Only a name already in the list is selected; otherwise nothing changes. Choosing a
        /// different entry raises SelectedIndexChanged, which performs the whole surface swap.
        /// </summary>
        public void setComboValue(string control)
        {
            //if it's the main control, it has to be converted from the "$this" notation to the main control notation
            if (control == "$this")
            {
                control = RentaZoResourceManager.Instance.GetString(Assembly.GetExecutingAssembly(), "MainControl");
            }
            if (this.comboBox1.Items.Contains(control))
            {
                this.comboBox1.SelectedItem = control; 
            }
        }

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
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.splitContainer1);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(414, 238);
            this.panel2.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Designed control:";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(121, 3);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(228, 21);
            this.comboBox1.TabIndex = 6;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(414, 238);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.comboBox1);
            this.splitContainer1.Size = new System.Drawing.Size(414, 238);
            this.splitContainer1.SplitterDistance = 30;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 8;
            // 
            // DesignerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Name = "DesignerControl";
            this.Size = new System.Drawing.Size(414, 238);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DesignerControl_Paint);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
