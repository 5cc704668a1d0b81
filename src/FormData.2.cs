/*
 * Wraps a table that maps each object name to its own table of property values. A property may be
 * stored under its plain name or under a ">>" prefix. Reads, writes and listings all treat the
 * prefixed key as that same property.
 */
using System.Collections;
using System.ComponentModel.Design;

namespace RentaZo.Localization
{
	public class FormData
	{
		private Hashtable objects;

		public ICollection Keys 
		{
			get {return objects.Keys; }
		}

        public FormData(Hashtable objects)
        {
            this.objects = objects;
        }

		public object getProperty(string obj, string prop)
		{
			Hashtable p = objects[obj] as Hashtable;
			if (p == null)
				return null;
			// The prefixed key wins when both keys exist, so a value written through setProperty
			// is the one read back.
			if (p.ContainsKey(">>"+prop))
				return p[">>"+prop];
			return p[prop];
		}

		public void setProperty(string obj, string prop, object value)
		{
			Hashtable p = objects[obj] as Hashtable;
			if (p == null) 
			{
				p = new Hashtable();
				objects[obj] = p;
			}
			if (p.ContainsKey(">>"+prop))
				p[">>"+prop] = value;
			else
				p[prop] = value;
		}

		public bool containsObject(string obj)
		{
			return objects.ContainsKey(obj);
		}

		public ICollection getProperties(string obj)
		{
			if (objects.ContainsKey(obj))
			{
				Hashtable props = objects[obj] as Hashtable;
				ArrayList ar = new ArrayList();
				foreach (string s in props.Keys)
				{
					// Strips the ">>" prefix so callers see plain property names.
					if (s.StartsWith(">>"))
						ar.Add(s.Substring(2));
					else
						ar.Add(s);
				}
				return ar;
			}
			return null;
		}
	}
}
