// Stand-in for the runtime's data tier, written from the generated procedures that call it:
// cursor definitions, the helper that a procedure hands in, and the provider that runs its cursors
// on the context's data store. The field getter and setter are in GeneXus.Data.NTier.ADO.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.ADO;
using GeneXus.Data.NTier.ADO;

namespace GeneXus.Data.NTier {
   [Flags]
   public enum GxErrorMask
   {
      GX_NOMASK = 0,
      GX_MASKLOOPLOCK = 1
   }

   public enum GxCacheFrequency
   {
      OFF
   }

   public static class DataStoreUtil
   {
      /// <summary>
      /// The Default store is the SQLite file named by DATASTORE_DEFAULT, else Default.db in the
      /// working directory.
      /// </summary>
      public static void LoadDataStores( IGxContext context )
      {
         context.DataStores["Default"] = new SqliteDataStore(Environment.GetEnvironmentVariable("DATASTORE_DEFAULT") ?? "Default.db");
      }
   }

   public class CursorDef
   {
      public CursorDef( string name ,
                        string statement ,
                        bool current ,
                        GxErrorMask errorMask ,
                        bool hold ,
                        IDataStoreHelper parent ,
                        Object[] parameters ,
                        int fetchSize ,
                        GxCacheFrequency cacheFrequency ,
                        bool forFirst ,
                        bool blockFetch )
      {
         Statement = statement;
         ParameterNames = parameters.Select(p => (string)((Object[])p)[0]).ToArray();
      }

      public string Statement { get; }
      public string[] ParameterNames { get; }
   }

   public interface ICursor
   {
   }

   /// <summary>
   /// Holds a cursor's rows, read whole when it executes, so that other cursors may change the
   /// same tables while it is open.
   /// </summary>
   public class Cursor : ICursor
   {
      public Cursor( CursorDef def )
      {
         Def = def;
      }

      internal CursorDef Def { get; }
      internal string DynamicStatement ;
      internal short[] Skip ;
      internal List<Object[]> Rows ;
      internal int Position ;
      internal short Status ;
   }

   public class ForEachCursor : Cursor
   {
      public ForEachCursor( CursorDef def ) : base(def)
      {
      }
   }

   public class UpdateCursor : Cursor
   {
      public UpdateCursor( CursorDef def ) : base(def)
      {
      }
   }

   public interface IFieldGetter
   {
      DateTime getGXDateTime( int id );
      DateTime getGXDate( int id );
      short getShort( int id );
      long getLong( int id );
      string getString( int id, int size );
      string getVarchar( int id );
      bool wasNull( int id );
   }

   public interface IFieldSetter
   {
      void SetParameter( int id, long value );
      void SetParameter( int id, string value );
      void SetParameterDatetime( int id, DateTime value );
   }

   public interface IDataStoreHelper
   {
      ICursor[] getCursors( );
      Object[] getDynamicStatement( int cursor, IGxContext context, Object[] dynConstraints );
      void getResults( int cursor, IFieldGetter rslt, Object[] buf );
      void setParameters( int cursor, IFieldSetter stmt, Object[] parms );
   }

   public class DataStoreHelperBase
   {
      /// <summary>
      /// Only a helper with a dynamic cursor overrides this; the others have none.
      /// </summary>
      public virtual Object[] getDynamicStatement( int cursor ,
                                                   IGxContext context ,
                                                   Object[] dynConstraints )
      {
         return null;
      }
   }

   public interface IDataStoreProvider
   {
      void dynParam( int cursor, Object[] dynConstraints );
      void execute( int cursor, Object[] parms );
      short getStatus( int cursor );
      void readNext( int cursor );
      void close( int cursor );
   }

   /// <summary>
   /// Runs the helper's cursors on the Default data store. Status 101 means no more rows.
   /// </summary>
   public class DataStoreProvider : IDataStoreProvider
   {
      private IGxContext context ;
      private IDataStoreHelper helper ;
      private Object[][] buffers ;
      private Cursor[] cursors ;

      public DataStoreProvider( IGxContext context ,
                                IDataStoreHelper helper ,
                                Object[][] buffers )
      {
         this.context = context;
         this.helper = helper;
         this.buffers = buffers;
         cursors = helper.getCursors().Cast<Cursor>().ToArray();
      }

      /// <summary>
      /// dynConstraints holds the constraint values and their types; the helper answers with the
      /// statement and a flag a parameter, 1 for one that the statement leaves out.
      /// </summary>
      public void dynParam( int cursor ,
                            Object[] dynConstraints )
      {
         Object[] stmt = helper.getDynamicStatement(cursor, context, (Object[])dynConstraints[0]);
         cursors[cursor].DynamicStatement = (string)stmt[0];
         cursors[cursor].Skip = (short[])stmt[1];
      }

      /// <summary>
      /// Parameters bind by the names in the cursor's list, less the skipped ones, in the order
      /// that setParameters numbers them. A dynamic cursor's setParameters gets the flags first.
      /// </summary>
      public void execute( int cursor ,
                           Object[] parms )
      {
         Cursor c = cursors[cursor];
         string[] names = c.Def.ParameterNames.Where((name, i) => c.Skip == null || c.Skip[i] == 0).ToArray();
         DbCommand cmd = context.GetDataStore("Default").CreateCommand(c.DynamicStatement ?? c.Def.Statement);
         helper.setParameters(cursor, new FieldSetter(cmd, names), c.Skip == null ? parms : c.Skip.Cast<Object>().Concat(parms).ToArray());
         c.Rows = new List<Object[]>();
         using ( DbDataReader reader = cmd.ExecuteReader() )
         {
            while ( reader.Read() )
            {
               Object[] row = new Object[reader.FieldCount];
               reader.GetValues(row);
               c.Rows.Add(row);
            }
         }
         c.Position = 0;
         fetch(cursor);
      }

      public short getStatus( int cursor )
      {
         return cursors[cursor].Status;
      }

      public void readNext( int cursor )
      {
         cursors[cursor].Position++;
         fetch(cursor);
      }

      public void close( int cursor )
      {
         cursors[cursor].Rows = null;
      }

      private void fetch( int cursor )
      {
         Cursor c = cursors[cursor];
         if ( c.Position < c.Rows.Count )
         {
            helper.getResults(cursor, new FieldGetter(c.Rows[c.Position]), buffers[cursor]);
            c.Status = 0;
         }
         else
         {
            c.Status = 101;
         }
      }
   }

}

namespace GeneXus.Data.NTier.ADO {
   /// <summary>
   /// Reads one row; ids are 1-based. Dates are stored as 'yyyy-MM-dd HH:mm:ss' text.
   /// </summary>
   public class FieldGetter : IFieldGetter
   {
      private Object[] row ;

      public FieldGetter( Object[] row )
      {
         this.row = row;
      }

      public DateTime getGXDateTime( int id )
      {
         return wasNull(id) ? DateTime.MinValue : Convert.ToDateTime(row[id-1], System.Globalization.CultureInfo.InvariantCulture);
      }

      public DateTime getGXDate( int id )
      {
         return getGXDateTime(id).Date;
      }

      public short getShort( int id )
      {
         return wasNull(id) ? (short)0 : Convert.ToInt16(row[id-1]);
      }

      public long getLong( int id )
      {
         return wasNull(id) ? 0 : Convert.ToInt64(row[id-1]);
      }

      /// <summary>
      /// A Character column comes padded to its size.
      /// </summary>
      public string getString( int id ,
                               int size )
      {
         return getVarchar(id).PadRight(size);
      }

      public string getVarchar( int id )
      {
         return wasNull(id) ? "" : Convert.ToString(row[id-1]);
      }

      public bool wasNull( int id )
      {
         return row[id-1] is DBNull;
      }
   }

   public class FieldSetter : IFieldSetter
   {
      private DbCommand cmd ;
      private string[] names ;

      public FieldSetter( DbCommand cmd ,
                          string[] names )
      {
         this.cmd = cmd;
         this.names = names;
      }

      public void SetParameter( int id ,
                                long value )
      {
         bind(id, value);
      }

      public void SetParameter( int id ,
                                string value )
      {
         bind(id, value);
      }

      public void SetParameterDatetime( int id ,
                                        DateTime value )
      {
         bind(id, value.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
      }

      private void bind( int id ,
                         Object value )
      {
         DbParameter parm = cmd.CreateParameter();
         parm.ParameterName = names[id-1];
         parm.Value = value;
         cmd.Parameters.Add(parm);
      }
   }

}
