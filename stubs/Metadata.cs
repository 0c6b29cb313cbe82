// Stand-in for the runtime's class loader: finds a procedure by its full name among the loaded
// assemblies when it is called.
using System;
using System.Linq;

namespace GeneXus.Metadata {
   public static class ClassLoader
   {
      public static void Execute( string staticName ,
                                  string fullName ,
                                  Object[] constructorArgs ,
                                  string method ,
                                  Object[] args )
      {
         Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
         if ( type == null )
         {
            throw new TypeLoadException(fullName + " is in no loaded assembly.");
         }
         type.GetMethod(method).Invoke(Activator.CreateInstance(type, constructorArgs), args);
      }
   }

}
