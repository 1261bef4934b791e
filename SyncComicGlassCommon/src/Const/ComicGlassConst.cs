/*
 * Holds the file names, file extensions and network port numbers used to recognize book, history,
 * thumbnail, setting and bookmark files. Every value is static readonly, so callers read it at run
 * time rather than having it copied in at compile time.
 */
#region Using Directives


#endregion

namespace SyncComicGlass.Const
{
	public class ComicGlassConst
	{
		public static readonly string COMICGLASS_HISTORY_FILE = ".history.cgs"; 

		public static readonly string[] COMICGLASS_BOOK_FILE_EXTENSIONS = new string[] { ".zip", ".cbz", ".rar", ".cbr", ".pdf", ".7z", ".cb7" }; 

		/// <summary>
		/// Has seven entries, as many as COMICGLASS_BOOK_FILE_EXTENSIONS.
		/// </summary>
		public static readonly string[] COMICGLASS_READING_STATUS_FILE_EXTENSIONS = { ".cgsz", ".cgscz", ".cgsr", ".cgscbr", ".cgscpdf", ".cgs7z", ".cgscb7" }; 

		public static readonly string COMICGLASS_FOLDER_THUMBS_FILE = ".thumbs.dat"; 

		public static readonly string COMICGLASS_FOLDER_THUMBS_SIZE_FILE = ".thumbs.size"; 

		/// <summary>
		/// Static initializers run in textual order, so the two thumbs fields above must stay
		/// declared before this array, or it would hold nulls.
		/// </summary>
		public static readonly string[] COMICGLASS_FOLDER_THUMBS_FILES = new string[] { COMICGLASS_FOLDER_THUMBS_FILE, COMICGLASS_FOLDER_THUMBS_SIZE_FILE }; 

		public static readonly string COMICGLASS_THUMBNAIL_FILE = "thumbnail_1x.jpg"; 

		public static readonly string COMICGLASS_BOOK_SETTING_FILE = "booksettings.cgs"; 

		public static readonly string COMICGLASS_BOOK_SETTING_DICT_FILE = "booksettings.dict"; 

		public static readonly string COMICGLASS_BOOKMARK_FILE = "bookmark.cgs"; 
		
		public static readonly int UDP_RECIVE_PORT = 53178;
		
		public static readonly int UDP_RESPONSE_PORT = 53179;

		public static readonly int TCP_ACCEPT_PORT = 49728;

		public ComicGlassConst()
		{

		}
	}
}
