using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TableSqlGeneration;
using Xunit;

namespace Tests.Exports
{
	/// <summary>
	/// A table scripted as SQL Server commands: the text names the table and columns only, every
	/// value goes as a parameter bound to its source column.
	/// </summary>
	public class SqlTableScripterTests
	{
		private static DataTable Maps()
		{
			// The ']' in the name must be escaped as "]]" inside the brackets.
			var table = new DataTable("Map]s");
			DataColumn project = table.Columns.Add("Project", typeof(Guid));
			table.Columns.Add("Name", typeof(string));
			DataColumn id = table.Columns.Add("Id", typeof(int));
			table.Columns.Add("Factor", typeof(double));
			table.Columns.Add("Data", typeof(byte[]));
			// The key order (Project, then Id) is the order of the first parameters.
			table.PrimaryKey = new[] { project, id };
			return table;
		}

		private static string[] Describe(SqlCommand command)
		{
			return command.Parameters.Cast<SqlParameter>()
				.Select(p => p.ParameterName + "=" + p.SourceColumn + ":" + p.SqlDbType).ToArray();
		}

		[Fact]
		public void InsertTakesEveryColumnAsAParameterKeysFirst()
		{
			SqlCommand insert = new SqlTableScripter(Maps()).CreateInsertCommand();

			// Key columns first, then the rest in declared order; @n follows that order.
			Assert.Equal("INSERT INTO [Map]]s] ([Project], [Id], [Name], [Factor], [Data]) VALUES (@0, @1, @2, @3, @4);SELECT SCOPE_IDENTITY()", insert.CommandText);
			// The type mapping checked: Guid to UniqueIdentifier, int to Int, string to VarChar,
			// double to Float, byte[] to Image.
			Assert.Equal(new[] { "@0=Project:UniqueIdentifier", "@1=Id:Int", "@2=Name:VarChar", "@3=Factor:Float", "@4=Data:Image" }, Describe(insert));
		}

		[Fact]
		public void UpdateSetsTheOtherColumnsWhereTheKeysMatchAndDeleteMatchesTheKeys()
		{
			var scripter = new SqlTableScripter(Maps());

			SqlCommand update = scripter.CreateUpdateCommand();
			SqlCommand delete = scripter.CreateDeleteCommand();

			Assert.Equal("UPDATE [Map]]s] SET [Name] = @2, [Factor] = @3, [Data] = @4 WHERE [Project] = @0 AND [Id] = @1", update.CommandText);
			// Update uses the same numbered parameters as insert, with the keys as @0 and @1 in
			// its WHERE.
			Assert.Equal(Describe(scripter.CreateInsertCommand()), Describe(update));
			Assert.Equal("DELETE FROM [Map]]s] WHERE [Project] = @0 AND [Id] = @1", delete.CommandText);
		}

		[Fact]
		public void ATableWithoutAKeyOrWithATypeSqlServerLacksIsRefused()
		{
			var keyless = new DataTable("t");
			keyless.Columns.Add("a", typeof(int));
			// A table without a primary key is refused when the scripter is made.
			Assert.Throws<ApplicationException>(() => new SqlTableScripter(keyless));

			DataTable maps = Maps();
			maps.Columns.Add("Flags", typeof(short));
			// A short column is refused only when a command is built.
			Assert.Throws<ApplicationException>(() => new SqlTableScripter(maps).CreateInsertCommand());
		}
	}
}
