/*
 * Builds the designer's components from FormData when the design surface loads. BeginLoad creates
 * the root from the "$this" entry, then one component per other entry with its properties set by
 * reflection. Parents are assigned only afterwards, since a parent may be created later in the
 * Hashtable's order. Unresolvable types fall back to placeholder controls, and most failures are
 * swallowed. The two delegate fields must be set before BeginLoad when the host offers the
 * services, because BeginLoad subscribes them and Dispose unsubscribes them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

namespace RentaZo.Localization
{
	/// <summary>
	/// Design surface for editing, content is displayed from FormData
	/// </summary>
	public class Loader : DesignerLoader
	{
		public delegate void ComponentChanged(object sender, ComponentChangedEventArgs e);
		public delegate void SelectionChanged(object sender, EventArgs e);
        /// <summary>
        /// When null, BeginLoad creates a plain Form instead.
        /// </summary>
        FormData elements;

		IDesignerLoaderHost host;

		public ComponentChanged componentChanged;
		public SelectionChanged selectionChanged;

		public Loader(FormData elements)
		{
			this.elements = elements;
		}

		/// <summary>
		/// Only affects the next BeginLoad.
		/// </summary>
		public void loadElements(FormData elements)
		{
			this.elements = elements;
		}

		// Resolves a type name from the resources; only concrete component types are accepted.
		private static Type resolveComponentType(string typeName)
		{
			// Unknown names throw because throwOnError is true, and callers catch that; abstract
			// or non-IComponent types give null. Either way the caller uses a placeholder type.
			Type type = Type.GetType(typeName, true, true);
			if (type == null || type.IsAbstract || !typeof(IComponent).IsAssignableFrom(type))
				return null;
			return type;
		}

		// Creates a basic form.
		public override	void BeginLoad(IDesignerLoaderHost host)
		{
			if(host == null)
				throw new ArgumentNullException("Loader.BeginLoad: Invalid designerLoaderHost.");
			
			this.host = host;

            ArrayList errorList = new ArrayList();
            // EndLoad always receives success and an empty error list.
            bool loaded = true;
			string rootClass;

			if (elements == null)
			{
				host.CreateComponent(typeof(Form));
				rootClass = "Form";
			}
			else
			{
				rootClass = "";

				Type lType = null;

				object root = null;
				object ctrl = null;

				string typeName = (elements.getProperty("$this", "Type") as string);
				string form_name = (elements.getProperty("$this", "Name") as string);
				// The root needs a component name, so a missing Name gets "[PlaceHolder]".
				if (form_name == null)
					form_name = "[PlaceHolder]";

				if (typeName != null)
				{
					try
					{
						lType = resolveComponentType(typeName);
					}
					catch {}
				}

				if (lType == null)
					lType = typeof(PlaceHolderUserControl);
				try
				{
					// Create the root object
					root = host.CreateComponent(lType, form_name);

					// A placeholder root gets a fixed 600 by 450 size.
					if (lType == typeof(PlaceHolderUserControl) && (root != null))
					{
						((PlaceHolderUserControl)root).Height = 450;
						((PlaceHolderUserControl)root).Width = 600;
					}
				}
				catch
				{
				}

				string sName = "";

				Hashtable ctrls = new Hashtable();

				// The root is also stored as "Base", the default parent.
				ctrls.Add("Base", root);

				// Maps each entry name to its recorded Parent string, which the second pass
				// applies.
				Hashtable parents = new Hashtable();

				// Create the objects
				foreach (object aObj in elements.Keys)
				{
					sName = aObj as string;
					// An entry whose component cannot be created sets no properties.
					ctrl = null;
					try
					{
						// Don't create the root element, it is already created.
						if (sName.Equals("$this"))
						{
							// Load the real type for Usercontrol
							rootClass = root.GetType().FullName;
							// Set the root controls
							ctrl = root;
						}
						else
						{
							lType = null;

							typeName = (elements.getProperty(sName, "Type") as string);
							if (typeName != null)
							{
								try
								{
									lType = resolveComponentType(typeName);
								}
								catch { }
							}
							if (lType == null)
								lType = typeof(PlaceHolderControl);

							string name = elements.getProperty(sName, "Name") as string;
							// An empty or missing Name falls back to the resource key.
							if ((name == null) || (name == ""))
								name = sName;

							// Create the control
							ctrl = host.CreateComponent(lType, name);
						}
						
						if (ctrl != null)
							ctrls.Add(sName, ctrl);
					}
					catch
					{}
					
					if (ctrl != null)
					{
						// Set the properties
						foreach (object prop in elements.getProperties(sName))
						{
							object val = null;

							string propname = prop as string;
							// Only names that are public properties of the created type are
							// applied; others are dropped.
							PropertyInfo lProperty = ctrl.GetType().GetProperty(propname);

							if (lProperty != null)
							{
								try
								{
									// Parent is deferred because the named parent may not exist
									// yet.
									if (propname == "Parent")
									{										
										string parent = (elements.getProperty(sName, propname) as string);
										parents.Add(sName, parent);
									}
									else
									{
										val = elements.getProperty(sName, propname);
										lProperty.SetValue(ctrl, val, null);
									}
								}
								catch
								{}
							}
						}
					}
				}

				foreach (DictionaryEntry dict in ctrls)
				{
					PropertyInfo parentPI = null;
					if (dict.Value != null)
						parentPI = dict.Value.GetType().GetProperty("Parent");

					string parentname = parents[dict.Key] as string;
					// Components without a Parent property or without a recorded parent go under
					// "Base".
					if ((parentPI == null) || (parentname == null))
						parentname = "Base";


					object parentctrl = null;
					// A dotted name is walked as a property path: "splitContainer1.Panel1" takes
					// the splitContainer1 component, then its Panel1 property; an unknown component
					// or property gives no parent. A name with a leading dot fails the > 0 test and
					// is looked up as a plain name.
					if (parentname.IndexOf('.') > 0)
					{
						char[] delimiter = new char[] { '.' };
						string[] tokens = parentname.Split(delimiter);

						parentctrl = ctrls[tokens[0]];
						IEnumerator myEnumerator = tokens.GetEnumerator();
						myEnumerator.Reset();
						myEnumerator.MoveNext();

						while (myEnumerator.MoveNext())
						{
							string nextelem = myEnumerator.Current as string;
							PropertyInfo lProperty = parentctrl == null ? null : parentctrl.GetType().GetProperty(nextelem);
							parentctrl = lProperty == null ? null : lProperty.GetValue(parentctrl,null);
						}
					}
					else
					{
						parentctrl = ctrls[parentname];
					}
						
					try
					{
						// Failures here, including a missing Parent property, are ignored and
						// leave the component unparented.
						parentPI.SetValue(dict.Value, parentctrl, null);
					}
					catch {}
				}
			}

			// Subscribing wraps the delegate field's current value, so assigning the field later
			// does not reach the services.
			IComponentChangeService changeService = host.GetService(
				typeof(IComponentChangeService)) as IComponentChangeService;
			if (changeService != null)
				changeService.ComponentChanged +=
					new ComponentChangedEventHandler(componentChanged.Invoke);

			ISelectionService selectionService =
				(ISelectionService)host.GetService(typeof(
					ISelectionService));
			if (selectionService != null)
				selectionService.SelectionChanged +=
					new EventHandler(selectionChanged.Invoke);

			host.EndLoad(rootClass, loaded, errorList);
		}

		/// <summary>
		/// Expects BeginLoad to have run so host is set. Delegates built from the same Invoke
		/// method and target compare equal, so these removals match the handlers BeginLoad added.
		/// </summary>
		public override void Dispose()
		{
			// Detach all events
			IComponentChangeService changeService = host.GetService(
				typeof(IComponentChangeService)) as IComponentChangeService;
            changeService.ComponentChanged -= new ComponentChangedEventHandler(componentChanged.Invoke);

		   	ISelectionService selectionService = (ISelectionService)host.GetService(
				typeof(ISelectionService));
			selectionService.SelectionChanged -= new EventHandler(selectionChanged.Invoke);
		}
	}
}
