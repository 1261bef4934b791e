/*
 * Classifies a file path as one of the program's file kinds by testing it with
 * FileUtil.checkTargetFile against the names and extensions in ComicGlassConst. isPlistFile groups
 * the history, reading-status and both book-setting kinds together.
 */
#region Using Directives

using SyncComicGlass.Const;

#endregion

namespace SyncComicGlass.Util
{
	public class ComicGlassDataUtil
	{
		public static bool isPlistFile(string filepath)
		{
			bool retVal = false;
			
			// The checks run in order and stop at the first match; the result is true if any of
			// the four kinds matches.
			if(isHistoryFile(filepath))
			{
				retVal = true;
			}
			else if(isReadingStatusFile(filepath))
			{
				retVal = true;
			}
			else if(isBookSettingFile(filepath))
			{
				retVal = true;
			}
			else if(isBookSettingDictFile(filepath))
			{
				retVal = true;
			}
			
			return retVal;
		}
		
		public static bool isBookFile(string filepath)
		{
			// Stops at the first extension that checkTargetFile accepts, and returns false only
			// after all seven are rejected.
			foreach(string fileExtension in ComicGlassConst.COMICGLASS_BOOK_FILE_EXTENSIONS)
			{
				if(FileUtil.checkTargetFile(filepath, fileExtension))
				{
					return true;
				}
			}
			
			return false;
		}
		
		public static bool isHistoryFile(string filepath)
		{
			if(FileUtil.checkTargetFile(filepath, ComicGlassConst.COMICGLASS_HISTORY_FILE))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		public static bool isReadingStatusFile(string filepath)
		{
			foreach(string fileExtension in ComicGlassConst.COMICGLASS_READING_STATUS_FILE_EXTENSIONS)
			{
				if(FileUtil.checkTargetFile(filepath, fileExtension))
				{
					return true;
				}
			}
			
			return false;
		}
		
		public static bool isFolderThumbsfile(string filepath)
		{
			foreach(string fileExtension in ComicGlassConst.COMICGLASS_FOLDER_THUMBS_FILES)
			{
				if(FileUtil.checkTargetFile(filepath, fileExtension))
				{
					return true;
				}
			}
			
			return false;
		}
		
		public static bool isThumbnailFile(string filepath)
		{
			if(FileUtil.checkTargetFile(filepath, ComicGlassConst.COMICGLASS_THUMBNAIL_FILE))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		public static bool isBookSettingFile(string filepath)
		{
			if(FileUtil.checkTargetFile(filepath, ComicGlassConst.COMICGLASS_BOOK_SETTING_FILE))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		public static bool isBookSettingDictFile(string filepath)
		{
			if(FileUtil.checkTargetFile(filepath, ComicGlassConst.COMICGLASS_BOOK_SETTING_DICT_FILE))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		public static bool isBookmarkFile(string filepath)
		{
			if(FileUtil.checkTargetFile(filepath, ComicGlassConst.COMICGLASS_BOOKMARK_FILE))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		public static bool isBookmarkImageFile(string filepath)
		{
			string fileName = FileUtil.getFileName(filepath);
			
			// The pattern is unanchored and tested on the whole path: it looks for eight uppercase
			// hex digits followed by ".jpg". The separate length test on the file name then
			// accepts only names of exactly 12 characters, such as "0A1B2C3D.jpg".
			if(System.Text.RegularExpressions.Regex.IsMatch(filepath, "[0-9A-F]{8}\\.jpg") && fileName.Length == 12)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
