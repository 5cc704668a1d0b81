/*
 * Reads a .resx resource file into nested tables keyed by object name and then property name,
 * groups those objects into forms by following their Parent chains, and writes the data back out
 * as .resx text. Reading strips file and null references out of the XML with regular expressions
 * before ResXResourceReader parses the rest. The reader also runs with a type resolver that hides
 * Bitmap types. The constructor loads the text as the "default" language, which also fills the
 * metadata and reference tables, and then builds the per-form FormData map from the same object
 * tables. Writing merges language data, takes live property values from design-surface components
 * where they exist, and appends the saved metadata and references only on a full write.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Text.RegularExpressions;
using RentaZo.Common;
using RentaZo.Controls;

namespace RentaZo.Localization
{
    /// <summary>
    /// Type resolver handed to ResXResourceReader; apart from the Bitmap special cases it forwards
    /// to Assembly.Load and Type.GetType.
    /// </summary>
    internal class NoBitmapResolutionService : ITypeResolutionService
    {
        public Assembly GetAssembly(AssemblyName name, bool throwOnError)
        {
            return Assembly.Load(name);
        }

        public Assembly GetAssembly(AssemblyName name)
        {
            return Assembly.Load(name);
        }

        public string GetPathOfAssembly(AssemblyName name)
        {
            return name.CodeBase;
        }

        public Type GetType(string name, bool throwOnError, bool ignoreCase)
        {
            return Type.GetType(name, throwOnError, ignoreCase);
        }

        /// <summary>
        /// Names starting with System.Drawing.Bitmap resolve to Object here, so callers using the
        /// class directly never get the Bitmap type.
        /// </summary>
        public Type GetType(string name, bool throwOnError)
        {
            if (name.StartsWith("System.Drawing.Bitmap"))
            {
                return typeof(System.Object);
            }
            return Type.GetType(name, throwOnError);
        }

        public Type GetType(string name)
        {
            return Type.GetType(name);
        }

        /// <summary>
        /// Does nothing, so asking to reference an assembly has no effect.
        /// </summary>
        public void ReferenceAssembly(AssemblyName name)
        {
        }

        #region ITypeResolutionService Members

        /// <summary>
        /// Calls made through ITypeResolutionService reach this explicit method instead of the
        /// public two-argument GetType, and here Bitmap names resolve to null.
        /// </summary>
        Type ITypeResolutionService.GetType(string name, bool throwOnError)
        {
            if (name.StartsWith("System.Drawing.Bitmap"))
            {
                return null;
            }
            return Type.GetType(name, throwOnError);
        }

        #endregion
    }


    public class ResxReader
    {
        /// <summary>
        /// Maps a form group name (a root object name, or the localized "Orphans" text) to the
        /// FormData built from its objects.
        /// </summary>
        private Hashtable controls;
        private EditorManager em;

        /// <summary>
        /// Language name to a table of object name to a table of property name to value; the
        /// constructor adds only "default".
        /// </summary>
        private Hashtable languages = new Hashtable();
        /// <summary>
        /// Metadata entries from the source file, written back unchanged on a full write.
        /// </summary>
        private Hashtable metadata = new Hashtable();
        /// <summary>
        /// File and null references cut out of the source text, keyed by resource name (null value
        /// for a null reference) and re-added on a full write.
        /// </summary>
        private Hashtable references = new Hashtable();

        public ResxReader(TextReader resxContent, EditorManager em)
        {
            this.em = em;
            // readResxFile fills metadata and references as a side effect, and getResxControls
            // below works on the same object tables stored under "default".
            Hashtable d = readResxFile(resxContent);
            languages["default"] = d;
            controls = getResxControls(d);
        }

        public void setLanguageData(string lang, string obj, string prop, object value)
        {
            if (lang == null || lang == "")
            {
                lang = "default";
            }

            // Throws if the language was never loaded, or if the object name is not yet in that
            // language: h is null, or o is stored in h only after it is built.
            Hashtable h = languages[lang] as Hashtable;
            Hashtable o = h[obj] as Hashtable;
            if (o == null)
            {
                o = new Hashtable();
                h[obj] = o;
            }

            bool isLocalizable = false;
            // If any language already stores this property with the ">>" prefix for the object,
            // the value is stored under the prefixed name so it replaces that entry.
            foreach (DictionaryEntry entity in languages)
            {
                Hashtable temp = entity.Value as Hashtable;
                if (temp.ContainsKey(obj))
                {
                    Hashtable objtemp = temp[obj] as Hashtable;
                    string propname = ">>" + prop;
                    if (objtemp.ContainsKey(propname))
                    {
                        isLocalizable = true;
                    }
                }
            }
            if (isLocalizable == true)
            {
                prop = ">>" + prop;
            }
            // Width and Height are kept inside the Size value, so only one field is changed. For
            // example, Width 120 with Size (75, 23) gives (120, 23). Size is a struct, so the
            // changed copy must be written back.
            if (prop == "Width" || prop == "Height")
            {
                try
                {
                    // A missing Size or a value that is not an int throws here and is ignored,
                    // leaving the table unchanged.
                    Size s = (Size)o["Size"];
                    if (prop == "Width") s.Width = (int)value;
                    if (prop == "Height") s.Height = (int)value;
                    o["Size"] = s;
                }
                catch { }
            }
            else if (prop == "Top" || prop == "Left")
            {
                try
                {
                    // Top and Left work the same way on the Location Point: for example, Top 40
                    // with Location (10, 8) stores (10, 40).
                    Point s = (Point)o["Location"];
                    if (prop == "Left") s.X = (int)value;
                    if (prop == "Top") s.Y = (int)value;
                    o["Location"] = s;
                }
                catch
                { }
            }
            else
                o[prop] = value;
        }

        /// <summary>
        /// Returns null when no form group has this name.
        /// </summary>
        public FormData getControlData(string control)
        {
            return controls[control] as FormData;
        }

        public object getControlData(string control, string obj, string prop)
        {
            FormData d = controls[control] as FormData;
            if (d == null)
                return null;
            return d.getProperty(obj, prop);
        }

        /// <summary>
        /// Quietly does nothing when the form group is unknown.
        /// </summary>
        internal void setControlData(string control, string obj, string prop, object value)
        {
            FormData d = controls[control] as FormData;
            if (d == null)
                return;
            d.setProperty(obj, prop, value);
        }

        /// <summary>
        /// Builds one merged view: entries from the requested culture come first, then the neutral
        /// culture, then default, and an entry already present is never replaced by a later source.
        /// </summary>
        public Hashtable getLanguageData(string getlang)
        {
            Hashtable lang = languages[getlang] as Hashtable;
            Hashtable def = languages["default"] as Hashtable;

            if (lang != null)
            {
                Hashtable ret = new Hashtable();
                foreach (DictionaryEntry d in lang)
                {
                    // Only the object tables of the requested language are shallow-cloned; tables
                    // added from the neutral culture or default below go in by reference and stay
                    // shared.
                    ret[d.Key] = ((Hashtable)d.Value).Clone();
                }

                {
                    // A specific culture such as "fr-CA" falls back to its neutral culture "fr",
                    // taken as the text before the first hyphen.
                    if (getlang.Contains("-"))
                    {
                        string neutralName = getlang.Substring(0, getlang.IndexOf('-'));
                        Hashtable neutral = languages[neutralName] as Hashtable;
                        if (neutral != null)
                        {
                            foreach (DictionaryEntry f in neutral)
                            {
                                if (!ret.ContainsKey(f.Key)) ret.Add(f.Key, f.Value);
                                else
                                    foreach (DictionaryEntry d in (Hashtable)neutral[f.Key])
                                        if (!((Hashtable)ret[f.Key]).ContainsKey(d.Key)) ((Hashtable)ret[f.Key]).Add(d.Key, d.Value);
                            }
                        }
                    }

                    // For getlang "default" each object table is already a clone and this loop
                    // adds nothing, so callers can change the result without touching the stored
                    // default data.
                    foreach (DictionaryEntry f in def)
                    {
                        if (!ret.ContainsKey(f.Key)) ret.Add(f.Key, f.Value);
                        else
                            foreach (DictionaryEntry d in (Hashtable)def[f.Key])
                                if (!((Hashtable)ret[f.Key]).ContainsKey(d.Key)) ((Hashtable)ret[f.Key]).Add(d.Key, d.Value);
                    }
                    return ret;
                }
            }
            else
            {
                // An unknown language gets a copy of the outer default table only; the per-object
                // tables inside it are still the stored ones.
                return def.Clone() as Hashtable;
            }
        }

        /// <summary>
        /// Order follows Hashtable enumeration, so it is not sorted and not the order of the file.
        /// </summary>
        public string[] getLanguages()
        {
            string[] ret = new string[languages.Count];
            int i = 0;
            foreach (DictionaryEntry d in languages)
            {
                string st = d.Key as String;
                ret[i] = st;
                i++;
            }
            return ret;
        }

        /// <summary>
        /// Returns the form group names, in Hashtable order.
        /// </summary>
        public ArrayList getControlsAsArrayList()
        {
            ArrayList ret = new ArrayList();
            foreach (DictionaryEntry de in controls)
            {
                string st = de.Key as String;
                ret.Add(st);
            }
            return ret;
        }

        public string[] getControls()
        {
            string[] ret = new string[controls.Count];
            int i = 0;
            foreach (DictionaryEntry de in controls)
            {
                string st = de.Key as String;
                ret[i] = st;
                i++;
            }
            return ret;
        }

        /// <summary>
        /// Collects every ResXFileRef and ResXNullRef data element into references and removes
        /// those elements from the text. Each kind has two patterns because the name and type
        /// attributes may appear in either order.
        /// </summary>
        private string removeReferences(string contents)
        {
            Regex br = new Regex("<data\\s+name=\"(.*?)\"\\s+type=\"System.Resources.ResXFileRef.*?\">\\s*<value>(.*?)</value>\\s*</data>\\s*", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection mc = br.Matches(contents);

            Regex br2 = new Regex("<data\\s+type=\"System.Resources.ResXFileRef.*?\"\\s+name=\"(.*?)\">\\s*<value>(.*?)</value>\\s*</data>\\s*", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection mc2 = br2.Matches(contents);

            Regex br3 = new Regex("<data\\s+name=\"(.*?)\"\\s+type=\"System.Resources.ResXNullRef.*?\">\\s*<value\\s*/>\\s*</data>\\s*", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection mc3 = br3.Matches(contents);

            Regex br4 = new Regex("<data\\s+type=\"System.Resources.ResXNullRef.*?\"\\s+name=\"(.*?)\">\\s*<value\\s*/>\\s*</data>\\s*", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection mc4 = br4.Matches(contents);

            foreach (Match m in mc)
            {
                try
                {
                    string name = m.Groups[1].Value;
                    string elem = m.Groups[2].Value;
                    // The value is split at ';' into the referenced file name and type name, so
                    // "Resources\logo.png;System.Drawing.Bitmap, System.Drawing" gives those two
                    // parts.
                    string[] elem2 = elem.Split(';');
                    ResXFileRef fr = new ResXFileRef(elem2[0], elem2[1]);
                    // A repeated name makes Add throw, and the catch drops it, so the first entry
                    // with a name is kept; a value without ';' is dropped the same way.
                    references.Add(name, fr);
                }
                catch
                { }
            }

            foreach (Match m in mc2)
            {
                try
                {
                    string name = m.Groups[1].Value;
                    string elem = m.Groups[2].Value;
                    string[] elem2 = elem.Split(';');
                    ResXFileRef fr = new ResXFileRef(elem2[0], elem2[1]);
                    references.Add(name, fr);
                }
                catch
                { }
            }

            foreach (Match m in mc3)
            {
                try
                {
                    string name = m.Groups[1].Value;
                    references.Add(name, null);
                }
                catch
                { }
            }

            foreach (Match m in mc4)
            {
                try
                {
                    string name = m.Groups[1].Value;
                    references.Add(name, null);
                }
                catch
                { }
            }

            // Elements are removed only after all four match sets have been recorded, which the
            // patterns (with their trailing whitespace) also match.
            contents = br.Replace(contents, "");
            contents = br2.Replace(contents, "");
            contents = br3.Replace(contents, "");
            contents = br4.Replace(contents, "");
            return contents;
        }

        private Hashtable readResxFile(TextReader resxContent)
        {
            NoBitmapResolutionService nbrs = new NoBitmapResolutionService();
            string contents = resxContent.ReadToEnd();
            contents = removeReferences(contents);

            // Parses the stripped text with NoBitmapResolutionService as the resolver.
            ResXResourceReader resxReader = new ResXResourceReader(new StringReader(contents), nbrs);
            Hashtable h = new Hashtable();
            Hashtable o = null;
            string key = "";

            IDictionaryEnumerator ide = null;
            try
            {
                ide = resxReader.GetEnumerator();
            }
            catch (Exception temp)
            {
                // If the enumerator cannot be created, the error is printed and no data entries
                // are read, but metadata is still enumerated below.
                Console.WriteLine(temp.ToString());
            }
            if (ide != null)
                while (ide.MoveNext())
                {

                    string first;
                    string second;

                    // A dotted key splits at its first dot into object and property, so
                    // "button1.Text" gives "button1"/"Text". A ">>" prefix moves to the property
                    // part: ">>button1.Parent" gives "button1"/">>Parent".
                    if (ide.Key.ToString().Contains("."))
                    {
                        bool isLocalized = ide.Key.ToString().StartsWith(">>");
                        var tempKey = isLocalized ? ide.Key.ToString().Substring(2) : ide.Key.ToString();

                        char[] s = new char[1];
                        s[0] = '.';
                        string[] ss = tempKey.Split(s, 2);
                        first = ss[0];
                        second = ss[1];
                        if (isLocalized) second = ">>" + second;
                    }
                    else
                    {
                        // Keys without a dot are gathered under the pseudo-object
                        // RentaZoTempObject, and writeResxFile writes them back under their bare
                        // key.
                        first = "RentaZoTempObject";
                        second = ide.Key.ToString();
                    }

                    // Consecutive entries for the same object go into one table. When the object
                    // changes, the finished table is flushed through putHash, which merges it with
                    // any earlier run for that object.
                    if (key.Equals(first))
                    {
                        o.Add(second, ide.Value);
                    }
                    else
                    {
                        if (o != null)
                        {
                            putHash(h, key, o);
                        }
                        key = first;
                        o = new Hashtable();
                        o.Add(second, ide.Value);
                    }
                }
            // Flushes the last run of entries, which the loop leaves unsaved.
            if (o != null)
            {
                putHash(h, key, o);
            }
            IDictionaryEnumerator meta = resxReader.GetMetadataEnumerator();
            meta.Reset();
            while (meta.MoveNext())
            {
                metadata.Add(meta.Key, meta.Value);
            }
            return h;
        }

        /// <summary>
        /// Groups objects into forms. First every object with a "Parent" value also gets
        /// "&gt;&gt;Parent". Each chain is then followed to its top object, and each object is
        /// filed under that top or under the orphans group. These tables are the ones stored under
        /// "default", so those changes also show in the language data.
        /// </summary>
        private Hashtable getResxControls(Hashtable elements)
        {
            Hashtable ret = new Hashtable();

            string orphans = RentaZoResourceManager.Instance.GetString(System.Reflection.Assembly.GetExecutingAssembly(), "Orphans");
            foreach (DictionaryEntry entry in elements)
            {
                Hashtable fieldlist = entry.Value as Hashtable;
                if (!fieldlist.ContainsKey(">>Parent") && fieldlist.ContainsKey("Parent"))
                {
                    fieldlist[">>Parent"] = fieldlist["Parent"];
                }
            }

            // The walk stops at an object with no ">>Parent", or at a name missing from elements;
            // the last parent name read becomes the ancestor. So button1 → panel1 → "$this" gives
            // "$this".
            foreach (DictionaryEntry entry in elements)
            {
                string key = (entry.Key as string);
                Hashtable fieldlist = entry.Value as Hashtable;

                if (fieldlist.ContainsKey(">>Parent"))
                {
                    string ancestor = fieldlist[">>Parent"] as string;
                    Hashtable ancestorFields = fieldlist;
                    while (ancestorFields != null && ancestorFields.ContainsKey(">>Parent"))
                    {
                        ancestor = ancestorFields[">>Parent"] as string;
                        // When the chain leads back to the starting object, the ">>Parent" entry
                        // that points to it is removed, which ends the loop.
                        if (key == ancestor)
                        {
                            ancestorFields.Remove(">>Parent");
                        }
                        else
                        {
                            // A dotted parent such as "splitContainer1.Panel1" goes on from its object.
                            ancestorFields = elements[ancestor.Split('.')[0]] as Hashtable;
                        }
                    }
                    // A parent value that is not a string stores null here, and the grouping loop
                    // then treats the object as its own ancestor.
                    fieldlist["ancestor"] = ancestor;
                }
            }

            foreach (DictionaryEntry entry in elements)
            {
                string control = entry.Key as string;
                Hashtable elementlist = entry.Value as Hashtable;

                string ancestor = null;
                if (elementlist.ContainsKey("ancestor"))
                {
                    ancestor = elementlist["ancestor"] as string;
                    elementlist.Remove("ancestor");
                    // The temporary "ancestor" key is removed before the table is grouped, so it
                    // is never written out.
                    if (ancestor == null) ancestor = control;
                }
                else
                {
                    // An object with no parent is the root of a form when some other object names
                    // it as ">>Parent"; otherwise it goes into the orphans group.
                    bool orphan = true;
                    foreach (DictionaryEntry entry2 in elements)
                    {
                        Hashtable fieldlist = entry2.Value as Hashtable;
                        if (fieldlist.ContainsKey(">>Parent") && fieldlist[">>Parent"].ToString() == control)
                        {
                            orphan = false;
                        }
                    }

                    if (orphan == true)
                    {
                        ancestor = orphans;
                    }
                    else
                    {
                        ancestor = control;
                    }
                }

                if (!ret.ContainsKey(ancestor))
                {
                    ret[ancestor] = new Hashtable();
                }
                ((Hashtable)ret[ancestor])[control] = elementlist;
            }

            Hashtable formDataByControl = new Hashtable();

            foreach (DictionaryEntry d in ret)
            {
                // Each group table maps an object name to its property table and is wrapped in a
                // FormData.
                formDataByControl[d.Key] = new FormData((Hashtable)ret[d.Key]);
            }

            return formDataByControl;
        }

        /// <summary>
        /// Adds the element table under key, or merges its entries into the table already there,
        /// with later values overwriting earlier ones for the same property.
        /// </summary>
        protected void putHash(Hashtable main, object key, Hashtable element)
        {
            if (!main.ContainsKey(key))
            {
                main.Add(key, element);
            }
            else
            {
                Hashtable temp = (Hashtable)main[key];
                foreach (DictionaryEntry d in element)
                {
                    temp[d.Key] = d.Value;
                }
            }
        }

        /// <summary>
        /// Serializes object tables back into resource names. When diff is null, every entry plus
        /// metadata and references is written; otherwise only entries whose "object.property" key
        /// is in diff are written.
        /// </summary>
        private string writeResxFile(Hashtable h, DesignSurface ds, ArrayList diff)
        {
            StringWriter sw = new StringWriter();
            ResXResourceWriter writer = new ResXResourceWriter(sw);

            foreach (DictionaryEntry dhash in h)
            {
                object comp = EditorManager.dataComponent(ds, dhash.Key as string);
                foreach (DictionaryEntry d in h[dhash.Key] as Hashtable)
                {
                    string resourceName;
                    if (d.Key.ToString().StartsWith(">>"))
                    {
                        // Rebuilds the original key, so object "button1" with property ">>Parent"
                        // becomes ">>button1.Parent" and "Text" becomes "button1.Text".
                        resourceName = ">>" + dhash.Key.ToString() + "." + d.Key.ToString().Substring(2);
                    }
                    else
                    {
                        resourceName = dhash.Key.ToString() + "." + d.Key.ToString();
                    }
                    if (dhash.Key.ToString() == "RentaZoTempObject")
                    {
                        resourceName = d.Key.ToString();
                    }
                    // This key keeps the prefix on the property, as in "button1.>>Parent", the
                    // same form loadDifference produces.
                    string differenceKey = dhash.Key.ToString() + "." + d.Key.ToString();
                    if (diff == null || diff.Contains(differenceKey))
                    {
                        PropertyInfo pi = null;
                        if (comp != null)
                        {
                            // The live component's public property, when there is one, supplies
                            // the value instead of the stored one; a ">>" name finds no property.
                            pi = comp.GetType().GetProperty(d.Key as string);
                        }
                        if (pi != null)
                        {
                            Object value = pi.GetValue(comp, null);
                            // A value of the same type as the first component in the container is
                            // written as the "$this" reference.
                            if (value != null && value.GetType() == ds.ComponentContainer.Components[0].GetType())
                            {
                                value = "$this";
                            }
                            if (value != null && value.GetType() == typeof(PlaceHolderControl))
                            {
                                // A PlaceHolderControl value is replaced by the component's own
                                // Name property value.
                                PropertyInfo pi2 = comp.GetType().GetProperty("Name");
                                value = pi2.GetValue(comp, null);
                            }
                            try
                            {
                                // Values the writer rejects are skipped silently, so the entry is
                                // missing from the output.
                                writer.AddResource(resourceName, value);
                            }
                            catch
                            { }
                        }
                        else
                        {
                            try
                            {
                                writer.AddResource(resourceName, d.Value);
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            // Metadata and the saved file/null references go only into a full write, not into a
            // difference file.
            if (diff == null)
            {
                foreach (DictionaryEntry d in metadata)
                {
                    writer.AddMetadata(d.Key as string, d.Value);
                }
                foreach (DictionaryEntry d in references)
                {
                    writer.AddResource(d.Key as string, d.Value);
                }
            }
            writer.Generate();
            writer.Close();
            return sw.ToString();
        }

        /// <summary>
        /// Applies translated segments to a copy of the default data and writes a full .resx. Each
        /// segment Context is "object.property", split at the first dot.
        /// </summary>
        public string writeResxUpdated(SegmentCollection segmentedText, DesignSurface ds)
        {
            Hashtable h = getLanguageData("default");
            var sep = new char[] { '.' };
            foreach (Segment s in segmentedText)
            {
                // A segment without Context is given one with a random number, and that value
                // stays on the segment.
                Random r = new Random();
                if (s.Context == null) s.Context = "Sample.sample" + r.Next().ToString();
                string[] arr = s.Context.Split(sep, 2);
                if (h.ContainsKey(arr[0]))
                {
                    Hashtable c = h[arr[0]] as Hashtable;
                    // An untranslated (empty) target keeps the text the resource has.
                    if (c != null && c.ContainsKey(arr[1]) && !string.IsNullOrEmpty(s.Text))
                    {
                        c[arr[1]] = s.Text;
                    }
                }
            }
            return writeResxFile(h, ds, null);
        }

        /// <summary>
        /// Writes only the default entries whose keys appear in difference, without metadata or
        /// references.
        /// </summary>
        internal string writeResxDifference(SegmentCollection Target, DesignSurface ds, ArrayList difference)
        {
            Hashtable h = getLanguageData("default");
            return writeResxFile(h, ds, difference);
        }

        /// <summary>
        /// Lists the "object.property" keys of a .resx in the same form writeResxFile uses for its
        /// difference check: "&gt;&gt;button1.Parent" becomes "button1.&gt;&gt;Parent" and "Title"
        /// becomes "RentaZoTempObject.Title". Repeated keys are listed once.
        /// </summary>
        internal ArrayList loadDifference(TextReader resxContent)
        {
            ArrayList ret = new ArrayList();
            ResXResourceReader resxReader = new ResXResourceReader(resxContent);
            foreach (DictionaryEntry entry in resxReader)
            {
                string ss;
                if (entry.Key.ToString().Contains("."))
                {

                    bool isLocalized = entry.Key.ToString().StartsWith(">>");
                    var tempKey = isLocalized ? entry.Key.ToString().Substring(2) : entry.Key.ToString();

                    char[] s = new char[1];
                    s[0] = '.';
                    string[] ss2 = tempKey.Split(s, 2);
                    var first = ss2[0];
                    var second = ss2[1];
                    if (isLocalized) second = ">>" + second;

                    ss = first + "." + second;
                }
                else ss = "RentaZoTempObject." + entry.Key.ToString();
                if (!ret.Contains(ss)) ret.Add(ss);
            }
            return ret;
        }
    }
}
