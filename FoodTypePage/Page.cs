/*
 * Pages through the rows of a DataTable, returning the first column of up to ShowCount rows at a
 * time as a ShowCount-by-1 string array padded with empty strings. Assigning SongTab resets the
 * shared state: SongIndex, the row after the last one shown, and _NowPage, the 1-based number of
 * the page shown. PageDownSongTxt and PageUpSongTxt both move SongIndex and _NowPage and wrap at
 * either end, recomputing the page total with PageCounts on each call.
 */
using System;
using System.Data;

namespace FoodTypePage
{
    public class Page
    {
        DataTable SongTable = null;//存當前類型資料
        /// <summary>
        /// Row the next forward read starts from; after each fill it points one past the last row
        /// shown, so it equals count once the last page is shown.
        /// </summary>
        int SongIndex;
        int _Page;
        int count;
        int _NowPage;

        /// <summary>
        /// Setting a table restarts paging, so the next PageDownSongTxt shows rows from 0 as page
        /// 1.
        /// </summary>
        public DataTable SongTab
        {
            set
            {
                SongTable = value;
                count = SongTable.Rows.Count;
                SongIndex = 0;
                _NowPage = 0;
            }
            get
            {
                return SongTable;
            }
        }
        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }
        public int NowPage
        {
            get
            {
                return _NowPage;
            }
            set
            {
                _NowPage = value;
            }
        }
        public int SPage
        {
            get
            {
                return _Page;
            }
            set
            {
                _Page = value;
            }
        }
        public int Index
        {
            get
            {
                return SongIndex;
            }
            set
            {
                SongIndex = value;
            }
        }
        public Page()
        {
            SongTable = null;
        }
        #region 前那頁
        /// <summary>
        /// Moves SongIndex back to the start of the previous page, then fills from there. With 25
        /// rows and ShowCount 10 the last page holds 5 rows; from the first page (SongIndex 10) it
        /// wraps to row 20 and page 3.
        /// </summary>
        public string[,] PageUpSongTxt(int ShowCount)
        {
            if (SongTable.Rows.Count == 0)
                return null;

            _Page = PageCounts(count, ShowCount);
            string[,] SongTxt = new string[ShowCount, 1];
            int lastPageCount = count % ShowCount;//看有餘數與否
            if (lastPageCount == 0)//沒有餘數則控制當頁終點直=顯示控制筆數量
                lastPageCount = ShowCount;
            //開始清空顯示字串陣列
            for (int i = 0; i < ShowCount; i++)
                SongTxt[i, 0] = "";
            //當索引停在第一頁終點，則將索引移到最後一頁的起點，準備顯示最後一頁
            if (SongIndex == ShowCount || (SongIndex == count && count < ShowCount))
            {
                SongIndex = count - lastPageCount;
                _NowPage = _Page;
            }
            //當索引沒有到達了顯示終點且大於顯示筆時
            else if (SongIndex > ShowCount && SongIndex < count)
            {
                // SongIndex sits after the current full page, so stepping back two pages reaches
                // the previous page's start, e.g. 20 becomes 0.
                SongIndex -= (ShowCount * 2);
                _NowPage -= 1;
            }
            else if (SongIndex == count)
            {
                // After the short last page, step back over it and one full page: 25 - 10 - 5 =
                // 10.
                SongIndex = SongIndex - ShowCount - lastPageCount;
                _NowPage -= 1;

            }


            ////////////////////////////最後目前狀態有改變  SongIndex => _NowPage
            //開始填寫顯示字串陣列
            for (int i = 0; i < ShowCount; i++)
            {
                SongTxt[i, 0] = SongTable.Rows[SongIndex][0].ToString();
                SongIndex += 1;
                // Stops at the table end, leaving the remaining slots as empty strings.
                if (SongIndex == count)
                {
                    break;
                }
            }



            return SongTxt;
        }
        #endregion
        #region 下一頁
        public string[,] PageDownSongTxt(int ShowCount)
        {
            if (SongTable.Rows.Count == 0)
                return null;
            _Page = PageCounts(count, ShowCount);
            string[,] SongTxt = new string[ShowCount, 1];

            //開始清空顯示字串陣列
            for (int i = 0; i < ShowCount; i++)
                SongTxt[i, 0] = "";

            //當索引沒有到達了顯示最大索引，一定有資料可以取
            if (SongIndex < count)
            {
                //開始填寫顯示字串陣列
                for (int i = 0; i < ShowCount; i++)
                {
                    SongTxt[i, 0] = SongTable.Rows[SongIndex][0].ToString();
                    SongIndex += 1;
                    //假如到達資料終點則中斷
                    if (SongIndex == count)
                    {
                        break;
                    }
                }
                _NowPage++;
            }
            //當索引到達顯示終點
            else if (SongIndex == count)
            {

                // Past the end, paging wraps to the first page.
                SongIndex = 0;          //從新令SongIndex等於第一筆資料的索引位置
                _NowPage = 1;
                //開始填寫顯示字串陣列
                for (int i = 0; i < ShowCount; i++)
                {
                    SongTxt[i, 0] = SongTable.Rows[SongIndex][0].ToString();
                    SongIndex += 1;
                    //假如到達資料終點則中斷
                    if (SongIndex == count)
                    {
                        break;
                    }
                }

            }




            return SongTxt;
        }
        #endregion
        #region 計算共有幾頁
        /// <summary>
        /// Rounds up so a partial page counts: 25 rows at 10 per page give 3 pages, 20 rows give 2.
        /// </summary>
        public int PageCounts(int count, int showcount)
        {
            if (count % showcount != 0)
                return count / showcount + 1;
            else
                return count / showcount;
        }

        #endregion
    }
}
