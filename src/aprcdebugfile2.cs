using System;
using System.IO;
using GeneXus.Application;
using GeneXus.Data;

namespace GeneXus.Programs {
   /// <summary>
   /// Appends one line, the date and time, a space and Text, to the file progName + ".log" in the
   /// working directory, which is created when missing. prcdebugfile2 finds it by name.
   /// </summary>
   public class aprcdebugfile2 : GeneXus.Procedure.GXProcedure
   {
      public aprcdebugfile2( )
      {
         context = new GeneXus.Application.GxContext();
         GeneXus.Data.NTier.DataStoreUtil.LoadDataStores( context);
         dsDefault = context.GetDataStore("Default");
         IsMain = true;
      }

      public aprcdebugfile2( GeneXus.Application.IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsDefault = context.GetDataStore("Default");
      }

      public void execute( string aP0_progName ,
                           string aP1_Text )
      {
         this.AV8progName = aP0_progName;
         this.AV9Text = aP1_Text;
         initialize();
         executePrivate();
      }

      private void executePrivate( )
      {
         File.AppendAllText(AV8progName + ".log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + AV9Text + Environment.NewLine);
         cleanup();
      }

      public void cleanup( )
      {
         if ( IsMain )
         {
            context.CloseConnections() ;
         }
      }

      public override void initialize( )
      {
         context.Gx_err = 0;
      }

      private string AV8progName ;
      private string AV9Text ;
      private IGxDataStore dsDefault ;
   }

}
