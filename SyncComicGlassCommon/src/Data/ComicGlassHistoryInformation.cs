/*
 * Reads the book file name from a parsed history plist: analyze takes the first nested collection
 * and returns its first entry as text. The getter returns null before analyze runs.
 */
#region Using Directives


#endregion

namespace SyncComicGlass.Data
{
	public class ComicGlassHistoryInformation : ComicGlassInformationBase
	{
		IComicGlassInformation targetNodeInfo;
		
		private string bookFileName;
		
		public ComicGlassHistoryInformation()
		{

		}

		public void analyze()
		{
			targetNodeInfo = this.getCollection(0);
			
			bookFileName = targetNodeInfo.getStringValue(0);		
		}
		
		public string getBookFileName()
		{
			return bookFileName;
		}
	}
}
