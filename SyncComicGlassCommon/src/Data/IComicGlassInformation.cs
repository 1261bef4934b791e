/*
 * Declares two kinds of members without behavior: setters that add a named value, or a nested
 * instance of this same interface, to an array or dict level (the dict forms also take a key), and
 * getters that read a node's name and its string or integer value by position.
 */
#region Using Directives


#endregion

namespace SyncComicGlass.Data
{
	/// <summary>
	/// plistのノードツリーを操作するインタフェース。
	/// XMLUtilがノードを登録し、各情報クラスがインデックスで値を取得する。
	/// </summary>
	public interface IComicGlassInformation
	{
		int count();

		void setCollectionType(int collectionType);

		int changeCollectionType(string name);

		bool checkCollectionArray(string name);

		bool checkCollectionDict(string name);

		void setArrayNodeData(string name, string value);

		void setDictNodeData(string key, string name, string value);

		void setArrayNodeCollection(string name, IComicGlassInformation obj);

		void setDictNodeCollection(string key, string name, IComicGlassInformation obj);

		string getNodeName(int index);

		string getStringValue(int index);

		int getIntValue(int index);
	}
}
