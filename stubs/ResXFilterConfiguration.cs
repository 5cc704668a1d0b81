/*
 * Stand-in for the host's RESX converter configuration. The host's import fills it from the .resx
 * file and the editable property names the user chose; the module stores its saved .resx texts in it.
 */
using System;
using System.Collections.Generic;

namespace RentaZo.DocConverters.RESX
{
	[Serializable]
	public class ResXFilterConfiguration
	{
		public string FullResxContent;
		public string DiffResxContent;
		public bool importAll;
		public List<string> editableFields = new List<string>();
	}
}
