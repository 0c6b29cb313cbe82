/*
 * xUnit tests that run the procedures against a fresh SQLite file and then read the results back.
 * Database creates the file from schema.sql plus the rows a test gives. It then points
 * DATASTORE_DEFAULT at the file, so the next procedure's new context opens it through
 * LoadDataStores. Sql and Unprocessed check the outcome over their own connection, which is
 * separate from the procedure's. One test also captures standard output, and another checks a log
 * file in the working directory.
 */
using System;
using System.IO;
using System.Threading;
using GeneXus.Programs;
using Microsoft.Data.Sqlite;
using Xunit;

// DATASTORE_DEFAULT, the working directory and standard output are process-wide, so every test
// is in this one class and runs alone.
public class JobTests
{
   /// <summary>
   /// Gives the same text form the data store uses for dates. Day(-7, -1) is 23:59:59 on the day
   /// eight days back, one second before midnight seven days ago.
   /// </summary>
   static string Day( int days, int seconds = 0 ) => DateTime.Today.AddDays(days).AddSeconds(seconds).ToString("yyyy-MM-dd HH:mm:ss");

   // A fresh database from src/schema.sql with the given rows, named by DATASTORE_DEFAULT.
   static string Database( string rows )
   {
      // A new GUID name keeps each test's file apart from files left by other runs.
      string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
      Sql(file, File.ReadAllText("schema.sql") + rows);
      // This must be set before the procedure is constructed, because LoadDataStores reads the
      // variable in the constructor.
      Environment.SetEnvironmentVariable("DATASTORE_DEFAULT", file);
      return file;
   }

   static object Sql( string file, string sql )
   {
      // With pooling off, disposing the connection releases the file instead of keeping it open in
      // a pool.
      using var connection = new SqliteConnection("Data Source=" + file + ";Pooling=False");
      connection.Open();
      using var cmd = connection.CreateCommand();
      cmd.CommandText = sql;
      // This returns the first column of the first row. A script of INSERTs yields null, and an
      // empty group_concat yields DBNull, which Unprocessed turns into null.
      return cmd.ExecuteScalar();
   }

   // The ids of the company's mails set unprocessed, in order.
   static string Unprocessed( string file, int empresa ) =>
      Sql(file, $"SELECT group_concat(MailMensajeId) FROM (SELECT MailMensajeId FROM MailMensaje WHERE EmpresaId = {empresa} AND MailMensajeProcesado = 0 ORDER BY 1)") as string;

   /// <summary>
   /// {0} takes the send date through string.Format. Mail 1's attachment ' fact1 ' and ' xml' must
   /// be trimmed to match 'fact1.xml'.
   /// </summary>
   const string Mails = @"
INSERT INTO MailMensaje VALUES (1,1,'{0}','E',1),(1,2,'{0}','E',1),(1,3,'{0}','S',1),(2,1,'{0}','E',1);
INSERT INTO MailMensajeAdjuntos VALUES (1,1,1,'fact1 ',' xml'),(1,2,1,'fact2','xml'),(1,3,1,'fact2','xml'),(2,1,1,'fact2','xml');
INSERT INTO SobreEE VALUES (1,10,'AS',1,'fact1.xml'),(1,20,'AS',1,'fact2.xml'),(2,20,'AS',1,'fact2.xml');
INSERT INTO FEFactura VALUES (1,'2026-01-01',1,10,'u1');";

   [Fact]
   public void ReprocessSetsMailsWithoutInvoiceUnprocessedAndPrintsTotals()
   {
      string file = Database(string.Format(Mails, Day(-30)));
      TextWriter console = Console.Out;
      var output = new StringWriter();
      Console.SetOut(output);
      try
      {
         prcreprocesacorreos.Main(new[] {"1", "X"});
      }
      finally
      {
         Console.SetOut(console);
      }
      // Removing "\r" lets the comparison pass whatever newline the platform writes.
      Assert.Equal("&CantidadMailEntradaProcesado:   2\n&CantidadSobres:   2\n&CantidadComprobantes:   1\n", output.ToString().Replace("\r", ""));
      // Mail 2's envelope has no invoice; mail 3 is outgoing but has the envelope's file name.
      Assert.Equal("2,3", Unprocessed(file, 1));
      Assert.Null(Unprocessed(file, 2));
   }

   [Fact]
   public void PmReadsOnlyMailsSentSinceTheCutoff()
   {
      // Mail 1 is one second older than the seven-day cutoff from Parm, while mail 2 is exactly on
      // it.
      string file = Database(@"
INSERT INTO MailMensaje VALUES (1,1,'" + Day(-7, -1) + "','E',1),(1,2,'" + Day(-7) + @"','E',1);
INSERT INTO MailMensajeAdjuntos VALUES (1,1,1,'a','xml'),(1,2,1,'b','xml');
INSERT INTO SobreEE VALUES (1,10,'AS',1,'a.xml'),(1,20,'AS',1,'b.xml');
INSERT INTO Parm VALUES ('CANTDIASMAILREPROCESAR','7');");
      new prcreprocesacorreos().execute(1, "PM");
      Assert.Equal("2", Unprocessed(file, 1));
   }

   [Fact]
   public void ModeOneFindsTheEnvelopesMailsByTrimmedFileName()
   {
      string file = Database(@"
INSERT INTO MailMensaje VALUES (1,1,'2026-01-01 00:00:00','E',1),(1,2,'2026-01-01 00:00:00','E',1),(2,1,'2026-01-01 00:00:00','E',1);
INSERT INTO MailMensajeAdjuntos VALUES (1,1,1,' fact ','xml '),(1,2,1,'fact','pdf'),(2,1,1,'fact','xml');
INSERT INTO SobreEE VALUES (1,20,'AS',1,'fact.xml');");
      // Mode 1, company 1, envelope 20, and mail id 0, which mode 1 ignores. ' fact ' and 'xml '
      // trim to 'fact.xml', while 'fact.pdf' misses. Company 2's mail is never scanned.
      new prcmailprocesadofalse().execute(1, 1, 0, 20);
      Assert.Equal("1", Unprocessed(file, 1));
      Assert.Null(Unprocessed(file, 2));
   }

   [Fact]
   public void SubmittedReprocessDoesTheSameWorkInTheBackground()
   {
      string file = Database(string.Format(Mails, Day(-30)));
      new prcreprocesacorreos().executeSubmit(1, "X");
      // The check polls up to 100 times at 100 ms, about 10 seconds, for the background run to
      // finish.
      for ( int i = 0; i < 100 && Unprocessed(file, 1) != "2,3"; i++ )
      {
         Thread.Sleep(100);
      }
      Assert.Equal("2,3", Unprocessed(file, 1));
   }

   [Fact]
   public void DebugTextIsAppendedToTheProgramsLogByName()
   {
      // A unique name ensures the log starts empty, so exactly two lines are expected.
      string progName = "prog" + Guid.NewGuid().ToString("N");
      new prcdebugfile2().execute(progName, "first");
      new prcdebugfile2().execute(progName, "second");
      string[] lines = File.ReadAllLines(progName + ".log");
      // The file is deleted before the asserts, so a failing assert still leaves no log behind.
      File.Delete(progName + ".log");
      Assert.Equal(2, lines.Length);
      Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d first$", lines[0]);
      Assert.EndsWith(" second", lines[1]);
   }
}
