/*
 * Starts the Windows Forms program: a splash form runs first. Only if it reports a working
 * connection does the main form open, using the controllers and occupations the splash prepared.
 */
using System;
using CONTROLADORA;
using System.Windows.Forms;
using CLASES;


namespace ObnoRen
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            frm_splashScreem frmCarga = new frm_splashScreem();
            Application.Run(frmCarga);
            if (frmCarga.ConeccionCorrecta)
                Application.Run(new Frm_index(frmCarga.CtrlConf,frmCarga.CtrlUnidades,frmCarga.CtrlReservas,frmCarga.CtrlCaja, frmCarga.Ocupaciones));
        }
    }
}
