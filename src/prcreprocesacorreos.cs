/*
 * Scans one company's mail messages whose MailMensajeEntradaSalida is 'E' and MailMensajeProcesado
 * is 1. For each attachment it finds SobreEE envelopes whose file name matches, and checks whether
 * any FEFactura row refers to each envelope. Envelopes without such a row, and attachments whose
 * last envelope had none, are passed to prcmailprocesadofalse with a mode number and an id.
 * prcreprocesacorreos drives three cursors through pr_default, while prcreprocesacorreos__default
 * supplies their SQL, adds the date filter only when a cutoff exists, binds parameters and copies
 * columns into the one-element buffers made in initialize. The counts of attachments, envelopes
 * and invoices end up in the message list.
 */
using System;
using System.Data;
using GeneXus.Utils;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.ADO;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;

namespace GeneXus.Programs {
   public class prcreprocesacorreos : GeneXus.Procedure.GXProcedure
   {
      /// <summary>
      /// The standalone start: EmpresaId and Llamado are the two arguments.
      /// </summary>
      public static int Main( string[] args )
      {
         // Needs at least two arguments, or indexing args throws. The first is read as a number
         // with '.' as the decimal separator and then cast to long, so any fraction is dropped.
         new prcreprocesacorreos().execute(  (long)(NumberUtil.Val( args[0], ".")),  args[1]) ;
         return 0 ;
      }

      /// <summary>
      /// Standalone use: it owns its context and data stores, so cleanup closes the connections. It
      /// also sets the "Classic" theme on that context.
      /// </summary>
      public prcreprocesacorreos( )
      {
         context = new GeneXus.Application.GxContext();
         GeneXus.Data.NTier.DataStoreUtil.LoadDataStores( context);
         dsDefault = context.GetDataStore("Default");
         IsMain = true;
         context.SetDefaultTheme("Classic");
      }

      /// <summary>
      /// Shares the caller's context. IsMain stays false, so cleanup leaves the connections open.
      /// </summary>
      public prcreprocesacorreos( GeneXus.Application.IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsDefault = context.GetDataStore("Default");
      }

      public void release( )
      {
      }

      public void execute( long aP0_EmpresaId ,
                           string aP1_Llamado )
      {
         this.AV11EmpresaId = aP0_EmpresaId;
         this.AV15Llamado = aP1_Llamado;
         initialize();
         executePrivate();
      }

      /// <summary>
      /// Returns without waiting. A new instance with its own context copies this context's submit
      /// settings and runs executePrivate on a thread-pool thread.
      /// </summary>
      public void executeSubmit( long aP0_EmpresaId ,
                                 string aP1_Llamado )
      {
         prcreprocesacorreos objprcreprocesacorreos;
         objprcreprocesacorreos = new prcreprocesacorreos();
         objprcreprocesacorreos.AV11EmpresaId = aP0_EmpresaId;
         objprcreprocesacorreos.AV15Llamado = aP1_Llamado;
         objprcreprocesacorreos.context.SetSubmitInitialConfig(context);
         objprcreprocesacorreos.initialize();
         System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback( executePrivateCatch ),objprcreprocesacorreos);
      }

      /// <summary>
      /// The exception is logged and then rethrown on the pool thread, where an unhandled exception
      /// ends the process.
      /// </summary>
      private void executePrivateCatch( Object stateInfo )
      {
         try
         {
            ((prcreprocesacorreos)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GeneXus.Utils.GXUtil.SaveToEventLog("Design", e);
            throw e;
         }
      }

      private void executePrivate( )
      {
         // Counters and the cutoff are reset on every run. A cutoff left at DateTime.MinValue
         // makes conditional_P008Z2 leave out the date condition, so messages of any date qualify.
         AV8CantidadMailEntradaProcesado = 0;
         AV9CantidadSobres = 0;
         AV10CantidadComprobantes = 0;
         AV17MailMensajeFechaHoraEnvio = DateTime.MinValue;
         // Only the "PM" call limits the dates. For example, if the parameter holds "7" and today
         // is day D, the cutoff becomes day D minus 7 at 00:00, and only messages sent from then
         // on are read.
         if ( StringUtil.StrCmp(AV15Llamado, "PM") == 0 )
         {
            new prcgetparm(context ).execute(  "CANTDIASMAILREPROCESAR", out  AV16CANTDIASMAILREPROCESAR) ;
            AV18Dias = (short)(NumberUtil.Val( AV16CANTDIASMAILREPROCESAR, "."));
            AV17MailMensajeFechaHoraEnvio = DateTimeUtil.ResetTime( DateTimeUtil.DAdd( Gx_date, -AV18Dias)) ;
         }
         // The six constraint values must stay in the order that getDynamicStatement casts them
         // (DateTime, DateTime, string, short, long, long). Of these, only
         // AV17MailMensajeFechaHoraEnvio changes the SQL that gets built.
         pr_default.dynParam(0, new Object[]{ new Object[]{
                                              AV17MailMensajeFechaHoraEnvio ,
                                              A285MailMensajeFechaHoraEnvio ,
                                              A287MailMensajeEntradaSalida ,
                                              A288MailMensajeProcesado ,
                                              AV11EmpresaId ,
                                              A1EmpresaId } ,
                                              new int[]{
                                              8, 8, 7, 2, 4, 4
                                              }
         });
         /* Using cursor P008Z2 */
         pr_default.execute(0, new Object[] {AV11EmpresaId, AV17MailMensajeFechaHoraEnvio});
         // Status 101 marks the end of the cursor. Each pass handles one attachment row that was
         // copied into the P008Z2 buffers.
         while ( (pr_default.getStatus(0) != 101) )
         {
            A285MailMensajeFechaHoraEnvio = P008Z2_A285MailMensajeFechaHoraEnvio[0];
            A288MailMensajeProcesado = P008Z2_A288MailMensajeProcesado[0];
            A287MailMensajeEntradaSalida = P008Z2_A287MailMensajeEntradaSalida[0];
            A1EmpresaId = P008Z2_A1EmpresaId[0];
            A294MailMensajeBodyAttachmentFileT = P008Z2_A294MailMensajeBodyAttachmentFileT[0];
            A293MailMensajeBodyAttachmentFileN = P008Z2_A293MailMensajeBodyAttachmentFileN[0];
            A282MailMensajeId = P008Z2_A282MailMensajeId[0];
            A291MailMensajeBodyAttachmentId = P008Z2_A291MailMensajeBodyAttachmentId[0];
            AV8CantidadMailEntradaProcesado = (short)(AV8CantidadMailEntradaProcesado+1);
            // Existe starts out true for each attachment. If no envelope matches, it stays true
            // and the attachment causes no prcmailprocesadofalse call.
            AV12Existe = true;
            // Trimmed name and type are joined with a dot, for example "factura" and "xml" give
            // "factura.xml". This exact string is what P008Z3 compares with SobreeEENomArch.
            AV13filename = StringUtil.Trim( A293MailMensajeBodyAttachmentFileN) + "." + StringUtil.Trim( A294MailMensajeBodyAttachmentFileT);
            /* Using cursor P008Z3 */
            pr_default.execute(1, new Object[] {AV11EmpresaId, AV13filename});
            // Walks this company's envelopes with that file name whose SobreEEExterno is 1 and
            // SobreEEEstado is 'AS'. The outer cursor stays open while this one runs.
            while ( (pr_default.getStatus(1) != 101) )
            {
               A241SobreEEEstado = P008Z3_A241SobreEEEstado[0];
               n241SobreEEEstado = P008Z3_n241SobreEEEstado[0];
               A360SobreEEExterno = P008Z3_A360SobreEEExterno[0];
               A308SobreeEENomArch = P008Z3_A308SobreeEENomArch[0];
               n308SobreeEENomArch = P008Z3_n308SobreeEENomArch[0];
               A1EmpresaId = P008Z3_A1EmpresaId[0];
               A236SobreEEId = P008Z3_A236SobreEEId[0];
               n236SobreEEId = P008Z3_n236SobreEEId[0];
               // Cleared before S1146 so that only S1146's result decides this envelope.
               AV12Existe = false;
               AV9CantidadSobres = (short)(AV9CantidadSobres+1);
               AV14SobreEEID = A236SobreEEId;
               /* Execute user subroutine: 'ACUMULA COMPROBANTES' */
               S1146 ();
               if ( returnInSub )
               {
                  pr_default.close(1);
                  cleanup();
                  return;
               }
               // Mode 1 carries the envelope id and passes 0 for the message id.
               if ( ! AV12Existe )
               {
                  new prcmailprocesadofalse(context ).execute(  1,  AV11EmpresaId,  0,  A236SobreEEId) ;
               }
               pr_default.readNext(1);
            }
            pr_default.close(1);
            // At this point Existe only reflects the last envelope examined. If an envelope
            // without an invoice is followed by one with an invoice, no mode 2 call is made.
            if ( ! AV12Existe )
            {
               // Mode 2 carries the message id and passes 0 for the envelope id.
               new prcmailprocesadofalse(context ).execute(  2,  AV11EmpresaId,  A282MailMensajeId,  0) ;
            }
            // The outer cursor advances only after the inner cursor has been closed.
            pr_default.readNext(0);
         }
         pr_default.close(0);
         // Str with length 4 and 0 decimals formats each count as a four-character integer.
         GX_msglist.addItem("&CantidadMailEntradaProcesado:"+StringUtil.Str( AV8CantidadMailEntradaProcesado, 4, 0));
         GX_msglist.addItem("&CantidadSobres:"+StringUtil.Str( AV9CantidadSobres, 4, 0));
         GX_msglist.addItem("&CantidadComprobantes:"+StringUtil.Str( AV10CantidadComprobantes, 4, 0));
         // cleanup ends with exitApplication, so nothing should follow this call.
         cleanup();
      }

      /// <summary>
      /// Sets Existe to true and adds one to CantidadComprobantes when any FEFactura row of this
      /// company has AV14SobreEEID as its SobreEEId, and sets Existe to false otherwise. At most
      /// one row is read, since the SQL uses TOP 1 and the loop breaks after the first row.
      /// </summary>
      protected void S1146( )
      {
         /* 'ACUMULA COMPROBANTES' Routine */
         AV24GXLvl47 = 0;
         /* Using cursor P008Z4 */
         pr_default.execute(2, new Object[] {AV11EmpresaId, AV14SobreEEID});
         while ( (pr_default.getStatus(2) != 101) )
         {
            A236SobreEEId = P008Z4_A236SobreEEId[0];
            n236SobreEEId = P008Z4_n236SobreEEId[0];
            A1EmpresaId = P008Z4_A1EmpresaId[0];
            A378FEIDUnico = P008Z4_A378FEIDUnico[0];
            n378FEIDUnico = P008Z4_n378FEIDUnico[0];
            A2FEFechaAlta = P008Z4_A2FEFechaAlta[0];
            A3FECabId = P008Z4_A3FECabId[0];
            // Records that a row was found, because after the break the cursor status can no
            // longer tell this.
            AV24GXLvl47 = 1;
            AV10CantidadComprobantes = (short)(AV10CantidadComprobantes+1);
            AV12Existe = true;
            /* Exiting from a For First loop. */
            break;
         }
         pr_default.close(2);
         // No row was read, so this envelope counts as having no invoice.
         if ( AV24GXLvl47 == 0 )
         {
            AV12Existe = false;
         }
      }

      /// <summary>
      /// Connections are closed only when this instance created its own context, but
      /// exitApplication runs in both cases.
      /// </summary>
      public void cleanup( )
      {
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections() ;
         }
         exitApplication();
      }

      protected void CloseOpenCursors( )
      {
      }

      /// <summary>
      /// Must run before executePrivate, because it creates pr_default and the one-element buffers
      /// the cursors fill. Both execute and executeSubmit call it first.
      /// </summary>
      public override void initialize( )
      {
         AV17MailMensajeFechaHoraEnvio = DateTime.MinValue;
         AV16CANTDIASMAILREPROCESAR = "";
         Gx_date = DateTime.MinValue;
         A285MailMensajeFechaHoraEnvio = DateTime.MinValue;
         A287MailMensajeEntradaSalida = "";
         P008Z2_A285MailMensajeFechaHoraEnvio = new DateTime[] {DateTime.MinValue} ;
         P008Z2_A288MailMensajeProcesado = new short[1] ;
         P008Z2_A287MailMensajeEntradaSalida = new string[] {""} ;
         P008Z2_A1EmpresaId = new long[1] ;
         P008Z2_A294MailMensajeBodyAttachmentFileT = new string[] {""} ;
         P008Z2_A293MailMensajeBodyAttachmentFileN = new string[] {""} ;
         P008Z2_A282MailMensajeId = new long[1] ;
         P008Z2_A291MailMensajeBodyAttachmentId = new long[1] ;
         A294MailMensajeBodyAttachmentFileT = "";
         A293MailMensajeBodyAttachmentFileN = "";
         AV13filename = "";
         P008Z3_A241SobreEEEstado = new string[] {""} ;
         P008Z3_n241SobreEEEstado = new bool[] {false} ;
         P008Z3_A360SobreEEExterno = new short[1] ;
         P008Z3_A308SobreeEENomArch = new string[] {""} ;
         P008Z3_n308SobreeEENomArch = new bool[] {false} ;
         P008Z3_A1EmpresaId = new long[1] ;
         P008Z3_A236SobreEEId = new long[1] ;
         P008Z3_n236SobreEEId = new bool[] {false} ;
         A241SobreEEEstado = "";
         A308SobreeEENomArch = "";
         P008Z4_A236SobreEEId = new long[1] ;
         P008Z4_n236SobreEEId = new bool[] {false} ;
         P008Z4_A1EmpresaId = new long[1] ;
         P008Z4_A378FEIDUnico = new string[] {""} ;
         P008Z4_n378FEIDUnico = new bool[] {false} ;
         P008Z4_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
         P008Z4_A3FECabId = new long[1] ;
         A378FEIDUnico = "";
         A2FEFechaAlta = DateTime.MinValue;
         // The three buffer groups follow cursor numbers 0, 1 and 2. Within each group, the order
         // must match the buf indexes written in getResults.
         pr_default = new GeneXus.Data.NTier.DataStoreProvider(context, new GeneXus.Programs.prcreprocesacorreos__default(),
            new Object[][] {
                new Object[] {
               P008Z2_A285MailMensajeFechaHoraEnvio, P008Z2_A288MailMensajeProcesado, P008Z2_A287MailMensajeEntradaSalida, P008Z2_A1EmpresaId, P008Z2_A294MailMensajeBodyAttachmentFileT, P008Z2_A293MailMensajeBodyAttachmentFileN, P008Z2_A282MailMensajeId, P008Z2_A291MailMensajeBodyAttachmentId
               }
               , new Object[] {
               P008Z3_A241SobreEEEstado, P008Z3_n241SobreEEEstado, P008Z3_A360SobreEEExterno, P008Z3_A308SobreeEENomArch, P008Z3_n308SobreeEENomArch, P008Z3_A1EmpresaId, P008Z3_A236SobreEEId
               }
               , new Object[] {
               P008Z4_A236SobreEEId, P008Z4_n236SobreEEId, P008Z4_A1EmpresaId, P008Z4_A378FEIDUnico, P008Z4_n378FEIDUnico, P008Z4_A2FEFechaAlta, P008Z4_A3FECabId
               }
            }
         );
         // Gx_date is set to today's date from the context. The "PM" cutoff counts days back from
         // this value.
         Gx_date = DateTimeUtil.Today( context);
         context.Gx_err = 0;
      }

      /// <summary>
      /// These are short counters that executePrivate resets and reports at the end.
      /// </summary>
      private short AV8CantidadMailEntradaProcesado ;
      private short AV9CantidadSobres ;
      private short AV10CantidadComprobantes ;
      private short AV18Dias ;
      private short A288MailMensajeProcesado ;
      private short A360SobreEEExterno ;
      /// <summary>
      /// Set to 1 by S1146 when its cursor returned a row, and left at 0 otherwise.
      /// </summary>
      private short AV24GXLvl47 ;
      private long AV11EmpresaId ;
      private long A1EmpresaId ;
      private long A282MailMensajeId ;
      private long A291MailMensajeBodyAttachmentId ;
      private long A236SobreEEId ;
      private long AV14SobreEEID ;
      private long A3FECabId ;
      private string AV15Llamado ;
      private string AV16CANTDIASMAILREPROCESAR ;
      private string A287MailMensajeEntradaSalida ;
      private string A241SobreEEEstado ;
      /// <summary>
      /// DateTime.MinValue here means no date cutoff.
      /// </summary>
      private DateTime AV17MailMensajeFechaHoraEnvio ;
      private DateTime A285MailMensajeFechaHoraEnvio ;
      private DateTime Gx_date ;
      private DateTime A2FEFechaAlta ;
      /// <summary>
      /// Shared by executePrivate and S1146: true means the current attachment or envelope has a
      /// match.
      /// </summary>
      private bool AV12Existe ;
      /// <summary>
      /// The n-prefixed flags record whether the column read just before them was NULL.
      /// </summary>
      private bool n241SobreEEEstado ;
      private bool n308SobreeEENomArch ;
      private bool n236SobreEEId ;
      private bool returnInSub ;
      private bool n378FEIDUnico ;
      private string A294MailMensajeBodyAttachmentFileT ;
      private string A293MailMensajeBodyAttachmentFileN ;
      private string AV13filename ;
      private string A308SobreeEENomArch ;
      private string A378FEIDUnico ;
      private IGxDataStore dsDefault ;
      private GeneXus.Data.NTier.IDataStoreProvider pr_default ;
      /// <summary>
      /// Each array holds exactly one element, which is overwritten with every fetched row.
      /// </summary>
      private DateTime[] P008Z2_A285MailMensajeFechaHoraEnvio ;
      private short[] P008Z2_A288MailMensajeProcesado ;
      private string[] P008Z2_A287MailMensajeEntradaSalida ;
      private long[] P008Z2_A1EmpresaId ;
      private string[] P008Z2_A294MailMensajeBodyAttachmentFileT ;
      private string[] P008Z2_A293MailMensajeBodyAttachmentFileN ;
      private long[] P008Z2_A282MailMensajeId ;
      private long[] P008Z2_A291MailMensajeBodyAttachmentId ;
      private string[] P008Z3_A241SobreEEEstado ;
      private bool[] P008Z3_n241SobreEEEstado ;
      private short[] P008Z3_A360SobreEEExterno ;
      private string[] P008Z3_A308SobreeEENomArch ;
      private bool[] P008Z3_n308SobreeEENomArch ;
      private long[] P008Z3_A1EmpresaId ;
      private long[] P008Z3_A236SobreEEId ;
      private bool[] P008Z3_n236SobreEEId ;
      private long[] P008Z4_A236SobreEEId ;
      private bool[] P008Z4_n236SobreEEId ;
      private long[] P008Z4_A1EmpresaId ;
      private string[] P008Z4_A378FEIDUnico ;
      private bool[] P008Z4_n378FEIDUnico ;
      private DateTime[] P008Z4_A2FEFechaAlta ;
      private long[] P008Z4_A3FECabId ;
   }

   /// <summary>
   /// Supplies the SQL, the parameter binding and the column reading for the three cursors that
   /// prcreprocesacorreos opens through pr_default.
   /// </summary>
   public class prcreprocesacorreos__default : GeneXus.Data.NTier.DataStoreHelperBase, GeneXus.Data.NTier.IDataStoreHelper
   {
      /// <summary>
      /// Builds the SQL for cursor 0 and returns it together with a two-slot flag array. A flag of
      /// 1 tells setParameters to skip that parameter. Slot 0 is never set, so EmpresaId is always
      /// bound.
      /// </summary>
      protected Object[] conditional_P008Z2( IGxContext context ,
                                             DateTime AV17MailMensajeFechaHoraEnvio ,
                                             DateTime A285MailMensajeFechaHoraEnvio ,
                                             string A287MailMensajeEntradaSalida ,
                                             short A288MailMensajeProcesado ,
                                             long AV11EmpresaId ,
                                             long A1EmpresaId )
      {
         String sWhereString = "";
         String scmdbuf;
         short[] GXv_int1 ;
         GXv_int1 = new short [2] ;
         Object[] GXv_Object2 ;
         GXv_Object2 = new Object [2] ;
         scmdbuf = "SELECT T2.[MailMensajeFechaHoraEnvio], T2.[MailMensajeProcesado], T2.[MailMensajeEntradaSalida], T1.[EmpresaId], T1.[MailMensajeBodyAttachmentFileT], T1.[MailMensajeBodyAttachmentFileN], T1.[MailMensajeId], T1.[MailMensajeBodyAttachmentId] FROM ([MailMensajeAdjuntos] T1 WITH (NOLOCK) INNER JOIN [MailMensaje] T2 WITH (NOLOCK) ON T2.[EmpresaId] = T1.[EmpresaId] AND T2.[MailMensajeId] = T1.[MailMensajeId])";
         scmdbuf = scmdbuf + " WHERE (T1.[EmpresaId] = @AV11EmpresaId)";
         scmdbuf = scmdbuf + " and (T2.[MailMensajeEntradaSalida] = 'E')";
         scmdbuf = scmdbuf + " and (T2.[MailMensajeProcesado] = 1)";
         // A real cutoff adds the >= condition. MinValue sets flag 1 in slot 1 instead, so the
         // date is neither in the SQL nor bound.
         if ( ! (DateTime.MinValue==AV17MailMensajeFechaHoraEnvio) )
         {
            sWhereString = sWhereString + " and (T2.[MailMensajeFechaHoraEnvio] >= @AV17MailMensajeFechaHoraEnvio)";
         }
         else
         {
            GXv_int1[1] = 1 ;
         }
         scmdbuf = scmdbuf + sWhereString;
         // For example, with no cutoff the final WHERE holds only the company, 'E' and processed =
         // 1 conditions, followed by this ORDER BY.
         scmdbuf = scmdbuf + " ORDER BY T1.[EmpresaId]";
         GXv_Object2[0] = scmdbuf;
         GXv_Object2[1] = GXv_int1;
         return GXv_Object2 ;
      }

      /// <summary>
      /// Only cursor 0 has SQL built at run time. The casts must match the order of the values
      /// passed to dynParam in executePrivate.
      /// </summary>
      public override Object [] getDynamicStatement( int cursor ,
                                                     IGxContext context ,
                                                     Object [] dynConstraints )
      {
         switch ( cursor )
         {
               case 0 :
                     return conditional_P008Z2(context, (DateTime)dynConstraints[0] , (DateTime)dynConstraints[1] , (string)dynConstraints[2] , (short)dynConstraints[3] , (long)dynConstraints[4] , (long)dynConstraints[5] );
         }
         return base.getDynamicStatement(cursor, context, dynConstraints);
      }

      public ICursor[] getCursors( )
      {
         // The definitions are built once and kept in a static field, so every instance shares the
         // same CursorDef array.
         cursorDefinitions();
         return new Cursor[] {
          new ForEachCursor(def[0])
         ,new ForEachCursor(def[1])
         ,new ForEachCursor(def[2])
       };
    }

    private static CursorDef[] def;
    private void cursorDefinitions( )
    {
       if ( def == null )
       {
          Object[] prmP008Z3;
          prmP008Z3 = new Object[] {
          new Object[] {"@AV11EmpresaId",SqlDbType.Decimal,18,0} ,
          new Object[] {"@AV13filename",SqlDbType.VarChar,200,0}
          };
          Object[] prmP008Z4;
          prmP008Z4 = new Object[] {
          new Object[] {"@AV11EmpresaId",SqlDbType.Decimal,18,0} ,
          new Object[] {"@AV14SobreEEID",SqlDbType.Decimal,10,0}
          };
          Object[] prmP008Z2;
          prmP008Z2 = new Object[] {
          new Object[] {"@AV11EmpresaId",SqlDbType.Decimal,18,0} ,
          new Object[] {"@AV17MailMensajeFechaHoraEnvio",SqlDbType.DateTime,8,5}
          };
          // P008Z4 uses TOP 1 and a fetch size of 1, which fits S1146 since it only needs to know
          // whether a row exists.
          def= new CursorDef[] {
              new CursorDef("P008Z2", "scmdbuf",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP008Z2,100, GxCacheFrequency.OFF,true,false )
             ,new CursorDef("P008Z3", "SELECT [SobreEEEstado], [SobreEEExterno], [SobreeEENomArch], [EmpresaId], [SobreEEId] FROM [SobreEE] WITH (NOLOCK) WHERE ([EmpresaId] = @AV11EmpresaId) AND ([SobreeEENomArch] = @AV13filename) AND ([SobreEEExterno] = 1) AND ([SobreEEEstado] = 'AS') ORDER BY [EmpresaId] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP008Z3,100, GxCacheFrequency.OFF,true,false )
             ,new CursorDef("P008Z4", "SELECT TOP 1 [SobreEEId], [EmpresaId], [FEIDUnico], [FEFechaAlta], [FECabId] FROM [FEFactura] WITH (NOLOCK) WHERE [EmpresaId] = @AV11EmpresaId and [SobreEEId] = @AV14SobreEEID ORDER BY [EmpresaId], [SobreEEId] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP008Z4,1, GxCacheFrequency.OFF,false,true )
          };
       }
    }

    /// <summary>
    /// Writes the current row into slot 0 of each buffer, using 1-based column positions in SELECT
    /// order. Each wasNull call comes right after reading the column it tests.
    /// </summary>
    public void getResults( int cursor ,
                            IFieldGetter rslt ,
                            Object[] buf )
    {
       switch ( cursor )
       {
             case 0 :
                ((DateTime[]) buf[0])[0] = rslt.getGXDateTime(1);
                ((short[]) buf[1])[0] = rslt.getShort(2);
                ((string[]) buf[2])[0] = rslt.getString(3, 1);
                ((long[]) buf[3])[0] = rslt.getLong(4);
                ((string[]) buf[4])[0] = rslt.getVarchar(5);
                ((string[]) buf[5])[0] = rslt.getVarchar(6);
                ((long[]) buf[6])[0] = rslt.getLong(7);
                ((long[]) buf[7])[0] = rslt.getLong(8);
                break;
             // SobreEEEstado is read as a two-character string, and a NULL is also recorded in
             // buf[1].
             case 1 :
                ((string[]) buf[0])[0] = rslt.getString(1, 2);
                ((bool[]) buf[1])[0] = rslt.wasNull(1);
                ((short[]) buf[2])[0] = rslt.getShort(2);
                ((string[]) buf[3])[0] = rslt.getVarchar(3);
                ((bool[]) buf[4])[0] = rslt.wasNull(3);
                ((long[]) buf[5])[0] = rslt.getLong(4);
                ((long[]) buf[6])[0] = rslt.getLong(5);
                break;
             // FEFechaAlta is read as a date only (getGXDate), unlike cursor 0's date and time.
             case 2 :
                ((long[]) buf[0])[0] = rslt.getLong(1);
                ((bool[]) buf[1])[0] = rslt.wasNull(1);
                ((long[]) buf[2])[0] = rslt.getLong(2);
                ((string[]) buf[3])[0] = rslt.getVarchar(3);
                ((bool[]) buf[4])[0] = rslt.wasNull(3);
                ((DateTime[]) buf[5])[0] = rslt.getGXDate(4);
                ((long[]) buf[6])[0] = rslt.getLong(5);
                break;
       }
    }

    /// <summary>
    /// Parameters are bound by position, so their order must match the placeholders in each SQL
    /// text.
    /// </summary>
    public void setParameters( int cursor ,
                               IFieldSetter stmt ,
                               Object[] parms )
    {
       switch ( cursor )
       {
             case 0 :
                short sIdx = 0;
                // parms[0] and parms[1] are read as skip flags. A zero flag binds the matching
                // value from parms[2] or parms[3], and sIdx keeps the positions gap-free. For
                // example, with no cutoff only EmpresaId is bound, at position 1.
                if ( Convert.ToInt16(parms[0]) == 0 )
                {
                   sIdx = (short)(sIdx+1);
                   stmt.SetParameter(sIdx, (long)parms[2]);
                }
                if ( Convert.ToInt16(parms[1]) == 0 )
                {
                   sIdx = (short)(sIdx+1);
                   stmt.SetParameterDatetime(sIdx, (DateTime)parms[3]);
                }
                break;
             // Binds the company id and the joined attachment file name built in executePrivate.
             case 1 :
                stmt.SetParameter(1, (long)parms[0]);
                stmt.SetParameter(2, (string)parms[1]);
                break;
             // Binds the company id and the envelope id held in AV14SobreEEID.
             case 2 :
                stmt.SetParameter(1, (long)parms[0]);
                stmt.SetParameter(2, (long)parms[1]);
                break;
       }
    }

 }

}
