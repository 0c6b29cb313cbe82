// Stand-in for the runtime's context, written from its callers in src/: the data stores by name,
// the submit configuration, closing the connections and Gx_err.
using System.Collections.Generic;
using GeneXus.Data;

namespace GeneXus.Application {
   public interface IGxContext
   {
      IDictionary<string, IGxDataStore> DataStores { get; }
      short Gx_err { get; set; }
      IGxDataStore GetDataStore( string name );
      void SetDefaultTheme( string theme );
      void SetSubmitInitialConfig( IGxContext context );
      void CloseConnections( );
   }

   public class GxContext : IGxContext
   {
      public IDictionary<string, IGxDataStore> DataStores { get; } = new Dictionary<string, IGxDataStore>();
      public short Gx_err { get; set; }

      public IGxDataStore GetDataStore( string name )
      {
         return DataStores[name];
      }

      /// <summary>
      /// A procedure shows nothing, so the theme changes nothing here.
      /// </summary>
      public void SetDefaultTheme( string theme )
      {
      }

      /// <summary>
      /// A submitted instance works on the same database files as the context that submitted it.
      /// </summary>
      public void SetSubmitInitialConfig( IGxContext context )
      {
         foreach ( KeyValuePair<string, IGxDataStore> ds in context.DataStores )
         {
            DataStores[ds.Key].FileName = ds.Value.FileName;
         }
      }

      public void CloseConnections( )
      {
         foreach ( IGxDataStore ds in DataStores.Values )
         {
            ds.Close();
         }
      }
   }

}
