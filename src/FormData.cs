/*
 * Stores designer data as a Hashtable from object name to a per-object Hashtable of property
 * values. A key prefixed with ">>" shadows the plain property name for both reads and writes, and
 * getProperties strips the prefix so callers see plain names.
 */
using System.Collections.Generic;
using System.Collections;

namespace RentaZo.Localization
{
	/// <summary>
	/// Used to exchange object/property data with the DesignerLoader
	/// </summary>
	public class FormData
	{
		private Hashtable objects;

		public ICollection Keys
		{
			get { return objects.Keys; }
		}

		public FormData(Hashtable objects)
		{
			this.objects = objects;
		}

		public object getProperty(string obj, string prop)
		{ 
			if (objects[obj] is Hashtable)
			{
				Hashtable h = (Hashtable) objects[obj];
                if (h == null )
                    return null;

                // If both ">>Text" and "Text" exist, ">>Text" wins.
                if (h.ContainsKey(">>" + prop))
                    return h[">>" + prop];

				return h[prop];
			}
			return null;
		}

		public void setProperty(string obj, string prop, object value)
		{
			Hashtable h = objects[obj] as Hashtable;
			if (h == null)
			{
				h = new Hashtable();
				objects[obj] = h;
			}

            // Setting "Text" updates ">>Text" when that key exists; otherwise the plain key is
            // written or created.
            if (h.ContainsKey(">>" + prop))
                h[">>" + prop] = value;
            else
    			h[prop] = value;
		}

		public bool containsObject(string obj)
		{
			return objects.ContainsKey(obj);
		}

		public ICollection getProperties(string obj)
		{
			// Unknown objects give null; if both forms of a name exist, the name is listed twice.
			if (objects.ContainsKey(obj))
            {
                Hashtable h = (objects[obj]) as Hashtable;

                ArrayList l = new ArrayList();

                foreach (string key in h.Keys)
                {
                    if (key.StartsWith(">>"))
                        l.Add(key.Substring(2));
                    else
                        l.Add(key);
                }
				return l;
            }
			return null;
		}
	}
}
