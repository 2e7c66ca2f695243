/*
 * Exercises KGnCword through its public calls against the KGnCwordWCF service hosted in this
 * process on port 18523. xUnit builds a new instance for each test, so each test opens its own
 * host in the field initializer and closes it in Dispose. The provider store of KGnCwordWCF is
 * static, though, and keeps what earlier tests wrote. The service mostly echoes or counts its
 * input, so most expected values follow from the arguments. Where they differ, they show
 * conversions KGnCword is expected to make, such as DBNull.Value going out as an empty string and
 * service faults coming back as COMException.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KGnCwordBD;
using Xunit;

namespace KactusBDAdmin.Tests
{
    // Cada prueba usa KGnCword como un cliente COM, contra el servidor sustituto abierto en este proceso.
    public class KGnCwordTests : IDisposable
    {
        const string Puerto = "18523";
        readonly ServiceHost host = KGnCwordWCF.Program.Abrir(Puerto);

        public void Dispose()
        {
            this.host.Close();
        }

        /// <summary>
        /// Returns a client already logged in as ana; the login must succeed because the service
        /// throws on every other call while its session has no user.
        /// </summary>
        static KGnCword Conectado()
        {
            KGnCword kactus = new KGnCword();
            kactus.Set_Appserver("localhost", Puerto);
            object datos;
            string error;
            Assert.Equal(0, kactus.ProgramLogin(new object[] { "ana", "clave" }, out datos, out error));
            return kactus;
        }

        [Fact]
        public void ProgramLogin_DevuelveElUsuarioOElError()
        {
            KGnCword kactus = new KGnCword();
            kactus.Set_Appserver("localhost", Puerto);
            object datos;
            string error;
            Assert.Equal(0, kactus.ProgramLogin(new object[] { "ana", "clave" }, out datos, out error));
            Assert.Equal(new object[] { "ana" }, (object[])datos);
            Assert.Equal(1, kactus.ProgramLogin(new object[] { "ana", "" }, out datos, out error));
            Assert.Equal("Usuario o clave no válidos", error);
        }

        [Fact]
        public void Generic_DevuelveLosValoresYEnviaDBNullComoVacio()
        {
            KGnCword kactus = Conectado();
            object datos;
            Assert.Equal(2, kactus.Generic(new object[] { "a", 7 }, out datos));
            Assert.Equal(new object[] { "a", 7 }, (object[])datos);
            // The service echoes pDataIN, so a single empty string in the result shows that
            // KGnCword sent DBNull.Value as a one-element array holding an empty string.
            Assert.Equal(1, kactus.Generic(DBNull.Value, out datos));
            Assert.Equal(new object[] { "" }, (object[])datos);
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFechaDelServidor()
        {
            Assert.InRange(Conectado().BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidasYAsignaEmpresa_LleganAlServidor()
        {
            // There is no result to check here: the calls pass if they raise nothing, and that
            // needs the logged-in session, since the service throws otherwise.
            KGnCword kactus = Conectado();
            kactus.ActualizarSalidas("KNM001");
            kactus.AsignaEmpresa(new object[] { "420" });
        }

        [Fact]
        public void BuscarPathProgramaArreglo_DevuelveUnaRutaPorPrograma()
        {
            object datos;
            Conectado().BuscarPathProgramaArreglo(new object[] { "KNM001", "KNM002" }, "-e", "A", "ana", out datos);
            // The service appends ".exe " and pStParams to each program, so "KNM001" with "-e"
            // gives "KNM001.exe -e".
            Assert.Equal(new object[] { "KNM001.exe -e", "KNM002.exe -e" }, (object[])datos);
        }

        [Fact]
        public void GenerarRMT_DevuelveLaCuentaDelServidor()
        {
            Assert.Equal(3, Conectado().GenerarRMT(new object[] { "a", "b", "c" }));
        }

        [Fact]
        public void EjecutarSQL_DevuelveLosDatosOElError()
        {
            KGnCword kactus = Conectado();
            object datos;
            string error;
            Assert.Equal(0, kactus.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
            Assert.Equal(new object[] { "SELECT 1" }, (object[])datos);
            Assert.Equal(1, kactus.EjecutarSQL(new object[] { "" }, out datos, out error));
            Assert.Equal("Sentencia vacía", error);
        }

        [Fact]
        public void Proveedor_GuardaElPaqueteYLoDevuelve()
        {
            KGnCword kactus = Conectado();
            byte[] paquete = { 1, 2, 3 };
            object dueno = null;
            object parametros = DBNull.Value;
            int errores, registros;
            // The service returns null from AS_ApplyUpdates, so DBNull.Value here is what KGnCword
            // is expected to turn that null into.
            Assert.Equal(DBNull.Value, kactus.AS_ApplyUpdates("qryEmpleados", paquete, 0, out errores, ref dueno));
            Assert.Equal(paquete, kactus.AS_GetRecords("qryEmpleados", -1, out registros, 0, null, ref parametros, ref dueno));
            Assert.Equal(1, registros);
            Assert.Equal("", parametros);
            // The provider store is shared by every session and test, so other names may be
            // present and only membership is checked.
            Assert.Contains("qryEmpleados", ((string)kactus.AS_GetProviderNames()).Split(','));
        }

        [Fact]
        public void Proveedor_DevuelveLoQueCalculaElServidor()
        {
            KGnCword kactus = Conectado();
            object dueno = "dueño";
            object parametros = "p";
            int registros;
            // The service returns Data[0], so getting an empty string back shows that DBNull.Value
            // went out as an array whose first item is empty.
            Assert.Equal("", kactus.AS_DataRequest("qryCargos", DBNull.Value));
            Assert.Equal("fila", kactus.AS_RowRequest("qryCargos", "fila", 1, ref dueno));
            Assert.Equal("dueño", kactus.AS_GetParams("qryCargos", ref dueno));
            kactus.AS_Execute("qryCargos", "DELETE FROM cargos", ref parametros, ref dueno);
            // AS_Execute stored the command text under qryCargos, so AS_GetRecords hands it back
            // as the data.
            Assert.Equal("DELETE FROM cargos", kactus.AS_GetRecords("qryCargos", -1, out registros, 0, "", ref parametros, ref dueno));
            Assert.Equal("", parametros);
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            KGnCword kactus = Conectado();
            kactus.Dispose();
            object datos;
            Assert.Throws<COMException>(() => kactus.Generic(new object[] { "a" }, out datos));
        }

        [Fact]
        public void FallaDelServidor_SeVuelveCOMExceptionConSuMensaje()
        {
            KGnCword kactus = new KGnCword();
            kactus.Set_Appserver("localhost", Puerto);
            object datos;
            COMException ex = Assert.Throws<COMException>(() => kactus.Generic(new object[] { "a" }, out datos));
            // Without a login, the service's Atiende throws a FaultException with this text, and
            // KGnCword is expected to pass it on as the COMException message.
            Assert.Equal("Debe ingresar al sistema", ex.Message);
        }

        [Fact]
        public void EjecutarSQL_ReconectaTrasPerderLaSesion()
        {
            KGnCword kactus = Conectado();
            this.host.Close();
            using (ServiceHost nuevo = KGnCwordWCF.Program.Abrir(Puerto))
            {
                object datos;
                string error;
                // Closing the host ended the session that held the login, so a 0 result needs
                // KGnCword to reconnect to the new host and repeat the login on its own.
                Assert.Equal(0, kactus.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
            }
        }
    }
}
