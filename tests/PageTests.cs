/*
 * Drives the running site's pages over HTTP through the Site helpers, then checks both the HTML
 * returned and the rows left in the database. GuestbookPageTests covers browsing, posting,
 * reading, visitor replies and the admin pages, and each of its tests starts from empty tables.
 * EditorDialogTests covers the editor's image-upload and insert-table dialogs. Postbacks go
 * through Site.Post or Site.Send, which carry the page's hidden fields so the page handles the
 * request as a postback.
 */
extern alias site;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using Xunit;
using site::sysarel.DAL;

namespace sysarel.Tests
{
	public class GuestbookPageTests
	{
		public GuestbookPageTests()
		{
			Site.Reset();
		}

		[Fact]
		public void Browse()
		{
			Site.AddMessages(21);
			string first=Site.Get("sysarel/index.aspx");
			// With 21 messages, the first page lists 标题21 down to 标题2. That is Range(2,20)
			// reversed, twenty items, so 标题1 spills onto page 2 of 2.
			Assert.Equal(Enumerable.Range(2,20).Reverse().Select(i => "标题"+i),Site.Titles(first));
			Assert.Contains("第1页</span><span id=\"PageCount1\">/共2页",first);
			Assert.Equal(new[]{"标题1"},Site.Titles(Site.Get("sysarel/index.aspx?Page=2")));
			// A page number past the last one is shown as the last page.
			Assert.Contains("第2页",Site.Get("sysarel/index.aspx?Page=3"));
			// Sets __EVENTTARGET to jp together with a jp value of 2, imitating the page-jump
			// control's own postback.
			string jumped=Site.Post("sysarel/index.aspx","__EVENTTARGET","jp","jp","2");
			Assert.Contains("第2页",jumped);
			Assert.Equal(new[]{"标题1"},Site.Titles(jumped));
		}

		[Fact]
		public void PostMessage()
		{
			// The field names are the controls of add_message.aspx. freetextbox2 is read back
			// through the FreeTextBox's LoadPostData, and the check below shows its HTML is stored
			// as sent.
			string answer=Site.Post("sysarel/add_message.aspx","textbox1","你好","TextBox2","张三","RadioButtonList1","女",
				"Textbox3","zs@example.com","freetextbox2","<b>第一条</b>","Submit1","提交");
			Assert.Contains("alert('添加成功！');location.href=('index.aspx')",answer);
			Assert.Equal("<b>第一条</b>",SQLHelper.GetFirstColumnValue("select content from guestbook where title='你好' and name='张三' and sex='女' and email='zs@example.com'"));
			Assert.Equal(new[]{"你好"},Site.Titles(Site.Get("sysarel/index.aspx")));
		}

		[Fact]
		public void ReadMessage()
		{
			string id=Site.AddMessages(1);
			// In reply rows, body holds the message id. Name 'admin' marks the administrator's
			// reply and a null name marks a visitor's reply, and the page numbers visitor replies
			// from 1.
			SQLHelper.ExecuteSql("insert into reply(name,body,huifu) values('admin',"+id+",'管理员的话'),(null,"+id+",'网友甲'),(null,"+id+",'网友乙')");
			string page=Site.Get("sysarel/display.aspx?id="+id);
			Assert.Contains("标题：标题1",page);
			Assert.Contains("姓名：张1　email：zs@example.com",page);
			Assert.Contains("内容：<b>内容</b>",page);
			Assert.Contains("管理员回复: <br>管理员的话",page);
			Assert.Contains("1．网友甲(",page);
			Assert.Contains("2．网友乙(",page);
			// A single view of display.aspx raises hit from 0 to 1.
			Assert.Equal("1",SQLHelper.GetFirstColumnValue("select hit from guestbook"));
		}

		[Fact]
		public void VisitorReply()
		{
			string id=Site.AddMessages(1);
			Assert.Contains("alert('添加成功！')",Site.Post("sysarel/display.aspx?id="+id,"Textbox3","我也来说","Submit1","回复"));
			// 501 characters is over the 500 limit, so this reply is refused. Only the first reply
			// is stored, which leaves replycount at 1.
			Assert.Contains("alert('字数超过500字)！')",Site.Post("sysarel/display.aspx?id="+id,"Textbox3",new string('长',501),"Submit1","回复"));
			Assert.Equal("我也来说",SQLHelper.GetFirstColumnValue("select group_concat(huifu) from reply where name is null and body="+id));
			Assert.Equal("1",SQLHelper.GetFirstColumnValue("select replycount from guestbook"));
		}

		[Fact]
		public void ManageAndDelete()
		{
			string id=Site.AddMessages(2);
			SQLHelper.ExecuteSql("insert into reply(body,huifu) values("+id+",'网友甲')");
			string list=Site.Get("sysarel/admin.aspx");
			Assert.Equal(new[]{"标题2","标题1"},Site.Titles(list));
			// The admin list links each message to deletion by delid and to the reply page by id.
			Assert.Contains("<a href=admin.aspx?delid="+id+" ",list);
			Assert.Contains("<A href=admin_reply.aspx?id="+id+" ",list);
			Assert.Contains("alert('删除成功！')",Site.Get("sysarel/admin.aspx?delid="+id));
			Assert.Equal("标题2",SQLHelper.GetFirstColumnValue("select group_concat(title) from guestbook"));
			// Deleting a message also removes the replies whose body holds its id.
			Assert.False(SQLHelper.IsHasRow("select * from reply"));
		}

		[Fact]
		public void AdministratorReply()
		{
			string id=Site.AddMessages(1);
			Assert.Contains("alert('添加成功！')",Site.Post("sysarel/admin_reply.aspx?id="+id,"Textbox3","谢谢","Submit1","回复"));
			// A second administrator reply replaces the first, so the page answers with a change
			// rather than an addition. The stored text has CRLF turned into <br>, and the edit box
			// shows it turned back.
			Assert.Contains("alert('修改成功！')",Site.Post("sysarel/admin_reply.aspx?id="+id,"Textbox3","谢谢留言\r\n欢迎再来","Submit1","回复"));
			Assert.Equal("谢谢留言<br>欢迎再来",SQLHelper.GetFirstColumnValue("select group_concat(huifu) from reply where name='admin'"));
			Assert.Contains("管理员回复: <br>谢谢留言<br>欢迎再来",Site.Get("sysarel/display.aspx?id="+id));
			Assert.Contains("谢谢留言\r\n欢迎再来</textarea>",Site.Get("sysarel/admin_reply.aspx?id="+id));
		}
	}

	public class EditorDialogTests
	{
		/// <summary>
		/// Builds the multipart postback by hand, because a file part cannot go in a url-encoded
		/// form. The hidden fields come from a GET first, and the quoted name and filename match
		/// what a browser sends. An empty fileName sends a part with no bytes, as when no file is
		/// chosen.
		/// </summary>
		static string Upload(string fileName)
		{
			MultipartFormDataContent form=new MultipartFormDataContent();
			foreach(var field in Site.Hidden("galrera/UpLoad_img.aspx"))
				form.Add(new StringContent(field.Value),field.Key);
			form.Add(new StringContent("上传"),"btnUpload");
			ByteArrayContent file=new ByteArrayContent(fileName=="" ? new byte[0] : new byte[]{0xFF,0xD8,0xFF,0xE0});
			file.Headers.ContentDisposition=new ContentDispositionHeaderValue("form-data"){Name="\"src\"",FileName="\""+fileName+"\""};
			form.Add(file);
			return Site.Send("galrera/UpLoad_img.aspx",form);
		}

		[Fact]
		public void UploadImage()
		{
			string folder=Path.Combine(Site.Folder,"galrera","upimage");
			// A successful upload returns a script that sets arr['filename'] to the saved name,
			// and the regex takes that name out.
			string name=Regex.Match(Upload("photo.jpg"),"arr\\['filename'\\]='(.+?)';window.parent.returnValue = arr;").Groups[1].Value;
			Assert.EndsWith(".jpg",name);
			Assert.Equal(new byte[]{0xFF,0xD8,0xFF,0xE0},File.ReadAllBytes(Path.Combine(folder,name)));
			// The saved file is removed, and then the folder is counted, so the later check can
			// show that a rejected .png writes nothing.
			File.Delete(Path.Combine(folder,name));
			int files=Directory.GetFiles(folder).Length;
			Assert.Contains("alert('对不起！请您选择jpg或者gif格式的图片！')",Upload("photo.png"));
			Assert.Equal(files,Directory.GetFiles(folder).Length);
			// With no file, the page only closes the dialog.
			Assert.Contains("<script language='javascript'> window.parent.close();</script>",Upload(""));
		}

		[Fact]
		public void InsertTableOpens()
		{
			string page=Site.Get("galrera/ftb_inserttable.aspx");
			Assert.Contains("<input id=\"rows\"",page);
			Assert.Contains("<input id=\"cols\"",page);
			Assert.Contains("onclick=\"insertTable()\"",page);
		}
	}
}
