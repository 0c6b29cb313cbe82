/*
 * Sets MailMensajeProcesado to 0 on selected mails of one company, so they are read again. In mode
 * 1 it reads the envelope's file name (cursor 0). For each envelope row it scans every attachment
 * of the company (cursor 1) and runs the update (cursor 2) for the mail of each attachment whose
 * trimmed name, a dot and trimmed type equal that file name. Mode 2 runs the update for the given
 * mail id alone, and any other mode changes nothing. The three cursors get their buffers in
 * initialize, in cursor order. The provider reads a select's rows in full when it runs, so the
 * update can change MailMensaje while cursors 0 and 1 are open.
 */
using System;
using System.Data;
using GeneXus.Utils;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;

namespace GeneXus.Programs {
   /// <summary>
   /// Sets MailMensajeProcesado = 0 so that mails are read again. Mode 1 takes every mail of the
   /// company with an attachment whose trimmed FileN + "." + trimmed FileT equals the envelope's
   /// SobreeEENomArch; mode 2 takes the given mail.
   /// </summary>
   public class prcmailprocesadofalse : GeneXus.Procedure.GXProcedure
   {
      public prcmailprocesadofalse( )
      {
         context = new GeneXus.Application.GxContext();
         GeneXus.Data.NTier.DataStoreUtil.LoadDataStores( context);
         dsDefault = context.GetDataStore("Default");
         IsMain = true;
      }

      public prcmailprocesadofalse( GeneXus.Application.IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsDefault = context.GetDataStore("Default");
      }

      public void execute( short aP0_Modo ,
                           long aP1_EmpresaId ,
                           long aP2_MailMensajeId ,
                           long aP3_SobreEEId )
      {
         this.AV8Modo = aP0_Modo;
         this.AV9EmpresaId = aP1_EmpresaId;
         this.AV10MailMensajeId = aP2_MailMensajeId;
         this.AV11SobreEEId = aP3_SobreEEId;
         initialize();
         executePrivate();
      }

      private void executePrivate( )
      {
         // Mode 1 ignores AV10MailMensajeId, and mode 2 ignores AV11SobreEEId.
         if ( AV8Modo == 1 )
         {
            /* Using cursor P00B12 */
            pr_default.execute(0, new Object[] {AV9EmpresaId, AV11SobreEEId});
            // The envelope query has no TOP, so this loop runs once for each row returned for the
            // company and envelope id.
            while ( (pr_default.getStatus(0) != 101) )
            {
               A308SobreeEENomArch = P00B12_A308SobreeEENomArch[0];
               /* Using cursor P00B13 */
               pr_default.execute(1, new Object[] {AV9EmpresaId});
               while ( (pr_default.getStatus(1) != 101) )
               {
                  A293MailMensajeBodyAttachmentFileN = P00B13_A293MailMensajeBodyAttachmentFileN[0];
                  A294MailMensajeBodyAttachmentFileT = P00B13_A294MailMensajeBodyAttachmentFileT[0];
                  // A mail with several matching attachments gets the same update once per match.
                  // Each later update leaves the flag at 0.
                  A282MailMensajeId = P00B13_A282MailMensajeId[0];
                  // The same file-name rule as prcreprocesacorreos.
                  if ( StringUtil.StrCmp(StringUtil.Trim( A293MailMensajeBodyAttachmentFileN) + "." + StringUtil.Trim( A294MailMensajeBodyAttachmentFileT), A308SobreeEENomArch) == 0 )
                  {
                     /* Using cursor P00B14 */
                     pr_default.execute(2, new Object[] {AV9EmpresaId, A282MailMensajeId});
                  }
                  // readNext moves to the next attachment row. Once the rows run out it sets
                  // status 101, which ends the inner loop.
                  pr_default.readNext(1);
               }
               // Closing drops the attachment rows before the outer cursor moves on.
               pr_default.close(1);
               pr_default.readNext(0);
            }
            pr_default.close(0);
         }
         else if ( AV8Modo == 2 )
         {
            /* Using cursor P00B14 */
            pr_default.execute(2, new Object[] {AV9EmpresaId, AV10MailMensajeId});
         }
         // cleanup runs in every mode, so a main instance closes its connections even when the
         // mode matched nothing.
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
         A308SobreeEENomArch = "";
         A293MailMensajeBodyAttachmentFileN = "";
         A294MailMensajeBodyAttachmentFileT = "";
         P00B12_A308SobreeEENomArch = new string[] {""} ;
         P00B13_A293MailMensajeBodyAttachmentFileN = new string[] {""} ;
         P00B13_A294MailMensajeBodyAttachmentFileT = new string[] {""} ;
         // A one-slot array, as for the strings, because getResults writes only element 0.
         P00B13_A282MailMensajeId = new long[1] ;
         // The third buffer is empty because the UPDATE returns no columns.
         pr_default = new GeneXus.Data.NTier.DataStoreProvider(context, new GeneXus.Programs.prcmailprocesadofalse__default(),
            new Object[][] {
                new Object[] {
               P00B12_A308SobreeEENomArch
               }
               , new Object[] {
               P00B13_A293MailMensajeBodyAttachmentFileN, P00B13_A294MailMensajeBodyAttachmentFileT, P00B13_A282MailMensajeId
               }
               , new Object[] {
               }
            }
         );
         context.Gx_err = 0;
      }

      private short AV8Modo ;
      private long AV9EmpresaId ;
      private long AV10MailMensajeId ;
      private long AV11SobreEEId ;
      private long A282MailMensajeId ;
      private string A308SobreeEENomArch ;
      private string A293MailMensajeBodyAttachmentFileN ;
      private string A294MailMensajeBodyAttachmentFileT ;
      private IGxDataStore dsDefault ;
      private GeneXus.Data.NTier.IDataStoreProvider pr_default ;
      private string[] P00B12_A308SobreeEENomArch ;
      private string[] P00B13_A293MailMensajeBodyAttachmentFileN ;
      private string[] P00B13_A294MailMensajeBodyAttachmentFileT ;
      private long[] P00B13_A282MailMensajeId ;
   }

   public class prcmailprocesadofalse__default : GeneXus.Data.NTier.DataStoreHelperBase, GeneXus.Data.NTier.IDataStoreHelper
   {
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         // The order here gives the cursor numbers used by execute: 0 for the envelope, 1 for the
         // attachments, 2 for the update.
         return new Cursor[] {
          new ForEachCursor(def[0])
         ,new ForEachCursor(def[1])
         ,new UpdateCursor(def[2])
       };
    }

    private static CursorDef[] def;
    private void cursorDefinitions( )
    {
       if ( def == null )
       {
          Object[] prmP00B12;
          prmP00B12 = new Object[] {
          new Object[] {"@AV9EmpresaId",SqlDbType.Decimal,18,0} ,
          new Object[] {"@AV11SobreEEId",SqlDbType.Decimal,10,0}
          };
          Object[] prmP00B13;
          prmP00B13 = new Object[] {
          new Object[] {"@AV9EmpresaId",SqlDbType.Decimal,18,0}
          };
          Object[] prmP00B14;
          prmP00B14 = new Object[] {
          new Object[] {"@AV9EmpresaId",SqlDbType.Decimal,18,0} ,
          new Object[] {"@MailMensajeId",SqlDbType.Decimal,10,0}
          };
          // P00B13 filters only on EmpresaId, so the name match is done in C# in executePrivate
          // and not in SQL.
          def= new CursorDef[] {
              new CursorDef("P00B12", "SELECT [SobreeEENomArch] FROM [SobreEE] WITH (NOLOCK) WHERE [EmpresaId] = @AV9EmpresaId and [SobreEEId] = @AV11SobreEEId ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00B12,1, GxCacheFrequency.OFF,false,true )
             ,new CursorDef("P00B13", "SELECT [MailMensajeBodyAttachmentFileN], [MailMensajeBodyAttachmentFileT], [MailMensajeId] FROM [MailMensajeAdjuntos] WITH (NOLOCK) WHERE [EmpresaId] = @AV9EmpresaId ORDER BY [EmpresaId] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00B13,100, GxCacheFrequency.OFF,true,false )
             ,new CursorDef("P00B14", "UPDATE [MailMensaje] SET [MailMensajeProcesado]=0 WHERE [EmpresaId] = @AV9EmpresaId AND [MailMensajeId] = @MailMensajeId",false, GxErrorMask.GX_NOMASK, false, this,prmP00B14,0, GxCacheFrequency.OFF,false,false )
          };
       }
    }

    public void getResults( int cursor ,
                            IFieldGetter rslt ,
                            Object[] buf )
    {
       switch ( cursor )
       {
             // Only cursors 0 and 1 return columns. Cursor 2 has no case because an UPDATE gives
             // no rows to read.
             case 0 :
                ((string[]) buf[0])[0] = rslt.getVarchar(1);
                break;
             case 1 :
                ((string[]) buf[0])[0] = rslt.getVarchar(1);
                ((string[]) buf[1])[0] = rslt.getVarchar(2);
                ((long[]) buf[2])[0] = rslt.getLong(3);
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
                stmt.SetParameter(1, (long)parms[0]);
                stmt.SetParameter(2, (long)parms[1]);
                break;
             case 1 :
                stmt.SetParameter(1, (long)parms[0]);
                break;
             // Both modes pass EmpresaId first and then the mail id, matching the @AV9EmpresaId,
             // @MailMensajeId order in prmP00B14.
             case 2 :
                stmt.SetParameter(1, (long)parms[0]);
                stmt.SetParameter(2, (long)parms[1]);
                break;
       }
    }

 }

}
