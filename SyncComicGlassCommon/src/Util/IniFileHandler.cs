/*
 * Emulates the Win32 private-profile calls over plain text files: look up one value, look up an
 * unsigned number, list a section's keys as NUL-separated bytes, and set one key. Every call reads
 * the file line by line in FileUtil.getTxtFileEncoding(). A line whose trimmed text starts with
 * '[' and ends with ']' opens a section, and inside a section a line with '=' after its first
 * character is a key/value pair. Section and key names are compared case-sensitively, and the
 * write rebuilds the whole file in memory before writing it back.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Collections;

namespace SyncComicGlass.Util
{
    internal class IniFileHandler
    {

        /**
         *  INIファイルを読み込んでその値を返却する
         *
         *　@param  lpAppName ：　取得対象のINIファイルのセクション
         *　@param  lpKeyName ：　取得対象のINIファイルのキー
         *　@param  lpDefault ：　データ未登録時の初期値
         *　@param  lpReturnedString ：　取得結果の設定先
         *　@param  nSize ：　取得結果設定先のバイトサイズ
         *　@param  lpFileName ：　取得対象のINIファイル名
         *　@return(uint) ：　取得値の文字数
         */
        public static uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName)
        {
            // ファイルが存在しない場合
            if (!FileUtil.isFile(lpFileName))
            {
                // 初期値を結果値にセットして処理終了
                lpReturnedString.Append(lpDefault);
                // The count covers everything in the builder, including any text it held before
                // the call, since values are appended.
                return (uint)lpReturnedString.ToString().Length;
            }


            string line = null;
            string line_t = null;

            // Starts false, so lines before the first header are never matched; a repeated header
            // of the same name turns it on again, so every copy of the section is searched.
            bool targetFlag = false;

            using (StreamReader reader = new StreamReader(lpFileName, FileUtil.getTxtFileEncoding()))
            {

                // 1行ずつ読み込み
                while ((line = reader.ReadLine()) != null)
                {

                    // Leading blanks are removed so indented keys match, but trailing blanks stay
                    // and become part of the value.
                    line = line.TrimStart();
                    // The fully trimmed copy is used only to recognise section headers.
                    line_t = line.Trim();

                        // --- セクションの場合 ---
                        if (line_t.StartsWith("[") && line_t.EndsWith("]"))
                        {

                            // 検索対象のセクションの場合
                            if (line_t.Equals("[" + lpAppName + "]"))
                            {
                                targetFlag = true;

                            // 検索対象のセクションではない場合
                            }
                            else
                            {
                                targetFlag = false;
                            }

                        // --- キーの場合 ---
                        }
                        else
                        {
                            // キーではない場合（空行）を考慮して、targetFlagで判定。
                            if (targetFlag)
                            {
                                // The first '=' splits the line, so the value itself may contain
                                // '='.
                                int pos = line.IndexOf("=");
                                // Lines without '=' or beginning with '=' are skipped, which also
                                // passes over blank lines.
                                if (pos > 0)
                                {
                                    string k_val = line.Substring(0, pos).Trim();

                                    // キーの文字が一致する場合
                                    if (k_val.Equals(lpKeyName))
                                    {
                                        string v_val = "";
                                        // 値がある場合に戻り値の文字セットにセット
                                        if (line.Length != pos + 1)
                                        {
                                            // The value is taken unchanged: "key = v " after
                                            // TrimStart yields " v ", and "key=" yields the empty
                                            // string.
                                            v_val = line.Substring((pos + 1), (line.Length - (pos + 1)));
                                        }
                                        lpReturnedString.Append(v_val);

                                        // 処理終了
                                        return (uint)lpReturnedString.ToString().Length;
                                    }
                                }
                            }
                        }
                }
            }
            // 初期値を結果値にセットして処理終了
            lpReturnedString.Append(lpDefault);
            // Reached when the file has no matching key; a first match in the file always returns
            // before later duplicates are seen.
            return (uint)lpReturnedString.ToString().Length;
        }


        /**
         *  INIファイルを読み込んでその値を返却する
         *
         *　@param  lpAppName ：　取得対象のINIファイルのセクション
         *　@param  lpKeyName ：　取得対象のINIファイルのキー
         *　@param  nDefault ：　データ未登録時の初期値
         *　@param  lpFileName ：　取得対象のINIファイル名
         *　@return(uint) ：　取得値
         */
        public static uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName)
        {
            // The 1024 capacity only sizes the builder; the full value is appended whatever its
            // length.
            StringBuilder sbValue = new StringBuilder(1024);
            // The int default is turned to text, then parsed as uint below; a negative default
            // does not parse and is returned as its uint value, -1 giving 4294967295.
            GetPrivateProfileString(lpAppName, lpKeyName, nDefault.ToString(), sbValue, (uint)sbValue.Capacity, lpFileName);

            // A blank, signed or non-numeric value, for example "key=" or "abc", gives the default.
            uint value;
            if (!uint.TryParse(sbValue.ToString(), out value))
            {
                value = (uint)nDefault;
            }
            return value;
        }

        /**
         *  INIファイルのセクション中の全キーを取得する
         *
         *　@param  lpAppName ：　取得対象のINIファイルのセクション
         *　@param  lpKeyName ：　未使用（セクション中の全キーを取得）
         *　@param  lpDefault ：　データ未登録時の初期値
         *　@param  lpReturnedString ：　取得結果の設定先
         *　@param  nSize ：　取得結果設定先のバイトサイズ
         *　@param  lpFileName ：　取得対象のINIファイル名
         *　@return(uint) ：　取得値のバイト数
         */
        public static uint GetPrivateProfileStringByByteArray(string lpAppName, string lpKeyName ,string lpDefault, byte[] lpReturnedString, uint nSize, string lpFileName)
        {
            // Collects every key of the section, each followed by a NUL character; lpKeyName and
            // lpDefault are not read.
            StringBuilder sbValue = new StringBuilder();

            // ファイルが存在しない場合
            if (!FileUtil.isFile(lpFileName))
            {
                // 初期値を結果値にセットして処理終了
                lpReturnedString[0] = 0;
                // A missing file gives a single NUL byte with length 1, the same result as a
                // section with no keys.
                return 1;
            }

            string line = null;
            string line_t = null;

            bool targetFlag = false;

            using (StreamReader reader = new StreamReader(lpFileName, FileUtil.getTxtFileEncoding()))
            {

                // 1行ずつ読み込み
                while ((line = reader.ReadLine()) != null)
                {
                    // Unlike the single-value read, keys here are found on the fully trimmed line.
                    line_t = line.Trim();

                    // --- セクションの場合 ---
                    if (line_t.StartsWith("[") && line_t.EndsWith("]"))
                    {

                        // 検索対象のセクションの場合
                        if (line_t.Equals("[" + lpAppName + "]"))
                        {
                            targetFlag = true;

                        // 検索対象のセクションではない場合
                        }
                        else
                        {
                            targetFlag = false;
                        }

                    // --- キーの場合 ---
                    }
                    else
                    {

                        // セクション中の全キー取得
                        if (targetFlag)
                        {
                            // キーではない場合（空行）を考慮して、targetFlagで判定。
                            int pos = line_t.IndexOf("=");
                            // Only lines with '=' after the first character count as keys; a
                            // duplicated key is listed once per occurrence.
                            if (pos > 0)
                            {
                                // 値の部分を無視してキーのみ取得
                                string k_val = line_t.Substring(0, pos).Trim();

                                // 取得キーを\0区切りで連結
                                sbValue.Append(k_val + "\0");

                            }
                        }
                    }
                }
            }

            // 取得値をバイト変換（UTF-16文字をデフォルトエンコーディングでバイト変換）（LIGHT他アプリ読込対応のため、UTF-8はNG）
            byte[] byValue = Encoding.Default.GetBytes(sbValue.ToString());

            // Keys "A" and "B" give "A\0B\0", 4 bytes when each character encodes to one byte,
            // with each key keeping its terminating NUL.
            uint valueLen = (uint)byValue.Length;

            // サイズ内のみ結果取得値を返却
            for (int i = 0; i < byValue.Length && i < nSize; i++)
            {
                // At most nSize bytes are copied. When more were produced, the last copied byte is
                // then overwritten with NUL and nSize is returned, so 12 bytes into nSize 10
                // leaves 9 key bytes and a NUL, with length 10.
                lpReturnedString[i] = byValue[i];
            }

            // 取得サイズチェック
            if (byValue.Length > nSize)
            {

                // 末尾を終端文字にする
                lpReturnedString[nSize - 1] = 0x00;

                // 最大ベースを取得サイズにする
                valueLen = nSize;
            }


            // 1バイトも存在しない場合は、ゼロ文字1バイトを設定
            if (valueLen == 0)
            {
                // ゼロ文字を設定
                lpReturnedString[0] = 0x00;

                // 文字数をゼロ文字１のみに設定
                valueLen = 1;

            }

            // The length includes the final NUL, which callers drop by reading length - 1 bytes;
            // an empty result is turned into one NUL byte with length 1.
            return valueLen;
        }



        //=============
        // iniファイル書き込み
        //=============

        /**
         *  INIファイルを書き込む
         *
         *　指定値でiniファイル書き込み
         *
         *　@param  lpAppName ：　更新対象のINIファイルのセクション
         *　@param  lpKeyName ：　更新対象のINIファイルのキー
         *　@param  lpString ：　更新対象のINIファイルの値
         　@param  lpFileName ：　処理対象のINIファイル
         */
        public static uint WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName)
        {
            // Maps each bracketed header text, such as "[SYNC]", to its lines in file order; lines
            // before any header go to a separate list that also becomes the output.
            System.Collections.Generic.Dictionary<string, ArrayList> mapSection = new Dictionary<string, ArrayList>();

            //--- セクション区切りになっていない行用 ---
            ArrayList valueArrayNoSec = new ArrayList();

            string line, line_t;

            // 処理対象のファイルが無い場合
            if (!FileUtil.isFile(lpFileName))
            {
                // 新規ファイル作成する（新規書込み）
                FileUtil.createFile(lpFileName);
                //-- 書込み処理は、ファイル再読み込みで実施

                // mapSectionとvalueArrayNoSecには、空のデータが存在する
            }

            // A file created just above reads as empty, so both collections stay empty and only
            // the new section is written.
            using (StreamReader reader = new StreamReader(lpFileName, FileUtil.getTxtFileEncoding()))
            {

                //--- セクション区切りのValue用 ---
                string segKey = "";
                                

                // 1行ずつ読み込み
                while ((line = reader.ReadLine()) != null)
                {

                    //インデント対応
                    line = line.TrimStart();

                    // Stored lines keep the TrimStart form, so indentation is dropped on rewrite;
                    // the fully trimmed form decides whether a line is a header.
                    line_t = line.Trim();

                    // --- セクション区切りの場合 ---
                    if (line_t.StartsWith("[") && line_t.EndsWith("]"))
                    {
                        // セクション名を設定
                        segKey = line_t;

                        // セクションごとに、行情報を格納（既に登録済みの場合は同じ名称とマージされる）
                        if (!mapSection.ContainsKey(segKey))
                        {
                            // A header that appears twice reuses the first list, so both copies'
                            // lines are merged under one header when the file is written back.
                            mapSection[segKey] = new ArrayList();
                        }

                        // --- セクション区切りでない場合 ---
                    }
                    else
                    {

                        // 直前がセクションでない場合は、セクション名がblankのままで、ノセクション情報に取り込む
                        if (segKey.Equals(""))
                        {
                            // Lines before the first header, including blank and comment lines,
                            // are kept and written before any section.
                            valueArrayNoSec.Add(line);

                        }
                        else
                        {
                            mapSection[segKey].Add(line);

                        }

                    }

                }
            }




            //--- 書込み対象のセクション名が存在する場合 ---
            if (mapSection.ContainsKey("[" + lpAppName + "]"))
            {


                //ValueArrayをループしてキー含む行のindexを取得する
                int idx;
                // Scans the section for the first line whose trimmed key equals lpKeyName; later
                // duplicates keep their old values.
                for (idx = 0; idx < mapSection["[" + lpAppName + "]"].Count; idx++)
                {
                    line = ((System.String)mapSection["[" + lpAppName + "]"][idx]).TrimStart();

                    int pos = line.IndexOf("=");
                    if (pos > 0)
                    {
                        string k_val = line.Substring(0, pos).Trim();

                        // 取得対象keyと一致していた場合
                        if (k_val.Equals(lpKeyName))
                        {

                            // 指定している値で付け替えして設定
                            mapSection["[" + lpAppName + "]"][idx] = lpKeyName + "=" + lpString;
                            // Breaking leaves idx below Count, which tells the test below that a
                            // line was replaced.
                            break;
                        }
                    }
                }


                // 取得対象keyが見つかっていなかった場合
                if (idx == mapSection["[" + lpAppName + "]"].Count)
                {

                    // 末尾に新規でkey=value情報として書込みする。
                    mapSection["[" + lpAppName + "]"].Add(lpKeyName + "=" + lpString);


                }



                //--- 書込み対象のセクション名が存在しない場合 ---
            }
            else
            {

                // 存在しないセクション名で、key=value情報を新規登録
                mapSection["[" + lpAppName + "]"] = new ArrayList();
                // The missing section is created holding only the new pair, so a new file ends up
                // as "[APP]" followed by "KEY=value".
                mapSection["[" + lpAppName + "]"].Add(lpKeyName + "=" + lpString);

            }




            //--- 収集した情報を書込み内容に設定 ---
            //--- 各keyは、セクションごとのkeyでArrayListに格納される ---
            foreach (string section in mapSection.Keys)
            {

                //--- セクション名を書込む ---
                valueArrayNoSec.Add(section);

                //--- セクションごとにValueを書込む ---
                foreach (string value in mapSection[section])
                {
                    // The output is the headerless lines, then each header with its lines in the
                    // dictionary's enumeration order. It is joined with Environment.NewLine and
                    // written over the file with one trailing newline, and the method always
                    // returns 0.
                    valueArrayNoSec.Add(value);

                }
            }





            //--- セクションなしも含め、ファイル内容を置き換える ---

            // 置き換え内容
            string strReplace = String.Join(Environment.NewLine, valueArrayNoSec.ToArray());

            // 置き換え内容をバイトに変換して文字数取得！
            int byteReplace = FileUtil.getTxtFileEncoding().GetBytes(strReplace).Length;

            // iniファイルを削除せずに、書き込んだほうが無難。

            // ファイルへの書きこみ
            // StreamWriterで書き込むとBOMはエンコーディングごとに自動で付く。
            using (StreamWriter writer = new StreamWriter(lpFileName, false, FileUtil.getTxtFileEncoding(), byteReplace))
            {
                // 書き込む
                writer.WriteLine(strReplace);
            }

            // 処理終了
            return 0;
        }



    }
}
