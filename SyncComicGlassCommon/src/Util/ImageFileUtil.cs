/*
 * Finds a JPEG's pixel size by walking its marker segments from the start of the file until the
 * SOF0 frame header, skipping other segments by their length fields.
 */
using System;
using System.IO;


namespace SyncComicGlass.Util
{
    public class ImageFileUtil
    {

        public static ImageSize getJpegSize(String jpgFilePath) {
            // Jpegのサイズ取得
            using (FileStream fs = new FileStream(jpgFilePath, FileMode.Open, FileAccess.Read))
            {
                byte[] bsData = new byte[8];

                // Stops at end of file or when the two bytes read are not a marker starting with
                // 0xFF, falling through to the empty result.
                while (fs.Read(bsData, 0, 2) == 2 && bsData[0] == 0xFF)
                {
                    if (bsData[1] == 0xC0 // SOF0
                            && fs.Read(bsData, 0, 7) == 7)
                    {
                        // The 7 bytes after FF C0 are length (2), precision (1), height (2) and
                        // width (2), all big-endian; bytes 0x03 0x20 give 800.
                        return new ImageSize(bsData[5] * 256 + bsData[6],
                                bsData[3] * 256 + bsData[4]);
                    }
                    else if (bsData[1] == 0xD8 // SOI
                    ){
                       continue;
                    
                    }else{
                        //--- セグメント長を読んで次のマーカー:FFxxまで読み進める ---
                        if (fs.Read(bsData, 0, 2) != 2)
                        {
                            break;
                        }
                        // The length counts its own two bytes, so a length of 16 skips 14 more.
                        fs.Position += (bsData[0] * 256 + bsData[1] - 2);

                    }
                }
            }

            //--- サイズ取得できない場合は、空の値を返却 ---
            return ImageSize.Empty;
       }

    }





    public class ImageSize
    {

        /// <summary>
        /// No initializer is shown, so this field holds null, which getJpegSize returns when no
        /// size is found.
        /// </summary>
        public static readonly ImageSize Empty;

        public int Width
        {
            get {
                return this.width;
            }
            set {
                this.width = value;
            }
        }

        public int Height
        {
            get {
                return this.height;
            }
            set {
                this.height = value;
            }
        }
        

        // 初期サイズは-1
        private int width = -1;
        private int height = -1;

        public ImageSize(int width, int height)
        {
            this.Width = width;
            this.height = height;
        }

    }
}
