// SQL Server 客户端的替身：这里没有 SQL Server，SQLHelper、QueryService 与各页面所用的
// System.Data.SqlClient 类只保留调用到的成员，把工作交给 MariaDB（MySqlConnector）。
// 它们编译进网站的程序集，取代 System.Data 中的同名类。
using System.Collections.Generic;
using MySqlConnector;

namespace System.Data.SqlClient
{
	public class SqlConnection
	{
		internal MySqlConnection Inner;

		public SqlConnection(string connectionString)
		{
			//与 SQL Server 一样，命令在连接当前的事务中执行
			Inner=new MySqlConnection(new MySqlConnectionStringBuilder(connectionString){IgnoreCommandTransaction=true}.ConnectionString);
		}
		public ConnectionState State
		{
			get { return Inner.State; }
		}
		public void Open()
		{
			Inner.Open();
		}
		public void Close()
		{
			Inner.Close();
		}
		public SqlTransaction BeginTransaction()
		{
			return new SqlTransaction(Inner.BeginTransaction());
		}
	}

	public class SqlTransaction
	{
		private MySqlTransaction inner;

		internal SqlTransaction(MySqlTransaction inner)
		{
			this.inner=inner;
		}
		public void Commit()
		{
			inner.Commit();
		}
		public void Rollback()
		{
			inner.Rollback();
		}
	}

	public class SqlParameter
	{
		public string ParameterName { get; set; }
		public ParameterDirection Direction { get; set; }
		public object Value { get; set; }

		/// <summary>
		/// dbType and size are dropped here, unlike SqlClient, where they set SqlDbType and Size;
		/// AddWithValue later infers the type from Value.
		/// </summary>
		public SqlParameter(string parameterName,SqlDbType dbType)
		{
			ParameterName=parameterName;
			Direction=ParameterDirection.Input;
		}
		public SqlParameter(string parameterName,SqlDbType dbType,int size) : this(parameterName,dbType)
		{
		}
		/// <summary>
		/// Of the extra arguments only direction and value are kept; isNullable, precision, scale,
		/// sourceColumn and sourceVersion are ignored.
		/// </summary>
		public SqlParameter(string parameterName,SqlDbType dbType,int size,ParameterDirection direction,bool isNullable,byte precision,byte scale,string sourceColumn,DataRowVersion sourceVersion,object value) : this(parameterName,dbType)
		{
			Direction=direction;
			Value=value;
		}
	}

	public class SqlCommand
	{
		public SqlConnection Connection { get; set; }
		public SqlTransaction Transaction { get; set; }
		public CommandType CommandType { get; set; }
		public string CommandText { get; set; }
		public List<SqlParameter> Parameters { get; private set; }

		public SqlCommand()
		{
			CommandType=CommandType.Text;
			Parameters=new List<SqlParameter>();
		}
		public SqlCommand(string commandText,SqlConnection connection) : this()
		{
			CommandText=commandText;
			Connection=connection;
		}
		/// <summary>
		/// 生成 MariaDB 的命令：存储过程执行同名的过程，只取过程所声明的参数，返回值参数在其中没有对应
		/// </summary>
		internal MySqlCommand ToMySql()
		{
			MySqlCommand command=new MySqlCommand(CommandText,Connection.Inner);
			command.CommandType=CommandType;
			foreach(SqlParameter parameter in Parameters)
				command.Parameters.AddWithValue(parameter.ParameterName,parameter.Value);
			return command;
		}
		public SqlDataReader ExecuteReader()
		{
			return new SqlDataReader(ToMySql().ExecuteReader());
		}
		public SqlDataReader ExecuteReader(CommandBehavior behavior)
		{
			return new SqlDataReader(ToMySql().ExecuteReader(behavior));
		}
		public int ExecuteNonQuery()
		{
			return ToMySql().ExecuteNonQuery();
		}
		public object ExecuteScalar()
		{
			return ToMySql().ExecuteScalar();
		}
	}

	public class SqlDataReader
	{
		private MySqlDataReader inner;

		internal SqlDataReader(MySqlDataReader inner)
		{
			this.inner=inner;
		}
		public object this[string name]
		{
			get { return inner[name]; }
		}
		public bool Read()
		{
			return inner.Read();
		}
		public string GetString(int i)
		{
			return inner.GetString(i);
		}
		public int GetInt32(int i)
		{
			return inner.GetInt32(i);
		}
		public object GetValue(int i)
		{
			return inner.GetValue(i);
		}
		public void Close()
		{
			inner.Close();
		}
	}

	public class SqlDataAdapter
	{
		public SqlCommand SelectCommand { get; set; }

		public int Fill(DataSet dataSet)
		{
			return new MySqlDataAdapter(SelectCommand.ToMySql()).Fill(dataSet);
		}
		public int Fill(DataSet dataSet,int startRecord,int maxRecords,string srcTable)
		{
			return new MySqlDataAdapter(SelectCommand.ToMySql()).Fill(dataSet,startRecord,maxRecords,srcTable);
		}
	}
}
