/*
 * Builds the components of one designer surface from a FormData table. BeginLoad creates the root
 * from the "$this" entry and one component for every other entry. It falls back to placeholder
 * controls for missing or unresolvable types and sets each matching property by reflection. Parent
 * links are made in a second pass, after all components exist, and errors in creating or setting
 * are ignored so loading carries on. The surface's change and selection events are forwarded to
 * the two delegate fields until Dispose unhooks them.
 */
using System;
using System.Data;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using RentaZo.Common;
using RentaZo.Translation;
using RentaZo.Framework;

namespace RentaZo.Localization
{
	public class Loader: DesignerLoader 
	{
        public delegate void ComponentChanged(object sender, ComponentChangedEventArgs e);
        public delegate void SelectionChanged(object sender, EventArgs e);

		private IDesignerLoaderHost host;
		private FormData elements;

        /// <summary>
        /// Callers assign both before loading: BeginLoad wraps their current values in event
        /// handlers, and Dispose removes handlers built from the values held then.
        /// </summary>
        public ComponentChanged componentChanged;
        public SelectionChanged selectionChanged;

		public Loader(FormData elements) 
		{
			this.elements = elements;
		}

		public void loadElements(FormData elements) 
		{
			this.elements = elements;
		}

		public override void BeginLoad(IDesignerLoaderHost host)
		{
			if(host == null)
				throw new ArgumentNullException("Loader.BeginLoad: Invalid designerLoaderHost.");
			this.host = host;
			
			ArrayList errors = new ArrayList();
			bool success = true;
 
			string rootComponent;
 
			//If no componets are found, start with a new Form.
			if(this.elements == null) 
			{
				// Without data the surface gets a plain Form, and the root name passed to EndLoad
				// is "Form".
				host.CreateComponent(typeof(Form));
				rootComponent = "Form";
			} 

			else 
			{
				rootComponent = "";
				Type controlType = null;
				object basectrl = null; 
				object val = null;

				// Root object check
				string tname = this.elements.getProperty("$this", "Type") as string;
				string cname = this.elements.getProperty("$this", "Name") as string;
				if (cname == null)
					cname = "[PlaceHolder]";
				if (tname != null) 
				{
					try 
					{
						controlType = Type.GetType(tname, true, true);
					}
					catch { }
				}
				if (controlType == null) 
				{
					controlType = typeof(PlaceHolderUserControl) ;
				}
				try 
				{
					basectrl = host.CreateComponent(controlType, cname);
					// Only the placeholder root is given a size, 600 wide and 450 high; a typed
					// root gets its size from its stored properties, if any.
					if (controlType == typeof(PlaceHolderUserControl) && basectrl != null)
					{
						((PlaceHolderUserControl)basectrl).Height = 450;
						((PlaceHolderUserControl)basectrl).Width = 600;
					}
				}
				catch 
				{
				}

				string s = "";
				// Maps each entry name to its created component; "Base" holds the root and is the
				// parent used when no other is found.
				Hashtable components = new Hashtable();
				components.Add("Base", basectrl);

				Hashtable parents = new Hashtable();


                foreach (object key in this.elements.Keys)
                {
					// Create the control
					s = key as string;
					// An entry whose component cannot be created sets no properties.
					val = null;
					try 
					{
						// The "$this" entry reuses the root, and the root's full type name becomes
						// the root name passed to EndLoad; with no "$this" entry that name stays
						// empty.
						if(s.Equals("$this"))
						{
							rootComponent = basectrl.GetType().FullName;
							val = basectrl;
						} 
						else 
						{
							controlType = null;
							tname = null;
							tname = this.elements.getProperty(s, "Type") as string;
							if (tname != null) 
							{
								try
								{
									controlType = Type.GetType(tname, true, true) ;
								}
								catch { }
							}
							if (controlType == null) 
							{
								controlType = typeof(PlaceHolderControl);
							}
							string compName;
							compName = this.elements.getProperty(s, "Name") as string;
							if(compName == null || compName == "")
								compName = s;
							val = host.CreateComponent(controlType, compName);
						}
						if (val != null) 
							components.Add(s, val);

					}
					catch {}
					
					//Set the properties
					if (val != null) 
					{
						// Only properties the created object exposes are set, each from its stored
						// value; a value of the wrong type throws and is skipped. Parent is only
						// recorded, because Hashtable key order is not defined and the parent may
						// not exist yet.
						foreach (object prop in this.elements.getProperties(s))
						{
							//Invoke the property setters
							Object propValue = null;
							PropertyInfo pi = null;
							string propname = prop as string;
							pi = val.GetType().GetProperty(propname);
							if (pi != null) 
							{
								try 
								{
									if (propname == "Parent")
									{
										string parent = this.elements.getProperty(s, propname) as string;
										parents.Add(s, parent);
									}
									else
									{
										propValue = this.elements.getProperty(s, propname);
										pi.SetValue(val, propValue, null);
									}
								}
								catch 
								{
								}
							}
						}
					}
				}
				// Second pass, after every component exists: each is attached to the component its
				// Parent names, or to the root when it has no Parent property or no stored Parent.
				foreach (DictionaryEntry de in components)
				{
					PropertyInfo parentProp = null;
					if (de.Value != null) 
					{
						parentProp = de.Value.GetType().GetProperty("Parent");
					}
					string parentname = parents[de.Key] as string;

					if (parentProp == null || parentname == null)
						parentname = "Base"; // safe base parent

					Object parent = null;
					// A dotted parent is walked through properties. For example,
					// "tabControl1.TabPages" starts from tabControl1 and reads its TabPages
					// property; an unknown component or property gives no parent. An index of 0
					// or less (no dot, or a leading dot) is looked up directly instead.
					if (parentname.IndexOf('.') > 0) 
					{
						// GroupBox.TabControl parent hierarchy rendered						
						char[] splitter = { '.' };
						string[] v = parentname.Split(splitter);
						parent = components[v[0]];
						// The first MoveNext passes v[0], which already gave the starting
						// component, so the loop reads one property per later part.
						IEnumerator en = v.GetEnumerator();
						en.Reset();
						en.MoveNext();
						while(en.MoveNext()) 
						{
							string st = en.Current as string;
							PropertyInfo p = parent == null ? null : parent.GetType().GetProperty(st);
							parent = p == null ? null : p.GetValue(parent,null);
						}
					} 
					else 
					{
						parent = components[parentname];
					}
					try
					{
						parentProp.SetValue(de.Value, parent, null);
					}
					catch { }
				}
			}
			//Load ComponentChanged Event
			IComponentChangeService svc = host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if(svc != null)
                svc.ComponentChanged += new ComponentChangedEventHandler(componentChanged);
			ISelectionService selSvc = (ISelectionService)host.GetService(typeof(ISelectionService));
			if(selSvc != null)
                selSvc.SelectionChanged += new System.EventHandler(selectionChanged);


			
			//Register with the host to indicate a successfull loading.
			host.EndLoad(rootComponent, success, errors);
		}

		/// <summary>
		/// Removal matches only while the delegate fields still hold the values they had when
		/// BeginLoad added the handlers.
		/// </summary>
		public override void Dispose() 
		{
			IComponentChangeService svc = host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            svc.ComponentChanged -= new ComponentChangedEventHandler(componentChanged);
			ISelectionService selSvc = (ISelectionService)host.GetService(typeof(ISelectionService));
            selSvc.SelectionChanged -= new System.EventHandler(selectionChanged);
		}
	}
}
