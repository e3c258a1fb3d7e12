using System;
using AppServerClient.ServiceReference;
using System.Runtime.InteropServices;


namespace AppServerClient
{
    /// <summary>
    /// Exposed to COM with a dual class interface, so the GUID and ProgId are what older clients
    /// bind to; changing them or reordering public members breaks registered callers.
    /// </summary>
    [ComVisibleAttribute(true)]
    [ClassInterfaceAttribute(ClassInterfaceType.AutoDual)]
    [GuidAttribute("CF12618E-11C7-47DF-9A12-9208435183F0")]
    [ProgIdAttribute("VelmeVio.JallaRo")]
    public class JallaRo : IJallaRo, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Session-bound channel to the server. It is replaced by each Set_Appserver call, and so
        /// by every reconnect.
        /// </summary>
        private IAppServerService com;
        // Variables para backup del login;
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;
        private string g_valueA;
        private string g_valueB;
        /// <summary>
        /// User-facing text appended to the exception type name when a call times out or the
        /// connection is lost without a retry.
        /// </summary>
        private string MensajeInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        public JallaRo()
        {
        }

        /// <summary>
        /// Rebuilds the channel from the stored endpoint values and replays the last login.
        /// Set_Appserver and ProgramLogin must both have run first, or the stored values are null.
        /// A failed login (return 1) becomes a COMException carrying the server's error text.
        /// </summary>
        private void InicializaServer() 
        {
            Set_Appserver(g_valueA, g_valueB);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }

        /// <summary>
        /// Both values are stored before the channel is built, so a later reconnect reaches the
        /// same server. The old channel is aborted, so its session ends.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            g_valueA = valueA;
            g_valueB = valueB;
            if (com != null)
                ((System.ServiceModel.IClientChannel)com).Abort();
            com = new KactusDiscovery.ServiceWrapper<ServiceReference.IAppServerService>(valueA, valueB).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        { 
        }

        #region IAppServer Members

        /// <summary>
        /// A null result becomes DBNull, because COM clients expect a variant value rather than a
        /// missing one.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object r;
            try
            {
                r = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (r == null)
                    return System.DBNull.Value;

                return r;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            // Si se exede el tiempo de espera al llamar cada
            // método se realiza nuevamente la llamada al ws.
            catch (System.ServiceModel.CommunicationException )
            {
                InicializaServer();
                r = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (r == null)
                    return System.DBNull.Value;

                return r;
            }
            // El servidor pudo aplicar el delta antes de vencer el tiempo: no se envia otra vez.
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }





        /// <summary>
        /// Params is normalised before the call. DBNull becomes "", and any non-array value is
        /// wrapped, so 5 is sent as [5] and DBNull as [""]. An array is passed through as it is.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";

            if (Params is System.DBNull)
                Params = "";

            object[] data;

            if ((Params is object[]) && (!(Params is System.DBNull)))
            {
                data = (object[])Params;
            }
            else
            {
                data = new object[1];
                data[0] = Params;
            }

            object r;
            try
            {
                r = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref data, ref OwnerData);
                // Params is reset to "" after every successful call, so the caller never sees
                // values the server wrote back into the array.
                Params = "";
                return r;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            // Si se exede el tiempo de espera al llamar cada
            // método se realiza nuevamente la llamada al ws.
            catch (System.ServiceModel.CommunicationException )
            {
                InicializaServer();
                r = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref data, ref OwnerData);
                Params = "";
                return r;
            }
            catch (System.TimeoutException )
            {
                InicializaServer();
                r = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref data, ref OwnerData);
                Params = "";
                return r;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] data;
            // Any non-DBNull value must already be an object[]. Otherwise the cast throws
            // InvalidCastException outside the try, so it reaches the caller unwrapped.
            if (!(Data is System.DBNull))
            {
                data = (object[])Data;
            }
            else
            {
                data = new object[1];
                data[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, data);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            // Si se exede el tiempo de espera al llamar cada
            // método se realiza nuevamente la llamada al ws.
            catch (System.ServiceModel.CommunicationException )
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, data);
            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            // Si se exede el tiempo de espera al llamar cada
            // método se realiza nuevamente la llamada al ws.
            catch (System.ServiceModel.CommunicationException )
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            // Si se exede el tiempo de espera al llamar cada
            // método se realiza nuevamente la llamada al ws.
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            // Si se exede el tiempo de espera al llamar cada
            // método se realiza nuevamente la llamada al ws.
            catch (System.ServiceModel.CommunicationException )
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// No reconnect for Execute: every transport failure is reported straight back as a
        /// COMException.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        #endregion

        #region IJallaRo Members

        /// <summary>
        /// validacion el nombre usuario y la clave del programa pProg
        /// </summary>
        /// <param name="pDataIN">object[0] = Codigo del Programa pProg  \n
        /// object[1] = Nombre del Usuario \n
        /// object[2] = Clave del Usuario \n </param>
        /// <param name="pDataOUT">Arreglo con los datos por defecto del programa y el usuario \n
        /// object[0] = pgprog_prog (Codigo del programa) \n
        /// object[1] = pg_emple (Cedula (Usuario)) \n
        /// object[2] = pg_nomemple (Nombre (Usuario)) \n
        /// object[3] = pg_pago (Clave (Usuario)) \n
        /// object[4] = pg_esaact (Estado (Usuario)) \n
        /// object[5] = pg_delpyg (Tipo (Usuario)) \n
        /// object[6] = pg_delpg (Centro costo (Usuario)) \n
        /// object[7] = pgprog_nomprog (Nombre programa) \n
        /// object[8] = pgprog_conopc (Opciones del programa) \n
        /// object[9] = pgprog_pagpgr (Path del programa) \n
        /// object[10] = pgprog_indsis (Ventanas Multiples) \n
        /// object[11] = pgprog_esaprg (Estado programa) \n
        /// object[12] = pgprog_tipprg (Tipo programa) \n
        /// object[13] = pta_codemp (Codigo empresa por defecto) \n
        /// object[14] = pta_dementi (Descripcion de la empresa por defecto ) \n
        /// object[15] = pta_tipide (Tipo Identificación de la empresa por defecto) \n
        /// object[16] = pta_numide (Identificación de la empresa por defecto) \n
        /// object[17] = pta_dirppal (Descripcion de la empresa por defecto) \n
        /// object[18] = pta_esaact (Estado de la empresa por defecto) \n
        /// object[19] = cj_contador (Contador) \n
        /// object[20] = cj_numide (Número de identificación) \n
        /// object[21] = cj_comiden (Comentario en identificación) \n
        /// object[22] = cj_nomcaj (Nombre del cajero) \n
        /// object[23] = cj_nomequ (Nombre del equipo) \n
        /// object[24] = cj_nomusu (Nombre del usuario) \n
        /// object[25] = cj_fecapl (Fecha) \n
        /// object[26] = cj_horapl (Hora) \n
        /// object[27] = cj_diafes (El día es festivo) \n
        /// object[28] = cj_nconexiN (Número de conexiones) \n
        /// object[29] = cj_numservicios (Número de servicios) \n
        /// object[30] = cj_numservicios_sinclave (Número de servicios sin clave) \n
        /// object[31] = cj_numintentos (Número de intentos)
        /// </param>
        /// <param name="pStError">Texto con el error en el SERVER</param>
        /// <returns>0 si fue correcto el LOGIN y 1 si fue incorrecto</returns>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is stored before the cast and the call, so even a failed login
                // replaces the credentials used by later reconnects.
                this.g_data_in = p_data_in;
                object[] data = (object[])p_data_in;
                object[] out_data;
                int rspta;
                rspta =com.ProgramLogin(data, out out_data, out p_txtError);
                p_data_out = out_data;
                return rspta;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (System.TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        /// <summary>
        /// ejecuta procedimiento almacenado
        /// </summary>
        /// <param name="pDataIN">
        /// object[0] = Procedimiento almacenado
        /// object[n] = Parametros de entrada
        /// </param>
        /// <param name="pDataOUT">Arreglo para recibir los parametros de salida</param>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] pData;
            // DBNull is sent as the single-element array [""]. Any other value must be an
            // object[].
            if (pDataIN is DBNull)
            {
                pData = new object[1];
                pData[0] = "";
            }
            else
            {
                pData = (object[])pDataIN;
            }
            try
            {
                object[] out_data;
                int rspta;
                rspta = com.Generic(pData, out out_data);
                pDataOUT = out_data;
                return rspta;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// obtener la fecha y hora del servidor
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// coloca el campo cj_diafes falso
        /// </summary>
        /// <param name="pStCodProg">codigo del programa CAXGEN O SISV</param>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// obtener path del programa
        /// </summary>
        /// <param name="pArrPrograma">Arreglo con el codigo del Programa</param>
        /// <param name="pStParams">Cadena de conexion</param>
        /// <param name="pDataOUT">Arreglo para recibir parametros de salida</param>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] data = (object[])pArrPrograma;
                object[] out_data;
                com.BuscarPathProgramaArreglo(data, pStParams, pStTipUsua, pStCodUsua, out out_data);
                pDataOUT = out_data;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }



        /// <summary>
        /// envia mensajes
        /// </summary>
        /// <param name="pDataIN">
        /// object[0] = programa
        /// object[1] = cedula del usuario (cuando un mensaje es para un usuario especifico)
        /// object[2] = usuario (cuando un mensaje es para un usuario especifico)
        /// object[3] = clave (cuando un mensaje es para un usuario especifico)
        /// object[4] = asunto
        /// object[5] = mensaje
        /// object[6] = fecha y hora
        /// object[7] = tipo mensaje
        /// object[8] = Centro Costo
        /// object[9] = cedula que envia el mensaje
        /// object[10] = clave usuario que envia
        /// </param>
        /// <returns>-1 si hubo error o mas de 0 si todo esta bien</returns>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] data = (object[])pDataIN;
                return com.GenerarRMT(data);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Asigna la empresa con la que se esta trabajando al objeto unico.
        /// </summary>
        /// <param name="pDataIN">
        /// object[0] = empresa
        /// </param>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] data = (object[])pDataIN;
                com.AsignaEmpresa(data);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }

        /// <summary>
        /// obtener el siguiente número para rmt_trans
        /// </summary>
        /// <param name="pDataIN">
        /// object[0] = programa \n
        /// object[1] = Tipo operacion (C=Calcula el consecutivo siguiente y no hace commit de la invoación, I=Calcula el consecutivo siguiente y hace commit de la invoación,
        /// D=Disminuye el consecutivo siguiente del registro en rmt_trans, A=Devuelve el consecutivo siguiente del registro en rmt_trans)
        /// </param>
        /// <param name="pDataOUT">numero siguiente en rmt_trans</param>
        /// <param name="pStError">Texto con el error en el SERVER</param>
        /// <returns>0 si todo bien o 1 si hubo algun error</returns>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                int rst = 0;
                object[] data = (object[])pDataIN;

                object[] out_data;

                rst = com.EjecutarSQL(data, out out_data, out pStError);

                pDataOUT = out_data;

                return rst;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            // Si se exede el tiempo de espera al llamar cada
            // método se realiza nuevamente la llamada al ws.
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();

                int rst = 0;
                object[] data = (object[])pDataIN;

                object[] out_data;

                rst = com.EjecutarSQL(data, out out_data, out pStError);

                pDataOUT = out_data;

                return rst;
            }
            // El servidor pudo hacer commit del consecutivo antes de vencer el tiempo: no se envia otra vez.
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + MensajeInactividad);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// A faulted WCF channel must be aborted, because Close on a faulted channel throws. A
        /// healthy channel is closed normally so the server session ends.
        /// </summary>
        public void Dispose()
        {

            if (com != null)
            {
                // The service-contract proxy produced by the channel factory also implements
                // IClientChannel, so this cast holds for any channel built in Set_Appserver.
                if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((System.ServiceModel.IClientChannel)com).Abort();
                    return;
                }
                ((System.ServiceModel.IClientChannel)com).Close();
            }
        }
    }
}
