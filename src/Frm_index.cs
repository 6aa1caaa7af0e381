/*
 * Hosts the reservation grid and the menus around it, and holds the controllers that the
 * constructor receives. Right-clicking a unit panel opens a menu with two submenus, one to change
 * the unit's condition type and one to change its reservation type. The panel travels from the
 * menu's Opening handler to the submenu's MouseEnter handler through Tag properties, and on to the
 * click handler. The login handler signs a user in and enables menus by permission. When no users
 * exist, it instead runs a first-run wizard of chained dialogs that repeat until the hotel data,
 * an owner, an account, a contract and a unit are all saved.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CONTROLES;
using CONTROLADORA;
using Newtonsoft.Json;

namespace ObnoRen
{
    /// <summary>
    /// frm_index es el formulario contenedor del los paneles de la gestion de reservas, es el inicio del sistema,
    /// por lo tanto contiene a todas las instancias de las controladoras y dependoendo de las unidades de este
    /// instanciara a todos los paneles necesario y los coordinara para poder representar todas las reservaciones 
    /// de una unidad durante un mes(este mes es la unidad del formulario por defecto).
    /// </summary>
    /// <remarks>
    /// Lo principal en esta clase es la inicializacion y actualizacion de los paneles, aqui se manejan los eventos
    /// que implican cambios de mes, aparicion y desaparicion de unidadesde la lista, o cambios en la grilla.
    /// Otra posibilidad es realizar reservas, que ya se cuentan con opciones viables al hacer clic derecho en una unidad
    /// </remarks>
    public partial class Frm_index : Form
    {
        // controladoras
        private ctrlConfiguracion _ctrlConf;
        /// <summary>
        /// Set once by the constructor. Both context-menu click handlers use it to save a unit's
        /// new condition type or reservation type.
        /// </summary>
        private ctrlUnidades _ctrlUnidades;
        private ctrlReservas _ctrlReservas;
        private ctrlCajas _ctrlCaja;
        private ctrlOcupaciones _Ocupaciones;
        
        // atributos
        private ButtonImages btn = new ButtonImages();
        /// <summary>
        /// ShowDialog is called on this form by AbrirEnOtroHilo, so it must be assigned before that
        /// method runs. It starts as null and nothing here assigns it.
        /// </summary>
        Form _frm = null;
        /// <summary>
        /// The grid helpers start as null, and the constructor does not create them.
        /// </summary>
        ctrlPanelContenedorOcupaciones _PanelOcupaciones = null;
        ctrlPanelesDias _panelesDias = null;
        cEstadoGrillaOcupaciones _estadoGrilla = null;
        /// <summary>
        /// ShowDialog blocks the calling thread until the dialog closes, so this method returns
        /// only after _frm is dismissed.
        /// </summary>
        private void AbrirEnOtroHilo()
        {
            _frm.ShowDialog();
        }

        /// <summary>
        /// Constructor del contenedor de paneles.
        /// </summary>
        /// <param name="confi">Contolador de configuraciones del sistema.</param>
        /// <param name="unidades">Controlador de unidades registradas.</param>
        /// <param name="reservas">Controlador de reservas registradas.</param>
        /// <param name="cajas">Controlador de cajas abiertas y movimientos, cajas cerradas.</param>
        /// <param name="ocupaciones">Controlador de las ocupaciones que se producen en el establecimiento.</param>
        public Frm_index(ctrlConfiguracion confi, ctrlUnidades unidades, ctrlReservas reservas, ctrlCajas cajas, ctrlOcupaciones ocupaciones)
        {
            // The controllers are stored exactly as given, with no null check. A null argument
            // only shows up later, when a handler that uses it runs.
            _ctrlCaja = cajas;
            _ctrlReservas = reservas;
            _ctrlUnidades = unidades;
            _Ocupaciones = ocupaciones;
            _ctrlConf = confi;
            // Builds the designer controls, including the menus and context menus whose handlers
            // appear below. The controller fields are already set by the time this runs.
            InitializeComponent();
        }

        private void hilo()
        {
        }

        #region CAMBIAR ESTADOS DE LA RESERVA O BAJAR CARRITO DE RESERVA/VER COMPROBANTE
        /// <summary>
        /// Rebuilds the "change condition" submenu each time the mouse enters it. The new submenu
        /// lists every condition type except the one the unit has now, each with a small colour
        /// swatch.
        /// </summary>
        private void tsm_cambiarCondicion_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem tsm =(ToolStripMenuItem)sender;
                // GetCurrentParent returns the strip that hosts the item, which is expected to be
                // the unit context menu. Any other host makes the cast throw, and the catch below
                // shows the error.
                ContextMenuStrip cms = (ContextMenuStrip)tsm.GetCurrentParent();

                // SourceControl is null when the menu was not opened over a control. In that case
                // the submenu is left as it is.
                if (cms.SourceControl != null)
                {
                    // The panel was stored in the menu's Tag by cms_opcionesUnidad_Opening. That
                    // handler must run before this one, or the Tag holds no PanelLugar.
                    PanelLugar p = (PanelLugar)cms.Tag;

                    // The panel's place is treated as a unit. Its current condition is read so
                    // that its type can be left out of the choices.
                    CLASES.cCondicion condicion = ((CLASES.cUnidad)p.oLugar).Condicion;
    
                    // The submenu is rebuilt every time the mouse enters it. Without clearing,
                    // each hover would append another full copy of the list. The old swatches
                    // are freed.
                    foreach (ToolStripItem viejo in tsm.DropDownItems) viejo.Image.Dispose();
                    tsm.DropDownItems.Clear();
                    // The panel is stored on the parent item so that cmsCambiarTipoCondicion_Click
                    // can reach it through the clicked child's OwnerItem.
                    tsm.Tag =p;

                  // A new controller is made, and the type list is fetched again on every hover,
                  // so the submenu follows the current list of condition types.
                  ctrlTiposCondiciones ctrlTipos = new ctrlTiposCondiciones();

                    foreach (CLASES.cTipoCondicion estado in ctrlTipos.DevolverLista())
                    {
                        // Leaves out the unit's current condition type, so choosing an entry
                        // always means changing to a different type.
                        if (estado != condicion.TipoCondicion)
                        {
                            // A 5 by 5 bitmap is filled one pixel at a time, 25 SetPixel calls in
                            // all, with the type's colour. It becomes the menu item's swatch and
                            // is disposed on the next rebuild.
                            Bitmap img=new Bitmap(5,5);

                            for(int x=0;x<5;x++)
                                for(int y=0;y<5;y++)
                                    img.SetPixel(x,y,estado.oColor().COLOR);

                            // This constructor sets the text and image and attaches
                            // cmsCambiarTipoCondicion_Click as the click handler in one step.
                            ToolStripMenuItem hijo = new ToolStripMenuItem(estado.Nombre, img, cmsCambiarTipoCondicion_Click);
                            // The chosen type rides on the child's Tag, and the click handler
                            // reads it back from there.
                            hijo.Tag = estado;
                            tsm.DropDownItems.Add(hijo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a bad cast or a controller error, is shown in a message
                // dialog instead of being passed on, and the menu stays open.
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Records which unit panel the context menu was opened over, so that both submenu handlers
        /// can find it in the menu's Tag.
        /// </summary>
        private void cms_opcionesUnidad_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                ContextMenuStrip mnu = (ContextMenuStrip)sender;
                // The menu is expected to open over a Label whose Parent is a PanelLugar. Any
                // other source control throws here, and the error is reported by the catch below.
                Label lbl = (Label)mnu.SourceControl;
                // This Tag is the hand-off point that tsm_cambiarCondicion_MouseEnter and
                // tsm_cambiaArmado_MouseEnter both read.
                mnu.Tag = (PanelLugar)lbl.Parent;
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Uses the same rebuild-on-hover pattern as the condition submenu, but lists reservation
        /// types without images. Its old entries are simply cleared, with no image to dispose.
        /// </summary>
        private void tsm_cambiaArmado_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem tsm = (ToolStripMenuItem)sender;
                ContextMenuStrip cms = (ContextMenuStrip)tsm.GetCurrentParent();

                // Same guard as the condition submenu: with no source control, the list is not
                // rebuilt.
                if (cms.SourceControl != null)
                {
                    PanelLugar p = (PanelLugar)cms.Tag;

                        // The unit's condition also carries its current reservation type, which is
                        // used below to leave that type out of the list.
                        CLASES.cCondicion condicion = ((CLASES.cUnidad)p.oLugar).Condicion;

                        tsm.DropDownItems.Clear();
                        // The panel is stored on the parent item for cmsCambiarTipoArmado_Click,
                        // which reads it back through OwnerItem.
                        tsm.Tag = p;

                       ctrlTiposReservas ctrlTipos = new ctrlTiposReservas();

                        foreach (CLASES.cTipoReserva tiporeserva in ctrlTipos.DevolverLista())
                        {
                            // Offers only reservation types that differ from the current one.
                            if (tiporeserva != condicion.TipoReserva)
                            {
                                ToolStripMenuItem hijo = new ToolStripMenuItem(tiporeserva.Nombre);
                                // The click handler is attached through the event rather than the
                                // constructor, because these items have no image argument.
                                hijo.Click += cmsCambiarTipoArmado_Click;
                                hijo.Tag = tiporeserva;
                                tsm.DropDownItems.Add(hijo);
                            }
                        }
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Cambia el tipo de condición de la unidad seleccionada.
        /// </summary>
        /// <param name="sender">El control asociado al suceso.</param>
        /// <param name="e">con los parámetros del evento.</param>
        private void cmsCambiarTipoCondicion_Click(object sender, EventArgs e)
        {
            try
            {
                // Goes from the clicked child up to its owner, the "change condition" item. The
                // panel stored there on MouseEnter, and the type stored on the child, are then
                // read back.
                ToolStripMenuItem items = (ToolStripMenuItem)sender;
                ToolStripMenuItem menus = (ToolStripMenuItem)items.OwnerItem;
                PanelLugar p = (PanelLugar)menus.Tag;
                CLASES.cTipoCondicion est = (CLASES.cTipoCondicion)items.Tag;

                // The change is saved through the units controller before the panel is redrawn, so
                // the panel shows what was stored.
                _ctrlUnidades.ModificarTipoCondicion((CLASES.cUnidad)p.oLugar, est);

                // The panel refreshes its display of the condition and receives the form's shared
                // tooltip to do so.
                p.ActualizarCondicion(tt_mensaje);
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Mirrors cmsCambiarTipoCondicion_Click for reservation types, reading the panel from the
        /// owner item's Tag and the type from the clicked item's Tag.
        /// </summary>
        private void cmsCambiarTipoArmado_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem items = (ToolStripMenuItem)sender;
                ToolStripMenuItem menus = (ToolStripMenuItem)items.OwnerItem;
                PanelLugar p = (PanelLugar)menus.Tag;
                CLASES.cTipoReserva est = (CLASES.cTipoReserva)items.Tag;

                    // The new reservation type is saved first, and only then is the panel asked to
                    // refresh.
                    _ctrlUnidades.ModificarTipoReserva((CLASES.cUnidad)p.oLugar, est);
                    p.ActualizarCondicion(tt_mensaje);
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        #endregion

        #region ADMINISTRACION TIPOS CONDICIONES
        /// <summary>
        /// Opens the condition-types admin form modally. Types added or changed there appear in the
        /// submenu on its next rebuild, because that list is fetched on each hover.
        /// </summary>
        private void tsm_tiposCondiciones_Click(object sender, EventArgs e)
        {
            frm_abmTiposCondiciones frm = new frm_abmTiposCondiciones();
            frm.ShowDialog();
        }

        #endregion

        #region ADMINISTRACION USUARIOS E INICIO DE SESION
        
        private void ts_usuarios_Click(object sender, EventArgs e)
        {
            // The form comes from the static AbrirForm call instead of a constructor and is then
            // shown without blocking.
            frm_abmUsuarios frmAsignarPermisos = frm_abmUsuarios.AbrirForm();
            frmAsignarPermisos.Show();
        }

        #endregion
      

        #region ADMINISTRACION RESERVAS
      
        #endregion
        
        #region ADMINISTRACION CONTROL DE INGRESOS

        #endregion

        #region ADMINISTRACION BANCOS
       

        #endregion
        #region ADMINISTRACION CONTRATOS

        #endregion

        #region ADMINISTRACION TIPOS Y CONCEPTOS-----------------
     
        #endregion
        

        #region ADMINISTRACION BAR-------------------

   
        #endregion

        #region CONFIGURACION

       

       

       
        
       
        

      

    
        #endregion

        #region ADMINISTRACION PROPIETARIOS
        
        private void ts_propietarios_Click(object sender, EventArgs e)
        {
            // A new owners form is created on each click and shown without blocking, so several
            // can be open at once.
            frm_abmPropietarios frm = new frm_abmPropietarios();
            frm.Show();
        }

        #endregion

        #region ADMINISTRACION CLIENTES
        /// <summary>
        /// Al hacer clic abre el formulario que permite administrar la gestion de clientes.
        /// </summary>
        /// <param name="sender">El control asociado al suceso.</param>
        /// <param name="e">con los parámetros del evento.</param>
        private void ts_clientes_Click(object sender, EventArgs e)
        {
            // Like the users form, the clients form is obtained through AbrirForm and shown
            // without blocking.
            frm_abmClientes frm = frm_abmClientes.AbrirForm();
            frm.Show();
        }
        #endregion

        #region ADMINISTRACION INGRESO - LOGIN
        /// <summary>
        /// Signs a user in when nobody is logged in yet. If users exist, it asks the user to pick
        /// one and enter a password. If none exist, it creates the first administrator and runs the
        /// setup wizard. Menu availability is then set from the user's permissions.
        /// </summary>
        private void ts_login_Click(object sender, EventArgs e)
        {

            try
            {
                // When a user is already logged in, clicking this item does nothing in this
                // handler.
                if (CLASES.cConfiguracion.UsuarioLogueado == null)
                {
                    ctrlUsuarios ctrlUsu = new ctrlUsuarios();

                    CLASES.cUsuario usu = null;
                    bool datosNueva = false;
                    
                    // With existing users, a selection dialog lists them. Closing it without a
                    // choice leaves usu null, and the rest of the flow is skipped.
                    if (ctrlUsu.HayUsuarios())
                    {
                        frm_seleccion frm = new frm_seleccion(ctrlUsu.DevolverLista(),"Seleccione usuario");
                        frm.ShowDialog();

                        if (frm.ObjetoSeleccionado != null)
                            usu = (CLASES.cUsuario)frm.ObjetoSeleccionado;
                    }
                    else
                    {
                        // With no users yet, a borderless welcome message is shown first, and then
                        // the user form is opened in its first-user mode.
                        frm_confirmacion frmc = new frm_confirmacion("Bienvenid@", "¡Bienvenid@!\nEn primer lugar deberás ingresar un usuario como administrador " +
"\npara poder tener todas las funcionalidades del sistema.\nUsa el correo con el que enviarás mails desde el sistema.", true);
                        frmc.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                        frmc.ShowDialog();

                        frm_abmUsuarios f = new frm_abmUsuarios(true);

                        f.ShowDialog();
                        // The first user in the list is taken as the one just created. This relies
                        // on the user form having saved one; otherwise the indexing fails and the
                        // catch below reports it.
                        usu = ctrlUsu.DevolverLista()[0];
                        // The same confirmation dialog is reused with new text throughout the
                        // wizard. Changing Argument and calling ShowDialog again shows the next
                        // message.
                        frmc.Argumento = "¡Excelente " + usu.Nombre + "!\nTe guiaré en la configuración inicial del sistema de gestión.\nEmpezaremos con los datos del establecimiento.\nPero antes iniciaremos tu sesión para poder hacerlo.";
                        frmc.ShowDialog();
                        // datosNueva marks the first-run path. It skips the password prompt below
                        // and sends control into the setup wizard.
                        datosNueva = true;
                    }

                    if (usu != null)
                    {
                        bool pudo=false;
                        // Only users who already exist are asked for a password. A user created in
                        // this same run is signed in without one.
                        if (!datosNueva)
                        {
                            frm_clave frm = new frm_clave(usu.Nombre);
                            frm.ShowDialog();

                            // Login returns whether the password matches. On a mismatch pudo stays
                            // false, nothing is enabled, and this handler shows no message.
                            if (ctrlUsu.Login(usu, frm.Password))
                                pudo = true;

                        }
                            
                        if (pudo||datosNueva)
                        {
                            // The logged-in user is kept in a static setting shared with the rest
                            // of the program. The menu text then changes to the user's name.
                            CLASES.cConfiguracion.UsuarioLogueado = usu;
                            ts_login.Text = CLASES.cConfiguracion.UsuarioLogueado.Nombre;
                            // Each top menu is enabled from one permission check. Clients depend
                            // on the Ocupaciones permission, while owners and banking both depend
                            // on Cuentas. Printing is enabled for every logged-in user.
                            ts_reservas.Enabled = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Reservas();
                            ts_unidades.Enabled = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Unidades();
                            ts_usuarios.Enabled = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Usuarios();
                            ts_clientes.Enabled = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Ocupaciones();
                            ts_propietarios.Enabled = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Cuentas();
                            ts_caja.Enabled = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Cajas();
                            ts_operaciones.Enabled = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Operaciones();
                            ts_configuracion.Enabled = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Configuracion();
                            ts_bar.Enabled = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Bar();
                            ts_bancarias.Enabled = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Cuentas();
                            ts_impresiones.Enabled = true;
                           

                           // Every item under the login menu is made visible. The loop casts each
                           // item to ToolStripMenuItem, so any other kind of item in that dropdown
                           // would make it throw.
                           foreach(ToolStripMenuItem hijo in ts_login.DropDownItems)
                           {
                                hijo.Visible=true;
                           }

                            // The context-menu items for changing place or state, the search item
                            // and the two new-record buttons all follow the Reservas permission.
                            // Viewing is always allowed.
                            this.cmsCambiarLugar.Visible = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Reservas();
                            this.cmsVer.Visible = true;
                            this.cmsCambiarEstado.Visible = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Reservas();
                            this.tsm_buscar.Visible = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Reservas();
                            btn_nuevaReserva.Enabled = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Reservas();
                            btn_nuevaCausa.Enabled = CLASES.cConfiguracion.UsuarioLogueado.Permiso.Reservas();
                            // The reservation panel is enabled only after a successful sign-in.
                            p_reservas.Enabled = true;
                            // A returning user gets the notes form without blocking. The first-run
                            // path goes through the wizard instead.
                            if (!datosNueva)
                            {
                                
                                frm_notas frmn=new frm_notas(false);
                                frmn.Show();
                            }
                            else
                            {
                                // Adds a registro built from fixed arguments before the wizard
                                // starts.
                                CONTROLADORA.ctrlRegistros.AgregarRegistro(new CLASES.cRegistro(1, 1, 1, 1, 1, true, true, true));

                                frm_confirmacion frmc = new frm_confirmacion("Bienvenid@", "¡Ya estamos logueados!\nProcederemos a completar la información del hotel. No hace falta completar todos los campos.\nEsta información se usará para las firmas de los correos y los reportes que se impriman.", true);
                                frmc.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                                frmc.ShowDialog();

                                frm_configHotel frmH = new frm_configHotel();
                                // PrimeraVez puts the hotel form in its first-time mode for this
                                // wizard step.
                                frmH.PrimeraVez = true;
                                frmH.ShowDialog();

                                // Keeps reopening the hotel form, with a reminder each time, until
                                // both the name and the address are filled in. The wizard cannot
                                // go on without them.
                                while ((CLASES.cConfiguracion.Hotel.Nombre == "" || CLASES.cConfiguracion.Hotel.Direccion == ""))
                                {
                                    frmc.Argumento = "Por favor ingrese el nombre del hotel y la dirección para seguir avanzando con el sistema.";
                                    frmc.ShowDialog();
                                    frmH.ShowDialog();
                                }
                                CLASES.cMail mail = new CLASES.cMail();
                                // Sends a notice mail whose subject includes the hotel name and
                                // whose body comes from FormularInforme. It runs once, right after
                                // the hotel data is complete.
                                mail.EnviarMail("instalaciones@hostelix.example", "<SMTP_PASSWORD>", "info@hostelix.example", "Instalación de " + CLASES.cConfiguracion.Hotel.Nombre, mail.FormularInforme(0, 0, 0), usu);


                                frmc.Argumento = "Ya está la información básica de nuestro establecimiento.\nTiene cargados algunos opciones como estados, servicios y paquetes (todo\ncon posibilidad de modificar y eliminar)";
                                
                                frmc.ShowDialog();
                                frmc.Argumento = "Hostelix administra pagos a cuentas bancarias por medio de depositos y trasferencias,\ndebito y credito. Para esto hace falta una cuenta bancaria.\n¿Quiere utilizar nuestro asistente para configurarlo?";
                                // Turning SoloAceptar off gives the dialog yes and no answers, and
                                // RespuestaSi holds the choice after it closes.
                                frmc.SoloAceptar = false;
                                frmc.ShowDialog();
                               
                                // Answering no to the bank-account question skips the owner,
                                // account, contract and unit steps and ends the wizard here.
                                if (frmc.RespuestaSi)
                                {
                                    // SoloAceptar is still off at this point, so this question
                                    // also gets a yes or no answer.
                                    frmc.Argumento = "Ahora procederemos a cargar una cuenta bancaria, para esto hace falta un propietario de esa cuenta.\n¿Quiere utilizar los mismo datos que ingreso para el usuario como un propietario?";
                                    frmc.ShowDialog();
                                    CONTROLADORA.ctrlPropietarios ctrlProp = new CONTROLADORA.ctrlPropietarios();
                                    // Back to accept-only, because the following messages are
                                    // reminders and explanations rather than questions.
                                    frmc.SoloAceptar = true;
                                    // reintento is false on the first pass, so the form opens
                                    // without the reminder. Every later pass shows the reminder
                                    // before reopening the form.
                                    bool reintento = false;
                                    if (frmc.RespuestaSi)
                                    {
                                    // On yes, an owner is built straight from the new user's
                                    // identity, contact and locality data, so no form is needed.
                                    ctrlProp.Agregar(new CLASES.cPropietario(usu.DNI, usu.Nombre, usu.Telefono(), usu.Celular(), usu.Direccion(), usu.Mail(), usu.oLocalidad()));
                                   
                                    }
                                    else
                                    {
                                        frm_abmPropietarios frmProp = new frm_abmPropietarios();
                                    
                                        // On no, the owners form is reopened until at least one
                                        // owner exists. A single form instance is reused on every
                                        // pass.
                                        while (ctrlProp.DevolverLista().Count == 0)
                                        {
                                            if(reintento)
                                            {

                                                frmc.Argumento = "Por favor ingrese un propietario de cuenta para seguir con el tutorial del sistema.";
                                                frmc.ShowDialog();
                                            }

                                            frmProp.ShowDialog();

                                            reintento = true;
                                        }
                                    }
                                    frmc.Argumento = "Ahora tenemos que cargar los datos de la cuenta, esta información se utiliza para el\nenvio de correos con el fin de que el cliente transfiera o depostite sin errores de datos.";
                                    frmc.ShowDialog();
                                    frm_abmCuentas frmAbmCuentas = new frm_abmCuentas();
                                    CONTROLADORA.ctrlCuentas ctrlCuentas = new CONTROLADORA.ctrlCuentas();

                                    // Reset so that the first opening of the accounts form shows
                                    // no reminder.
                                    reintento = false;
                                        
                                    // Repeats until the accounts controller holds at least one
                                    // account. The contract step below depends on this, because it
                                    // uses the first account.
                                    while (ctrlCuentas.DevolverLista().Count == 0)
                                    {
                                        if (reintento)
                                        {

                                            frmc.Argumento = "Por favor ingrese los datos de la cuenta para seguir con el tutorial del sistema.";
                                            frmc.ShowDialog();
                                        }

                                        frmAbmCuentas.ShowDialog();

                                        reintento = true;
                                    }
                                    frmc.Argumento = "¡Muy bien! Ya solo nos queda dar de alta un contrato(forma parte de la gestión para\ncuentas de terceros). Si solo administra cuentas propias y esto no le interesa, \n¿Quiere que le cree un contrato con plazo y limite largo?";
                                    // Only this question is yes or no. SoloAceptar goes back on
                                    // right after the dialog closes.
                                    frmc.SoloAceptar = false;
                                    frmc.ShowDialog();
                                    frmc.SoloAceptar = true;
                                    CONTROLADORA.ctrlContratos ctrlContratos = new CONTROLADORA.ctrlContratos();
                                    // On yes, a contract is created on the first account. It runs
                                    // from one day before today to ten years after today, with
                                    // both amounts set to 99999999.
                                    if (frmc.RespuestaSi)
                                        ctrlContratos.Agregar(new CLASES.cContrato(ctrlCuentas.DevolverLista()[0], "Creado por el sistema", DateTime.Today.AddDays(-1), DateTime.Today.AddYears(10), 99999999M, 99999999M, false));
                                    else
                                    {
                                        reintento = false;
                                        frm_abmContratos frmAbmContratos = new frm_abmContratos();

                                        // On no, the contracts form is reopened until at least one
                                        // contract is saved. The first pass shows no reminder.
                                        while (ctrlContratos.DevolverLista().Count == 0)
                                        {
                                            if (reintento)
                                            {

                                                frmc.Argumento = "Por favor ingrese los datos del contrato para seguir con el tutorial del sistema.";
                                                frmc.ShowDialog();
                                            }

                                            frmAbmContratos.ShowDialog();

                                            reintento = true;
                                        }
                                    }

                                    frmc.Argumento = "Ya estamos terminando. Solo nos falta ingresar las unidades que vamos a reservar.\nLos datos ingresados aqui son importantes para la impresiones de las mucamas, limpieza de blancos, entre otros.\nTenga en cuenta que la grilla se ordena alfabeticamente por el nombre de las unidades,\nsi usa números utilice el cero para que se ordenen.Ej: 002, 103 ,305";
                                    frmc.ShowDialog();
                                   
                                    CONTROLADORA.ctrlTiposLugares ctrlTl=new CONTROLADORA.ctrlTiposLugares();

                                    // The units form starts from the first place type in the list.
                                    // This needs at least one place type to exist, or the indexing
                                    // fails and the catch reports it.
                                    frm_abmUnidades ABMUnidades = new frm_abmUnidades(ctrlTl.DevolverLista()[0]);

                                    reintento = false;

                                    // A new controller instance is used here instead of the
                                    // _ctrlUnidades field. The loop asks it for the current unit
                                    // list on every pass.
                                    CONTROLADORA.ctrlUnidades ctrlUnidades = new CONTROLADORA.ctrlUnidades();
                                   
                                    // Repeats until at least one unit exists, so the grid has
                                    // something to show once the wizard ends.
                                    while (ctrlUnidades.DevolverLista().Count == 0)
                                    {
                                        if (reintento)
                                        {

                                            frmc.Argumento = "Por favor alguna unidad para seguir con el sistema.";
                                            frmc.ShowDialog();
                                        }

                                        ABMUnidades.ShowDialog();

                                        reintento = true;
                                    }






                                    // Final message of the wizard, shown only on the path where
                                    // the bank-account question was answered yes.
                                    frmc.Argumento = "¡Hemos terminado! A partir de ahora es cuestión de ver las opciones y probar.\nCualquier consulta estamos a su disposición en la web via facebook y email. ";
                                    frmc.ShowDialog();
                                }

                         
                            }

                        }


                    }

                }
            }
            catch (Exception ex)
            {
                // An exception anywhere in the sign-in or wizard stops the remaining steps and is
                // shown here. Steps already saved, and a user already set as logged in, stay as
                // they are.
                frm_confirmacion frm = new frm_confirmacion("Mensaje de error o aviso", ex.Message,true);
                frm.ShowDialog();
            }
            
        }
        #endregion

        /// <summary>
        /// Container for designer components, such as the tooltip, so that they can be disposed
        /// with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.MenuStrip ms_menu;
        private System.Windows.Forms.ToolStripMenuItem ts_reservas;
        private System.Windows.Forms.ToolStripMenuItem ts_unidades;
        private System.Windows.Forms.ToolStripMenuItem ts_usuarios;
        private System.Windows.Forms.ToolStripMenuItem ts_propietarios;
        /// <summary>
        /// Shared tooltip handed to unit panels when they refresh their condition.
        /// </summary>
        private System.Windows.Forms.ToolTip tt_mensaje;
        private System.Windows.Forms.ToolStripMenuItem ts_clientes;
        private System.Windows.Forms.ToolStripMenuItem ts_caja;
        /// <summary>
        /// Login menu. Its text becomes the user's name after sign-in, and all of its dropdown
        /// items are made visible then.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem ts_login;
        private System.Windows.Forms.ToolStripMenuItem tsm_tiposReserva;
        private System.Windows.Forms.ToolStripMenuItem tsm_servicios;
        private System.Windows.Forms.ToolStripMenuItem tsm_paquetes;
        private System.Windows.Forms.ToolStripMenuItem tsm_adicionales;
        private System.Windows.Forms.ToolStripMenuItem tsm_estados;
        private System.Windows.Forms.ToolStripMenuItem tsm_Permisos;
        private System.Windows.Forms.ToolStripMenuItem tsm_Interfaces;
        private System.Windows.Forms.ToolStripMenuItem ts_bancarias;
        private System.Windows.Forms.ToolStripMenuItem tsm_bancos;
        private System.Windows.Forms.ToolStripMenuItem tsm_cuentas;
        private System.Windows.Forms.ToolStripMenuItem tsm_contratos;
        private System.Windows.Forms.ToolStripMenuItem ts_operaciones;
        private System.Windows.Forms.ToolStripMenuItem tsm_formasDePago;
        private System.Windows.Forms.ToolStripMenuItem tsm_conceptos;
        private System.Windows.Forms.ToolStripMenuItem ts_bar;
        private System.Windows.Forms.ToolStripMenuItem tsm_consumos;
        private System.Windows.Forms.ToolStripMenuItem tsm_articulos;
        private System.Windows.Forms.ToolStripMenuItem ts_configuracion;
        private System.Windows.Forms.ToolStripMenuItem tsm_abmUsuarios;
        protected System.Windows.Forms.Panel p_abajo;
        /// <summary>
        /// Reservation panel. It is enabled only after a successful sign-in.
        /// </summary>
        private System.Windows.Forms.Panel p_reservas;
        private System.Windows.Forms.Panel p_contenedorOcupaciones;
        private System.Windows.Forms.Panel p_cabeceraDias;
        private System.Windows.Forms.Panel p_mes;
        private System.Windows.Forms.Label lbl_mes;
        /// <summary>
        /// Navigation and action buttons for the grid. btn_nuevaReserva and btn_nuevaCausa follow
        /// the Reservas permission.
        /// </summary>
        protected ButtonImages btn_siguiente;
        private ButtonImages btn_actualizar;
        private ButtonImages btn_nuevaReserva;
        private ButtonImages btn_atras;
        private System.Windows.Forms.ToolStripMenuItem tsm_configEmail;
        private System.Windows.Forms.ToolStripMenuItem tsm_configHotel;
        private System.Windows.Forms.ToolStripMenuItem tsm_configInmobiliaria;
        private System.Windows.Forms.ToolStripMenuItem tsm_configSistema;
        protected ButtonImages btn_hoy;
        protected ButtonImages btn_buscar;
        private System.Windows.Forms.DateTimePicker dtp_fecha;
        /// <summary>
        /// Context menu for occupations. cmsVer is always shown after sign-in, and cmsCambiarEstado
        /// and cmsCambiarLugar follow the Reservas permission.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cms_opcionesOcupacion;
        private System.Windows.Forms.ToolStripMenuItem cmsVer;
        private System.Windows.Forms.ToolStripMenuItem cmsCambiarEstado;
        protected ButtonImages btn_mostrar;
        private System.Windows.Forms.ToolStripMenuItem cmsCambiarLugar;
        private System.Windows.Forms.ContextMenuStrip cms_opcionesGrilla;
        private System.Windows.Forms.ToolStripMenuItem tsm_buscar;
        private System.Windows.Forms.ToolStripMenuItem tsm_mostrar;
        private System.Windows.Forms.ToolStripMenuItem toolStripDias;
        private System.Windows.Forms.ToolStripMenuItem toolStripVer;
        private System.Windows.Forms.ToolStripMenuItem tsmMostrarUnidades;
        private System.Windows.Forms.ToolStripMenuItem tsmDias30;
        private System.Windows.Forms.ToolStripMenuItem tsmDias60;
        private System.Windows.Forms.ToolStripMenuItem tsmDias90;
        private System.Windows.Forms.ToolStripMenuItem tsmVerVigentes;
        private System.Windows.Forms.ToolStripMenuItem tsmVerCanceladas;
        /// <summary>
        /// Text boxes hosted inside menus rather than on the form surface.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox tstb_nroReserva;
        private System.Windows.Forms.ToolStripTextBox tstb_dni;
        private System.Windows.Forms.ToolStripTextBox tstb_mail;
        private System.Windows.Forms.ToolStripTextBox tstb_nombre;
        private System.Windows.Forms.ToolStripMenuItem cmsNuevaVenta;
        private System.Windows.Forms.ToolStripMenuItem ts_impresiones;
        private System.Windows.Forms.ToolStripMenuItem tsm_novedades;
        private System.Windows.Forms.ToolStripMenuItem tsm_bolsoPlayero;
        private System.Windows.Forms.ToolStripMenuItem tsm_planillaCambios;
        private System.Windows.Forms.ToolStripMenuItem tsm_avisoRetiro;
        private System.Windows.Forms.ToolStripMenuItem tsm_mucama;
        private System.Windows.Forms.ToolStripMenuItem tsm_cambiosUnidades;
        private System.Windows.Forms.ToolStripMenuItem tsm_plataAcuenta;
        private System.Windows.Forms.ToolStripMenuItem tsm_verCajaActual;
        private System.Windows.Forms.ToolStripMenuItem tsm_cajasAbiertas;
        private System.Windows.Forms.ToolStripMenuItem tsm_cajasCerradas;
        private System.Windows.Forms.ToolStripMenuItem tsm_consultasConceptos;
        private System.Windows.Forms.ToolStripMenuItem conceptoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cmsTarjetaDeRegistro;
        private System.Windows.Forms.ToolStripMenuItem tsm_consultaContratos;
        private System.Windows.Forms.ToolStripMenuItem tsm_consultaClientes;
        private System.Windows.Forms.ToolStripMenuItem vistasToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmVistasAbiertas;
        private System.Windows.Forms.ToolStripMenuItem tsmVistasCerradas;
        private System.Windows.Forms.Panel p_dias;
        private System.Windows.Forms.Label lbl_dia;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lbl_unidades2;
        private System.Windows.Forms.Label lbl_unidades;
        private System.Windows.Forms.ToolStripMenuItem tsm_enviarCorreo;
        private System.Windows.Forms.ToolStripMenuItem tsm_misReservas;
        private System.Windows.Forms.ToolStripMenuItem tsm_cerrarSesion;
        private System.Windows.Forms.ToolStripMenuItem tsm_reparaciones;
        private ButtonImages btn_nuevaCausa;
        private System.Windows.Forms.ToolStripMenuItem cms_eliminarOcupacion;
        private System.Windows.Forms.ToolStripMenuItem tsm_comedor;
        private System.Windows.Forms.ToolStripMenuItem tsm_consultaEscrita;
        private System.Windows.Forms.ToolStripMenuItem tsm_crearBackup;
        private System.Windows.Forms.ToolStripMenuItem tsm_capturarImagen;
        private System.Windows.Forms.ToolStripMenuItem tsm_estadoImnobiliario;
        private System.Windows.Forms.ToolStripMenuItem tsm_reservas;
        private System.Windows.Forms.ToolStripMenuItem tsm_desayuno;
        private System.Windows.Forms.ToolStripMenuItem tsm_regimen;
        private System.Windows.Forms.ToolStripMenuItem leyendasToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsm_leyendasEstados;
        private System.Windows.Forms.ToolStripMenuItem tsm_leyendasParticulares;
        private System.Windows.Forms.ToolStripMenuItem tsm_deEstado;
        private System.Windows.Forms.ToolStripMenuItem escritoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem estadisticasToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsm_estadisticasReservas;
        private System.Windows.Forms.ToolStripMenuItem tsm_abiertas;
        private System.Windows.Forms.ToolStripMenuItem tsm_reservasDeudas;
        private System.Windows.Forms.ToolStripMenuItem tsm_nuevoAdicional;
        private System.Windows.Forms.ToolStripMenuItem tsm_notas;
        private System.Windows.Forms.ToolStripMenuItem tsm_mantenimiento;
        /// <summary>
        /// Unit context menu. Its Opening handler stores the PanelLugar in its Tag for the two
        /// submenus declared next.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cms_opcionesUnidad;
        /// <summary>
        /// Submenu whose entries are rebuilt on mouse enter, with colour swatches for condition
        /// types.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem tsm_cambiarCondicion;
        /// <summary>
        /// Submenu rebuilt on mouse enter with the reservation types other than the unit's current
        /// one.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem tsm_cambiaArmado;
        private System.Windows.Forms.ToolStripMenuItem tsm_tiposCondiciones;
        private System.Windows.Forms.ToolStripMenuItem tsm_mucamas;
        private System.Windows.Forms.ToolStripMenuItem tsm_consultaUnidad;
        private System.Windows.Forms.ToolStripMenuItem tsm_checkINCheckOUT;
        private System.Windows.Forms.ToolStripMenuItem tsm_pronosticoLimpieza;
        private System.Windows.Forms.ToolStripMenuItem tsm_estadisticaOcupacional;
        private System.Windows.Forms.ToolStripMenuItem tsm_estadisticasCajas;
        private System.Windows.Forms.ToolStripMenuItem tsm_estadisticasFacturaciones;
        private System.Windows.Forms.ToolStripMenuItem tsm_Comparaciones;
        private System.Windows.Forms.ToolStripMenuItem tsm_origenes;
        private System.Windows.Forms.ToolStripMenuItem tsm_soporte;
        private System.Windows.Forms.ToolStripMenuItem tsm_localidades;
        private System.Windows.Forms.ToolStripMenuItem tsm_estadoActual;
        /// <summary>
        /// Button declared as protected, so derived forms can reach it, like the other protected
        /// buttons.
        /// </summary>
        protected ButtonImages btn_balneario;
        private System.Windows.Forms.ToolStripMenuItem disponiblesToolStripMenuItem;
        /// <summary>
        /// More menu-hosted text boxes, declared alongside tstb_nroReserva, tstb_dni, tstb_mail and
        /// tstb_nombre.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox tstb_patente;
        private System.Windows.Forms.ToolStripTextBox tstb_acompaniante;
        private System.Windows.Forms.ToolStripMenuItem tsm_ocupacion;
        private System.Windows.Forms.ToolStripMenuItem tsm_estadisticaTuristica;
        private System.Windows.Forms.ToolStripMenuItem tsm_forecast;

    }
}
