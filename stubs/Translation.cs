/*
 * Stand-in for the host application's translation documents and segments (RentaZo.Translation).
 * Only what the module calls, plus the host side that drives it; a document file is a plain
 * binary serialisation of its segments, statuses and filter configuration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using RentaZo.Common;

namespace RentaZo.Translation
{
	public class TranslationDocument
	{
		public delegate void OnCurrentSegmentChanged(int currentSegmentIndex);
		public event OnCurrentSegmentChanged CurrentSegmentChanged;

		protected TranslationDocData data = new TranslationDocData();

		public TranslationDocData Data
		{
			get { return data; }
			set { data = value; }
		}

		public SegmentCollection Source { get { return data._source; } }
		public SegmentCollection Target { get { return data._target; } }

		/// <summary>The current row; null until the editor sets one.</summary>
		public DocumentEditPosition Position { get; set; }

		public TranslationDocumentAccessor Accessor { get { return new TranslationDocumentAccessor(this); } }

		/// <summary>Host side: the import filter's configuration.</summary>
		public object FilterConfigUsedDuringImport { get; set; }

		public virtual void BeforeImportFinished()
		{
		}

		/// <summary>Writes the document: its segments, statuses and filter configuration.</summary>
		public virtual bool OnSaveDocument(string filePath)
		{
			using (FileStream fs = File.Create(filePath))
				new BinaryFormatter().Serialize(fs, new object[] { data, FilterConfigUsedDuringImport });
			return true;
		}

		/// <summary>Reads a document written by OnSaveDocument; openParam is its path.</summary>
		public virtual void OnOpenDocument(object openParam)
		{
			using (FileStream fs = File.OpenRead((string)openParam))
			{
				object[] saved = (object[])new BinaryFormatter().Deserialize(fs);
				data = (TranslationDocData)saved[0];
				FilterConfigUsedDuringImport = saved[1];
			}
		}

		internal void RaiseCurrentSegmentChanged(int row)
		{
			if (CurrentSegmentChanged != null)
				CurrentSegmentChanged(row);
		}
	}

	public class TranslationDocumentAccessor
	{
		private TranslationDocument document;

		internal TranslationDocumentAccessor(TranslationDocument document)
		{
			this.document = document;
		}

		public int AllRowCount { get { return document.Source.Count; } }
		public Segment GetSource(int row) { return document.Source[row]; }
		public Segment GetTarget(int row) { return document.Target[row]; }
	}

	[Serializable]
	public class TranslationDocData
	{
		public SegmentCollection _source = new SegmentCollection();
		public SegmentCollection _target = new SegmentCollection();
		public TranslationStatusCollection _translationStatusCollection = new TranslationStatusCollection();

		/// <summary>The host's import bookkeeping: it counts the imported rows.</summary>
		public int ImportedRowCount;

		public void AddHealthCheckInfoOnImport()
		{
			ImportedRowCount = _source.Count;
		}
	}

	[Serializable]
	public class TranslationStatusCollection : List<TranslationSegmentStatus> { }

	[Serializable]
	public class TranslationSegmentStatus { }

	public enum DocumentEditWhere { INTARGET }

	public class DocumentEditPosition
	{
		public int row;
		public int charPos;
		public DocumentEditWhere where;
	}

	public static class TranslationDocInfo
	{
		private static Hashtable filterNameToDocType = new Hashtable();

		public static void AddFilterNameToDocTypeMapping(string filterName, Type docType)
		{
			filterNameToDocType[filterName] = docType;
		}

		/// <summary>Host side: the document type that a filter's imports open as.</summary>
		public static Type GetDocTypeForFilterName(string filterName)
		{
			return filterNameToDocType[filterName] as Type;
		}
	}
}

namespace RentaZo.Common
{
	[Serializable]
	public class SegmentCollection : List<Segment> { }

	[Serializable]
	public class Segment
	{
		private static int lastId;
		private string text = "";
		private List<object> tags = new List<object>();

		public Segment()
		{
			Id = ++lastId;
		}

		public int Id { get; set; }
		public string Context { get; set; }
		public IList<object> Tags { get { return tags; } }

		public string Text
		{
			get { return text; }
			set { text = value ?? ""; }
		}

		/// <summary>Adds an ITag or a SegmentPart.</summary>
		public void AddTag(object tag)
		{
			tags.Add(tag);
		}

		public void resetText(string newText)
		{
			Text = newText;
		}
	}

	public enum ITagType { Standalone }

	[Serializable]
	public class ITag
	{
		public string Name;
		public ITagType Type;
		public bool PlaceHolder;
		public int pos;
		public Attr[] Attributes;
	}

	[Serializable]
	public class Attr
	{
		public string Name;
		public string Value;
		public bool Filtered;
		public int TextHolderSegment;
	}

	[Serializable]
	public class SegmentPart
	{
		public bool HasFollowingObject;
		public int pos;
	}
}
