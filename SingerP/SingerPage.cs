/*
 * Pages through song titles held in column 1 of a DataTable, returning arrays of ShowCount strings
 * padded with empty strings, or null when the table is empty. After each call, PageUpSongTxt and
 * PageDownSongTxt leave their shared cursor SongIndex just past the last title returned, so each
 * call works from where the other left off, and both wrap at the ends. SongTab must be assigned
 * before paging, which also resets the cursor and page number.
 */
using System;
using System.Data;

namespace SingerP
{
	public class SingerPage
	{
		private DataTable SongTable;
		private int SongIndex;			//歌名的索引号
		private int _Page;				//记录页面总数
		private int count;				//歌名的总数
		private int _NowPage;			//当前页面
		public DataTable SongTab
		{
			get{return SongTable;}
			set
			{
				SongTable=value;
				count=SongTable.Rows.Count;	//记录总数
				SongIndex=0;			//因为重新赋值给属性SongTab，所以要把记数置为0
				_NowPage=0;				//因为重新赋值给属性SongTab，所以要把页面页数置为0
			}
		}

		public int Count
		{
			get{return count;}
			set{count=value;}
		}

		public int NowPage
		{
			get{return _NowPage;}
			set{_NowPage=value;}
		}

		public int Page
		{
			get{return _Page;}
			set{_Page=value;}
		}

		public int Index
		{
			get{return SongIndex;}
			set{SongIndex=value;}
		}
		public SingerPage()
		{
			SongTable=null;			
		}
		//页面向上翻页时候，歌名的存储
		public string[] PageUpSongTxt(int ShowCount)
		{
			string[] SongTxt;
			int i;
			if(SongTable.Rows.Count==0)return null;
			_Page=PageCounts(count,ShowCount);
			SongTxt=new string[ShowCount];
			//最后一页要显示的歌名数
			int lastPageCount=count%ShowCount;
			if(lastPageCount==0) lastPageCount=ShowCount;
			for(i=0;i<ShowCount;i++)
			{
				SongTxt[i]="";
			}
			// The cursor equals ShowCount only right after the first page is shown, and equals
			// count below ShowCount when the single page is shown; both cases wrap to the last
			// page.
			if(SongIndex==ShowCount || (SongIndex==count && count<ShowCount))	//当前处于第一页，转到最后一页
			{
				SongIndex=count-lastPageCount;				//要显示的歌名的索引
				_NowPage=_Page;
			}
			else if(SongIndex>ShowCount && SongIndex<count)
			{
				// The cursor is past the current page, so one page back reaches its start and
				// another reaches the previous page: with 10 per page, 30 becomes 10.
				SongIndex=SongIndex-(ShowCount*2);
				_NowPage=_NowPage-1;
			}
			else if(SongIndex==count)
			{
				// The last page holds only lastPageCount titles, so step back those plus one full page:
				// 23-10-3 gives 10.
				SongIndex=SongIndex-ShowCount-lastPageCount;
				_NowPage=_NowPage-1;
			}
			for(i=0;i<ShowCount;i++)
			{
				SongTxt[i]=SongTable.Rows[SongIndex][1].ToString();
				SongIndex++;
				if(SongIndex==count) break;		//当记录达到最大时,页面处于最高页面，所以当记数达最大值时，停止对SongTxt[i]是否要改变
			}
			return SongTxt;
		}
		//页面向下翻页，对歌名组存储
		public string[] PageDownSongTxt(int ShowCount)
		{
			string[] SongTxt;
			int i;
			if(SongTable.Rows.Count==0) return null;
			_Page=PageCounts(count,ShowCount);
			SongTxt=new string[ShowCount];
			for(i=0;i<ShowCount;i++)
			{
				SongTxt[i]="";
			}
			if(SongIndex<count)
			{
				for(i=0;i<ShowCount;i++)
				{
					SongTxt[i]=SongTable.Rows[SongIndex][1].ToString();
					if(++SongIndex==count) break;	//当记录达到最大时，停止对SongTxt[i]的判断，此时页面处于最底层
				}	
				_NowPage++;
			}
			//当记录达到最大值时，记数置0
			else if(SongIndex==count)
			{
				// Once past the last title, paging down wraps to the first page.
				SongIndex=0;
				_NowPage=1;
				for(i=0;i<ShowCount;i++)
				{
					SongTxt[i]=SongTable.Rows[SongIndex][1].ToString();
					if(++SongIndex==count)break;
				}
			}
			return SongTxt;
		}

		public int PageCounts(int count,int showcount)
		{
			int page;
			// Rounds up, so 23 titles at 10 per page give 3 pages.
			if(count%showcount!=0)
			{
				page=count/showcount+1;
			}
			else page=count/showcount;
			return page;
		}
	}
}
