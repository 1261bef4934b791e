/*
 * Reads a book's reading progress out of collection 0 of the parsed data held by
 * ComicGlassInformationBase and classifies it as unread, reading or read complete. analyze() must
 * run first; until then the getters return the field defaults: -1 for the page numbers and
 * readStatus, false for the flags and null for the path.
 */
using System;

namespace SyncComicGlass.Data
{
    public class ComicGlassBookReadingInforation : ComicGlassInformationBase
    {
        /// <summary>
        /// Positions within collection 0; entries 3 and 4 are read only in the longer form of the
        /// data.
        /// </summary>
        private const int INDEX_CURRENT_PAGE = 0;
        private const int INDEX_CURRENT_STATUS = 1;
        private const int INDEX_LAST_PAGE = 2;
        private const int INDEX_CURRENT_PAGE_PATH = 3;
        private const int INDEX_EXIT_MODE = 4;

        //--- ステータス定義 ---
        public static readonly int READ_STATUS_UNREAD = 0;
        public static readonly int READ_STATUS_READING = 1;
        public static readonly int READ_STATUS_READ_COMPLETE = 2;

        private int currentPage = -1;
        private bool currentStatus;
        private int lastPage = -1;
        private string currentPagePath;
        private bool exitMode;
        /// <summary>
        /// -1 means analyze() has not run; afterwards it holds one of the READ_STATUS_ values.
        /// </summary>
        private int readStatus = -1;

        private IComicGlassInformation targetNodeInfo;

        public ComicGlassBookReadingInforation()
        {

        }

        public void analyze(){

            // All fields come from collection 0, at the INDEX_ positions.
            targetNodeInfo = getCollection(0);
            this.currentPage = targetNodeInfo.getIntValue(INDEX_CURRENT_PAGE);

            // The flag is the node name at index 1; Boolean.Parse throws FormatException for
            // anything but True or False, in any letter case.
            this.currentStatus = Boolean.Parse(targetNodeInfo.getNodeName(INDEX_CURRENT_STATUS));

            this.lastPage = targetNodeInfo.getIntValue(INDEX_LAST_PAGE);

            // Path and exit mode are read only when the collection has more than three entries;
            // otherwise they keep null and false.
            if (targetNodeInfo.count() > 3)
            {
                this.currentPagePath = targetNodeInfo.getStringValue(INDEX_CURRENT_PAGE_PATH);

                this.exitMode = Boolean.Parse(targetNodeInfo.getNodeName(INDEX_EXIT_MODE));
            }

            //--ステータス--
            if (currentPage == 0)
            {
                readStatus = READ_STATUS_UNREAD;
                
            }
            else if ((currentPage == (lastPage - 1)) || //最終ページ
                     ((targetNodeInfo.count() > 3) && (currentPage == (lastPage - 2)) && exitMode) //終了モードで最終ページの手前
                     )
            {
                // With lastPage 20, currentPage 19 is the last page and counts as complete.
                // currentPage 18 also counts as complete when the longer form is present and
                // exitMode is true.
                readStatus = READ_STATUS_READ_COMPLETE;

            }
            else
            {
                readStatus = READ_STATUS_READING;
            }
        }

        public int getCurrentPage()
        {
            return this.currentPage;
        }
        public bool getCurrentStatus()
        {
            return this.currentStatus;
        }
        public int getLastPage()
        {
            return this.lastPage;
        }
        public string getCurrentPagePath()
        {
            return this.currentPagePath;
        }
        public bool getExitMode()
        {
            return this.exitMode;
        }
        public int getReadStatus()
        {
            return this.readStatus;
        }
    }
}
