/*
 * Runs the site's data layer, SQLHelper and QueryService, against the live database, reaching it
 * through the site assembly bound to the extern alias. Each SQLHelperTests test starts from empty
 * guestbook and reply tables because its constructor calls Site.Reset. QueryServiceTests resets
 * only in the test that reads rows. Parallel test runs are turned off for the whole assembly,
 * since every test class shares these same two tables.
 */
extern alias site;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using Xunit;
using site::Board.Logic;
using site::sysarel.DAL;
using SqlParameter = site::System.Data.SqlClient.SqlParameter;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace sysarel.Tests
{
	public class SQLHelperTests
	{
		public SQLHelperTests()
		{
			Site.Reset();
		}

		[Fact]
		public void TextSql()
		{
			SQLHelper.ExecuteSql("insert into guestbook(name,title) values(@name,@title)",new SqlParameter[]{
				SQLHelper.MakeInParam("@name",SqlDbType.NVarChar,0,"张三"),
				SQLHelper.MakeInParam("@title",SqlDbType.NVarChar,0,"你好")
			});
			var reader=SQLHelper.GetReader("select name,title from guestbook");
			Assert.True(reader.Read());
			Assert.Equal("张三",reader.GetString(0));
			Assert.Equal("你好",reader["title"]);
			reader.Close();
			Assert.True(SQLHelper.IsHasRow("select * from guestbook where title='你好'"));
			Assert.False(SQLHelper.IsHasRow("select * from guestbook where title='再见'"));
			Assert.Equal("张三",SQLHelper.GetFirstColumnValue("select name from guestbook"));
			// When no row matches, GetFirstColumnValue gives an empty string, not null.
			Assert.Equal("",SQLHelper.GetFirstColumnValue("select name from guestbook where title='再见'"));
		}

		[Fact]
		public void DataTableWholeAndOnePage()
		{
			Site.AddMessages(5);
			Assert.Equal(5,SQLHelper.GetDataTable("select * from guestbook").Rows.Count);
			// The numbers 2 and 2 yield the third and fourth rows by id: two rows are skipped and
			// two are taken, so 标题1 and 标题2 are left out.
			Assert.Equal(new[]{"标题3","标题4"},Site.Titles(SQLHelper.GetDataTable("select * from guestbook order by id",2,2,"guestbook")));
		}

		/// <summary>
		/// Builds the five inputs of up_GetRecordFromPage, with two records per page sorted by
		/// addtime descending. With five messages, page 1 is 标题5 and 标题4, and page 3 holds only
		/// 标题1, because Site.AddMessages gives higher numbers later times.
		/// </summary>
		static SqlParameter[] PageOf(int page)
		{
			return new SqlParameter[]{
				SQLHelper.MakeInParam("@SQL",SqlDbType.VarChar,4000,"select * from guestbook"),
				SQLHelper.MakeInParam("@Page",SqlDbType.Int,4,page),
				SQLHelper.MakeInParam("@RecsPerPage",SqlDbType.Int,4,2),
				SQLHelper.MakeInParam("@ID",SqlDbType.NVarChar,255,"id"),
				SQLHelper.MakeInParam("@Sort",SqlDbType.NVarChar,255,"addtime desc")
			};
		}

		[Fact]
		public void PagingProcedure()
		{
			Site.AddMessages(5);
			Assert.Equal(new[]{"标题5","标题4"},Site.Titles(SQLHelper.RunProc("up_GetRecordFromPage",PageOf(1)).Tables[0]));
			Assert.Equal(new[]{"标题3","标题2"},Site.Titles(SQLHelper.RunProcT("up_GetRecordFromPage",PageOf(2))));
			// This overload hands back an open reader through out, and the caller must Close it.
			SQLHelper.RunProc("up_GetRecordFromPage",PageOf(3),out var reader);
			Assert.True(reader.Read());
			Assert.Equal("标题1",reader["title"]);
			Assert.False(reader.Read());
			reader.Close();
			// Only checks that the non-query form runs without throwing.
			SQLHelper.RunProcNon("up_GetRecordFromPage",PageOf(1));
		}

		[Fact]
		public void ConcurrentCallers()
		{
			//如同时处理的几个请求
			Site.AddMessages(3);
			// A hundred queries run on four threads, and each one must get all three rows in id
			// order. A result cut short or mixed up would mean callers share connection or reader
			// state.
			Assert.All(Enumerable.Range(0,100).AsParallel().WithDegreeOfParallelism(4).Select(i => Site.Titles(SQLHelper.GetDataTable("select * from guestbook order by id"))),
				titles => Assert.Equal(new[]{"标题1","标题2","标题3"},titles));
		}

		[Fact]
		public void TransactionRolledBackWhenAStatementFails()
		{
			// The second statement names a table that does not exist, so the first insert must be
			// rolled back, which leaves guestbook as empty as Reset made it.
			ArrayList sqls=new ArrayList{"insert into guestbook(title) values('事务')","insert into nosuchtable values(1)"};
			Assert.ThrowsAny<Exception>(() => SQLHelper.ExecuteSqlWithTrans(sqls));
			Assert.False(SQLHelper.IsHasRow("select * from guestbook"));
		}

		[Fact]
		public void IdentityCarriedIntoLaterStatement()
		{
			// The literal IdenStr in the second statement is expected to be replaced by the id
			// that the first statement's select returns, so the reply's body must equal the new
			// message's id.
			SQLHelper.ExecuteSqlWithIdentityTrans(new ArrayList{
				"insert into guestbook(title) values('留言');select @@IDENTITY as Idenity",
				"insert into reply(body,huifu) values(IdenStr,'回复')"
			});
			Assert.Equal(SQLHelper.GetFirstColumnValue("select id from guestbook"),SQLHelper.GetFirstColumnValue("select body from reply"));
		}
	}

	public class QueryServiceTests
	{
		[Fact]
		public void FirstValueOfQuery()
		{
			Site.Reset();
			Site.AddMessages(3);
			Assert.Equal("标题1",QueryService.getString("select title from guestbook order by id"));
			Assert.Equal(3,QueryService.getInt("select count(*) from guestbook"));
		}

		[Fact]
		public void FormatAndParseTags()
		{
			// Text longer than 300 characters is cut to 300 and gets "..." appended; text of
			// exactly 300 characters comes back unchanged.
			Assert.Equal(new string('字',300)+"...",QueryService.Format(new string('字',301)));
			Assert.Equal(new string('字',300),QueryService.Format(new string('字',300)));
			// Tags are removed even when they carry attributes, and the text between them is kept.
			Assert.Equal("粗体与斜体",QueryService.ParseTags("<b>粗体</b>与<i class='x'>斜体</i>"));
		}
	}
}
