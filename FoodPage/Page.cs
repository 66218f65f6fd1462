/*
 * Splits a DataTable's rows into fixed-size pages, each a string grid of the first four columns,
 * and moves forward and back through them with wrap-around at both ends. Assigning SongTab resets
 * the row count, the cursor SongIndex and the page number, so it must happen before any paging
 * call. Between calls SongIndex points just past the last row served. PageDownSongTxt reads
 * forward from that point, while PageUpSongTxt first moves it back to the start of the previous
 * page. Both methods recompute the total page count into SPage on each call.
 */
using System;
using System.Data;
namespace FoodPage
{
	/// <summary>
	/// 商品分页类（使用时只需设置SongTable表值即可）;
	/// </summary>
	public class Page
	{
		private DataTable SongTable;
		private int SongIndex;
		/// <summary>
		/// Total number of pages, recomputed by each paging call.
		/// </summary>
		private int _Page;
		private int count;
        
		private int _NowPage;

		public DataTable SongTab
		{
			set
			{
				SongTable=value;
				count=SongTable.Rows.Count;
				SongIndex=0;
                _NowPage = 0;
			}
			get
			{
				return SongTable;
			}
		}
        /// <summary>
        /// Count, not the table's own row count, bounds every read and wrap check in the paging
        /// methods.
        /// </summary>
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
			set
			{
                _NowPage = value;
			}
			get
			{
                return _NowPage;
			}
		}
		public int SPage
		{
			set
			{
				_Page=value;
			}
			get
			{
				return _Page;
			}
		}
        public int Index
        {
            set
            {
                SongIndex = value;
            }
            get
            {
                return SongIndex;
            }
        }
		public Page()
		{
			SongTable=null;
		}
		public string [,] PageUpSongTxt(int ShowCount)
		{
			if(SongTable.Rows.Count==0)
				return null;
			_Page=PageCounts(count,ShowCount);
			string [,] Result=new string [ShowCount,4];
			// Rows on the last page: 23 rows at 10 per page gives 3, while an exact multiple such
			// as 20 gives a full 10.
			int lastPageCount=count%ShowCount;
			if(lastPageCount==0)
				lastPageCount=ShowCount;
			// Pre-filled blanks keep slots past the table's end empty rather than null.
			for(int j=0;j<ShowCount;j++)
			{	
				Result[j,0]="";
				Result[j,1]="";
				Result[j,2]="";
				Result[j,3]="";
			}
			if(SongIndex==ShowCount || (SongIndex==count && count<ShowCount))
			{
				// From the end of the first page, or of a single short page, wrap to the last page,
				// which starts count - lastPageCount rows in. With 23 rows at 10 per page, it starts at row 20.
				SongIndex=count-lastPageCount;
				_NowPage=_Page;
			}
			else if(SongIndex>ShowCount && SongIndex<count)
			{
				// The cursor sits at the end of the current page, so it steps back two pages: with
				// 10 per page, 20 becomes 0 and rows 0 to 9 are shown.
				SongIndex=SongIndex-ShowCount*2;
				_NowPage--;
			}
            else if (SongIndex == count)
            {
                // After the last page, step back over it and one full page: 23 - 10 - 3 = 10,
                // which shows rows 10 to 19.
                SongIndex = SongIndex - ShowCount - lastPageCount;
                _NowPage--;
            }
			// From a cursor of 0 no branch above applies, so the first page is read and NowPage
			// stays unchanged.
			for(int i=0;i<ShowCount;i++)
			{ 
				Result[i,0]=SongTable.Rows[SongIndex][0].ToString();
				Result[i,1]=SongTable.Rows[SongIndex][1].ToString();
				Result[i,2]=SongTable.Rows[SongIndex][2].ToString();
				Result[i,3]=SongTable.Rows[SongIndex][3].ToString();

				SongIndex++;
				// Stop at the table's end, leaving the remaining slots of a short page blank.
				if(SongIndex==count)
					break;
			}
			return Result;
		}
	
		public string [,] PageDownSongTxt(int ShowCount)
		{
            if (SongTable.Rows.Count == 0)
				return null;
			_Page=PageCounts(count,ShowCount);
			string [,] Result=new string[ShowCount,4];
			for(int j=0;j<ShowCount;j++)
			{
						Result[j,0]="";
						Result[j,1]="";
						Result[j,2]="";
						Result[j,3]="";
			}
			// Read the next page forward from the cursor.
			if(SongIndex < count)
			{
				for(int i=0;i<ShowCount;i++)
				{ 
					Result[i,0]=SongTable.Rows[SongIndex][0].ToString();
					Result[i,1]=SongTable.Rows[SongIndex][1].ToString();
					Result[i,2]=SongTable.Rows[SongIndex][2].ToString();
					Result[i,3]=SongTable.Rows[SongIndex][3].ToString();

					SongIndex++;
					if(SongIndex==count)
						break;
				}
				_NowPage++;
			}
            else if (SongIndex == count)
            {
                // Past the last row, wrap to the first page.
                SongIndex = 0;
                _NowPage = 1;
                for (int i = 0; i < ShowCount; i++)
                {
                    Result[i, 0] = SongTable.Rows[SongIndex][0].ToString();
                    Result[i, 1] = SongTable.Rows[SongIndex][1].ToString();
                    Result[i, 2] = SongTable.Rows[SongIndex][2].ToString();
                    Result[i, 3] = SongTable.Rows[SongIndex][3].ToString();

                    SongIndex++;
                    if (SongIndex == count)
                        break;
                }
            }
            return Result;
		}
		public int PageCounts(int count,int showcount)
		{
			// Ceiling division: 23 rows at 10 per page gives 3 pages, and 20 rows gives 2.
			if(count%showcount!=0)
				return count/showcount+1;
			return count/showcount;
		}
	}
}
