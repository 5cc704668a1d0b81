using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace RentaZo.Localization
{
	/// <summary>
	/// Property inspector: the components of the shown design surface in a drop-down, and the
	/// properties of the selected one.
	/// </summary>
	public class PropertiesControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public PropertiesControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		private LocalizationControl localizationControl;
		// The listed components, in the drop-down's order.
		private ArrayList listedComponents = new ArrayList();
		// Set while the drop-down is moved from code, so that no selection is sent back.
		private bool settingSelection;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.PropertyGrid propertyGrid1;

		public void setLocalizationControl(LocalizationControl localizationControl)
		{
			this.localizationControl = localizationControl;
		}

		public void setDropDownValues(ArrayList components)
		{
			settingSelection = true;
			this.listedComponents = new ArrayList(components);
			this.comboBox1.Items.Clear();
			foreach (IComponent c in components)
				this.comboBox1.Items.Add(c.Site != null ? c.Site.Name : c.ToString());
			settingSelection = false;
		}

		public void setSelectedObject(object o)
		{
			this.propertyGrid1.SelectedObject = o;
			settingSelection = true;
			this.comboBox1.SelectedIndex = this.listedComponents.IndexOf(o);
			settingSelection = false;
		}

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (settingSelection || this.comboBox1.SelectedIndex < 0)
				return;
			this.propertyGrid1.SelectedObject = this.listedComponents[this.comboBox1.SelectedIndex];
			if (this.localizationControl != null)
				this.localizationControl.selectObjectOnSurface(EditorManager.dataName((IComponent)this.propertyGrid1.SelectedObject));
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
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Location = new System.Drawing.Point(0, 0);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(228, 21);
			this.comboBox1.TabIndex = 0;
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid1.Location = new System.Drawing.Point(0, 21);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(228, 217);
			this.propertyGrid1.TabIndex = 1;
			// 
			// PropertiesControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.propertyGrid1);
			this.Controls.Add(this.comboBox1);
			this.Name = "PropertiesControl";
			this.Size = new System.Drawing.Size(228, 238);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
