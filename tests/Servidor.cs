using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace KNmIcaudBD.Tests
{
    /// <summary>
    /// Runs the stand-in application server (stubs/AppServer) under Mono on a free loopback port.
    /// </summary>
    public class Servidor : IDisposable
    {
        public string Puerto { get; private set; }
        private Process proceso;

        public Servidor()
        {
            // Port 0 lets the system pick a free loopback port. The listener is stopped so that
            // the Mono server can bind that port.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            Puerto = ((IPEndPoint)libre.LocalEndpoint).Port.ToString();
            libre.Stop();
            Iniciar();
        }

        public void Iniciar()
        {
            string raiz = AppContext.BaseDirectory;
            // This climbs from the test output folder to the folder holding the solution file. If
            // no ancestor holds it, the walk ends in an exception.
            while (!File.Exists(Path.Combine(raiz, "KNmIcaudBD.slnx")))
            {
                raiz = Path.GetDirectoryName(raiz.TrimEnd(Path.DirectorySeparatorChar));
            }
            ProcessStartInfo inicio = new ProcessStartInfo("mono", Path.Combine(raiz, "stubs/AppServer/bin/Debug/net48/AppServer.exe") + " " + Puerto);
            inicio.RedirectStandardOutput = true;
            ManualResetEventSlim escuchando = new ManualResetEventSlim();
            proceso = new Process { StartInfo = inicio };
            // The server prints "Escuchando" only after host.Open, so tests start once the port
            // accepts connections. Startup that takes more than 30 seconds fails the fixture.
            proceso.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith("Escuchando")) { escuchando.Set(); } };
            proceso.Start();
            proceso.BeginOutputReadLine();
            if (!escuchando.Wait(TimeSpan.FromSeconds(30)))
            {
                throw new InvalidOperationException("The stand-in server did not start");
            }
        }

        public void Detener()
        {
            // Waiting for the exit frees the port before Iniciar starts a new process on it. Kill
            // also ends a process stopped by Pausar.
            proceso.Kill();
            proceso.WaitForExit();
        }

        /// <summary>
        /// Stops the server process with SIGSTOP, so that calls wait unanswered until Detener.
        /// </summary>
        public void Pausar()
        {
            // SIGSTOP leaves the process and its sockets in place, so clients stay connected but
            // get no answer.
            Process.Start("kill", "-STOP " + proceso.Id).WaitForExit();
        }

        public void Dispose()
        {
            Detener();
        }
    }
}
