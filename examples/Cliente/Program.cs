// Does the COM host's part: the Kactus DataSnap client creates KBpPapre, connects it and logs in.
// Arguments: host port user password.
namespace Cliente
{
    using System;

    using KBpPapreBD;

    /// <summary>
    /// Prints each call's result whatever the login returned, so a failed login still goes on to
    /// the calls below.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var papre = new KBpPapre();
            // Host and port come from the first two arguments; with fewer than four arguments the
            // indexing here or below throws.
            papre.Set_Appserver(args[0], args[1]);
            object salida;
            string error;
            // Zero marks a successful login.
            int resultado = papre.ProgramLogin(new object[] { args[2], args[3] }, out salida, out error);
            Console.WriteLine("ProgramLogin: " + resultado + " " + error);
            Console.WriteLine("BuscarFechaServidor: " + papre.BuscarFechaServidor());
            Console.WriteLine("AS_GetProviderNames: " + papre.AS_GetProviderNames());
            papre.Dispose();
        }
    }
}
