/*
 * Passes a program name and a text to the class GeneXus.Programs.aprcdebugfile2, which is looked
 * up by name at run time. The call runs either on the caller's thread through execute or on a
 * thread-pool thread through executeSubmit, and afterwards the connections this instance owns are
 * closed.
 */
using System;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Metadata;

namespace GeneXus.Programs {
   public class prcdebugfile2 : GeneXus.Procedure.GXProcedure
   {
      /// <summary>
      /// Standalone use: it builds and owns its own context and data stores, so IsMain is true and
      /// cleanup closes the connections afterwards.
      /// </summary>
      public prcdebugfile2( )
      {
         context = new GeneXus.Application.GxContext();
         GeneXus.Data.NTier.DataStoreUtil.LoadDataStores( context);
         dsDefault = context.GetDataStore("Default");
         IsMain = true;
      }

      /// <summary>
      /// This shares the caller's context, so IsMain stays false and cleanup leaves the caller's
      /// connections open.
      /// </summary>
      public prcdebugfile2( GeneXus.Application.IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsDefault = context.GetDataStore("Default");
      }

      public void release( )
      {
      }

      public void execute( string aP0_progName ,
                           string aP1_Text )
      {
         this.AV2progName = aP0_progName;
         this.AV3Text = aP1_Text;
         initialize();
         executePrivate();
      }

      /// <summary>
      /// Returns at once. A fresh instance with its own context takes the submit settings of this
      /// context, then executePrivate runs on a pool thread.
      /// </summary>
      public void executeSubmit( string aP0_progName ,
                                 string aP1_Text )
      {
         prcdebugfile2 objprcdebugfile2;
         objprcdebugfile2 = new prcdebugfile2();
         objprcdebugfile2.AV2progName = aP0_progName;
         objprcdebugfile2.AV3Text = aP1_Text;
         objprcdebugfile2.context.SetSubmitInitialConfig(context);
         objprcdebugfile2.initialize();
         System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback( executePrivateCatch ),objprcdebugfile2);
      }

      private void executePrivateCatch( Object stateInfo )
      {
         try
         {
            ((prcdebugfile2)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GeneXus.Utils.GXUtil.SaveToEventLog("Design", e);
            throw e;
         }
      }

      private void executePrivate( )
      {
         // The target type is resolved by name at run time and its execute is given the shared
         // context and both strings. A missing or renamed type only shows up when this line runs.
         ClassLoader.Execute("aprcdebugfile2", "GeneXus.Programs.aprcdebugfile2", new Object[] {context}, "execute", new Object[] {AV2progName,AV3Text});
         cleanup();
      }

      public void cleanup( )
      {
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections() ;
         }
      }

      protected void CloseOpenCursors( )
      {
      }

      public override void initialize( )
      {
         context.Gx_err = 0;
      }

      private string AV3Text ;
      private string AV2progName ;
      private IGxDataStore dsDefault ;
   }

}
