/*
 * Looks up one setting by its code in the Parm table and returns its ParmValor. execute stores the
 * code, sets the result to "", and calls initialize, which builds the provider over the single
 * cursor of prcgetparm__default with a one-slot buffer. executePrivate then runs that cursor and
 * copies the first row's value into the result. The helper holds the SQL, binds the code as its
 * only parameter and reads column 1 into the buffer. When no row matches, the status is 101
 * straight after execute, so the result stays "".
 */
using System;
using System.Data;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;

namespace GeneXus.Programs {
   /// <summary>
   /// Returns the ParmValor of the Parm row with the given code, or "" when there is none.
   /// </summary>
   public class prcgetparm : GeneXus.Procedure.GXProcedure
   {
      public prcgetparm( )
      {
         context = new GeneXus.Application.GxContext();
         GeneXus.Data.NTier.DataStoreUtil.LoadDataStores( context);
         dsDefault = context.GetDataStore("Default");
         IsMain = true;
      }

      public prcgetparm( GeneXus.Application.IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsDefault = context.GetDataStore("Default");
      }

      public void execute( string aP0_ParmCod ,
                           out string aP1_ParmValor )
      {
         this.AV8ParmCod = aP0_ParmCod;
         // Starting from "" makes a code with no row return "" rather than an earlier value.
         this.AV9ParmValor = "";
         // initialize must run before executePrivate, because it creates pr_default and the buffer
         // that executePrivate reads.
         initialize();
         executePrivate();
         aP1_ParmValor = this.AV9ParmValor;
      }

      private void executePrivate( )
      {
         /* Using cursor P00A12 */
         pr_default.execute(0, new Object[] {AV8ParmCod});
         // The break ends the loop after the first row, so the body runs at most once.
         while ( (pr_default.getStatus(0) != 101) )
         {
            // The provider has already filled this slot through getResults when the cursor
            // executed, because the array handed to it in initialize is this same array.
            A6ParmValor = P00A12_A6ParmValor[0];
            AV9ParmValor = A6ParmValor;
            /* Exiting from a For First loop. */
            break;
         }
         pr_default.close(0);
         cleanup();
      }

      public void cleanup( )
      {
         if ( IsMain )
         {
            context.CloseConnections() ;
         }
         exitApplication();
      }

      public override void initialize( )
      {
         A6ParmValor = "";
         P00A12_A6ParmValor = new string[] {""} ;
         // The outer array is indexed by cursor number, so its entry 0 is the buffer that cursor 0
         // fills.
         pr_default = new GeneXus.Data.NTier.DataStoreProvider(context, new GeneXus.Programs.prcgetparm__default(),
            new Object[][] {
                new Object[] {
               P00A12_A6ParmValor
               }
            }
         );
         context.Gx_err = 0;
      }

      private string AV8ParmCod ;
      private string AV9ParmValor ;
      private string A6ParmValor ;
      private IGxDataStore dsDefault ;
      private GeneXus.Data.NTier.IDataStoreProvider pr_default ;
      private string[] P00A12_A6ParmValor ;
   }

   public class prcgetparm__default : GeneXus.Data.NTier.DataStoreHelperBase, GeneXus.Data.NTier.IDataStoreHelper
   {
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         return new Cursor[] {
          new ForEachCursor(def[0])
       };
    }

    /// <summary>
    /// The array is static and built on first use, so every instance shares one set of cursor
    /// definitions.
    /// </summary>
    private static CursorDef[] def;
    private void cursorDefinitions( )
    {
       if ( def == null )
       {
          Object[] prmP00A12;
          prmP00A12 = new Object[] {
          new Object[] {"@AV8ParmCod",SqlDbType.VarChar,40,0}
          };
          // The data store removes WITH (NOLOCK) and turns TOP 1 into LIMIT 1 before the statement
          // runs.
          def= new CursorDef[] {
              new CursorDef("P00A12", "SELECT TOP 1 [ParmValor] FROM [Parm] WITH (NOLOCK) WHERE [ParmCod] = @AV8ParmCod ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00A12,1, GxCacheFrequency.OFF,false,true )
          };
       }
    }

    public void getResults( int cursor ,
                            IFieldGetter rslt ,
                            Object[] buf )
    {
       switch ( cursor )
       {
             case 0 :
                ((string[]) buf[0])[0] = rslt.getVarchar(1);
                break;
       }
    }

    public void setParameters( int cursor ,
                               IFieldSetter stmt ,
                               Object[] parms )
    {
       switch ( cursor )
       {
             case 0 :
                // Parameter 1 binds to the first name in prmP00A12, @AV8ParmCod.
                stmt.SetParameter(1, (string)parms[0]);
                break;
       }
    }

 }

}
