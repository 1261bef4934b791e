/*
 * Loads a plist XML file into a tree of IComicGlassInformation nodes. readXMLData proceeds only
 * when the root element is plist, then stores each array or dict child of the root.
 * readArrayChildNodes and readDictChildNodes recurse through nested collections, creating a new
 * ComicGlassInformationBase for each and storing leaf elements as element name plus inner text.
 * Non-element nodes such as comments and whitespace are skipped.
 */
#region Using Directives

using SyncComicGlass.Data;
using System.Xml;
using System;

#endregion

namespace SyncComicGlass.Util
{
	public class XMLUtil
	{
		public static void readXMLData(string xmlfile, IComicGlassInformation info)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver set, external resources such as a referenced DTD are not fetched
			// while loading.
			doc.XmlResolver = null;
			doc.Load(xmlfile);
	
			XmlElement rootElem = doc.DocumentElement;
			
			// Any other root leaves info empty and raises no error.
			if(ComicGlassInformationBase.TYPE_COLLECTIONS_PLIST_NAME.Equals(rootElem.Name))
			{
				info.setCollectionType(info.changeCollectionType(ComicGlassInformationBase.TYPE_COLLECTIONS_PLIST_NAME));
				
				readCollectionNode(rootElem, info);
			}
		}
		
		public static void readCollectionNode(XmlNode parentNode, IComicGlassInformation info)
		{
			if(parentNode.HasChildNodes)
			{
				for(int i = 0; i < parentNode.ChildNodes.Count; i++)
				{
					XmlNode childNode = parentNode.ChildNodes[i];
			
					if(childNode.NodeType == XmlNodeType.Element)
					{
						// Only collections are kept at the plist level and leaf elements there are
						// skipped, so collection index 0 is the first array or dict.
						if(info.checkCollectionArray(childNode.Name))
						{
							IComicGlassInformation arrayInfo = new ComicGlassInformationBase();
							arrayInfo.setCollectionType(arrayInfo.changeCollectionType(childNode.Name));
						
							readArrayChildNodes(childNode, arrayInfo);
						
							info.setArrayNodeCollection(childNode.Name, arrayInfo);
						}
						else if(info.checkCollectionDict(childNode.Name))
						{
							IComicGlassInformation dictInfo = new ComicGlassInformationBase();
							dictInfo.setCollectionType(dictInfo.changeCollectionType(childNode.Name));
						
							readDictChildNodes(childNode, dictInfo);
						
							// A dict under the root is also added with a positional key, like an
							// array.
							info.setArrayNodeCollection(childNode.Name, dictInfo);
						}
					}
				}
			}
		}
		
		public static void readArrayChildNodes(XmlNode arrayNode, IComicGlassInformation info)
		{
			if(arrayNode.HasChildNodes)
			{
				for(int i = 0; i < arrayNode.ChildNodes.Count; i++)
				{
					XmlNode childNode = arrayNode.ChildNodes[i];
			
					if(childNode.NodeType == XmlNodeType.Element)
					{
						if(info.checkCollectionArray(childNode.Name))
						{
							IComicGlassInformation arrayInfo = new ComicGlassInformationBase();
							arrayInfo.setCollectionType(arrayInfo.changeCollectionType(childNode.Name));

							readArrayChildNodes(childNode, arrayInfo);
							
							info.setArrayNodeCollection(childNode.Name, arrayInfo);
						}
						else if(info.checkCollectionDict(childNode.Name))
						{
							IComicGlassInformation dictInfo = new ComicGlassInformationBase();
							dictInfo.setCollectionType(dictInfo.changeCollectionType(childNode.Name));

							readDictChildNodes(childNode, dictInfo);

							info.setArrayNodeCollection(childNode.Name, dictInfo);
						}
						else
						{
							// A leaf stores its element name, which getNodeType maps to a type
							// number, and its InnerText as the value.
							info.setArrayNodeData(childNode.Name, childNode.InnerText);
						}
					}
				}
			}
		}
		
		public static void readDictChildNodes(XmlNode dictNode, IComicGlassInformation info)
		{
			if(dictNode.HasChildNodes)
			{
				// key holds the text of the last key element until the next element consumes it,
				// then goes back to null. For example, <key>a</key><integer>1</integer> calls
				// setDictNodeData("a", "integer", "1").
				string key = null;
				
				for(int i = 0; i < dictNode.ChildNodes.Count; i++)
				{
					XmlNode childNode = dictNode.ChildNodes[i];
			
					if(childNode.NodeType == XmlNodeType.Element)
					{
						// A key element is taken only when no key is pending. The element after a
						// key becomes its value whatever its name, even another key element, and
						// elements arriving with no key pending are dropped.
						if(key == null && ComicGlassInformationBase.TYPE_NAME_KEY.Equals(childNode.Name))
						{
							key = childNode.InnerText;
						}
						else if(key != null)
						{
							if(info.checkCollectionArray(childNode.Name))
							{
								IComicGlassInformation arrayInfo = new ComicGlassInformationBase();
								arrayInfo.setCollectionType(arrayInfo.changeCollectionType(childNode.Name));

								readArrayChildNodes(childNode, arrayInfo);

								info.setDictNodeCollection(key, childNode.Name, arrayInfo);
							}
							else if(info.checkCollectionDict(childNode.Name))
							{
								IComicGlassInformation dictInfo = new ComicGlassInformationBase();
								dictInfo.setCollectionType(dictInfo.changeCollectionType(childNode.Name));

								readDictChildNodes(childNode, dictInfo);

								info.setDictNodeCollection(key, childNode.Name, dictInfo);
							}
							else
							{
								info.setDictNodeData(key, childNode.Name, childNode.InnerText);
							}
							
							key = null;
						}
					}
				}
			}
		}
	}
}
