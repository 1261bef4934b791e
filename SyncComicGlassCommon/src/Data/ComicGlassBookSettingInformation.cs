/*
 * Turns a parsed book settings plist into ten integer settings and maps each integer to its label
 * text. The object must be filled first, for example by XMLUtil.readXMLData. analyze then takes
 * the first nested collection and reads positions 0 to 9 of it as integers. Until analyze runs,
 * every getter returns -1. The static get...Item methods take such an integer and index the
 * matching SETTING_ITEM array, returning "-" for -1.
 */
#region Using Directives


#endregion

namespace SyncComicGlass.Data
{
	public class ComicGlassBookSettingInformation : ComicGlassInformationBase
	{
		/// <summary>
		/// Each SETTING_ITEM array holds the labels for one setting, indexed by the integer stored
		/// in the file. A stored value outside the array's range makes the matching get...Item
		/// method throw IndexOutOfRangeException.
		/// </summary>
		public static readonly string[] SETTING_ITEM_PAGE_DIRECTION = { "右へ", "左へ" };

		public static readonly string[] SETTING_ITEM_SWITCH_R_L_TAPS = { "オフ", "オン" }; 

		public static readonly string[] SETTING_ITEM_DISPLAY_DOUBLE_PAGE = { "オフ", "オン" }; 

		public static readonly string[] SETTING_ITEM_CREATE_SPLIT_PAGE = { "オフ", "オン" }; 

		public static readonly string[] SETTING_ITEM_SWITCH_SPLIT_PAGES = { "オフ", "オン" };

		public static readonly string[] SETTING_ITEM_IMAGE_FILTER = { "通常画像", "レベル補正", "レベル補正(強)", "色調反転", "左右反転", "モノクローム", "自動コントラスト補正" }; 

		public static readonly string[] SETTING_ITEM_INNER_MARGIN = { "なし", "1%", "3%", "5%", "10%", "15%" };

		public static readonly string[] SETTING_ITEM_SINGLE_VIEW_FRONT_COVER = { "オフ", "オン" }; 

		public static readonly string[] SETTING_ITEM_OPTIMIZE_PDF = { "自動", "テキスト(高速)", "画像", "なめらか" };

		public static readonly string[] SETTING_ITEM_TRIMMING_PDF = { "No trim", "Crop box", "Trim box", "Crop box and Trim box" };

		/// <summary>
		/// Each ORDER_ITEM array is a permutation of the indexes of the SETTING_ITEM array with the
		/// same suffix; for page direction it lists index 1 before 0.
		/// </summary>
		public static readonly int[] ORDER_ITEM_PAGE_DIRECTION = new int[] { 1, 0 };

		public static readonly int[] ORDER_ITEM_SWITCH_R_L_TAPS = new int[] { 0, 1 };

		public static readonly int[] ORDER_ITEM_DISPLAY_DOUBLE_PAGE = new int[] { 0, 1 };

		public static readonly int[] ORDER_ITEM_CREATE_SPLIT_PAGE = new int[] { 0, 1 };

		public static readonly int[] ORDER_ITEM_SWITCH_SPLIT_PAGES = new int[] { 0, 1 };

		/// <summary>
		/// Here label index 6 comes second, and indexes 1 to 5 follow in their stored order.
		/// </summary>
		public static readonly int[] ORDER_ITEM_IMAGE_FILTER = new int[] { 0, 6, 1, 2, 3, 4, 5 };

		public static readonly int[] ORDER_ITEM_INNER_MARGIN = new int[] { 0, 1, 2, 3, 4, 5 };

		public static readonly int[] ORDER_ITEM_SINGLE_VIEW_FRONT_COVER = new int[] { 0, 1 };

		public static readonly int[] ORDER_ITEM_OPTIMIZE_PDF = new int[] { 0, 1, 2, 3 };

		public static readonly int[] ORDER_ITEM_TRIMMING_PDF = { 0, 1, 2, 3 };
		
		/// <summary>
		/// These are positions inside the settings collection, read with getIntValue(int) rather
		/// than by key. For a dict, a position is the order in which each key first appeared, so
		/// the file's entries must come in this order.
		/// </summary>
		private const int INDEX_PAGE_DIRECTION = 0;

		private const int INDEX_SWITCH_R_L_TAPS = 1;

		private const int INDEX_DISPLAY_DOUBLE_PAGE = 2;

		private const int INDEX_CREATE_SPLIT_PAGE = 3;

		private const int INDEX_SWITCH_SPLIT_PAGES = 4;

		private const int INDEX_IMAGE_FILTER = 5;

		private const int INDEX_INNER_MARGIN = 6;

		private const int INDEX_SINGLE_VIEW_FRONT_COVER = 7;

		private const int INDEX_OPTIMIZE_PDF = 8;

		private const int INDEX_TRIMMING_PDF = 9;

		IComicGlassInformation targetNodeInfo;

		/// <summary>
		/// -1 marks a setting not yet read; the get...Item methods show it as "-".
		/// </summary>
		private int pageDirection = -1;
		private int switchRLTaps = -1;
		private int displayDoublePage = -1;
		private int createSplitPage = -1;
		private int switchSplitPages = -1;
		private int imageFilter = -1;
		private int innerMargin = -1;
		private int singleViewFrontCover = -1;
		private int optimizePdf = -1;
		private int trimmingPdf = -1;

		public ComicGlassBookSettingInformation()
		{

		}

		public void analyze()
		{
			// When the object is filled through XMLUtil.readXMLData, index 0 is the first array or
			// dict under the plist root. A root with none makes this lookup throw
			// ArgumentOutOfRangeException.
			targetNodeInfo = this.getCollection(0);

			// Each read uses int.Parse, so non-integer text throws FormatException. A collection
			// with fewer than ten entries throws ArgumentOutOfRangeException partway through,
			// leaving the earlier fields already set.
			pageDirection = targetNodeInfo.getIntValue(INDEX_PAGE_DIRECTION);
			switchRLTaps = targetNodeInfo.getIntValue(INDEX_SWITCH_R_L_TAPS);
			displayDoublePage = targetNodeInfo.getIntValue(INDEX_DISPLAY_DOUBLE_PAGE);
			createSplitPage = targetNodeInfo.getIntValue(INDEX_CREATE_SPLIT_PAGE);
			switchSplitPages = targetNodeInfo.getIntValue(INDEX_SWITCH_SPLIT_PAGES);
			imageFilter = targetNodeInfo.getIntValue(INDEX_IMAGE_FILTER);
			innerMargin = targetNodeInfo.getIntValue(INDEX_INNER_MARGIN);
			singleViewFrontCover = targetNodeInfo.getIntValue(INDEX_SINGLE_VIEW_FRONT_COVER);
			optimizePdf = targetNodeInfo.getIntValue(INDEX_OPTIMIZE_PDF);
			trimmingPdf = targetNodeInfo.getIntValue(INDEX_TRIMMING_PDF);
		}

		public int getPageDirection()
		{
			return pageDirection;
		}

		public int getSwitchRLTaps()
		{
			return switchRLTaps;
		}

		public int getDisplayDoublePage()
		{
			return displayDoublePage;
		}

		public int getCreateSplitPage()
		{
			return createSplitPage;
		}

		public int getSwitchSplitPages()
		{
			return switchSplitPages;
		}

		public int getImageFilter()
		{
			return imageFilter;
		}

		public int getInnerMargin()
		{
			return innerMargin;
		}

		public int getSingleViewFrontCover()
		{
			return singleViewFrontCover;
		}
		
		public int getOptimizePdf()
		{
			return optimizePdf;
		}

		public int getTrimmingPdf()
		{
			return trimmingPdf;
		}
		
		/// <summary>
		/// For example, 0 returns the first label and -1 returns "-"; any other negative value, or
		/// any value past the end, throws.
		/// </summary>
		public static string getPageDirectionItem(int item)
		{
			if(item != -1)
			{
				return SETTING_ITEM_PAGE_DIRECTION[item];
			}
			else
			{
				return "-";
			}
		}
		
		public static string getSwitchRLTapsItem(int item)
		{
			if(item != -1)
			{
				return SETTING_ITEM_SWITCH_R_L_TAPS[item];
			}
			else
			{
				return "-";
			}
		}
		
		public static string getDisplayDoublePageItem(int item)
		{
			if(item != -1)
			{
				return SETTING_ITEM_DISPLAY_DOUBLE_PAGE[item];
			}
			else
			{
				return "-";
			}
		}
		
		public static string getCreateSplitPageItem(int item)
		{
			if(item != -1)
			{
				return SETTING_ITEM_CREATE_SPLIT_PAGE[item];
			}
			else
			{
				return "-";
			}
		}
		
		public static string getSwitchSplitPagesItem(int item)
		{
			if(item != -1)
			{
				return SETTING_ITEM_SWITCH_SPLIT_PAGES[item];
			}
			else
			{
				return "-";
			}
		}
		
		public static string getImageFilterItem(int item)
		{
			if(item != -1)
			{
				return SETTING_ITEM_IMAGE_FILTER[item];
			}
			else
			{
				return "-";
			}
		}
		
		public static string getInnerMarginItem(int item)
		{
			if(item != -1)
			{
				return SETTING_ITEM_INNER_MARGIN[item];
			}
			else
			{
				return "-";
			}
		}
		
		public static string getSingleViewFrontCoverItem(int item)
		{
			if(item != -1)
			{
				return SETTING_ITEM_SINGLE_VIEW_FRONT_COVER[item];
			}
			else
			{
				return "-";
			}
		}
		
		public static string getOptimizePdfItem(int item)
		{
			if(item != -1)
			{
				return SETTING_ITEM_OPTIMIZE_PDF[item];
			}
			else
			{
				return "-";
			}
		}
		
		public static string getTrimmingPdfItem(int item)
		{
			if(item != -1)
			{
				return SETTING_ITEM_TRIMMING_PDF[item];
			}
			else
			{
				return "-";
			}
		}
	}
}
