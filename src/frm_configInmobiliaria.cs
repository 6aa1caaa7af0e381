namespace ObnoRen
{
    /// <summary>
    /// The same data as frm_configHotel, for the real-estate agency.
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
