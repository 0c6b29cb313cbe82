// Stand-in for the runtime's procedure base class, written from its callers in src/: the context,
// IsMain, the message list, initialize and exitApplication.
using System;
using GeneXus.Application;

namespace GeneXus.Procedure {
   public abstract class GXProcedure
   {
      protected IGxContext context ;
      protected bool IsMain ;
      protected MessageList GX_msglist = new MessageList();

      public abstract void initialize( );

      /// <summary>
      /// A stand-alone run ends when Main returns, so this ends nothing.
      /// </summary>
      protected void exitApplication( )
      {
      }
   }

   /// <summary>
   /// Prints each item on standard output.
   /// </summary>
   public class MessageList
   {
      public void addItem( string item )
      {
         Console.WriteLine(item);
      }
   }

}
