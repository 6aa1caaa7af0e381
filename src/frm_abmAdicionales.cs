/*
 * Catalog window tied to the place type given at construction. It lists that type's extras, saves
 * and deletes them through ctrlLugares, and after each change calls ActualizarGrillaPrincipal.
 */
using System.Collections;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Extra items (places) of a type that is not a unit type.
    /// </summary>
    public class frm_abmAdicionales : frm_abmCatalogo
    {
        private readonly cTipoLugar _tipo;

        public frm_abmAdicionales(cTipoLugar tipo)
            : base("Adicionales: " + tipo.Descripcion)
        {
            _tipo = tipo;
        }

        protected override IList Lista(string filtro)
        {
            return Filtrar(new ctrlAdicionales().DevolverLista(_tipo), filtro);
        }

        protected override void Guardar(object viejo, string nombre)
        {
            // The new cLugar always takes _tipo, so an edit can change the name but never the
            // type.
            ActualizarGrillaPrincipal(new ctrlLugares().Guardar((cLugar)viejo, new cLugar(nombre, _tipo)));
        }

        protected override void Eliminar(object o)
        {
            new ctrlLugares().Eliminar((cLugar)o);
            // Null is passed because after a delete there is no saved place to hand over.
            ActualizarGrillaPrincipal(null);
        }
    }
}
