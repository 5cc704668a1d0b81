/*
 * Copies imported segment data into an existing document data object.
 */
using RentaZo.Translation;
using RentaZo.Common;

namespace RentaZo.Localization 
{
	/// <summary>
	/// Some helper methods on the <see cref="TranslationDocData"/> class.
	/// </summary>
	static internal class TDDExtension 
	{
		
		/// <summary>
		/// Copy the data in <paramref name="from"/> into the actual object.
		/// Only copies the segments and the structure elements. Also updated the statuses
		/// </summary>
		public static TranslationDocData CopySegmentsFrom(TranslationDocData to, TranslationDocData from) 
		{
			// The fields are assigned directly, not cloned; every other field of to keeps its
			// value, and to is returned for chaining.
			to._source = from._source;
			to._target = from._target;
			to._translationStatusCollection = from._translationStatusCollection;
			return to;
		}

	}//end class TDDExtension
}
