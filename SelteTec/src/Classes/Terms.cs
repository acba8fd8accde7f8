/*
 * A single shared instance stores label text by page: each page ID maps to its own dictionary from
 * label ID to text. Loading a page replaces any earlier entry for that ID. Lookups never throw for
 * missing keys and instead return a readable placeholder naming the missing label or page, so
 * callers can show the result directly.
 */
using System.Collections.Generic;

namespace SelteTec.Classes
{
	public sealed class Terms
	{
		static readonly Terms instance = new Terms ();
		Dictionary<string, Dictionary<string, string>> pages;

		Terms ()
		{
			pages = new Dictionary<string, Dictionary<string, string>> ();
		}

		public static Terms Instance {
			get {
				return instance;
			}
		}

		/// <summary>
		/// Copies the entries into a fresh dictionary, so later changes to labelDict do not alter
		/// stored terms; a null labelDict throws once the old page has already been removed.
		/// </summary>
		public void AddPageLabelTextFromJson (string pageID, Dictionary<string, string> labelDict)
		{
			if (pages.ContainsKey (pageID))
			{
				pages.Remove (pageID);
			}

			Dictionary<string, string> terms = new Dictionary<string, string> ();
			foreach (KeyValuePair<string, string> entry in labelDict)
			{
				terms.Add (entry.Key, entry.Value);
			}

			pages.Add (pageID, terms);
		}

		public string LabelText (string pageID, string labelID)
		{
			if (pages.ContainsKey (pageID))
			{
				if (pages [pageID].ContainsKey (labelID))
				{
					return pages [pageID][labelID];
				}
				return $"No '{labelID}' in '{pageID}'.";
			}

			return $"No '{pageID}' page.";
		}

		public bool HasLabelTextForPage (string pageID)
		{
			if (pages.ContainsKey (pageID))
			{
				return true;
			}
			return false;
		}

		public bool HasLabelTextForPage (string pageID, string labelID)
		{
			if (pages.ContainsKey (pageID) && pages [pageID].ContainsKey (labelID))
			{
				return true;
			}
			return false;
		}

		public void ClearAllEntries ()
		{
			pages.Clear ();
		}
	}
}
