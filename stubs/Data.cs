// Stand-in for the runtime's data store: the SQL Server store is replaced by a SQLite file, opened
// through Microsoft.Data.Sqlite. The given SQL keeps its SQL Server form and is turned into
// SQLite's here.
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace GeneXus.Data {
   public interface IGxDataStore
   {
      string FileName { get; set; }
      DbCommand CreateCommand( string statement );
      void Close( );
   }

}

namespace GeneXus.Data.ADO {
   public class SqliteDataStore : GeneXus.Data.IGxDataStore
   {
      private SqliteConnection connection ;

      public SqliteDataStore( string fileName )
      {
         FileName = fileName;
      }

      public string FileName { get; set; }

      /// <summary>
      /// Opens the file on first use; every cursor of the context then shares that connection.
      /// </summary>
      public DbCommand CreateCommand( string statement )
      {
         if ( connection == null )
         {
            connection = new SqliteConnection("Data Source=" + FileName);
            connection.Open();
         }
         DbCommand cmd = connection.CreateCommand();
         cmd.CommandText = ToSqlite(statement);
         return cmd;
      }

      public void Close( )
      {
         connection?.Close();
         connection = null;
      }

      /// <summary>
      /// Drops WITH (NOLOCK) and turns SELECT TOP n ... into SELECT ... LIMIT n.
      /// </summary>
      public static string ToSqlite( string statement )
      {
         string sql = Regex.Replace(statement, @"\s+WITH\s*\(NOLOCK\)", "", RegexOptions.IgnoreCase);
         return Regex.Replace(sql, @"^\s*SELECT\s+TOP\s+(\d+)\s+(.*)$", "SELECT $2 LIMIT $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
      }
   }

}
