/*
 * Runs SQL text and stored procedures against one connection per thread, read from the
 * ConnectionString app setting. Every call first goes through OpenConnect, which closes and
 * reopens that connection, so a reader from GetReader or the out-reader RunProc must be closed
 * before the same thread calls any other helper here. Text queries reuse the shared command field.
 * Stored procedures and parameterized text get a fresh SqlCommand on the same connection. Most
 * methods close the connection themselves. Readers close it when they are closed, because they are
 * opened with CloseConnection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Configuration;

namespace sysarel.DAL
{
	public class SQLHelper
	{
		//每个线程（即每个同时处理的请求）各用自己的连接与命令
		[ThreadStatic] static private SqlConnection conn;
		/// <summary>
		/// ThreadStatic fields start out null on each thread, so OpenConnect creates them lazily on
		/// the first call from a thread.
		/// </summary>
		[ThreadStatic] static private SqlCommand command;
		/// <summary>
		/// Builds the shared command and ties it to a new connection; both are later reused for
		/// every text query on this thread.
		/// </summary>
		private static void CreateConnect()
		{
			command = new SqlCommand();
			conn = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			command.Connection=conn;
		
		}
		/// <summary>
		/// 打开连接
		/// </summary>
		private static void OpenConnect()
		{
			if(conn == null)
				CreateConnect();
			// An already open connection is closed before Open. Any reader still reading from it
			// becomes unusable.
			if(conn.State == ConnectionState.Open)
				conn.Close();
			conn.Open();
		}
		/// <summary>
		/// 关闭连接
		/// </summary>
		public static void CloseConnect()
		{
			if(conn != null && conn.State != ConnectionState.Closed)
				conn.Close();
		}
		/// <summary>
		/// 实现 Command 的 Execute操作，并返回一个SqlDataReader对象（简称DataReader).
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
		public static SqlDataReader GetReader(string sql)
		{
			SqlDataReader dataReader = null;
			OpenConnect();
			command.CommandType=CommandType.Text;
			command.CommandText=sql;
			// CloseConnection hands ownership of the connection to the caller's reader: closing
			// the reader closes the thread's connection.
			dataReader=command.ExecuteReader(CommandBehavior.CloseConnection);
			return dataReader;
		}
		/// <summary>
		/// 运行执行存储过程,有返回值
		/// </summary>
		/// <param name="procName">存储过程的名字</param>
		/// <param name="prams">存储过程的参数</param>
		/// <returns>返回一个DataSet的结果集DataSet</returns>
		public static DataSet RunProc(string procName,SqlParameter[] prams)
		{
			DataSet ds = new DataSet();
			OpenConnect();
			SqlDataAdapter da = new SqlDataAdapter();
			// CreateCommand calls OpenConnect again, so the connection opened just above is closed
			// and reopened before Fill.
			da.SelectCommand=CreateCommand(procName,prams);
			da.Fill(ds);
			// Fill leaves an already open connection open, so it is closed here explicitly.
			CloseConnect();
			return ds;
		}
		
		/// <summary>
		/// The pageinfo value is the zero-based index of the first record to keep, not a page
		/// number. For example, pageinfo 40 with pagesize 20 returns records 40 to 59 into a table
		/// named by name.
		/// </summary>
		public static DataTable GetDataTable(string sql,int pageinfo,int pagesize,string name)
		{
			DataSet ds = new DataSet();
			OpenConnect();
			SqlDataAdapter da = new SqlDataAdapter();
			// The shared command is given its text and type after being attached. Fill executes it
			// only at the next step.
			da.SelectCommand=command;
			command.CommandText=sql;
			command.CommandType=CommandType.Text;
			da.Fill(ds,pageinfo,pagesize,name);
			CloseConnect();
			return ds.Tables[0];
		}
		
		/// <summary>
		/// 运行不返回值的存储过程
		/// </summary>
		/// <param name="procName">存储过程的名字</param>
		/// <param name="prams">存储过程的参数</param>
		public static void RunProcNon(string procName,SqlParameter[] prams)
		{
			OpenConnect();
			CreateCommand(procName,prams).ExecuteNonQuery();
			CloseConnect();
		}
		/// <summary>
		/// 运行存储过程
		/// </summary>
		/// <param name="procName">存储过程的名字</param>
		/// <param name="prams">存储过程的参数</param>
		/// <returns>返回一个DataTable对象结果集</returns>
		public static DataTable RunProcT(string procName,SqlParameter[] prams)
		{
			DataSet ds = new DataSet();
			OpenConnect();
			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand=CreateCommand(procName,prams);
			da.Fill(ds);
			CloseConnect();
			// If the procedure returns no result set, ds.Tables has no entry at index 0 and this
			// indexer throws.
			return ds.Tables[0];;
		}
		public static void RunProc(string procName,SqlParameter[] prams,out SqlDataReader dataReader)
		{
			// This local command hides the shared field. The connection CreateCommand opened is
			// released only when the caller closes the returned reader.
			SqlCommand command=CreateCommand(procName,prams);
			dataReader=command.ExecuteReader(CommandBehavior.CloseConnection);
		}

		
		/// <summary>
		/// 运行不返回值的存储过程
		/// </summary>
		/// <param name="procName">存储过程的名字</param>
		/// <param name="prams">存储过程的参数</param>
		public static void RunProcNonQuery(string procName,SqlParameter[] prams)
		{
			SqlCommand command=CreateCommand(procName,prams);
			// Nothing closes the connection here. It stays open until the next OpenConnect or
			// CloseConnect on this thread.
			command.ExecuteNonQuery();
		}
		
	
		
		/// <summary>
		/// 返回一个带参数和返回值参数的存储过程Command
		/// </summary>
		/// <param name="procName"></param>
		/// <param name="prams"></param>
		/// <returns></returns>
		private static SqlCommand CreateCommand(string procName,SqlParameter[] prams)
		{
			//创建Command
			OpenConnect();
			// A SqlParameter can belong to only one parameter collection at a time, so the
			// caller's array cannot be added to a second command.
			SqlCommand command=new SqlCommand(procName, conn);
			command.CommandType=CommandType.StoredProcedure;
			
			//加入输入存储过程参数
			if(prams!=null)
			{
				foreach(SqlParameter parameter in prams)
				command.Parameters.Add(parameter);
			}
			
			//add the return param;
			command.Parameters.Add(new SqlParameter("ReturnValue",SqlDbType.Int,4,
				ParameterDirection.ReturnValue,false,0,0,string.Empty,DataRowVersion.Default,null));
			
			// Every procedure command carries one extra Int parameter with ReturnValue direction,
			// added after the caller's parameters.
			return command;
		}
		
		
		
		//生成存储过程参数	

		
	
		/// <summary>
		/// 输入参数
		/// </summary>
		/// <param name="ParamName">参数名称</param>
		/// <param name="DbType">参数类型</param>
		/// <param name="Size">参数大小</param>
		/// <param name="Value">参数值</param>
		/// <returns>新的 parameter 对象</returns>
		public static SqlParameter MakeInParam(string ParamName,SqlDbType DbType,int Size,object Value)
		{
			//调用公共方法
			return MakeParam(ParamName,DbType,Size,ParameterDirection.Input,Value);
		}
		
		/// <summary>
		/// 输出参数
		/// </summary>
		/// <param name="ParamName">参数名称</param>
		/// <param name="DbType">参数类型</param>
		/// <param name="Size">参数大小</param>
		/// <returns>新的 parameter 对象 </returns>
		public static SqlParameter MakeOutParam(string ParamName,SqlDbType DbType,int Size)
		{
			//调用公共方法
			return MakeParam(ParamName,DbType,Size,ParameterDirection.Output,null);
		}
		
		/// <summary>
		/// 返回参数
		/// </summary>
		/// <param name="ParamName">参数名称</param>
		/// <param name="DbType">参数类型</param>
		/// <param name="Size">参数大小</param>
		/// <returns>新的 parameter 对象 </returns>
		public static SqlParameter MakeReturnParam(string ParamName,SqlDbType DbType,int Size)
		{
			//调用公共方法
			return MakeParam(ParamName,DbType,Size,ParameterDirection.ReturnValue,null);
		}
		
		/// <summary>
		///创建参数公共方法
		/// </summary>
		/// <param name="ParamName">参数名称</param>
		/// <param name="DbType">参数类型</param>
		/// <param name="Size">参数大小</param>
		/// <param name="Direction">参数方向</param>
		/// <param name="Value">参数</param>
		/// <returns>新的 parameter 对象</returns>
		public static SqlParameter MakeParam(string ParamName,SqlDbType DbType,int Size,ParameterDirection Direction,object Value)
		{
			// A Size of 0 or less uses the unsized constructor. For example, MakeInParam("@name",
			// NVarChar, 0, text) takes that path.
			SqlParameter param;
			
			//检查参数长度
			if(Size > 0)
				param = new SqlParameter(ParamName,DbType,Size);
			else
				param = new SqlParameter(ParamName,DbType);
			
			//设置参数属性
			param.Direction = Direction;
			// Value is skipped only for an Output parameter with a null value. Every other case,
			// including ReturnValue with null, assigns Value.
			if(!(Direction == ParameterDirection.Output && Value == null))
				param.Value = Value;
			
			return param;
		}
		public static DataTable GetDataTable(string sql)
		{
			DataSet ds = new DataSet();
			OpenConnect();
			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand=command;
			command.CommandText=sql;
			command.CommandType=CommandType.Text;
			// Fill loads every row of the query, unlike the paged overload above.
			da.Fill(ds);
			CloseConnect();
			return ds.Tables[0];
		}
		/// <summary>
		/// 得到是否存在行 sql语句
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
		public static bool IsHasRow(string sql)
		{
			SqlDataReader dataReader=null;
			OpenConnect();
			command.CommandType=CommandType.Text;
			command.CommandText=sql;
			// This reader is opened without CloseConnection; CloseConnect below ends it together
			// with the connection.
			dataReader=command.ExecuteReader();
			// The result is true when the query yields at least one row.
			bool flag=dataReader.Read();
			CloseConnect();
			return flag;
		}
		/// <summary>
		/// 得到第一行第一列的值，没有返回空
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
		public static string GetFirstColumnValue(string sql)
		{
			OpenConnect();
			command.CommandType=CommandType.Text;
			command.CommandText=sql;
			// ExecuteScalar gives null when there is no row. A DBNull in the first cell also ends
			// as "", because its ToString is empty.
			object obj=command.ExecuteScalar();
			CloseConnect();
			if(obj==null)
				return "";
			return obj.ToString();
		}
		/// <summary>
		/// 执行sql语句
		/// </summary>
		/// <param name="sql"></param>
		public static void ExecuteSql(string sql)
		{
			OpenConnect();
			command.CommandType=CommandType.Text;
			command.CommandText=sql;
			command.ExecuteNonQuery();
			CloseConnect();
		}
		/// <summary>
		/// 执行带参数的sql语句
		/// </summary>
		/// <param name="sql"></param>
		/// <param name="prams">sql语句的参数</param>
		public static void ExecuteSql(string sql,SqlParameter[] prams)
		{
			OpenConnect();
			// A separate command keeps these parameters off the shared command that text queries
			// reuse.
			SqlCommand paramCommand=new SqlCommand(sql, conn);
			paramCommand.CommandType=CommandType.Text;
			if(prams!=null)
			{
				foreach(SqlParameter parameter in prams)
					paramCommand.Parameters.Add(parameter);
			}
			paramCommand.ExecuteNonQuery();
			CloseConnect();
		}
		/// <summary>
		/// 在事务中执行多条sql语句
		/// </summary>
		/// <param name="sqls"></param>
		public static void ExecuteSqlWithTrans(ArrayList sqls)
		{
			SqlTransaction sqlTran=null;
			try
			{
				OpenConnect();
				sqlTran=conn.BeginTransaction();
				command.Transaction=sqlTran;
				// Each item is cast to string. A non-string item throws, which rolls back the
				// statements run so far.
				foreach (string sql in sqls)
				{
					command.CommandType=CommandType.Text;
					command.CommandText=sql;
					command.ExecuteNonQuery();
				}
				// Commit runs only after every statement succeeds. Any exception rolls back all of
				// them and is rethrown to the caller.
				sqlTran.Commit();
			}
			catch(Exception ex)
			{
				if(sqlTran!=null)
					sqlTran.Rollback();
				throw ex;
			}
			finally
			{
				// Runs after both commit and rollback, so the connection is always closed on
				// leaving.
				CloseConnect();
			}

		}
		/// <summary>
		/// 在事务中执行多条sql语句，并把得到的标识代入后面的语句
		/// </summary>
		/// <param name="sqls"></param>
		public static void ExecuteSqlWithIdentityTrans(ArrayList sqls)
		{
			string idenVal=null;
			string tempSql="";
			SqlTransaction sqlTran=null;
			try
			{
				OpenConnect();
				sqlTran=conn.BeginTransaction();
				command.Transaction=sqlTran;
				// Statements run in list order. A statement whose original text contains "Idenity"
				// runs with ExecuteScalar, and its first cell is kept in idenVal. Each later
				// statement has every "IdenStr" replaced by the latest kept value. For example, if
				// the first statement's scalar is 57, then "insert into reply(body)
				// values(IdenStr)" runs as "values(57)".
				foreach (string sql in sqls)
				{
					tempSql=sql;
					if(idenVal!=null)
						tempSql=sql.Replace("IdenStr",idenVal);
					command.CommandType=CommandType.Text;
					command.CommandText=tempSql;
					if(sql.IndexOf("Idenity")!=-1)
						idenVal=command.ExecuteScalar().ToString();
					else//如果不是sql的自动增加恒等字段
						command.ExecuteNonQuery();
				}
				sqlTran.Commit();
			}
			catch(Exception ex)
			{
				if(sqlTran!=null)
					sqlTran.Rollback();
				throw ex;
			}
			finally
			{
				CloseConnect();
			}

		}

	}
}
