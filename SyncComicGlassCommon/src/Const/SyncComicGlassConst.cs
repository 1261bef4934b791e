/*
 * Defines compile-time constants for option strings, numeric mode codes, exit codes, thumbnail
 * method names and default server ports. Because they are const, their values are copied into each
 * referencing assembly, so changing one means rebuilding those assemblies.
 */
#region Using Directives


#endregion

namespace SyncComicGlass.Const
{
	public class SyncComicGlassConst
	{
		public const string OPTION_BACKUP_COPY_MODE = "backupcopy";
		
		public const string OPTION_SYNC_FORCED_MODE = "syncforced";
		
		public const string OPTION_SERVER_START_MODE = "start";

		public const string OPTION_SERVER_STOP_MODE = "stop";


		public const int NORMAL_MODE = 0;
		
		public const int BACKUP_COPY_MODE = 1;
		
		public const int SYNC_FORCED_MODE = 2;


		/// <summary>
		/// These reuse 0 and 1 from the mode codes above, so a code only has meaning within its own
		/// group.
		/// </summary>
		public const int SERVER_START_MODE = 0; 
	
		public const int SERVER_STOP_MODE = 1; 
		

		public const int SERVER_DEVICEID_CHECK_DISENABLE = 0; 
		
		public const int SERVER_DEVICEID_CHECK_ENABLE = 1; 

		
		public const int EXIT_CODE_NORMAL_MODE = 1;
		
		public const int EXIT_CODE_BACKUP_COPY_MODE = 2;

		
		public const string SYNC_THUMBNAIL_METHOD_ASPECTRATIO = "ASPECTRATIO";
		
		public const string SYNC_THUMBNAIL_METHOD_FILESIZE = "FILESIZE";


        public const int SERVER_RECEIVE_PORT_DEFAULT = 49732;

        public const int SERVER_SHUTDOWN_PORT_DEFAULT = 49733;


		public SyncComicGlassConst()
		{
		
		}
	}
}
