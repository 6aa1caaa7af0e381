namespace ObnoRen
{
    /// <summary>
    /// Los mismos datos que frm_configHotel, de la inmobiliaria.
    /// </summary>
    public class frm_configInmobiliaria : frm_configHotel
    {
        public frm_configInmobiliaria() : base(true)
        {
            Text = "Información de la inmobiliaria";
            lbl_argumento.Text = "Datos de la inmobiliaria";
        }
    }
}
