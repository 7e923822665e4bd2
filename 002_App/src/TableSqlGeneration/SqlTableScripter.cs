/*
 * Generates parameterized INSERT, UPDATE and DELETE SqlCommand objects for a DataTable that has a
 * primary key. The constructor splits the table's columns once into key and non-key arrays. The
 * builders walk those arrays in the same order, key columns first, so the positional parameters
 * @0, @1, ... line up with the column lists. Each Create method adds the parameters to a new
 * command before it formats the text, and the returned command has no connection set.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TableSqlGeneration
{
  public class SqlTableScripter
  {
    private DataTable dataTable;
    private DataColumn[] primaryKey;
    private DataColumn[] uniqueColumns;
    private DataColumn[] nonKeyColumns;

    public SqlTableScripter(DataTable dataTable)
    {
      this.dataTable = dataTable;
      this.primaryKey = this.dataTable.PrimaryKey;
      if (this.primaryKey == null || this.primaryKey.Length == 0)
        throw new ApplicationException("Some of the Primary key columns must be defined right at the beginning of table");
      // The array is sized by subtraction. For example, 5 columns with a 2-column key leave 3
      // slots, which are filled in table order below.
      this.nonKeyColumns = new DataColumn[checked (this.dataTable.Columns.Count - this.primaryKey.Length)];
      int index3 = 0;
      for (int index1 = 0; index1 < this.dataTable.Columns.Count; index1++)
      {
        bool isKey = false;
        for (int index2 = 0; index2 < this.primaryKey.Length; index2++)
        {
          // This check sits inside the key loop, which always runs at least once because the key
          // is non-empty. So any auto-increment column is rejected, whether it is a key column or
          // not.
          if (this.dataTable.Columns[index1].AutoIncrement)
            throw new ApplicationException("Auto-increment columns are not supported");
          // Columns are matched to key columns by name.
          if (this.dataTable.Columns[index1].ColumnName == this.primaryKey[index2].ColumnName)
          {
            isKey = true;
            break;
          }
        }
        if (!isKey)
        {
          this.nonKeyColumns[index3] = this.dataTable.Columns[index1];
          checked { ++index3; }
        }
      }
    }

    public DataTable SourceTable
    {
      get { return this.dataTable; }
      set { this.dataTable = value; }
    }

    /// <summary>
    /// The setters replace one array without recomputing the others. The builders read the fields
    /// when a command is created, so assigning PrimaryKey alone leaves NonKeyColumns as the
    /// constructor computed them.
    /// </summary>
    public DataColumn[] PrimaryKey
    {
      get { return this.primaryKey; }
      set { this.primaryKey = value; }
    }

    public DataColumn[] UniqueColumns
    {
      get { return this.uniqueColumns; }
      set { this.uniqueColumns = value; }
    }

    public DataColumn[] NonKeyColumns
    {
      get { return this.nonKeyColumns; }
      set { this.nonKeyColumns = value; }
    }

    /// <summary>
    /// Doubles any closing bracket so the name stays a single quoted identifier; for example, a]b
    /// becomes [a]]b].
    /// </summary>
    protected virtual string GetTableName()
    {
      return "[" + this.dataTable.TableName.Replace("]", "]]") + "]";
    }

    protected virtual string GetColumnName(DataColumn column)
    {
      return "[" + column.ColumnName.Replace("]", "]]") + "]";
    }

    /// <summary>
    /// Lists every column for the INSERT statement, key columns first and then the rest. For
    /// example, key Id with Name and Price gives [Id], [Name], [Price]. The comma after the last
    /// key column is added only when non-key columns follow.
    /// </summary>
    protected virtual string BuildPrimaryKeyClause()
    {
      StringBuilder stringBuilder = new StringBuilder();
      for (int index = 0; index < this.primaryKey.Length; index++)
      {
        stringBuilder.Append(this.GetColumnName(this.primaryKey[index]));
        if (index < this.primaryKey.Length - 1 || this.nonKeyColumns.Length > 0)
          stringBuilder.Append(", ");
      }
      for (int index = 0; index < this.nonKeyColumns.Length; index++)
      {
        stringBuilder.Append(this.GetColumnName(this.nonKeyColumns[index]));
        if (index < this.nonKeyColumns.Length - 1)
          stringBuilder.Append(", ");
      }
      return stringBuilder.ToString();
    }

    protected virtual string BuildParameterList(SqlParameterCollection parameters)
    {
      StringBuilder stringBuilder = new StringBuilder();
      for (int index = 0; index < parameters.Count; index++)
      {
        stringBuilder.Append(parameters[index].ParameterName);
        if (index < parameters.Count - 1)
          stringBuilder.Append(", ");
      }
      return stringBuilder.ToString();
    }

    protected virtual string BuildColumnList()
    {
      StringBuilder stringBuilder = new StringBuilder();
      int parameterIndex = 0;
      for (int index = 0; index < this.primaryKey.Length; index++)
      {
        stringBuilder.Append(this.GetColumnName(this.primaryKey[index]));
        stringBuilder.Append(" = ");
        stringBuilder.Append("@" + parameterIndex.ToString());
        if (index < this.primaryKey.Length - 1)
          stringBuilder.Append(" AND ");
        checked { ++parameterIndex; }
      }
      return stringBuilder.ToString();
    }

    protected virtual string BuildNonKeyColumnList()
    {
      StringBuilder stringBuilder = new StringBuilder();
      // Numbering starts after the key parameters. With one key column, Name and Price become
      // [Name] = @1, [Price] = @2.
      int parameterIndex = this.primaryKey.Length;
      for (int index = 0; index < this.nonKeyColumns.Length; index++)
      {
        stringBuilder.Append(this.GetColumnName(this.nonKeyColumns[index]));
        stringBuilder.Append(" = ");
        stringBuilder.Append("@" + parameterIndex.ToString());
        if (index < this.nonKeyColumns.Length - 1)
          stringBuilder.Append(", ");
        checked { ++parameterIndex; }
      }
      return stringBuilder.ToString();
    }

    /// <summary>
    /// Each parameter uses the column name as its source column, so a data adapter can take values
    /// from each row. The order here must match the lists built above.
    /// </summary>
    protected virtual void AddParameters(SqlParameterCollection parameters)
    {
      int parameterIndex = 0;
      for (int index = 0; index < this.primaryKey.Length; index++)
      {
        parameters.Add("@" + parameterIndex.ToString(), this.GetSqlDbType(this.primaryKey[index].DataType), 0, this.primaryKey[index].ColumnName);
        checked { ++parameterIndex; }
      }
      for (int index = 0; index < this.nonKeyColumns.Length; index++)
      {
        parameters.Add("@" + parameterIndex.ToString(), this.GetSqlDbType(this.nonKeyColumns[index].DataType), 0, this.nonKeyColumns[index].ColumnName);
        checked { ++parameterIndex; }
      }
    }

    /// <summary>
    /// This is called during AddParameters, so an unsupported type throws when a command is
    /// created, not in the constructor.
    /// </summary>
    protected virtual SqlDbType GetSqlDbType(Type columnType)
    {
      SqlDbType sqlDbType;
      if (columnType == typeof (string))
        sqlDbType = SqlDbType.VarChar;
      else if (columnType == typeof (decimal))
        sqlDbType = SqlDbType.Decimal;
      else if (columnType == typeof (bool))
        sqlDbType = SqlDbType.Bit;
      else if (columnType == typeof (DateTime))
        sqlDbType = SqlDbType.DateTime;
      else if (columnType == typeof (int))
        sqlDbType = SqlDbType.Int;
      else if (columnType == typeof (long))
        sqlDbType = SqlDbType.BigInt;
      else if (columnType == typeof (Guid))
        sqlDbType = SqlDbType.UniqueIdentifier;
      else if (columnType == typeof (float))
        sqlDbType = SqlDbType.Float;
      else if (columnType == typeof (double))
        sqlDbType = SqlDbType.Float;
      else if (columnType == typeof (byte[]))
        sqlDbType = SqlDbType.Image;
      else
        throw new ApplicationException("Unsupported data type: " +  columnType.Name);
      return sqlDbType;
    }

    public virtual SqlCommand CreateInsertCommand()
    {
      SqlCommand sqlCommand = new SqlCommand();
      sqlCommand.CommandType = CommandType.Text;
      // This must run before BuildParameterList, which reads the VALUES list from these
      // parameters.
      this.AddParameters(sqlCommand.Parameters);
      string cmdText = string.Format("INSERT INTO {0} ({1}) VALUES ({2});SELECT SCOPE_IDENTITY()", (object)  this.GetTableName(), (object)  this.BuildPrimaryKeyClause(), (object)  this.BuildParameterList(sqlCommand.Parameters));
      sqlCommand.CommandText = cmdText;
      return sqlCommand;
    }

    public virtual SqlCommand CreateUpdateCommand()
    {
      SqlCommand sqlCommand = new SqlCommand();
      sqlCommand.CommandType = CommandType.Text;
      // The non-key parameters feed the SET list, and the key parameters feed the WHERE clause.
      this.AddParameters(sqlCommand.Parameters);
      string cmdText = string.Format("UPDATE {0} SET {1} WHERE {2}", (object)  this.GetTableName(), (object)  this.BuildNonKeyColumnList(), (object)  this.BuildColumnList());
      sqlCommand.CommandText = cmdText;
      return sqlCommand;
    }

    public virtual SqlCommand CreateDeleteCommand()
    {
      SqlCommand sqlCommand = new SqlCommand();
      sqlCommand.CommandType = CommandType.Text;
      // All parameters are added, although the text refers only to the key ones.
      this.AddParameters(sqlCommand.Parameters);
      string cmdText = string.Format("DELETE FROM {0} WHERE {1}", (object)  this.GetTableName(), (object)  this.BuildColumnList());
      sqlCommand.CommandText = cmdText;
      return sqlCommand;
    }
  }
}
