/*
 * Catalog of repair types, each with only a name. `Lista`, `Guardar` and `Eliminar` forward to
 * `ctrlTiposReparaciones`, filtering the list through `Filtrar`.
 */
using System.Collections;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Repair types of the units.
    /// </summary>
    public class frm_abmTiposReparaciones : frm_abmCatalogo
    {
        private ctrlTiposReparaciones _ctrl = new ctrlTiposReparaciones();

        public frm_abmTiposReparaciones()
            : base("ABM Tipos de reparaciones")
        {
        }

        protected override IList Lista(string filtro)
        {
            return Filtrar(_ctrl.DevolverLista(), filtro);
        }

        protected override void Guardar(object viejo, string nombre)
        {
            // The old item, null when adding, goes with a fresh type built from the name.
            _ctrl.Guardar((cTipoReparacion)viejo, new cTipoReparacion(nombre));
        }

        protected override void Eliminar(object o)
        {
            _ctrl.Eliminar((cTipoReparacion)o);
        }
    }
}
