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

        static KGnCword Conectado(string puerto = Puerto)
        {
            KGnCword kactus = new KGnCword();
            kactus.Set_Appserver("localhost", puerto);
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
    }
}
