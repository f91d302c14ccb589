/*
 * Starts an Ox program, calls one of its functions by name through a one-element store, prints the
 * row and column counts of the matrix it returns, then frees both stores and shuts Ox down.
 */
using System;

namespace OxTestNile {
  class Program {
    static void Main(string[] args) {
      // start Ox
      if (Ox.OxMainCmd( "-r- arfima_est1") <= 1) {
        Console.WriteLine( "C#: Failed to start Ox program");
        return;
      }
      Console.WriteLine( "C#: Ox program successfully started");

      IntPtr str_in = Ox.OxStoreCreate(1);
      Ox.OxValSetString(str_in, "run_arfima");
      IntPtr str_out = Ox.OxStoreCreate(1);
      if (Ox.FOxCallBack( str_in, str_out, IntPtr.Zero, 0) != 1) {
        Console.WriteLine( "C#: Failed to call Test::Print");
        return;
      }
      int nrMatrows = Ox.OxValGetMatr( str_out);
      int nrMatcols = Ox.OxValGetMatc( str_out);
      Console.WriteLine( "C#: Return value is a " + nrMatrows.ToString() + " x " + nrMatcols.ToString() + " matrix");
      Ox.OxStoreDelete( str_out, 1);
      Ox.OxStoreDelete( str_in, 1);

      // close and exit
      Ox.OxRunExit();
      Ox.OxMainExit();
    }
  }
}
