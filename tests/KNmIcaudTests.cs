using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Xunit;

namespace KNmIcaudBD.Tests
{
    /// <summary>
    /// Drives KNmIcaud as a COM caller does, over WCF, against the stand-in application server.
    /// </summary>
    public class KNmIcaudTests : IClassFixture<Servidor>
    {
        /// <summary>
        /// This is the text that ends the client's COMException when the connection was dropped or
        /// a call timed out.
        /// </summary>
        private const string Inactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        private readonly Servidor servidor;

        public KNmIcaudTests(Servidor servidor)
        {
            this.servidor = servidor;
        }

        private KNmIcaud Conectar(bool ingresar = true)
        {
            KNmIcaud cliente = new KNmIcaud();
            cliente.Set_Appserver("127.0.0.1", servidor.Puerto);
            if (ingresar)
            {
                object salida;
                string error;
                Assert.Equal(0, cliente.ProgramLogin(new object[] { "ana" }, out salida, out error));
            }
            return cliente;
        }

        /// <summary>
        /// Runs the call against a paused server with a two-second operation timeout on the
        /// client's channel in place of its one-minute default, and returns what it throws. The
        /// server is then restarted: once resumed, Mono stalls new sessions for a minute after it
        /// fails to answer the call on the dropped connection.
        /// </summary>
        private Exception TiempoAgotado(KNmIcaud cliente, Action llamada)
        {
            // This reaches the client's private channel field by name. If that field is renamed,
            // GetField returns null and this line throws NullReferenceException.
            object canal = typeof(KNmIcaud).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cliente);
            ((IContextChannel)canal).OperationTimeout = TimeSpan.FromSeconds(2);
            // The server is paused rather than killed, so the connection stays open and the call
            // waits out the two-second timeout instead of failing at once.
            servidor.Pausar();
            try
            {
                return Record.Exception(llamada);
            }
            finally
            {
                // This runs in finally, so later tests get a working server even when the call did
                // not throw as expected.
                servidor.Detener();
                servidor.Iniciar();
            }
        }

        [Fact]
        public void ProgramLogin_DevuelveElUsuarioOElErrorDelServidor()
        {
            using (KNmIcaud cliente = Conectar(false))
            {
                object salida;
                string error;
                Assert.Equal(0, cliente.ProgramLogin(new object[] { "ana" }, out salida, out error));
                Assert.Equal(new object[] { "ana" }, (object[])salida);

                // An empty user is refused with 1. Since it was not accepted, the session keeps
                // the user from the earlier login.
                Assert.Equal(1, cliente.ProgramLogin(new object[] { "" }, out salida, out error));
                Assert.Contains("obligatorio", error);
            }
        }

        [Fact]
        public void Generic_DevuelveLosItemsYDBNullVaComoTextoVacio()
        {
            using (KNmIcaud cliente = Conectar())
            {
                object salida;
                Assert.Equal(2, cliente.Generic(new object[] { "uno", 2 }, out salida));
                Assert.Equal(new object[] { "uno", 2 }, (object[])salida);

                // DBNull.Value does not go out as null. It arrives as one empty string, so the
                // count is 1.
                Assert.Equal(1, cliente.Generic(DBNull.Value, out salida));
                Assert.Equal(new object[] { "" }, (object[])salida);
            }
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFechaDelServidor()
        {
            using (KNmIcaud cliente = Conectar(false))
            {
                // Client and server share this machine's clock, so one minute of tolerance only
                // needs to cover the round trip.
                Assert.True(Math.Abs((cliente.BuscarFechaServidor() - DateTime.Now).TotalMinutes) < 1);
            }
        }

        [Fact]
        public void ActualizarSalidasYAsignaEmpresa_ExigenIngresar()
        {
            using (KNmIcaud cliente = Conectar(false))
            {
                // Before a login, the server's fault reaches the caller as a COMException that
                // carries the server's message.
                COMException exc = Assert.Throws<COMException>(() => cliente.ActualizarSalidas("NM001"));
                Assert.Contains("ProgramLogin", exc.Message);
                exc = Assert.Throws<COMException>(() => cliente.AsignaEmpresa(new object[] { "01" }));
                Assert.Contains("ProgramLogin", exc.Message);
            }
            using (KNmIcaud cliente = Conectar())
            {
                cliente.ActualizarSalidas("NM001");
                cliente.AsignaEmpresa(new object[] { "01" });
            }
        }

        [Fact]
        public void BuscarPathProgramaArreglo_DevuelveElArregloYLosTresTextos()
        {
            using (KNmIcaud cliente = Conectar())
            {
                object salida;
                cliente.BuscarPathProgramaArreglo(new object[] { "NM001" }, "p", "A", "ana", out salida);
                Assert.Equal(new object[] { "NM001", "p", "A", "ana" }, (object[])salida);
            }
        }

        [Fact]
        public void GenerarRMT_DevuelveLaCantidad()
        {
            using (KNmIcaud cliente = Conectar())
            {
                Assert.Equal(3, cliente.GenerarRMT(new object[] { "a", "b", "c" }));
            }
        }

        [Fact]
        public void EjecutarSQL_DevuelveLosItemsSinError()
        {
            using (KNmIcaud cliente = Conectar())
            {
                object salida;
                string error;
                Assert.Equal(1, cliente.EjecutarSQL(new object[] { "SELECT COD_EMPR FROM GN_EMPRE" }, out salida, out error));
                Assert.Equal(new object[] { "SELECT COD_EMPR FROM GN_EMPRE" }, (object[])salida);
                Assert.Equal("", error);

                // The server may already have run a statement whose answer timed out, so it is
                // reported and not sent again.
                Exception exc = TiempoAgotado(cliente, () => cliente.EjecutarSQL(new object[] { "UPDATE GN_EMPRE SET NOM_EMPR = 'A'" }, out salida, out error));
                Assert.IsType<COMException>(exc);
                Assert.EndsWith(Inactividad, exc.Message);
            }
        }

        [Fact]
        public void Procesos_DevuelvenLosItemsSinError()
        {
            using (KNmIcaud cliente = Conectar())
            {
                object[] entrada = { "x", 1 };
                object salida;
                string error;
                Assert.Equal(2, cliente.procesar(entrada, out salida, out error));
                Assert.Equal(entrada, (object[])salida);
                Assert.Equal(2, cliente.progreso(entrada, out salida, out error));
                Assert.Equal(entrada, (object[])salida);
                Assert.Equal(2, cliente.procTerceros(entrada, out salida, out error));
                Assert.Equal(entrada, (object[])salida);
                Assert.Equal(2, cliente.procesarV2(entrada, out salida, out error));
                Assert.Equal(entrada, (object[])salida);
                Assert.Equal("", error);
            }
        }

        [Fact]
        public void AS_ApplyUpdatesYAS_GetRecords_LeenElRegistroConCualquierParams()
        {
            using (KNmIcaud cliente = Conectar())
            {
                object owner = null;
                int errores;
                // The server returns null, which the client hands back as DBNull.Value.
                Assert.Equal(DBNull.Value, cliente.AS_ApplyUpdates("clientes", new object[] { "1", "ana" }, 0, out errores, ref owner));
                Assert.Equal(0, errores);

                // DBNull, an int and an array are each accepted as Params, and each time Params
                // comes back as an empty string.
                foreach (object dado in new object[] { DBNull.Value, 5, new object[] { "a", 1 } })
                {
                    object parametros = dado;
                    int leidos;
                    object registros = cliente.AS_GetRecords("clientes", -1, out leidos, 0, null, ref parametros, ref owner);
                    Assert.Equal(1, leidos);
                    Assert.Equal(new object[] { new object[] { "1", "ana" } }, (object[])registros);
                    Assert.Equal("", parametros);
                }

                // The server may already have applied a delta whose answer timed out, so it is
                // reported and not sent again.
                Exception exc = TiempoAgotado(cliente, () => cliente.AS_ApplyUpdates("clientes", new object[] { "2", "eva" }, 0, out errores, ref owner));
                Assert.IsType<COMException>(exc);
                Assert.EndsWith(Inactividad, exc.Message);
            }
        }

        [Fact]
        public void AS_ExecuteYAS_GetParams_GuardanLosParamsDelProveedor()
        {
            using (KNmIcaud cliente = Conectar())
            {
                object owner = null;
                object parametros = new object[] { "desde", 2026 };
                cliente.AS_Execute("nomina", "", ref parametros, ref owner);
                Assert.Equal(new object[] { "desde", 2026 }, (object[])cliente.AS_GetParams("nomina", ref owner));
                // Only "nomina" appears because this client's session has touched no other
                // provider.
                Assert.Equal("nomina", cliente.AS_GetProviderNames());
            }
        }

        [Fact]
        public void AS_DataRequestYAS_RowRequest_DevuelvenLoEnviado()
        {
            using (KNmIcaud cliente = Conectar())
            {
                Assert.Equal(new object[] { "" }, (object[])cliente.AS_DataRequest("clientes", DBNull.Value));
                Assert.Equal(new object[] { "a" }, (object[])cliente.AS_DataRequest("clientes", new object[] { "a" }));
                // An int is not wrapped into an array. The client reports the cast failure as a
                // COMException that starts with the exception's type name.
                COMException exc = Assert.Throws<COMException>(() => cliente.AS_DataRequest("clientes", 5));
                Assert.StartsWith("System.InvalidCastException", exc.Message);

                object owner = null;
                Assert.Equal("fila", cliente.AS_RowRequest("clientes", "fila", 0, ref owner));
            }
        }

        [Fact]
        public void ConexionCaida_GenericFallaYEjecutarSQLReconectaEIngresaDeNuevo()
        {
            // Both clients log in before the restart, so both hold sessions the new server process
            // does not know.
            KNmIcaud cliente = Conectar();
            KNmIcaud otro = Conectar();
            servidor.Detener();
            servidor.Iniciar();

            object salida;
            // Generic does not reconnect, so its first call after the restart fails.
            COMException exc = Assert.Throws<COMException>(() => cliente.Generic(new object[] { "uno" }, out salida));
            Assert.EndsWith(Inactividad, exc.Message);

            string error;
            // EjecutarSQL reconnects and logs in again on its own, so the same call succeeds
            // without a new ProgramLogin.
            Assert.Equal(1, cliente.EjecutarSQL(new object[] { "uno" }, out salida, out error));
            Assert.Equal(new object[] { "uno" }, (object[])salida);
            cliente.Dispose();

            // AS_Execute does not retry. Its second failure faults the channel, which Dispose
            // must then abort rather than close.
            object owner = null;
            object parametros = "";
            Assert.Throws<COMException>(() => otro.AS_Execute("nomina", "", ref parametros, ref owner));
            Assert.Throws<COMException>(() => otro.AS_Execute("nomina", "", ref parametros, ref owner));
            otro.Dispose();
        }

        [Fact]
        public void Dispose_CierraElCanalYSinConexionNoHaceNada()
        {
            // Calls after Dispose throw COMException. Dispose on a client that never connected
            // must not throw.
            KNmIcaud cliente = Conectar();
            cliente.Dispose();
            object salida;
            Assert.Throws<COMException>(() => cliente.Generic(new object[] { "uno" }, out salida));

            new KNmIcaud().Dispose();
        }
    }
}
