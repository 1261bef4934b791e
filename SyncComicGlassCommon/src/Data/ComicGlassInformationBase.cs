/*
 * Stores one node of a parsed property list as four parallel lists (key, element name, text value
 * and nested collection), where entry i of each list describes the same child. Leaf children carry
 * text and a null collection; array and dict children carry a nested object and null text. Array
 * children are keyed by their position as a decimal string, dict children by their key text.
 * Readers find a child by position or by key and then convert its text.
 */
#region Using Directives

using System.Collections.Generic;
using System;

#endregion

namespace SyncComicGlass.Data
{
	public class ComicGlassInformationBase : IComicGlassInformation
	{
		public static readonly string TYPE_COLLECTIONS_PLIST_NAME = "plist";

		public static readonly string TYPE_COLLECTIONS_ARRAY_NAME = "array";

		public static readonly string TYPE_COLLECTIONS_DICT_NAME = "dict";

		public static readonly string TYPE_NAME_KEY = "key";

		public static readonly string TYPE_NAME_DATA = "data";

		public static readonly string TYPE_NAME_DATE = "date";

		public static readonly string TYPE_NAME_REAL = "real";

		public static readonly string TYPE_NAME_INTEGER = "integer";

		public static readonly string TYPE_NAME_STRING = "string";

		public static readonly string TYPE_NAME_TRUE = "true";

		public static readonly string TYPE_NAME_FALSE = "false";

		/// <summary>
		/// The ENTITY order fixes the TYPE_ numbers below: plist 0, array 1, dict 2, key 3, data 4,
		/// date 5, real 6, integer 7, string 8, true 9, false 10. It must stay declared before
		/// them, since static initializers run in textual order.
		/// </summary>
		private static readonly string[] ENTITY = { TYPE_COLLECTIONS_PLIST_NAME, TYPE_COLLECTIONS_ARRAY_NAME, TYPE_COLLECTIONS_DICT_NAME, TYPE_NAME_KEY, TYPE_NAME_DATA, TYPE_NAME_DATE, TYPE_NAME_REAL, TYPE_NAME_INTEGER, TYPE_NAME_STRING, TYPE_NAME_TRUE, TYPE_NAME_FALSE };

		public static readonly int TYPE_COLLECTIONS_PLIST = Array.IndexOf<string>(ENTITY, TYPE_COLLECTIONS_PLIST_NAME);

		public static readonly int TYPE_COLLECTIONS_ARRAY = Array.IndexOf<string>(ENTITY, TYPE_COLLECTIONS_ARRAY_NAME);

		public static readonly int TYPE_COLLECTIONS_DICT = Array.IndexOf<string>(ENTITY, TYPE_COLLECTIONS_DICT_NAME);

		public static readonly int TYPE_DATA = Array.IndexOf<string>(ENTITY, TYPE_NAME_DATA);

		public static readonly int TYPE_DATE = Array.IndexOf<string>(ENTITY, TYPE_NAME_DATE);

		public static readonly int TYPE_REAL = Array.IndexOf<string>(ENTITY, TYPE_NAME_REAL);

		public static readonly int TYPE_INTEGER = Array.IndexOf<string>(ENTITY, TYPE_NAME_INTEGER);

		public static readonly int TYPE_STRING = Array.IndexOf<string>(ENTITY, TYPE_NAME_STRING);

		public static readonly int TYPE_TRUE = Array.IndexOf<string>(ENTITY, TYPE_NAME_TRUE);

		public static readonly int TYPE_FALSE = Array.IndexOf<string>(ENTITY, TYPE_NAME_FALSE);

		/// <summary>
		/// ENTITY index of this collection's own tag; it stays -1 until setCollectionType is
		/// called.
		/// </summary>
		private int collectionType = - 1;

		private List<string> nodeKeyList;

		private List<string> nodeNameList;

		private List<string> nodeDataList;

		private List<IComicGlassInformation> nodeCollectionList;

		public ComicGlassInformationBase()
		{
			this.nodeKeyList = new List<string>(); 
			this.nodeNameList = new List<string>(); 
			this.nodeDataList = new List<string>(); 
			this.nodeCollectionList = new List<IComicGlassInformation>();
		}

		public int count()
		{
			return this.nodeNameList.Count;
		}

		public void setCollectionType(int collectionType)
		{
			this.collectionType = collectionType;
		}

		/// <summary>
		/// Unknown names map to -1; for example, "integer" gives 7.
		/// </summary>
		public int changeCollectionType(string name)
		{
			return Array.IndexOf<string>(ENTITY, name);
		}


		public void setArrayNodeData(string name, string value)
		{
			// The key is the child count before the add, so successive array children get the keys
			// "0", "1" and "2". No duplicate check is made.
			this.nodeKeyList.Add(this.nodeNameList.Count.ToString());

			this.nodeNameList.Add(name);

			this.nodeDataList.Add(value);

			this.nodeCollectionList.Add(null);
		}

		// if already set key data, replace old data to new data
		public void setDictNodeData(string key, string name, string value)
		{
			// A repeated key keeps its original position, and all four lists stay the same length.
			int keyIndex = this.nodeKeyList.IndexOf(key);

			if(keyIndex == -1)
			{
				this.nodeKeyList.Add(key);

				this.nodeNameList.Add(name);

				this.nodeDataList.Add(value);

				this.nodeCollectionList.Add(null);
			}
			else
			{
				this.nodeNameList[keyIndex] = name;

				this.nodeDataList[keyIndex] = value;

				this.nodeCollectionList[keyIndex] = null;
			}
		}

		public void setArrayNodeCollection(string name, IComicGlassInformation obj)
		{
			this.nodeKeyList.Add(this.nodeNameList.Count.ToString());

			this.nodeNameList.Add(name);

			this.nodeDataList.Add(null);

			this.nodeCollectionList.Add(obj);
		}

		public void setDictNodeCollection(string key, string name, IComicGlassInformation obj)
		{
			// This follows the same replace-in-place rule as setDictNodeData, but clears the text,
			// so each entry holds either text or a collection, never both.
			int keyIndex = this.nodeKeyList.IndexOf(key);

			if(keyIndex == -1)
			{
				this.nodeKeyList.Add(key);

				this.nodeNameList.Add(name);

				this.nodeDataList.Add(null);

				this.nodeCollectionList.Add(obj);
			}
			else
			{
				this.nodeNameList[keyIndex] = name;

				this.nodeDataList[keyIndex] = null;

				this.nodeCollectionList[keyIndex] = obj;
			}

		}

		private int getKeyIndex(string key)
		{
			return nodeKeyList.IndexOf(key);
		}

		public string getNodeName(int index)
		{
			return nodeNameList[index];
		}

		/// <summary>
		/// A missing key gives index -1, which the list indexer rejects with
		/// ArgumentOutOfRangeException; the same holds for every key-based getter below.
		/// </summary>
		public string getNodeName(string key)
		{
			return this.getNodeName(this.getKeyIndex(key));
		}

		public int getNodeType(int index)
		{
			return changeCollectionType(nodeNameList[index]);
		}

		public int getNodeType(string key)
		{
			return this.getNodeType(this.getKeyIndex(key));
		}

		public string getStringValue(int index)
		{
			return nodeDataList[index];
		}

		public string getStringValue(string key)
		{
			return this.getStringValue(this.getKeyIndex(key));
		}

		public int getIntValue(int index)
		{
			// int.Parse throws ArgumentNullException for a collection entry, whose text is null,
			// and FormatException for non-integer text.
			return int.Parse(nodeDataList[index]);
		}

		public int getIntValue(string key)
		{
			return this.getIntValue(this.getKeyIndex(key));
		}

		public byte[] getBase64Bytes(int index)
		{
			string base64Str = nodeDataList[index];
			// Tabs, spaces and line breaks are removed so that base64 text wrapped across lines
			// inside a data element decodes as one string.
			base64Str = base64Str.Replace("\t", "");
			base64Str = base64Str.Replace(" ", "");
			base64Str = base64Str.Replace("\r", "");
			base64Str = base64Str.Replace("\n", "");
			
			return Util.Base64Util.getBytes(base64Str);
		}

		public byte[] getBase64Bytes(string key)
		{
			return this.getBase64Bytes(this.getKeyIndex(key));
		}

		public decimal getDecimal(int index)
		{
			// decimal.Parse reads the text using the current culture's number format.
			return decimal.Parse(nodeDataList[index]);
		}

		public decimal getDecimal(string key)
		{
			return this.getDecimal(this.getKeyIndex(key));
		}

		public IComicGlassInformation getCollection(int index)
		{
			return nodeCollectionList[index];
		}

		public IComicGlassInformation getCollection(string key)
		{
			return this.getCollection(this.getKeyIndex(key));
		}

		public bool checkCollectionArray(string name)
		{
			// Both checks are exact, case-sensitive comparisons with the element name.
			return TYPE_COLLECTIONS_ARRAY_NAME.Equals(name);
		}

		public bool checkCollectionDict(string name)
		{
			return TYPE_COLLECTIONS_DICT_NAME.Equals(name);
		}
	}
}
