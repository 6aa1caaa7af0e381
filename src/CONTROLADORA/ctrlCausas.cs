using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Causas: ocupaciones que bloquean un lugar sin reserva.
    /// </summary>
    public class ctrlCausas
    {
        public ctrlCausas()
        {
        }

        public cRegistro Eliminar(cCausa causa)
        {
            cBaseDatos.Ejecutar("DELETE FROM Ocupaciones WHERE id = @p0", causa.ID());
            ctrlOcupaciones._ocupaciones.Remove(causa.ID());
            return new cRegistro(causa.ID(), 0, 0, 0, 0, false, false, false);
        }
    }
}
